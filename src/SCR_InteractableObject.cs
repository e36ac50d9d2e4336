/*
 * Base for pooled level objects the player can collide with. Awake caches the level and upgrade
 * singletons plus scene objects found by name, so those objects must exist at Awake. Initialize
 * records a placement and activates the object there, Deinitialize hides it and disables its
 * collider, and Restart brings it back at the recorded position and rotation. IsPoolable reports
 * inactive objects as free. Trigger contact with the player goes to SmashedInto when dashing or in
 * terminator mode, otherwise to RanInto.
 */
using UnityEngine;

public abstract class SCR_InteractableObject : MonoBehaviour
{
    protected LevelManager levelManager;
	protected SCR_Game gameScript;

    protected Vector3 originalPosition;
    protected Vector3 originalScale;
    protected Quaternion originalRotation;

	protected SCR_Hamstrong hamstrong;
    protected UpgradeManager upgradeManager;

    protected bool isObjectActive;
    protected Transform objectPool;
    protected Collider ioCollider;
    protected Renderer ioRenderer;
	
	protected SCR_AudioManager audioManager;

    #region Getters and Setters
    public Vector3 OriginalPosition
    {
        get { return originalPosition; }
    }
    public bool IsObjectActive
    {
        get { return isObjectActive; }
        set { isObjectActive = value; }
    }
    #endregion

    protected virtual void Start()
    {

    }

    protected virtual void Awake()
    {
        levelManager = Singleton<LevelManager>.Instance;
		gameScript = GameObject.Find("Scripts").GetComponent<SCR_Game>();
        objectPool = GameObject.Find("ObjectPool").transform;
		hamstrong = GameObject.Find("Hamstrong").GetComponent<SCR_Hamstrong>();
		audioManager = GameObject.Find("Main Camera").GetComponent<SCR_AudioManager>();
        ioCollider = collider;
        ioRenderer = renderer;
        upgradeManager = Singleton<UpgradeManager>.Instance;
    }

    public virtual void Initialize(Vector3 position, Vector3 scale, Quaternion rotation)
    {
        originalPosition = position;
        originalScale = scale;
        originalRotation = rotation;

        isObjectActive = true;
        // Unity's bool conversion treats a missing or destroyed component as false, so objects
        // lacking a collider or renderer skip these steps.
        if(ioCollider)
        {
            ioCollider.enabled = true;
        }
        if(ioRenderer)
        {
            ioRenderer.enabled = true;
        }

        // An object with this exact name also toggles its parent, activating it here and in
        // Restart and deactivating it in Deinitialize.
        if (name == "DST_CrumblingWall_Middle")
        {
            transform.parent.gameObject.SetActive(true);
        }

        transform.position = originalPosition;
        transform.localScale = originalScale;
        transform.rotation = originalRotation;
    }

    public virtual void Restart()
    {
        isObjectActive = true;
        if (ioCollider)
        {
            ioCollider.enabled = true;
        }
        if (ioRenderer)
        {
            ioRenderer.enabled = true;
        }

        // Scale is not restored here, unlike in Initialize.
        transform.position = originalPosition;
        transform.rotation = originalRotation;

        if (name == "DST_CrumblingWall_Middle")
        {
            transform.parent.gameObject.SetActive(true);
        }
    }

    public virtual void Deinitialize()
    {
        isObjectActive = false;
        if (ioCollider)
        {
            ioCollider.enabled = false;
        }
        if (ioRenderer != null)
        {
            ioRenderer.enabled = false;
        }

        if (name == "DST_CrumblingWall_Middle")
        {
            transform.parent.gameObject.SetActive(false);
        }
    }

    public virtual void CheckpointTriggered()
    {

    }
    
    protected virtual void OnTriggerEnter(Collider collider)
    {
        // Inactive objects ignore contact, so a deinitialized object is not hit or collected again
        // through this path.
        if (isObjectActive && collider.gameObject == hamstrong.gameObject)
        {
            if (hamstrong.IsDashing || hamstrong.TerminatorMode)
            {
                SmashedInto();
            }
            else
            {
                RanInto();
            }
        }
    }

    protected abstract void SmashedInto();
    protected abstract void RanInto();

    public virtual void UpdateRewindPosition(Vector3 rewindPosition)
    {
        // Places the object at its recorded position shifted by the given offset; for example, an
        // original of (10,0,0) plus (-2,0,0) gives (8,0,0).
        this.transform.position = originalPosition + rewindPosition;
    }

    protected virtual void Update()
    {

    }

    public virtual bool IsPoolable()
    {
        // An object is free for reuse exactly when it is inactive.
        return !isObjectActive;
    }

    public virtual bool CustomVariable
    {
        get { return false; }
        set { }
    }
}
