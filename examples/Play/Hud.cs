// The host's HUD builder for the level, tutorial and endless scenes: the HUD camera, its panels, texts and buttons.
using UnityEngine;

public static class Hud
{
	// The HUD lies around (0, 1000), far from the level; the orthographic camera at z = -10 sees x
	// within about +-17.8 and y within 990..1010 on a 16:9 screen, looking along +z at the panels,
	// which lie 10 in front of it.
	static SCR_HUDCamera hud;

	// Everything SCR_HUDCamera finds. Its Awake finds the texts with GameObject.Find, so every panel
	// is active at load; the panel manager hides its panels when it starts. The two HUD panels lie
	// outside the manager: SCR_Game.Start shows one of them (SetHUD) and SCR_HUDCamera.Start finds
	// its power-up texts.
	public static void Create(bool isTutorial)
	{
		GameObject cameraObject = Build.Object("HUDCamera", null, 0, 1000, -10);
		Camera camera = cameraObject.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = 10;
		hud = cameraObject.AddComponent<SCR_HUDCamera>();
		hud.winText = new[] { "WHAT A RUN!", "PERFECT RUN!", "UNSTOPPABLE!" };
		hud.okText = new[] { "NOT BAD!", "GOOD JOB!" };
		hud.loseText = new[] { "OUCH!", "TRY AGAIN!" };
		hud.BestText = new[] { "NEW BEST!", "A NEW RECORD!" };
		Transform root = cameraObject.transform;
		Build.Object("UI_Mask", root, 0, 0, 1).AddComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, 0f);

		Transform hudPanel = Panel("Panel_HUD", root, 0, 10);
		Texts(hudPanel, "HUD_SpriteText_CoinCount", "HUD_SpriteText_RosePedalCount", "HUD_SpriteText_Distance", "HUD_SpriteText_PowerupTimeRemaining");
		Icons(hudPanel, "HUD_Magnet", "HUD_Multiplier");
		Build.Particles("HUD_PRT_Coin", hudPanel);
		Build.Particles("HUD_PRT_Flower", hudPanel);
		Button<UIButton>("HUD_Button_Pause", hudPanel, "Pause", 15.5f, 8.5f);

		Transform irPanel = Panel("Panel_InfiniteRunnerHUD", root, 0, 10);
		Texts(irPanel, "IRHUD_SpriteText_CoinCount", "IRHUD_SpriteText_Distance", "IRHUD_SpriteText_Time", "IRHUD_SpriteText_PowerupTimeRemaining");
		Icons(irPanel, "IRHUD_Magnet", "IRHUD_Multiplier");
		Build.Particles("IRHUD_PRT_Coin", irPanel);
		Button<UIButton>("IRHUD_Button_Pause", irPanel, "Pause", 15.5f, 8.5f);

		if (isTutorial)
		{
			Build.Text("TutorialText", root).transform.localPosition = new Vector3(0, 5, 10);
			Build.Add<SpriteRenderer>("TutorialPaw", root);
		}

		Transform manager = Build.Object("UIPanelManager", root, 0, 0, 10).transform;
		manager.gameObject.AddComponent<UIPanelManager>();
		Panel("Panel_WhiteFlash", manager, 0);

		Transform pause = Panel("Panel_PauseMenu", manager, 1);
		Buttons(pause, "PauseMenu_Button_Resume", "Resume", "PauseMenu_Button_Restart", "Restart",
			"PauseMenu_Button_Options", "Options", "PauseMenu_Button_Quit", "Quit");

		Transform options = Panel("Panel_OptionsMenu", manager, 2);
		Button<UIStateToggleBtn>("Options_ToggleButton_Music", options, "MusicToggled", -6, 3).states = new[] { "On", "Off" };
		Button<UIStateToggleBtn>("Options_ToggleButton_SFX", options, "SFXToggled", 6, 3).states = new[] { "On", "Off" };
		Button<UIRadioBtn>("Options_ToggleButton_InputHardcore", options, "InputHardcoreToggled", -6, -1).radioGroup = 1;
		Button<UIRadioBtn>("Options_ToggleButton_InputDefault", options, "InputDefaultToggled", 6, -1).radioGroup = 1;
		Button<UIButton>("Options_Button_Back", options, "OptionsBack", 0, -5);

