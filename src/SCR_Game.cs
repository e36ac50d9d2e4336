/*
 * Runs one play session. Awake collects scene objects and manager singletons, creates the gesture
 * handler, the checkpointer and two Timers whose callbacks are QuickReviveTimerFinished and
 * PrestartTimerFinished, and reads stage and level from the scene name. Start registers
 * interactables, enemies and, in level mode, active collectables with the checkpointer, then waits
 * in Loading. An SCR_LevelGenerator on this object selects infinite-runner mode, which changes how
 * restart, death, timing and results are handled. Update feeds time and distance into LevelManager
 * and ticks both timers and gestures.
 */
using UnityEngine;
using System.Collections.Generic;

public sealed class SCR_Game : MonoBehaviour
{
	public GameState gameState;
	
	/// <summary>
	/// A fraction of the screen, handed to GestureManager; 0.025 is 2.5 %.
	/// </summary>
	public float dashDistancePercentOfScreen = 0.025f;
	
	public float normalForceExplosion    = 90.0f;
	public float superForceExplosion     = 250.0f;
	/// <summary>
	/// Restart resets this to Hamstrong's y minus 60, and OnDrawGizmos draws it.
	/// </summary>
	public float levelBoundsHeight 		 = -100.0f;

	//Private Variables
	private SCR_HUDCamera hudCamera;
	
	/// <summary>
	/// Play time in unscaled seconds; it advances only while Playing, Hamstrong is alive and the
	/// game isn't frozen.
	/// </summary>
	private float currentTime;
	
	private AsyncOperation async;

	private Timer quickReviveTimer;
	private Timer prestartTimer;

	private AchievementsManager achievementsManager;
	private LevelManager levelManager;
	private GestureManager gestureManager;
	private CustomizationsManager customizationsManager;
	private OptionsManager optionsManager;
	private StoreManager storeManager;
	private BoostManager boostManager;
	private UpgradeManager upgradeManager;
	private SCR_AnalyticsManager analyticsManager;
	private SCR_AudioManager audioManager;
	private SCR_LevelGenerator levelGenerator;
	private Checkpointer checkpointer;
	private SCR_CameraMovement cameraScript;
	private SCR_Hamstrong hamstrong;
	private GameObject[] interactableObjects;
	private GameObject[] enemies;
	private GameObject[] collectables;
	private ParticleSystem wallDashParticleSystemPS;

	/// <summary>
	/// Only level-mode restarts increment this.
	/// </summary>
	private int currentNumberOfRetries;
	/// <summary>
	/// The x coordinate that distance is measured from.
	/// </summary>
	private float startPosition;
	/// <summary>
	/// Every object registered with the checkpointer in Start, so CheckpointTriggered can snapshot
	/// each one.
	/// </summary>
	private List<SCR_InteractableObject> checkpointObjects = new List<SCR_InteractableObject>();
	private int queueForHeadStart;
	private bool isTutorial;
	/// <summary>
	/// Mystery boxes earned this run. They are added to BoostManager only when the level or run is
	/// finalized, and cleared by a restart from the beginning.
	/// </summary>
	private int queuedMysteryBoxes;

