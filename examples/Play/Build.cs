// Small helpers with which the scene builders make the objects that the scripts look up.
using UnityEngine;

public static class Build
{
	// A new object under parent (world position when there is no parent, else local), with a tag.
	public static GameObject Object(string name, Transform parent, float x, float y, float z, string tag = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent;
			go.transform.localPosition = new Vector3(x, y, z);
		}
		else
		{
			go.transform.position = new Vector3(x, y, z);
		}
		if (tag != null)
		{
			go.tag = tag;
		}
		return go;
	}

	public static GameObject Object(string name, Transform parent)
	{
		return Object(name, parent, 0, 0, 0);
	}

	public static T Add<T>(string name, Transform parent) where T : Component
	{
		return Object(name, parent).AddComponent<T>();
	}

	// A box collider; trigger or solid.
	public static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool isTrigger)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.center = center;
		box.size = size;
		box.isTrigger = isTrigger;
		return box;
	}

	// An EZ GUI control that calls script.method when the host clicks it.
	public static T Control<T>(string name, Transform parent, MonoBehaviour script, string method) where T : AutoSpriteControlBase
	{
		T control = Add<T>(name, parent);
		control.scriptWithMethodToInvoke = script;
		control.methodToInvoke = method;
		return control;
	}

	public static SpriteText Text(string name, Transform parent, string text = "")
	{
		SpriteText spriteText = Add<SpriteText>(name, parent);
		spriteText.Text = text;
		return spriteText;
	}

	public static ParticleSystem Particles(string name, Transform parent)
	{
		return Add<ParticleSystem>(name, parent);
	}
}
