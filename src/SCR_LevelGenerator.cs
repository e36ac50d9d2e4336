/*
 * Builds the endless level from pooled pieces laid end to end, each platformLength long, with its
 * ground top at currentPlatformLevel * platformLevelHeight. Start loads the pieces from Resources
 * ("Platforms" random pieces, "EmptyPlatform", "Art" scenery), makes their pools and lays an empty
 * run-up under the player. Update keeps ground ahead of the player: random pieces while generating,
 * empty platforms before that; it removes pieces and scenery far behind and raises the time scale
 * with the distance run.
 */
using System.Collections.Generic;
using UnityEngine;

public class SCR_LevelGenerator : MonoBehaviour
{
	public float platformLength = 40.0f;
	public float platformLevelHeight = 5.0f;
	public float generateAheadDistance = 125.0f;
	public float removeBehindDistance = 100.0f;
	public float maxTimeScale = 1.5f;
	/// <summary>
	/// Units run from the start until the time scale reaches maxTimeScale.
	/// </summary>
	public float timeScaleDistance = 3000.0f;

	protected LevelManager levelManager;
	protected SCR_Game game;
	protected SCR_Hamstrong hamstrong;
	protected SCR_InteractableObjectFactory objectFactory;
	protected bool isTutorial;
	protected bool isGenerating;
	/// <summary>
	/// Where the ground laid so far ends: the next piece starts at its x. Its y is the ground top
	/// of the last piece.
	/// </summary>
	protected Vector3 positionOfLastGeneratedPlatform;
	/// <summary>
	/// Where the scenery laid so far ends.
	/// </summary>
	protected Vector3 positionOfLastGeneratedArt;
	protected int currentPlatformLevel;
	protected GameObject[] platformPrefabs;
	protected List<SCR_PooledObject> pooledObjects = new List<SCR_PooledObject>();
	protected List<SCR_PooledObject> pooledArtObjects = new List<SCR_PooledObject>();

	private GameObject emptyPlatformPrefab;
	/// <summary>
	/// Scenery prefabs by the Resources folder they were loaded from.
	/// </summary>
	private Dictionary<string, GameObject[]> artSets = new Dictionary<string, GameObject[]>();
	private Vector3 startPosition;
	private bool isPaused;
	private float currentTimeScale = 1.0f;

	protected virtual void Awake()
	{
		if (levelManager == null)
		{
			levelManager = Singleton<LevelManager>.Instance;
		}
		game = GetComponent<SCR_Game>();
		hamstrong = GameObject.Find("Hamstrong").GetComponent<SCR_Hamstrong>();
		objectFactory = new SCR_InteractableObjectFactory();
	}

	protected virtual void Start()
	{
		platformPrefabs = Resources.LoadAll<GameObject>("Platforms");
		emptyPlatformPrefab = Resources.Load<GameObject>("EmptyPlatform");
		objectFactory.CreatePool(platformPrefabs, 3, false);
		objectFactory.CreatePool(emptyPlatformPrefab, 8, false);
		GetArtSet("Art");

		game.Collectables = objectFactory.GetAllCollectables();

		startPosition = hamstrong.transform.position;
		LayStart();
	}

	protected virtual void Update()
	{
		if (isPaused)
		{
			return;
		}

		Vector3 position = hamstrong.transform.position;

		if (game.GameState == GameState.Playing)
		{
			currentTimeScale = Mathf.Lerp(1.0f, maxTimeScale, (position.x - startPosition.x) / timeScaleDistance);
			Time.timeScale = currentTimeScale;
		}

		while (position.x >= positionOfLastGeneratedPlatform.x - generateAheadDistance)
		{
			if (isGenerating)
			{
				GenerateGameObject(platformPrefabs[Random.Range(0, platformPrefabs.Length)], false);
			}
			else
			{
				GenerateEmptyPlatforms(1, 0, true);
			}
		}

		while (position.x >= positionOfLastGeneratedArt.x - 50.0f)
		{
			GenerateArtObject("Art");
		}

		RemoveBehind(pooledObjects, position.x - removeBehindDistance);
		RemoveBehind(pooledArtObjects, position.x - 450.0f);
	}

	/// <summary>
	/// From the beginning: every piece back in its pool and the run-up laid again, not generating.
	/// Otherwise (after a quick revive) the pieces in play are dropped, fresh ground is laid under
	/// the player at the current level, the player is set on it and generation goes on.
	/// </summary>
	public virtual void Restart(bool fromBeginning)
	{
		isPaused = false;
		RemoveBehind(pooledObjects, float.MaxValue);

		if (fromBeginning)
		{
			RemoveBehind(pooledArtObjects, float.MaxValue);
			Time.timeScale = 1.0f;
			LayStart();
		}
		else
		{
			Vector3 position = hamstrong.transform.position;
			LayGround(position.x);
			position.y = positionOfLastGeneratedPlatform.y + hamstrong.GetComponent<CharacterController>().height * 0.5f;
			hamstrong.transform.position = position;
			isGenerating = true;
		}
	}