	void Awake()
	{
		hamstrong      = GameObject.Find("Hamstrong").GetComponent<SCR_Hamstrong>();
		hudCamera       = GameObject.Find("HUDCamera").GetComponent<SCR_HUDCamera>();
		cameraScript   = GameObject.Find("Main Camera").GetComponent<SCR_CameraMovement>();
		audioManager   = GameObject.Find("Main Camera").GetComponent<SCR_AudioManager>();
		levelGenerator = GetComponent<SCR_LevelGenerator>();

		achievementsManager    = Singleton<AchievementsManager>.Instance;
		levelManager	 	   = Singleton<LevelManager>.Instance;	
		customizationsManager  = Singleton<CustomizationsManager>.Instance;
		optionsManager 		   = Singleton<OptionsManager>.Instance;
		storeManager		   = Singleton<StoreManager>.Instance;
		boostManager 		   = Singleton<BoostManager>.Instance;
		upgradeManager		   = Singleton<UpgradeManager>.Instance;
		analyticsManager       = Singleton<SCR_AnalyticsManager>.Instance; 

		gestureManager = new GestureManager(this, dashDistancePercentOfScreen);
		checkpointer   = new Checkpointer(this);
		
		quickReviveTimer = new Timer(10, QuickReviveTimerFinished);
		prestartTimer = new Timer(3, PrestartTimerFinished);

		// The millisecond part is 0–999, so at most 1000 different seeds occur.
		UnityEngine.Random.seed = System.DateTime.Now.Millisecond;
		currentNumberOfRetries = 0;
		queueForHeadStart      = 0;
		queuedMysteryBoxes	   = 0;

		//Read the stage and level from the loaded scene name.
		string sceneName = Application.loadedLevelName;
		// For "SCN_Stage02_Level05" the split gives three parts, and the last two characters of
		// parts 1 and 2 parse to stage 2 and level 5. Names with another part count, or with
		// non-numeric endings, load nothing here. A part shorter than two characters makes
		// Substring throw.
		string[] sceneInfo  = sceneName.Split('_');

		if(sceneInfo.Length == 3)
		{
			int stage;
			int level;
			
			if(int.TryParse(sceneInfo[1].Substring(sceneInfo[1].Length - 2), out stage) && int.TryParse(sceneInfo[2].Substring(sceneInfo[2].Length - 2), out level))
			{
				//Must be a valid level.
				Singleton<LevelManager>.Instance.LoadNewLevel(stage, level);
			}
		}
	}

	void Start()
	{
		currentTime = 0;
		
		// Reloads achievements so that this scene's "Level" object contributes its level
		// achievements.
		achievementsManager.ReloadLevelAchievements();
		levelManager.Restart();
		hamstrong.gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
		
		//Find all the objects that should be in contact with one another from the start.
		interactableObjects = GameObject.FindGameObjectsWithTag("Interactable");
		
		for(int i = 0; i < interactableObjects.Length; i++)
		{
			SCR_InteractableObject interactableObject = interactableObjects[i].GetComponent<SCR_InteractableObject>();
			
			if(interactableObject != null)
			{
				// Passes the object's current position, scale and rotation, then registers it with
				// the checkpointer so it can be restored on restart.
				interactableObject.Initialize(interactableObject.transform.position, interactableObject.transform.localScale, interactableObject.transform.rotation);
				checkpointObjects.Add(interactableObject);
				checkpointer.SetupCheckpoint(interactableObject);
			}
		}
		
		enemies = GameObject.FindGameObjectsWithTag("Enemy");
			
		for(int i = 0; i < enemies.Length; i++)
		{
			SCR_InteractableObject interactableObject = enemies[i].GetComponent<SCR_InteractableObject>();
			
			if(interactableObject != null)
			{
				interactableObject.Initialize(enemies[i].transform.position, interactableObject.transform.localScale, interactableObject.transform.rotation);
				checkpointObjects.Add(interactableObject);
				checkpointer.SetupCheckpoint(interactableObject);
			}
		}
		
		//Register all active collectables
		if(levelGenerator == null)
		{
			// Only level mode registers collectables, and inactive ones are skipped. In infinite
			// mode this array stays unset unless assigned through Collectables.
			collectables = GameObject.FindGameObjectsWithTag("Collectable");
			
			for(int i = 0 ; i < collectables.Length; i++)
			{
				if(collectables[i].activeSelf)
				{
					SCR_InteractableObject interactableObject = collectables[i].GetComponent<SCR_InteractableObject>();
					
					if(interactableObject != null)
					{
						interactableObject.Initialize(collectables[i].transform.position, interactableObject.transform.localScale, interactableObject.transform.rotation);
						checkpointObjects.Add(interactableObject);
						checkpointer.SetupCheckpoint(interactableObject);
					}
				}
			}
		}
		
		// Hamstrong is registered after all the level objects.
		checkpointer.SetupCheckpoint(hamstrong);
		checkpointer.IsBeginning = true;
		
		// The game waits in Loading with controls off. StartHamstrongEnterSequence and later
		// PrestartTimerFinished or Restart(false) move it to Playing.
		gameState = GameState.Loading;
		hamstrong.IsControllable = false;

		currentNumberOfRetries = 0;
		
		audioManager.PlayMusic("Music3");
		
		// The second argument is true only in level mode; the Restart and SetHUD calls compute it
		// the same way.
		hudCamera.SetHUD(true, levelGenerator == null);
	}

