/*
 * Keeps one ObjectPool per prefab name and hands out pooled pieces by that name. Pools must be
 * created before Create is called. Create asks the named pool to initialize an object at the given
 * transform, and the aggregate methods walk every pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class SCR_InteractableObjectFactory
{
    private Dictionary<string, ObjectPool> objectPoolDictionary = new Dictionary<string, ObjectPool>(); 

    public void CreatePool(GameObject[] poolable, int poolSize, bool isActive = false)
    {
        for (int i = 0; i < poolable.Length; i++)
        {
            CreatePool(poolable[i], poolSize, isActive); 
        }
    }

    public void CreatePool(GameObject poolable, int poolSize, bool isActive = false)
    {
        // The prefab's name is the key. A second prefab with the same name logs an error and
        // leaves the first pool in place.
        if (!this.objectPoolDictionary.ContainsKey(poolable.name))
        {
            this.objectPoolDictionary.Add(poolable.name, new ObjectPool(poolable.name, poolable, poolSize, isActive)); 
        }
        else
        {
            Debug.LogError("Error with " + poolable.name);
        }
    }

    public SCR_PooledObject Create(string type, Vector3 position, Vector3 scale, Quaternion rotation)
    {
        if (this.objectPoolDictionary.ContainsKey(type))
        {
            ObjectPool objectPool = this.objectPoolDictionary[type];

            if (objectPool != null)
            {
                return objectPool.InitializeObject(position, scale, rotation); 
            }
        }

        // An unknown type name or a null pool entry yields null, so callers must check the result.
        return null; 
    }

    public void DeleteAll()
    {
        // Only the dictionary entries are dropped; nothing here touches the pooled GameObjects
        // themselves.
        this.objectPoolDictionary.Clear(); 
    }

    public GameObject[] GetAllCollectables()
    {
        List<GameObject> collectables = new List<GameObject>();

        foreach (KeyValuePair<string, ObjectPool> pair in this.objectPoolDictionary)
        {
            collectables.AddRange(pair.Value.GetAllCollectables()); 
        }

        return collectables.ToArray(); 
    }

    public string GetAllPoolStats()
    {
        string output = string.Empty; 

        foreach (KeyValuePair<string, ObjectPool> pair in this.objectPoolDictionary)
        {
            // Each pool's stats end with a newline, so the result has a trailing one; with no
            // pools it is empty.
            output += pair.Value.PoolStats() + "\n"; 
        }

        return output; 
    }

    /// <summary>
    /// Gets an ObjectPool from the dictionary given its name. 
    /// </summary>
    public ObjectPool GetObjectPool(string name)
    {
        if (this.objectPoolDictionary.ContainsKey(name))
        {
            return this.objectPoolDictionary[name];
        }

        return null;
    }
}
