/*
 * Shows a draggable frame-rate readout. Update adds each frame's rate to a running sum, and a
 * coroutine turns that sum into an average every frequency seconds, writes it into a shared
 * StringBuilder and picks a colour. OnGUI then draws the text in window 0.
 */
using UnityEngine;
using System.Collections;
using StringExtensions;

[AddComponentMenu("Utilities/HUDFPS")]
public class FPSDisplayScript : MonoBehaviour {
	public Rect startRect = new Rect(10, 10, 250, 50); // The rect the window is initially displayed at.
	public bool updateColor = true;	// Do you want the color to change if the FPS gets low
	public bool allowDrag = true;	// Do you want to allow the dragging of the FPS window
	public float frequency = 0.5f;	// The update frequency of the fps
	public int nbDecimal = 1;
	
	private int	   frames;
	
	/// <summary>
	/// The builder is static, so every instance writes and shows the same text.
	/// </summary>
	private static System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(64, 64);

	private float accum; //	FPS accumulated over the interval
	private Color color = Color.white;	//	The color of the GUI, depending of the FPS ( R < 10, Y < 30, G >= 30 )
	private GUIStyle style;
	
	
	void Start()
	{
		style = new GUIStyle();
		style.fontSize = 50;
		style.normal.textColor = Color.white;
		
		StartCoroutine(FPS());
	}
	
	void Update()
	{
		// Adds the instant frame rate scaled by timeScale, so a 0.02 second frame at timeScale 1
		// adds 50.
		accum += Time.timeScale / Time.deltaTime;
		++frames;
	}
	
	IEnumerator FPS()
	{
		// The first average waits for a whole interval of frames.
		yield return new WaitForSeconds(frequency);

		while(true)
		{
			float fps = accum / frames;
			
			stringBuilder.Length = 0;
			stringBuilder.Concat(fps, 1u);
			stringBuilder.Append("FPS");
			
			// An average of 30 or more shows green, above 10 shows yellow, and 10 or below shows
			// red.
			color = (fps >= 30) ? Color.green : ((fps > 10) ? Color.yellow : Color.red);
			
			accum = 0;
			frames = 0;
			
			yield return new WaitForSeconds(frequency);
		}
	}
	
	void OnGUI()
	{
		GUI.color = updateColor ? color : Color.white;
		startRect = GUI.Window(0, startRect, DoMyWindow, string.Empty);
	}
	
	void DoMyWindow(int windowID)
	{
		GUI.Label( new Rect(0, 0, startRect.width, startRect.height), stringBuilder.ToString(), style);
		if (allowDrag) GUI.DragWindow(new Rect(0, 0, Screen.width, Screen.height));
	}
}
