/*
 * A floor piece that does not break at once when smashed or run into; both hits only start
 * breakTimer. The timer is ticked from Update and was built with Explode as its callback, which
 * applies upgradeManager's explosion force and deinitializes the piece. Restart resets the timer
 * and re-shows the renderers.
 */
using UnityEngine;

public sealed class SCR_BreakableFloor : SCR_Smashable
{
    private Timer breakTimer;

    protected override void Awake()
    {
        breakTimer = new Timer(.0331f, Explode);

        base.Awake();
    }

    public override void Initialize(Vector3 position, Vector3 scale, Quaternion rotation)
    {
        base.Initialize(position, scale, rotation);
    }

    // Reset timer and re-enable renderers on restart
    public override void Restart()
    {
        breakTimer.Restart();

        base.Restart();

        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        foreach (Renderer renderer in renderers)
        {
            renderer.enabled = true;
        }
    }

    private void Explode()
    {    
        explodable.DoExplode(upgradeManager.GetExplosionForce);
        Deinitialize();
    }

    protected override void SmashedInto()
    {
        breakTimer.Start();
    }

    protected override void RanInto()
    {
        breakTimer.Start();
    }

    protected override void Update()
    {
        breakTimer.Update();

        base.Update();
    }
}
