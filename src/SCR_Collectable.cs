/*
 * Pickup for coins and rose petals. Whether the player dashes into it or simply runs into it, it
 * plays its particle effect, adds one of its kind to the level totals, triggers HUD particles and
 * sounds, then deinitializes. Deinitializing marks it inactive, so it cannot be collected again
 * until Restart or Initialize.
 */
using UnityEngine;

public sealed class SCR_Collectable : SCR_InteractableObject {

    public CollectableType type;
    private ParticleSystem collectableParticleSystem;
    private Renderer petalRenderer;

    protected override void Awake()
    {
        // Only a rose petal has its own mesh renderer to hide and show; coins keep petalRenderer
        // null, which the later null checks skip.
        if(type == CollectableType.RosePedal)
        {
            collectableParticleSystem = transform.Find("PRT_Flower").particleSystem;
            petalRenderer = transform.Find("FlowerObject").GetComponent<MeshRenderer>();
        }
        else
        {
            collectableParticleSystem = transform.Find("PRT_Coin").particleSystem;
            petalRenderer = null;
        }
        base.Awake();
    }

    /// <summary>
    /// Puts the object back at its original position and rotation and hides the petal; the base
    /// then disables the collider and renderer and marks it inactive.
    /// </summary>
    public override void Deinitialize()
    {
        transform.position = originalPosition;
        transform.rotation = originalRotation;
        if (petalRenderer != null)
        {
            petalRenderer.enabled = false;
        }
        base.Deinitialize();
    }

    public override void Restart()
    {
        base.Restart();
        if (petalRenderer != null)
        {
            petalRenderer.enabled = true;
        }
    }

	protected override void SmashedInto ()
	{
	    if(isObjectActive)
        {
            switch(type)
	        {
                case CollectableType.Coin:
				    // Play(true) also plays child systems. The base hides only this object's
				    // renderer and collider rather than deactivating it, so the effect can finish
				    // after Deinitialize.
				    collectableParticleSystem.Play(true);
                    levelManager.AddCoins(1);
					gameScript.HudCamera.TriggerHUDCoinParticles(gameScript.LevelGenerator != null);
                    audioManager.PlayClip("GemPickup");
                    break;
	            case CollectableType.RosePedal:
				    collectableParticleSystem.Play(true);
                    levelManager.AddRosePedals(1);
					gameScript.HudCamera.TriggerHUDRoseParticles();
                    audioManager.PlayClip("Rose");
				    audioManager.PlayClip("GemPickup");
                    break;
	        }
			Deinitialize();
	    }
	}

    protected override void RanInto ()
	{
	    if(isObjectActive)
        {
            switch(type)
	        {
                case CollectableType.Coin:
				    collectableParticleSystem.Play(true);
                    levelManager.AddCoins(1);
					gameScript.HudCamera.TriggerHUDCoinParticles(gameScript.LevelGenerator != null);
                    audioManager.PlayClip("GemPickup");
                    break;
	            case CollectableType.RosePedal:
				    collectableParticleSystem.Play(true);
                    levelManager.AddRosePedals(1);
					gameScript.HudCamera.TriggerHUDRoseParticles();
                    audioManager.PlayClip("Rose");
				    audioManager.PlayClip("GemPickup");
                    break;
	        }
			Deinitialize();
	    }
	}
	
	protected override void Update()
	{
	
	}
}
