/*
 * Breaks an object into its Exploder fragments: the children that carry an Exploder.Fragment.
 * DoExplode hides the object's own renderer and collider and throws the fragments outward from its
 * centre, further for a larger force; Restart puts them back, hidden, and shows the object again.
 */
using UnityEngine;

public class Explodable
{
	private GameObject gameObject;
	private Transform[] fragments;
	private Vector3[] fragmentPositions;

	public Explodable(GameObject gameObject)
	{
		this.gameObject = gameObject;

		Exploder.Fragment[] found = gameObject.GetComponentsInChildren<Exploder.Fragment>(true);
		fragments = new Transform[found.Length];
		fragmentPositions = new Vector3[found.Length];

		for (int i = 0; i < found.Length; i++)
		{
			fragments[i] = found[i].transform;
			fragmentPositions[i] = fragments[i].localPosition;
		}
	}

	public void DoExplode(float force)
	{
		SetObjectShown(false);

		for (int i = 0; i < fragments.Length; i++)
		{
			Vector3 direction = fragments[i].position - gameObject.transform.position;
			direction = direction == Vector3.zero ? Vector3.up : direction.normalized;

			fragments[i].position += direction * force * 0.1f;
			SetFragmentShown(i, true);
		}
	}

	public void Restart()
	{
		for (int i = 0; i < fragments.Length; i++)
		{
			fragments[i].localPosition = fragmentPositions[i];
			SetFragmentShown(i, false);
		}

		SetObjectShown(true);
	}

	private void SetObjectShown(bool isShown)
	{
		if (gameObject.renderer != null)
		{
			gameObject.renderer.enabled = isShown;
		}
		if (gameObject.collider != null)
		{
			gameObject.collider.enabled = isShown;
		}
	}

	private void SetFragmentShown(int index, bool isShown)
	{
		if (fragments[index].renderer != null)
		{
			fragments[index].renderer.enabled = isShown;
		}
	}
}
