/*
 * Moves a reusable level piece into and out of play for an object pool. Link caches every
 * SCR_InteractableObject and SCR_Collectable beneath the piece, including inactive ones. Link must
 * run once before the other methods, because they iterate those cached arrays. Initialize
 * activates the piece, re-enables its own collider and renderer, places it, detaches it from the
 * pool and then re-initializes each cached child. Deinitialize works in reverse: it resets the
 * children first, then parks the piece under the pool. The isObjectActive flag is the shared state
 * that tells the pool whether the piece is free.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This class was created so the recycling can be done a lot easier and a lot faster. Each game object that can be pooled has the PooledObject attached
/// to it, which will enable clean up much faster than FindObjectsWithTag.
/// </summary>
public sealed class SCR_PooledObject : MonoBehaviour
{
    /// <summary>
    /// False while the piece sits in the pool. IsPoolable returns its inverse, and the
    /// IsObjectActive property lets outside code set it directly.
    /// </summary>
    private bool isObjectActive = false;
    private Transform objectPool;
    private SCR_InteractableObject[] interactableObjects;
    private SCR_Collectable[] collectableObjects;

    private void Awake()
    {
        // Requires a scene object named exactly ObjectPool; Deinitialize uses its transform as
        // both the parking position and the parent.
        this.objectPool = GameObject.Find("ObjectPool").transform;
    }

    /// <summary>
    /// Used for when an object is created initially
    /// </summary>
	public void Link()
    {
        //It is important that "true" is attached as the last parameter. GetComponentsInChildren will only grab children that are active by default
        //it accepts a value of "true" to include inactive gameobject
        this.interactableObjects = GetComponentsInChildren<SCR_InteractableObject>(true);
        this.collectableObjects = GetComponentsInChildren<SCR_Collectable>(true);
    }

    /// <summary>
    /// Used for taking a GameObject from the pool and setting everything up so the game object can be used
    /// </summary>
    /// <param name="position">The starting position of the game object</param>
    /// <param name="scale">The starting scale of the game object</param>
    /// <param name="rotation">The starting rotation of the game object</param>
    public void Initialize(Vector3 position, Vector3 scale, Quaternion rotation)
    {
        this.gameObject.SetActive(true);

        //Because the object blocks are taken from the pool, we need to reactive the environment block colliders
        this.isObjectActive = true;

        if (this.collider)
        {
            this.collider.enabled = true;
        }

        if (this.renderer)
        {
            this.renderer.enabled = true;
        }

        //We need to set the position and parent of the object here because the object was just taken out of the pool
        this.transform.position = position;
        this.transform.localScale = scale;
        this.transform.rotation = rotation;

        // Clearing the parent takes the piece out of the pool hierarchy. Unity keeps the world
        // position and rotation just assigned.
        this.transform.parent = null;

        for (int i = 0; i < interactableObjects.Length; i++)
        {
            // Each child is re-initialized with its own current world transform. That transform
            // already reflects the piece's new placement, so the children keep their layout
            // relative to the piece.
            interactableObjects[i].Initialize(interactableObjects[i].transform.position, interactableObjects[i].transform.localScale, interactableObjects[i].transform.rotation);
        }
    }

    /// <summary>
    /// Used for resetting the GameObject and putting it back in the pool.
    /// </summary>
    public void Deinitialize()
    {
        //When we disable the block, we need to reset the children
        for (int i = 0; i < interactableObjects.Length; i++)
        {
            // Children are reset before the piece is moved, while they are still at their in-play
            // positions.
            interactableObjects[i].Deinitialize();
        }

        //Make sure we can't get any collisions from this point on
        this.isObjectActive = false;

        if (this.collider)
        {
            this.collider.enabled = false;
        }

        if (this.renderer != null)
        {
            this.renderer.enabled = false;
        }

        this.transform.position = objectPool.position;
        this.transform.rotation = Quaternion.identity;

        // The GameObject stays active. Only its own collider and renderer are switched off, and it
        // is reparented under the pool at the pool's position.
        this.transform.parent = objectPool;
    }

    /// <summary>
    /// Gets all the collectables this object has including children.
    /// </summary>
    /// <returns>An array of GameObjects that denote each single collectable</returns>
    public GameObject[] GetAllCollectables()
    {
        List<GameObject> collectables = new List<GameObject>();

        for (int i = 0; i < interactableObjects.Length; i++)
        {
            // Filters the cached interactable objects by the Collectable tag rather than using the
            // collectableObjects array. A piece with no tagged children returns an empty array.
            if (interactableObjects[i].CompareTag("Collectable"))
            {
                collectables.Add(interactableObjects[i].gameObject);
            }
        }

        return collectables.ToArray();
    }

    /// <summary>
    /// This is used by the boost script when the player wants to use HeadStart
    /// </summary>
    /// <param name="isActive">True if coins should be "activated", false if coins should be deactivated.</param>
    public void SetCoinsActive(bool isActive)
    {
        for (int i = 0; i < collectableObjects.Length; i++)
        {
            if (!isActive)
            {
                collectableObjects[i].Deinitialize();
            }
            else
            {
                collectableObjects[i].Restart();
            }
        }
    }

    public void Restart()
    {
        for (int i = 0; i < interactableObjects.Length; i++)
        {
            interactableObjects[i].Restart();
        }
    }

    public bool IsPoolable()
    {
        // A piece is free for reuse exactly when it is not in play.
        return !isObjectActive;
    }

    public bool IsObjectActive
    {
        get
        {
            return isObjectActive;
        }

        set
        {
            this.isObjectActive = value;
        }
    }

    public SCR_Collectable[] CollectableObjects
    {
        get
        {
            return collectableObjects;
        }
    }
}
