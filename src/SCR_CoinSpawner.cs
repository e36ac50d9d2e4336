/*
 * Activates numberOfActiveGroups distinct objects tagged "Spawn Group Parent", chosen at random.
 * It places the Resources Coin prefab at each of their direct children. In the editor it also
 * draws a yellow sphere at every transform of every group.
 */
using UnityEngine;
using System.Collections.Generic;

public class SCR_CoinSpawner : MonoBehaviour {

	public int numberOfActiveGroups;
	List<GameObject> spawnGroups;
	List<GameObject> activeGroups;


	// Use this for initialization
	void Awake()
	{
		spawnGroups = new List<GameObject>();
		activeGroups = new List<GameObject>();

		//Get all the coin spawning parents and add them to a list
		GameObject[] coinSpawnGroups = GameObject.FindGameObjectsWithTag("Spawn Group Parent");
		for(int i = 0; i < coinSpawnGroups.Length; i++)
		{
			spawnGroups.Add(coinSpawnGroups[i]);
		}

		//if there are greater than zero groups
		//Decide randomly which positions are selected and remove them from that list
		if(spawnGroups.Count > 0)
		{
			// Picking is without replacement because chosen groups are removed, and the loop stops
			// when groups run out, so asking for 5 of 3 activates all 3.
			for(int i = 0; i < numberOfActiveGroups && spawnGroups.Count > 0; i ++)
			{
				int random = Random.Range(0, spawnGroups.Count);

				activeGroups.Add(spawnGroups[random]);

				spawnGroups.Remove(spawnGroups[random]);
			}
		}

		//Instatiate the active coins
		foreach(GameObject gameObject in activeGroups)
		{
			foreach(Transform child in gameObject.GetComponentsInChildren<Transform>())
			{
				// Only transforms whose direct parent carries the tag get a coin, so deeper
				// descendants get none.
				if(child.parent != null)
				{
					if(child.parent.tag == "Spawn Group Parent")
					{
						Instantiate(Resources.Load<GameObject>("Collectable Objects/Coin"), child.position, Resources.Load<GameObject>("Collectable Objects/Coin").gameObject.transform.localRotation);
					}
				}
			}
		}
	}

	void OnDrawGizmos()
	{
		if(Application.isEditor)
		{
			GameObject[] coinGroups = GameObject.FindGameObjectsWithTag("Spawn Group Parent");

			foreach(GameObject spawnGroup in coinGroups)
			{
				foreach(Transform child in spawnGroup.GetComponentsInChildren<Transform>())
				{
					Gizmos.color = Color.yellow;
					Gizmos.DrawWireSphere(child.position, 2f);
				}
			}
		}
	}
}
