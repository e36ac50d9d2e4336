// Stand-in for the Tapstream tracker: holds its settings and writes its creation to the console, no network.
using System.Collections.Generic;
using UnityEngine;

public static class Tapstream
{
	public class Config
	{
		public readonly Dictionary<string, object> settings = new Dictionary<string, object>();

		public void Set(string key, object value)
		{
			settings[key] = value;
		}
	}

	public static void Create(string accountName, string developerSecret, Config config)
	{
		Debug.Log("Tapstream tracker created for " + accountName + " with " + config.settings.Count + " settings");
	}
}
