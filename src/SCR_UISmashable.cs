/*
 * Wraps this object in an Explodable. Explode restarts it and then blows it apart with
 * explosionForce, and touching an object tagged UICollision explodes that other object rather than
 * this one.
 */
using UnityEngine;

public sealed class SCR_UISmashable : MonoBehaviour
{
	private Explodable explodable;
	public float explosionForce = 10f;

	void Awake()
	{
		explodable = new Explodable(this.gameObject);

		explodable.Restart();
	}

	public void Explode()
	{
		Reset();
		explodable.DoExplode(explosionForce);
	}

	public void Reset()
	{
		explodable.Restart();
	}

	void OnCollisionEnter(Collision col)
	{
		if(col.gameObject.tag == "UICollision")
		{
			col.gameObject.GetComponent<SCR_UISmashable>().Explode();
		}
	}
}
