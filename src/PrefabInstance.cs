using UnityEngine;

/// <summary>
/// Only stores a prefab reference. ExecuteInEditMode lets the component also live in the editor,
/// though it has no methods.
/// </summary>
[ExecuteInEditMode]
public class PrefabInstance : UnityEngine.MonoBehaviour 
{
	public UnityEngine.GameObject prefab;

}
