/*
 * A breakable interactable that explodes through Exploder when smashed and hides its non-fragment
 * child renderers. Restart restores both, and Initialize resets the explosion.
 */
using UnityEngine;
using System.Collections.Generic;

public class SCR_Smashable : SCR_InteractableObject
{
    protected Explodable explodable;

    public bool isSmashable = true;

    protected List<Renderer> nonFragments = new List<Renderer>();

    protected override void Awake()
    {
        this.explodable = new Explodable(this.gameObject);

        // foreach over a Transform visits only direct children. Those with a Renderer and no
        // Fragment are cached so they can be hidden after the explosion.
        foreach (Transform child in this.transform)
        {
            if (child.GetComponent<Exploder.Fragment>() == null && child.GetComponent<Renderer>() != null)
            {
                this.nonFragments.Add(child.GetComponent<Renderer>());
            }
        }

        base.Awake();
    }

    public override void Initialize(Vector3 position, Vector3 scale, Quaternion rotation)
	{
		explodable.Restart();

		base.Initialize(position, scale, rotation); 
	}

	public override void Restart()
	{
		explodable.Restart(); 

        for (int i = 0; i < this.nonFragments.Count; i++)
        {
            this.nonFragments[i].enabled = true;
        }

        base.Restart(); 
	}

	protected override void SmashedInto()
	{
        if (this.isObjectActive)
        {
            // An object marked not smashable still breaks while super dash is active.
            if (this.isSmashable || this.upgradeManager.IsSuperDashActive)
            {
                this.levelManager.AddObjectsSmashed(1);

                if (Singleton<UpgradeManager>.Instance.IsHiddenTreasureActive)
                {
                    this.levelManager.AddCoins(1);
                }

                this.explodable.DoExplode(this.upgradeManager.GetExplosionForce);
                this.gameScript.PlayWallDashParticleSystem();

                // The sound is chosen by name: any object whose name contains Wall, such as
                // BrickWall, plays WallSmash.
                if (this.gameObject.name.Contains("Wall"))
                {
                    this.audioManager.PlayClip("WallSmash");
                }
                else
                {
                    this.audioManager.PlayClip("WoodExplosion");
                }

                this.Deinitialize();

                // Runs after Deinitialize, so the cached child renderers stay off until Restart
                // re-enables them.
                for (int i = 0; i < this.nonFragments.Count; i++)
                {
                    this.nonFragments[i].enabled = false;
                }
            }
        }
	}

	protected override void RanInto()
	{
	}
}