	void OnDrawGizmos()
	{
		Gizmos.color = new Color(1, 0, 0, 0.5f);
		// Draws the editor bound as a red translucent slab 5000 units wide, centred on x = 2000
		// (so about -500 to 4500), at levelBoundsHeight.
		Gizmos.DrawCube(new Vector3(2000, levelBoundsHeight,0), new Vector3(5000, 1, 200));
	}

	void OnApplicationPause(bool pauseStatus)
	{
		// On mobile, OnApplicationPause fires both when pausing and when resuming, and Pause is
		// called in either case.
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			hudCamera.Pause();
		}
	}
	
	//******************************************************************************//
	// Sub Function Definitions
	//******************************************************************************//
	private GameObject[] FindGameObjectsWithLayer(int layer) 
	{
	  	// Linear scan over every active GameObject, keeping those on the given layer.
	  	GameObject[] goArray = FindObjectsOfType(typeof(GameObject)) as GameObject[];
	  	List<GameObject> goList = new List<GameObject>();
	  
	    for (int i = 0; i < goArray.Length; i++) 
		{
	        if (goArray[i].layer == layer) 
			{
	       		goList.Add(goArray[i]);
	       	}
	    }
	    
		return goList.ToArray();
	}
	
	/// <summary>
	/// Captures startPosition when the intro begins. The prestart timer starts only in infinite
	/// mode, and only when RunInfiniteRunnerIntroSequence returns true.
	/// </summary>
	public void StartHamstrongEnterSequence()
	{
		hamstrong.Motor.IsEnabled = true;
		hamstrong.StartIntro();
		startPosition = hamstrong.transform.position.x;

		audioManager.PlayClip("Start");

		gameState = GameState.Intro;

		//Set infinite runner queue distance
		if (levelGenerator != null && hamstrong.RunInfiniteRunnerIntroSequence()) //Run the extra distance to enter the infinte runner mode
		{
			//Start the prestart timer
			prestartTimer.Start();
		}

	}

	public void CancelPrestartTimer()
	{
		prestartTimer.Restart();
	}


	/// <summary>
	/// Applies only in infinite mode. Level 0 starts generation at once, and levels 1–3 super dash
	/// the distance BoostManager gives for that level. Other values do nothing.
	/// </summary>
	public void ActivateHeadStart(int level)
	{
		if (levelGenerator != null)
		{
			if (level == 0)
			{
				levelGenerator.IsGenerating = true;
			}
			else if(level == 1)
			{
				hamstrong.ActivateSuperDash(boostManager.HeadStartLvl1Distance);
			}
			else if(level == 2)
			{
				hamstrong.ActivateSuperDash(boostManager.HeadStartLvl2Distance);
			}
			else if(level == 3)
			{
				hamstrong.ActivateSuperDash(boostManager.HeadStartLvl3Distance);
			}
		}
	}

	public void SuperDashFinished()
	{
		// Touches levelGenerator directly, so this is meaningful only in infinite mode.
		levelGenerator.IsGenerating = true;
	}
	
	private void StartLevel()
	{
	}
	
	/// <summary>
	/// The order is: record the time, credit the queued boxes, save with false, then show the
	/// panel. The infinite-runner path saves with true.
	/// </summary>
	public void LevelFinished()
	{
		levelManager.SetTime(currentTime);

		//Update the queued mystery boxes
		boostManager.MysteryBoxes += queuedMysteryBoxes;
	
		levelManager.SaveLevel(false);

		hudCamera.ShowLevelCompletePanel();
	}
	
	/// <summary>
	/// In infinite mode, expiry finalizes the run: it records the time, credits the boxes and
	/// saves, then shows the result panel. In level mode it only shows the lose panel, without
	/// saving.
	/// </summary>
	private void QuickReviveTimerFinished()
	{
		hudCamera.HideQuickRevivePanel();

		if (levelGenerator != null)
		{
			hudCamera.ShowInfiniteRunnerCompletePanel();
			levelManager.SetTime(currentTime);

			//Update the queued mystery boxes
			boostManager.MysteryBoxes += queuedMysteryBoxes;

			levelManager.SaveLevel(true);
		}
		else
		{
			hudCamera.ShowLosePanel();
		}

	}

	private void PrestartTimerFinished()
	{
		hudCamera.ClosePrestart();
		hamstrong.Motor.IsEnabled = true;
		gameState = GameState.Playing;
		hamstrong.IsControllable = true;
	}
	
	public void SetHUD(bool isHUDActive)
	{
		hudCamera.SetHUD(isHUDActive, levelGenerator == null);
	}
	
	/// <summary>
	/// Resets the revive timer and runs the expiry handling straight away instead of waiting for
	/// the callback.
	/// </summary>
	public void QuickReviveFinished()
	{
		//Restart the timer
		quickReviveTimer.Restart();
		QuickReviveTimerFinished();
	}
	
	/// <summary>
	/// When fromBeginning is true, checkpoints reset to the start, the state returns to Loading,
	/// the camera resets and queued boxes clear. When it is false, play resumes at once. Infinite
	/// mode restores no checkpoint on a revive and keeps the LevelManager stats; level mode
	/// restores the last checkpoint, restarts the stats and counts a retry. On a revive
	/// startPosition becomes 0, so distance is then measured from x = 0.
	/// </summary>
	public void Restart(bool fromBeginning)
	{
		quickReviveTimer.Restart();

		currentTime = 0;
		queueForHeadStart      = 0;

		hudCamera.SetHUD(true, levelGenerator == null);
		
		//Make sure the boost is disabled
		hudCamera.DisableBoosts();

		if (levelGenerator != null)
		{
			if (fromBeginning)
			{
				checkpointer.IsBeginning = true;
				checkpointer.RestoreFromBeginning();
				
				gameState = GameState.Loading;
				hamstrong.IsControllable = false;
				hamstrong.Restart();
				cameraScript.Restart(true);
				queuedMysteryBoxes	   = 0;
				levelManager.Restart();
			}
			else
			{
				gameState = GameState.Playing;
				
				startPosition = 0;
				hamstrong.Restart();
				hamstrong.Motor.IsEnabled = true;
				hamstrong.PlayAnimation(AnimationType.Run, true);

			}


			levelGenerator.Restart(fromBeginning);
		}
		else
		{
			//Normal Restart
			if (fromBeginning)
			{
				checkpointer.IsBeginning = true;
				checkpointer.RestoreFromBeginning();
				
				gameState = GameState.Loading;
				hamstrong.IsControllable = false;
				hamstrong.Restart();
				cameraScript.Restart(true);
				queuedMysteryBoxes	   = 0;
			}
			else
			{
				checkpointer.Restore();
				gameState = GameState.Playing;
				hamstrong.Restart();
				cameraScript.Restart(false);
				hamstrong.Motor.IsEnabled = true;
				startPosition = 0;
				hamstrong.Motor.FirstTimeGrounded = true;
			}

			levelManager.Restart();

			currentNumberOfRetries++;
		}

		//Start the level music
		audioManager.PlayMusic("Music3");

		// The bound is placed 60 units below Hamstrong's position after the restart.
		levelBoundsHeight = hamstrong.transform.position.y - 60;
	}
	
	public void LoadNextLevel()
	{
		if (levelManager.NextLevel())
		{
			// D2 builds names such as "SCN_Stage02_Level05", the same pattern Awake parses. When
			// NextLevel returns false, the main menu loads instead.
			Application.LoadLevelAsync("SCN_Stage" + levelManager.CurrentStage.ToString("D2") + "_Level" + levelManager.CurrentLevel.ToString("D2"));
		}
		else
		{
			Application.LoadLevelAsync("SCN_MainMenu");
		}
	}
	
	public void PlayWallDashParticleSystem()
	{
		hamstrong.PlayWallDashParticleSystem();
	}
	
	public void AcivateSuperDash(float distance)
	{
		hamstrong.ActivateSuperDash(distance);
	}
	
	/// <summary>
	/// A tutorial death revives at the checkpoint immediately. Once a checkpoint has been reached,
	/// or in infinite mode, the revive window opens. A level-mode death before any checkpoint goes
	/// straight to expiry and the lose panel.
	/// </summary>
	public void Die()
	{
		if (isTutorial)
		{
			Restart(false);

			hudCamera.FadeOut();
		}
		else if (!checkpointer.IsBeginning || levelGenerator != null)
		{
			//Set the timer going
			hudCamera.ShowQuickRevivePanel();
			quickReviveTimer.Restart();
			quickReviveTimer.Start();
		}
		else
		{
			QuickReviveTimerFinished();
		}
	}
	
	/// <summary>
	/// Clearing IsBeginning makes later deaths offer a revive. Each registered object, then
	/// Hamstrong, is snapshotted.
	/// </summary>
	public void CheckpointTriggered()
	{
		checkpointer.IsBeginning = false;
		
		for(int i = 0; i < checkpointObjects.Count; i++)
		{
			checkpointer.CheckpointTriggered(checkpointObjects[i]);
		}
		
		checkpointer.CheckpointTriggered(hamstrong);
	}
	
	void Update()
	{
		
		//Make sure the game is playing
		if (gameState == GameState.Playing && Time.timeScale != 0)
		{
			if (hamstrong.IsAlive)
			{
				// In infinite mode the clock stops during a super dash.
				if (levelGenerator == null || !hamstrong.IsSuperDashing)
				{
					currentTime += Time.unscaledDeltaTime;
				}
			}
			
			// Distance is 0.1 per world unit along x: moving from x = 0 to x = 250 gives 25. It
			// goes negative behind the start.
			levelManager.SetDistanceTraveled((hamstrong.transform.position.x - startPosition) * 0.1f);
			levelManager.SetTime(currentTime);
		}
		
		// Both timers are ticked every frame whatever the game state.
		quickReviveTimer.Update();

		//Update prestart timer only if it has been started
		prestartTimer.Update();

		gestureManager.Update();
	}

	//**************************************************************************************//
	// Getters
	//***************************************************************************************
	public SCR_Hamstrong Hamstrong
	{
		get { return hamstrong; }
	}
	
	public GameObject[] Collectables
	{	
		get { return collectables; }
		set { collectables = value; }
	}
	public SCR_CameraMovement CameraSmoothFollow
	{
		get { return cameraScript; }
	}

	public SCR_HUDCamera HudCamera
	{
		get { return hudCamera; }
	}

	public float CurrentTime
	{
		get { return currentTime; }
	}
	public float QuickReviveTimer
	{
		get { return quickReviveTimer.CurrentTime; }
	}
	
	public float QuickReviveTimerMaxTime
	{
		get { return quickReviveTimer.MaxTime; }
	}
	public int CurrentNumberOfRetries
	{
		get { return currentNumberOfRetries; }
	}

	public int QueueForHeadStart
	{
		get { return queueForHeadStart; }
		set { queueForHeadStart = value; }
	}

	/// <summary>
	/// Infinite-runner mode is simply the presence of the level generator component.
	/// </summary>
	public bool IsInfiniteRunnerMode
	{
		get { return levelGenerator != null; }
	}

	public GameState GameState
	{
		get { return gameState; }
		set { gameState = value; }
	}

	public bool IsTutorial
	{ 
		get { return isTutorial; }
		set { isTutorial = value; }
	}

	public SCR_LevelGenerator LevelGenerator
	{
		get { return levelGenerator; }
	}

	public float StartPosition
	{
		get { return startPosition; }
	}

	public int QueuedMysteryBoxes
	{
		get { return queuedMysteryBoxes; }
		set { queuedMysteryBoxes = value; }
	}

	public Timer PrestartTimer
	{
		get { return prestartTimer; }
	}

	public SCR_AudioManager AudioManager
	{
		get { return audioManager; }
	}

}
