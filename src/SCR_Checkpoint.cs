/*
 * Checkpoint that reports to the game once when the player touches it, by dash or plain contact;
 * isTriggered and the cleared active flag block repeats until Restart clears isTriggered and the
 * base reactivates it.
 */
using UnityEngine;

public sealed class SCR_Checkpoint : SCR_InteractableObject {
	
	bool isTriggered;
	
    protected override void Awake()
	{
		isTriggered = false;
		base.Awake();
	}
	
	public override void Initialize (Vector3 position, Vector3 scale, Quaternion rotation)
	{
		base.Initialize (position, scale, rotation);    
	}

    public override void Restart()
    {
        isTriggered = false;
        base.Restart();
    }
	
	protected override void SmashedInto ()
	{
		if(isObjectActive && !isTriggered)
		{
			gameScript.CheckpointTriggered();
			isTriggered = true;
			isObjectActive = false;
		}
	}
	
	protected override void RanInto ()
	{
		if(isObjectActive && !isTriggered)
		{
			gameScript.CheckpointTriggered();
			isTriggered = true;
			isObjectActive = false;
		}
	}
}