	private void LayStart()
	{
		isGenerating = false;
		currentPlatformLevel = 0;
		currentTimeScale = 1.0f;
		positionOfLastGeneratedArt = new Vector3(startPosition.x - 3.0f * platformLength, 0.0f, startPosition.z);
		LayGround(startPosition.x);
	}

	/// <summary>
	/// Lays empty platforms from two platform lengths behind x to three ahead of it.
	/// </summary>
	private void LayGround(float x)
	{
		positionOfLastGeneratedPlatform = new Vector3(x - 2.0f * platformLength, currentPlatformLevel * platformLevelHeight, startPosition.z);
		GenerateEmptyPlatforms(5, 0, true);
	}

	private void RemoveBehind(List<SCR_PooledObject> objects, float x)
	{
		for (int i = objects.Count - 1; i >= 0; i--)
		{
			if (objects[i].transform.position.x < x)
			{
				objects[i].Deinitialize();
				objects.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// Places the prefab at the end of the ground, at the current level, and moves the end past it.
	/// With onEmptyPlatform an empty platform is laid under it first, for objects without ground.
	/// </summary>
	protected SCR_PooledObject GenerateGameObject(GameObject prefab, bool onEmptyPlatform)
	{
		if (onEmptyPlatform)
		{
			GenerateEmptyPlatforms(1, 0, false);
		}

		Vector3 position = new Vector3(positionOfLastGeneratedPlatform.x, currentPlatformLevel * platformLevelHeight, positionOfLastGeneratedPlatform.z);
		SCR_PooledObject pooledObject = Place(prefab, position);
		positionOfLastGeneratedPlatform = new Vector3(position.x + platformLength, position.y, position.z);
		return pooledObject;
	}

	/// <summary>
	/// Lays count empty platforms at the current level after gap platform lengths of nothing. With
	/// advance the end of the ground moves past them, so what comes next follows them; without it
	/// they are laid under what is placed next at the same end.
	/// </summary>
	protected void GenerateEmptyPlatforms(int count, int gap, bool advance)
	{
		Vector3 position = new Vector3(positionOfLastGeneratedPlatform.x + gap * platformLength, currentPlatformLevel * platformLevelHeight, positionOfLastGeneratedPlatform.z);

		for (int i = 0; i < count; i++)
		{
			Place(emptyPlatformPrefab, position);
			position.x += platformLength;
		}

		if (advance)
		{
			positionOfLastGeneratedPlatform = position;
		}
	}

	/// <summary>
	/// Places a random scenery piece of the named Resources folder at the end of the scenery.
	/// </summary>
	protected void GenerateArtObject(string artSet)
	{
		GameObject[] prefabs = GetArtSet(artSet);

		if (prefabs.Length > 0)
		{
			GameObject prefab = prefabs[Random.Range(0, prefabs.Length)];
			pooledArtObjects.Add(objectFactory.Create(prefab.name, positionOfLastGeneratedArt, prefab.transform.localScale, prefab.transform.rotation));
		}

		positionOfLastGeneratedArt.x += platformLength;
	}

	private GameObject[] GetArtSet(string artSet)
	{
		GameObject[] prefabs;

		if (!artSets.TryGetValue(artSet, out prefabs))
		{
			prefabs = Resources.LoadAll<GameObject>(artSet);
			objectFactory.CreatePool(prefabs, 3, false);
			artSets.Add(artSet, prefabs);
		}

		return prefabs;
	}

	/// <summary>
	/// Takes a piece from its pool; a piece laid while the player super dashes has its coins hidden.
	/// </summary>
	private SCR_PooledObject Place(GameObject prefab, Vector3 position)
	{
		SCR_PooledObject pooledObject = objectFactory.Create(prefab.name, position, prefab.transform.localScale, prefab.transform.rotation);

		if (hamstrong.IsSuperDashing)
		{
			pooledObject.SetCoinsActive(false);
		}

		// A pool that had no free copy made a new one, whose coins the magnet must know too.
		GameObject[] collectables = pooledObject.GetAllCollectables();
		if (collectables.Length > 0 && System.Array.IndexOf(game.Collectables, collectables[0]) < 0)
		{
			game.Collectables = objectFactory.GetAllCollectables();
		}

		pooledObjects.Add(pooledObject);
		return pooledObject;
	}

	public bool IsGenerating
	{
		get { return isGenerating; }
		set { isGenerating = value; }
	}

	public bool IsTutorial
	{
		get { return isTutorial; }
	}

	public bool IsPaused
	{
		get { return isPaused; }
		set { isPaused = value; }
	}

	public float CurrentTimeScale
	{
		get { return currentTimeScale; }
	}

	public void StartGenerating()
	{
		isGenerating = true;
	}
}
