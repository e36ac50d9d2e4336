/*
 * Tests the main menu against saved progress, where saved values only reach the game by being
 * written to a file that a new start reads. Restart saves the prefs and starts the program again
 * on one temp file kept for the whole test. RestartWithProgress uses that to load a fixed save,
 * and Dispose deletes the file. The helpers read the camera panel's last transition, the named
 * items of a level list and a platform's petal bar.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : Session
{
	/// <summary>
	/// The field is null until the first Restart, so tests that never restart leave no file to
	/// delete.
	/// </summary>
	private string prefsFile;

	public override void Dispose()
	{
		if (prefsFile != null)
		{
			File.Delete(prefsFile);
		}
		// The base Dispose asserts that no script errors were written. It runs last so the file is
		// deleted even when that assert fails.
		base.Dispose();
	}

	// The program started again on what is saved now (the first call starts it on a new prefs file).
	private void Restart()
	{
		// Saving first writes the values set in memory to the file that the new start then reads.
		PlayerPrefs.Save();
		prefsFile = prefsFile ?? Path.GetTempFileName();
		Driver.Start(prefsFile);
	}

	// Saved: the tutorial and stage 1 done, levels 1 and 2 of stage 2 done with 3 and 1 petals.
	private void RestartWithProgress()
	{
		// The first Restart switches the program onto the file before the progress is written. The
		// second Restart at the end reloads with that progress.
		Restart();
		PlayerPrefs.SetInt("Options_IsTutorialFinished", 1);
		PlayerPrefs.SetInt("LastStageCompleted", 1);
		for (int level = 1; level <= 10; level++)
		{
			PlayerPrefs.SetInt("Stage1Level" + level + "_IsCompleted", 1);
		}
		PlayerPrefs.SetInt("Stage2Level1_IsCompleted", 1);
		PlayerPrefs.SetInt("Stage2Level2_IsCompleted", 1);
		PlayerPrefs.SetInt("Stage2Level1_PetalsCollected", 3);
		PlayerPrefs.SetInt("Stage2Level2_PetalsCollected", 1);
		// The high score shows this distance cut to its whole part, "123".
		PlayerPrefs.SetFloat("InfiniteRunner_DistanceTraveled", 123.9f);
		PlayerPrefs.SetInt("Total_Coins", 20000);
		Restart();
	}

	private static string ScreenInView()
	{
		return Find<UIInteractivePanel>("Panel_Camera").LastTransition;
	}

	private static string[] Selectable(string list)
	{
		// Empty slots are dropped, leaving only the platforms that can be picked.
		return Find<UIScrollList>(list).sceneItems.Where(item => item != null).Select(item => item.name).ToArray();
	}

	private static float Petals(string platform)
	{
		return Find(platform).GetComponentInChildren<UIProgressBar>().Value;
	}

	[Fact]
	public void MenuShowsTheSavedProgress()
	{
		RestartWithProgress();
		Assert.Equal("SCN_MainMenu", Application.loadedLevelName);
		Assert.True(Find<AudioSource>("BGM_MainMenu").isPlaying);
		Run("click Button_Play");
		Assert.Equal("Dismiss Back", ScreenInView());
		Assert.Equal("123", Text("TXT_HighScore_Value"));
		Assert.Equal(Enumerable.Range(1, 10).Select(level => "UIPlatform_S01_L" + level.ToString("00")), Selectable("ScrollList_Stage01"));
		// Stage 2 lists its two completed levels and the next one.
		Assert.Equal(new[] { "UIPlatform_S02_L01", "UIPlatform_S02_L02", "UIPlatform_S02_L03" }, Selectable("ScrollList_Stage02"));
		// A platform with 3 petals shows a full bar, one with 1 petal shows 0.35, and one with
		// none shows 0.
		Assert.Equal(new[] { 1f, 0.35f, 0f }, new[] { Petals("UIPlatform_S02_L01"), Petals("UIPlatform_S02_L02"), Petals("UIPlatform_S02_L03") });
	}

	[Fact]
	public void MenuButtonsBringInEachScreenAndBack()
	{
		RestartWithProgress();
		Run("click Button_Play", "click Button_NextStage");
		Assert.True(Shown("Panel_Stage02"));
		Assert.False(Shown("Panel_Stage01"));
		Assert.Equal("Button_NextStage is disabled", Run("click Button_NextStage"));
		Run("click Button_PreviousStage");
		Assert.True(Shown("Panel_Stage01"));
		Assert.Equal("Button_PreviousStage is disabled", Run("click Button_PreviousStage"));
		Run("click Button_LevelSelect_Back");
		Assert.Equal("Bring In Forward", ScreenInView());
		Run("click Button_Options");
		Assert.Equal("Bring In Back", ScreenInView());
		Run("click Button_Options_Back", "click Button_Customization");
		Assert.Equal("Dismiss Forward", ScreenInView());
		Assert.True(Shown("Panel_Customization"));
		Run("click CSTM_Button_Back", "click Button_Store");
		Assert.False(Shown("Panel_Customization"));
		Assert.Equal("HIDDEN", ScreenInView());
		Assert.True(Shown("Panel_Store"));
		Assert.Equal("20000", Text("Store_SpriteText_Coins"));
		Run("click Store_Button_Back");
		Assert.False(Shown("Panel_Store"));
		Assert.Equal("Bring In Forward", ScreenInView());
	}

	[Fact]
	public void OptionsAreSavedAndObeyedInTheMenuAndThePauseMenu()
	{
		// Fresh prefs have music, effects and default input on, so one click of each toggle gives
		// 0, 0 and 1.
		Run("click Button_Options", "click Button_MusicToggle", "click Button_SFXToggle", "click Button_InputHardcoreToggle");
		Assert.False(Find<AudioSource>("BGM_MainMenu").isPlaying);
		Assert.Equal(new[] { 0, 0, 1 }, new[] { PlayerPrefs.GetInt("Options_MusicEnabled"), PlayerPrefs.GetInt("Options_SFXEnabled"), PlayerPrefs.GetInt("Options_IsHardCoreInputEnabled") });
		StartLevel();
		Assert.False(Find<AudioSource>("BGM_Music3").isPlaying);
		// Under hardcore input a press on the left half dashes, and the dash sound stays silent
		// because effects are off.
		Run("tap 100 360");
		Assert.True(Player.IsDashing);
		Assert.False(Find<AudioSource>("SFX_Dash00").isPlaying);
		// Toggling the same three options from the pause menu turns music back on at once and
		// saves 1, 1 and 0.
		Run("click HUD_Button_Pause", "click PauseMenu_Button_Options", "click Options_ToggleButton_Music", "click Options_ToggleButton_SFX", "click Options_ToggleButton_InputDefault");
		Assert.True(Find<AudioSource>("BGM_Music3").isPlaying);
		Assert.Equal(new[] { 1, 1, 0 }, new[] { PlayerPrefs.GetInt("Options_MusicEnabled"), PlayerPrefs.GetInt("Options_SFXEnabled"), PlayerPrefs.GetInt("Options_IsHardCoreInputEnabled") });
	}

	[Fact]
	public void LeavingTheMenuFadesOutThroughTheLoadingScene()
	{
		// Fresh prefs have the tutorial unfinished, so Play goes through the loading scene to the
		// tutorial.
		Run("click Button_Play");
		Assert.Equal("SCN_Loading", Application.loadedLevelName);
		Wait(0.1f);
		Assert.Equal("SCN_Tutorial", Application.loadedLevelName);
		RestartWithProgress();
		Run("click Button_Play", "click UIPlatform_S01_L05", "click Button_PlayLevel", "wait 0.5");
		// Half a second after picking a level the two cloud masks are closing in from either side.
		// After another second the camera mask is partly faded.
		Assert.InRange(Find("Mask_Cloud01").transform.localPosition.x, -2.5f, -1f);
		Assert.InRange(Find("Mask_Cloud02").transform.localPosition.x, 1f, 2.5f);
		Wait(1f);
		Assert.InRange(Find<SpriteRenderer>("Mask_Camera").color.a, 0.2f, 0.8f);
		// The menu is left within a second. The loading scene then gives way to the level one
		// frame later.
		RunUntil(() => Application.loadedLevelName != "SCN_MainMenu", 1f);
		Assert.Equal("SCN_Loading", Application.loadedLevelName);
		Host.Step();
		Assert.Equal("SCN_Stage01_Level05", Application.loadedLevelName);
		Load("SCN_MainMenu");
		Run("click Button_Endless", "wait 2.2");
		Assert.Equal("SCN_Level_InfiniteRunner", Application.loadedLevelName);
	}

	[Fact]
	public void CustomizationsAreBoughtEquippedAndWornInLevels()
	{
		RestartWithProgress();
		Run("click Button_Customization", "click Button_ChangeCategory_Down");
		Assert.Equal("SUPERHEROES", Text("CSTM_SpriteText_CategoryName"));
		Run("click CSTM_Bike");
		// The bike costs 2000, so buying it takes the 20000 saved coins to 18000.
		Assert.Equal("2000", Text("SpriteText_CustomizationPrice"));
		Run("click CSTM_Button_Buy");
		Assert.Equal("18000", Text("CSTM_Text_Coins"));
		Assert.Equal("OWNED", Text("SpriteText_CustomizationPrice"));
		Run("click CSTM_Button_Equip");
		Assert.True(Find<MeshRenderer>("HAT_Bike").enabled);
		Run("click CSTM_Button_Unequip");
		Assert.False(Find<MeshRenderer>("HAT_Bike").enabled);
		// Unequipping clears only the equipped flag. The bought flag stays set.
		Assert.Equal(new[] { 0, 1, 0 }, new[] { PlayerPrefs.GetInt("HAT_Bike_Equiped"), PlayerPrefs.GetInt("HAT_Bike_Bought"), PlayerPrefs.GetInt("HAT_Glasses_Equiped") });
		Run("click CSTM_Button_Equip");
		Assert.Equal(1, PlayerPrefs.GetInt("HAT_Bike_Equiped"));
		Assert.Equal(18000, PlayerPrefs.GetInt("Total_Coins"));
		StartLevel();
		Assert.True(Shown("HAT_Bike"));
		Assert.False(Shown("HAT_Glasses"));

		// Saved with two other hats worn: equipping the bike takes both off.
		PlayerPrefs.SetInt("HAT_Bike_Equiped", 0);
		PlayerPrefs.SetInt("HAT_Glasses_Equiped", 1);
		PlayerPrefs.SetInt("HAT_Batham_Bought", 1);
		PlayerPrefs.SetInt("HAT_Batham_Equiped", 1);
		// The hand-written prefs take effect only after the save and restart.
		Restart();
		Run("click Button_Customization", "click Button_ChangeCategory_Down", "click CSTM_Bike", "click CSTM_Button_Equip");
		Assert.Equal(new[] { 1, 0, 0 }, new[] { PlayerPrefs.GetInt("HAT_Bike_Equiped"), PlayerPrefs.GetInt("HAT_Glasses_Equiped"), PlayerPrefs.GetInt("HAT_Batham_Equiped") });
	}
}
