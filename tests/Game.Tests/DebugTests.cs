/*
 * Drives the in-game debug window. It reads the labels the window draws for the current run, the
 * bests and the totals, types commands into its field and checks what each delete command resets.
 * It also checks the frame-rate label and its colour.
 */
using UnityEngine;
using Xunit;

public class DebugTests : Session
{
	// The labels of the next frame: a typed command runs after the window has drawn its own.
	static string Labels()
	{
		Host.Step();
		return string.Join("|", Host.Labels);
	}

	[Fact]
	public void TheWindowShowsTheRunBestsAndTotalsAndRunsTypedCommands()
	{
		LevelManager.Instance.LoadNewLevel(1, 1);
		LevelManager.Instance.AddCoins(12);
		// Saving 12 coins for level 1-1 before the run gives the best and total figures the labels
		// show, kept apart from the 14 picked up during the run.
		LevelManager.Instance.SaveLevel(false);
		StartLevel();
		RunTo(220);
		string shown = Labels();
		Assert.Contains("Stage1 Level 1|Coins: 14|Roses: 1|Distance: 2", shown);
		Assert.Contains("|Max Coins: 12|", shown);
		Assert.Contains("|Total Coins: 12|", shown);
		Assert.Contains("|HAT_Glasses - B:Y E:Y|HAT_Batham - B:N E:N|", shown);
		Assert.Contains("|HeadStart Lvl1 2|HeadStart Lvl2 0|HeadStart Lvl3 0", shown);
		Run("type level 4", "type stage 2");
		Assert.StartsWith("Stage2 Level 4|Coins: 0|", Labels());
		BoostManager.Instance.UseHeadStart(1);
		OptionsManager.Instance.IsMusicEnabled = false;
		LevelManager.Instance.LastStageCompleted = 1;
		// Each delete clears only its own part. The head start used above reads 2 again, music is
		// back on, and the level, stage and achievement values return to 0.
		Run("type delete store", "type delete boosts", "type delete customizations", "type delete options", "type delete level", "type delete achievements");
		shown = Labels();
		Assert.Contains("|Total Coins: 0|", shown);
		Assert.Contains("|HeadStart Lvl1 2|", shown);
		Assert.Contains("|HAT_Glasses - B:N E:N|", shown);
		Assert.Equal(1, PlayerPrefs.GetInt("Options_MusicEnabled"));
		Assert.Equal(0, PlayerPrefs.GetInt("Stage1Level1_CoinsCollected"));
		Assert.Equal(0, LevelManager.Instance.LastStageCompleted);
		Assert.Equal(0, PlayerPrefs.GetInt("Achievement_Coins10"));
		Run("type delete all");
		// delete all removes even the key that marks the levels as set up.
		Assert.False(PlayerPrefs.HasKey("Initialized_Levels"));
	}

	[Theory]
	[InlineData("delete everything")]
	[InlineData("level x")]
	[InlineData("stage x")]
	[InlineData("level 4 4")]
	public void AnUnknownOrMalformedCommandStaysInTheFieldAndChangesNothing(string command)
	{
		StoreManager.Instance.ChangeTotalCoins(7);
		Load("SCN_Stage01_Level01");
		Wait(1);
		string shown = Labels();
		// A rejected command leaves the labels unchanged and stays in the field. Typing delete
		// store after it therefore makes a malformed line too, and the 7 total coins still show.
		Run("type " + command);
		Assert.Equal(shown, Labels());
		Run("type delete store");
		Assert.Equal(shown, Labels());
	}

	[Fact]
	public void TheFrameRateIsShownInGreen()
	{
		Load("SCN_Stage01_Level01");
		Wait(1);
		Assert.Contains("60.0FPS", Host.Labels);
		Assert.Equal(Color.green, GUI.color);
	}
}
