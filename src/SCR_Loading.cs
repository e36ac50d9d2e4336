/*
 * The loading scene's script. The menu and the HUD set SceneName and load SCN_Loading, which then
 * loads that scene.
 */
using UnityEngine;

public sealed class SCR_Loading : MonoBehaviour
{
	public static string SceneName;

	void Start()
	{
		Application.LoadLevelAsync(SceneName);
	}
}
