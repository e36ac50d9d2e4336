// Stand-in for the GameAnalytics service: design events are written to the console.
using UnityEngine;

public static class GA
{
	public static class API
	{
		public static readonly GA_Design Design = new GA_Design();
	}
}

public class GA_Design
{
	public void NewEvent(string eventName, float value, Vector3 position)
	{
		Debug.Log("GA design event " + eventName + " value " + value + " at " + position);
	}
}
