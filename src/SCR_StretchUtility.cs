/*
 * Scales the object uniformly by the screen aspect ratio divided by defaultAR, so a 4:3 screen
 * gives 0.75 against the 16:9 default. It rescales the first panel transition's first vec by the
 * same ratio and sets its second element's vec2 to the new scale.
 */
using UnityEngine;

public class SCR_StretchUtility : MonoBehaviour {

	float ar;
	public float defaultAR = 1.7777778f;

	void Start () {
		ar = (float) Screen.width / (float) Screen.height;
		transform.localScale = new Vector3(ar / defaultAR, ar / defaultAR, ar / defaultAR);

		UIPanel panel = GetComponent<UIPanel>();

		if(panel!=null && 
		   panel.transitions.list.Length > 0 &&  
		   panel.transitions.list[0].animParams.Length > 1
		   )
		{
			panel.transitions.list[0].animParams[0].vec = 
				panel.transitions.list[0].animParams[0].vec * ar / defaultAR;

			panel.transitions.list[0].animParams[1].vec2 = 
				transform.localScale;
		}
	}
}
