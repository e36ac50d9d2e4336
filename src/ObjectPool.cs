/*
 * Holds the copies of one pooled prefab under the scene's "ObjectPool" object. A copy is free while
 * its SCR_PooledObject is not in play; InitializeObject hands out the first free copy and makes one
 * more when every copy is in use.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPool
{
	private string name;
	private GameObject prefab;
	private bool isActive;
	private Transform poolTransform;
	private List<SCR_PooledObject> pooledObjects = new List<SCR_PooledObject>();

	public ObjectPool(string name, GameObject prefab, int size, bool isActive)
	{
		this.name = name;
		this.prefab = prefab;
		this.isActive = isActive;
		poolTransform = GameObject.Find("ObjectPool").transform;

		for (int i = 0; i < size; i++)
		{
			AddCopy();
		}
	}

	private SCR_PooledObject AddCopy()
	{
		GameObject copy = Object.Instantiate(prefab) as GameObject;
		copy.transform.position = poolTransform.position;
		copy.transform.parent = poolTransform;
		copy.SetActive(isActive);

		SCR_PooledObject pooledObject = copy.GetComponent<SCR_PooledObject>();
		pooledObject.Link();
		pooledObjects.Add(pooledObject);
		return pooledObject;
	}

	public SCR_PooledObject InitializeObject(Vector3 position, Vector3 scale, Quaternion rotation)
	{
		SCR_PooledObject pooledObject = null;

		for (int i = 0; i < pooledObjects.Count && pooledObject == null; i++)
		{
			if (pooledObjects[i].IsPoolable())
			{
				pooledObject = pooledObjects[i];
			}
		}

		if (pooledObject == null)
		{
			pooledObject = AddCopy();
		}

		pooledObject.Initialize(position, scale, rotation);
		return pooledObject;
	}

	public GameObject[] GetAllCollectables()
	{
		List<GameObject> collectables = new List<GameObject>();

		for (int i = 0; i < pooledObjects.Count; i++)
		{
			collectables.AddRange(pooledObjects[i].GetAllCollectables());
		}

		return collectables.ToArray();
	}

	public string PoolStats()
	{
		int inUse = 0;

		for (int i = 0; i < pooledObjects.Count; i++)
		{
			if (!pooledObjects[i].IsPoolable())
			{
				inUse++;
			}
		}

		return name + ": " + inUse + " in use of " + pooledObjects.Count;
	}
}
