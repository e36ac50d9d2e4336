/*
 * Copies sortingOrder to the renderer once in Start, so the value must be set before Start runs,
 * and later changes are not applied.
 */
using UnityEngine;

public class SortingOrder : MonoBehaviour {

	public int sortingOrder;

	// Use this for initialization
	void Start () {
		if(renderer != null)
		{
			renderer.sortingOrder = sortingOrder;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
