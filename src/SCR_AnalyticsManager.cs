/*
 * On Awake, takes the GameAnalytics design-event API and creates the Tapstream SDK with automatic
 * install events and a named open event. Player deaths are then reported as design events named by
 * death type, carrying the retry count as the value and the death position. HandleGetConversion
 * logs a conversion payload in chunks.
 */
using UnityEngine;

public class SCR_AnalyticsManager : Singleton<SCR_AnalyticsManager>
{
	private const string deathByFalling = "Death:FellDown";
	private const string deathByEnemy   = "Death:KilledByEnemy";
	private const string deathBySmacking= "Death:SmackedIntoObject";
	private GA_Design gaDesign;

	void Awake()
	{
		gaDesign = GA.API.Design;

		Debug.Log("----------------------\n\n\n\nRunning Test.Start Now\n\n\n\n-------------------------");

		Tapstream.Config config = new Tapstream.Config();
		config.Set("fireAutomaticInstallEvent", true);
		config.Set("openEventName", "unity open");
		Tapstream.Create("YOUR_TAPSTREAM_ACCOUNT", "YOUR_TAPSTREAM_SECRET", config);
	}

	/// <summary>
	/// Any death type not listed in the switch sends nothing.
	/// </summary>
	public void SendDeathEvent(DeathType deathType, int retries, Vector3 position)
	{
		switch (deathType)
		{
			case DeathType.FellDown: 
				gaDesign.NewEvent(deathByFalling, retries, position);
				break;
				
			case DeathType.KilledByEnemy:
				gaDesign.NewEvent(deathByEnemy, retries, position);
				break;
				
			case DeathType.SmackedIntoObject:
				gaDesign.NewEvent(deathBySmacking, retries, position);
				break;
		}
	}

	private void HandleGetConversion(string jsonSerializedConversionData)
	{
		Debug.Log("Handling Conversion Data...");
		if (jsonSerializedConversionData != null)
		{
			Debug.Log("Data exists!");
			// Logs in 500-character slices. A 1200-character payload prints slices starting at 0,
			// 500 and 1000, with lengths 500, 500 and 200; Mathf.Min keeps the last slice in
			// bounds.
			for (int i = 0; i < jsonSerializedConversionData.Length; i += 500)
			{
				Debug.Log(jsonSerializedConversionData.Substring(i, Mathf.Min(500, jsonSerializedConversionData.Length - i)));
			}
		}
	}
}
