/*
 * Checks achievement completion in two ways: by playing a level with timed taps and swipes, or by
 * pushing the level counters directly. Each test then reads every achievement's IsCompleted flag
 * and its PlayerPrefs entry.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class AchievementTests : Session
{
	static bool Completed(string name)
	{
		// First throws if no achievement has the name, so a renamed achievement fails the test
		// rather than reading as not completed.
		return AchievementsManager.Instance.Achievements.First(a => a.Name == name).IsCompleted;
	}

	[Fact]
	public void SmashingThreeObjectsCompletesTheAchievementForGood()
	{
		string prefs = Path.GetTempFileName();
		try
		{
			Driver.Start(prefs);
			StartLevel();
			RunTo(490);
			Run("tap");
			RunTo(615);
			Run("swipe");
			RunTo(775);
			Run("swipe");
			Assert.False(Completed("Achievement_Smash3"));
			RunTo(845);
			Run("swipe");
			RunTo(930);
			Run("tap");
			RunTo(1020);
			Assert.True(Completed("Achievement_Smash3"));
			// Starting again on the same prefs file must bring back all four achievements as
			// completed, so completion has to outlast a restart.
			Driver.Start(prefs);
			Assert.Equal(new[] { true, true, true, true }, new[] { "Achievement_Distance100", "Achievement_Coins10", "Achievement_Roses1", "Achievement_Smash3" }.Select(Completed));
		}
		finally
		{
			File.Delete(prefs);
		}
	}

	[Fact]
	public void AnAchievementIsNotCompletedBelowItsValue()
	{
		Load("SCN_Stage01_Level01");
		LevelManager levels = LevelManager.Instance;
		levels.AddCoins(19);
		levels.AddRosePedals(1);
		levels.SetDistanceTraveled(99.9f);
		levels.AddObjectsSmashed(2);
		Wait(0.1f);
		// 19 coins and 1 rose already pass Coins10 and Roses1. A distance of 99.9 and 2 smashes
		// stay below 100 and 3, and the level key reads 0 at 19 coins.
		Assert.Equal(new[] { "Achievement_Coins10", "Achievement_Roses1" }, AchievementsManager.Instance.Achievements.Where(a => a.IsCompleted).Select(a => a.Name));
		Assert.Equal(0, PlayerPrefs.GetInt("LevelAchievement_Coins20"));
		levels.AddCoins(1);
		levels.AddRosePedals(1);
		levels.SetDistanceTraveled(100);
		levels.AddObjectsSmashed(1);
		Wait(0.1f);
		// One more of each gives 20 coins, 2 roses, 100 distance and 3 smashes, after which every
		// achievement's key is 1.
		Assert.All(AchievementsManager.Instance.Achievements, a => Assert.Equal(1, PlayerPrefs.GetInt(a.Name)));
	}
}