		Transform complete = Panel("Panel_LevelCompleteMenu", manager, 3);
		Texts(complete, "LevelComplete_FlavorText", "LevelComplete_SpriteText_CoinCount", "LevelComplete_SpriteText_Time",
			"LevelComplete_SpriteText_RosePetalCount", "LevelComplete_SpriteText_MysteryBoxAmount", "SpriteText_WinLevelInfo");
		Icons(complete, "LevelComplete_MysteryBox");
		Buttons(complete, "LevelComplete_Button_NextLevel", "LoadNextLevel", "LevelComplete_Button_Restart", "Restart",
			"LevelComplete_Button_Quit", "Quit");

		Transform lose = Panel("Panel_LoseMenu", manager, 4);
		Texts(lose, "SpriteText_Lose", "Lose_SpriteText_CoinCount", "Lose_SpriteText_Distance", "Lose_SpriteText_RosePetalCount",
			"SpriteText_LoseLevelInfo");
		Buttons(lose, "Lose_Button_Restart", "Restart", "Lose_Button_Quit", "Quit");

		Transform prestart = Panel("Panel_PrestartMenu", manager, 5);
		Buttons(prestart, "Prestart_Button_HeadStart_Lvl1", "ActivateSuperDashLevel1", "Prestart_Button_HeadStart_Lvl2",
			"ActivateSuperDashLevel2", "Prestart_Button_HeadStart_Lvl3", "ActivateSuperDashLevel3", "Prestart_Button_Close", "ClosePrestart");

		Transform revive = Panel("Panel_QuickRevive", manager, 6);
		Texts(revive, "QuickRevive_SpriteText_Timer", "QuickRevive_SpriteText_Coins", "QuickRevive_SpriteText_Price");
		Buttons(revive, "QuickRevive_Button_UseRevive", "QuickReviveUsed", "QuickRevive_Button_Buy&UseRevive", "QuickReviveUsed",
			"QuickRevive_Button_Cancel", "QuickReviveCancel");

		Transform endless = Panel("Panel_InfiniteRunnerCompleteMenu", manager, 7);
		Texts(endless, "InfiniteRunnerComplete_FlavorText", "InfiniteRunnerComplete_SpriteText_CoinCount", "InfiniteRunnerComplete_SpriteText_Time",
			"InfiniteRunnerComplete_SpriteText_Distance", "InfiniteRunnerComplete_SpriteText_MysteryBoxAmount");
		Icons(endless, "InfiniteRunnerComplete_MysteryBox");
		Buttons(endless, "InfiniteRunnerComplete_Button_Restart", "Restart", "InfiniteRunnerComplete_Button_Quit", "Quit");

		Transform tutorialComplete = Panel("Panel_TutorialCompleteMenu", manager, 8);
		Buttons(tutorialComplete, "TutorialComplete_Button_InfiniteRunner", "LoadInfiniteRunner", "TutorialComplete_Button_Level1", "LoadLevel1",
			"TutorialComplete_Button_Quit", "Quit");
	}

	static Transform Panel(string name, Transform parent, int index, float z = 0)
	{
		UIPanel panel = Build.Object(name, parent, 0, 0, z).AddComponent<UIPanel>();
		panel.index = index;
		return panel.transform;
	}

	static void Texts(Transform panel, params string[] names)
	{
		for (int i = 0; i < names.Length; i++)
		{
			Build.Text(names[i], panel).transform.localPosition = new Vector3(-15, 8 - 2 * i, 0);
		}
	}

	static void Icons(Transform panel, params string[] names)
	{
		foreach (string name in names)
		{
			Build.Add<SpriteRenderer>(name, panel);
		}
	}

	// Buttons from name and handler pairs, stacked down the middle of their panel.
	static void Buttons(Transform panel, params string[] namesAndMethods)
	{
		for (int i = 0; i < namesAndMethods.Length; i += 2)
		{
			Button<UIButton>(namesAndMethods[i], panel, namesAndMethods[i + 1], 0, 6 - 1.5f * i);
		}
	}

	// A control wired to the HUD handler, with a small box in front of the HUD camera so that the
	// gesture's ray from that camera sees it and ignores a tap on it.
	static T Button<T>(string name, Transform panel, string method, float x, float y) where T : AutoSpriteControlBase
	{
		T control = Build.Control<T>(name, panel, hud, method);
		control.transform.localPosition = new Vector3(x, y, 0);
		Build.Box(control.gameObject, Vector3.zero, new Vector3(2, 2, 1), true);
		return control;
	}
}
