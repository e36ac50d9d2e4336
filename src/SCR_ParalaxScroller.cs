/*
 * Scrolls the renderer's main texture sideways by speed each second and takes 1 off the offset
 * once it passes 1. For example, 0.9 plus 0.2 becomes 0.1.
 */
using UnityEngine;

public class SCR_ParalaxScroller : MonoBehaviour {

	public float speed;
	private Material paralaxMaterial;
	private float currentOffset;

	// Use this for initialization
	void Awake () {
		paralaxMaterial = renderer.material;
		currentOffset = 0;
	}
	
	// Update is called once per frame
	void Update () {
		currentOffset += speed * Time.deltaTime;
		if(currentOffset > 1)
		{
			currentOffset -= 1;
		}
		paralaxMaterial.SetTextureOffset("_MainTex", new Vector2(currentOffset, 0));
	}
}
