/*
 * Calls LevelManager directly to check the progress it records. Finish records a run the same way
 * each time: it loads a level, adds coins and petals, sets distance and time, and saves with
 * false. The infinite runner is saved with true instead. Best packs a LevelInfo into one tuple so
 * a single Assert.Equal compares all five values.
 */
using UnityEngine;
using Xunit;

public class ProgressTests : Session
{
	static LevelManager Levels
	{
		get { return LevelManager.Instance; }
	}

	static void Finish(int stage, int level, int coins, int petals, float distance, float time)
	{
		Levels.LoadNewLevel(stage, level);
		Levels.AddCoins(coins);
		Levels.AddRosePedals(petals);
		Levels.SetDistanceTraveled(distance);
		Levels.SetTime(time);
		Levels.SaveLevel(false);
	}

	/// <summary>
	/// The tuple order is coins, petals, distance, time and completed.
	/// </summary>
	static (float, int, float, float, bool) Best(LevelInfo info)
	{
		return (info.CoinsCollected, info.PetalsCollected, info.DistanceTravelled, info.Time, info.IsCompleted);
	}

	[Fact]
	public void ProgressCallsMoveThroughLevelsAndGiveTheBests()
	{
		Finish(1, 3, 40, 2, 120, 55);
		Assert.Equal(40, PlayerPrefs.GetInt("Total_Coins"));
		// NextLevel moves from stage 1 level 3 to level 4.
		Assert.True(Levels.NextLevel());
		Assert.Equal((1, 4), (Levels.CurrentStage, Levels.CurrentLevel));
		Levels.LoadLevel(3);
		Assert.Equal((40f, 2, 120f, 55f, true), Best(Levels.HighScoreLevelInfo));
		// The two-dimensional counts are indexed from zero, so [0, 2] is stage 1, level 3.
		Assert.Equal(2, Levels.GetPetalCounts()[0, 2]);
		// NextStage keeps the level number, so stage 1 level 3 becomes stage 2 level 3, where
		// nothing has been saved yet.
		Assert.True(Levels.NextStage());
		Assert.Equal((2, 3), (Levels.CurrentStage, Levels.CurrentLevel));
		Assert.Equal((0f, 0, 0f, 0f, false), Best(Levels.HighScoreLevelInfo));
		Levels.LoadStage(1);
		Assert.Equal((1, 3), (Levels.CurrentStage, Levels.CurrentLevel));
		Assert.Equal(40, Levels.HighScoreLevelInfo.CoinsCollected);
		Levels.LoadInfiniteRunner();
		Levels.SetDistanceTraveled(250);
		Levels.SaveLevel(true);
		Levels.LoadNewLevel(1, 3);
		Levels.LoadInfiniteRunner();
		// The infinite runner reports stage 0, level 0. Its best of 250 survives a stage level
		// loaded in between.
		Assert.Equal((0, 0), (Levels.CurrentStage, Levels.CurrentLevel));
		Assert.Equal(250, Levels.HighScoreLevelInfo.DistanceTravelled);
	}

	[Fact]
	public void AStagesPetalCountsComeInLevelOrderForAllTenLevels()
	{
		int[] petals = { 1, 2, 3, 0, 0, 0, 0, 0, 2, 3 };
		for (int i = 0; i < petals.Length; i++)
		{
			// Level i + 1 in the prefs appears at index i of the returned array.
			PlayerPrefs.SetInt("Stage1Level" + (i + 1) + "_PetalsCollected", petals[i]);
		}
		Assert.Equal(petals, Levels.GetPetalCounts(1));
	}

	[Fact]
	public void BetterValuesAreKeptWorseNotAndTheBestTimeIsTheLowest()
	{
		Finish(1, 1, 30, 2, 100, 50);
		Finish(1, 1, 10, 1, 50, 60);
		// A worse second run changes none of the kept values.
		Assert.Equal((30f, 2, 100f, 50f, true), Best(Levels.GetLevelInfo(1, 1)));
		Finish(1, 1, 35, 3, 110, 40);
		// The time of 40 replaces 50 because lower is better, while the other values replace
		// theirs because higher is better.
		Assert.Equal((35f, 3, 110f, 40f, true), Best(Levels.GetLevelInfo(1, 1)));
		// Every run's coins go to the total, not just the best: 30 + 10 + 35 = 75.
		Assert.Equal(75, PlayerPrefs.GetInt("Total_Coins"));
	}

	[Fact]
	public void LevelTenLeadsToTheNextStageAndTheLastStageEnds()
	{
		Finish(1, 10, 0, 0, 0, 0);
		Assert.Equal(1, Levels.LastStageCompleted);
		// After level 10, NextLevel moves on to level 1 of the next stage.
		Assert.True(Levels.NextLevel());
		Assert.Equal((2, 1), (Levels.CurrentStage, Levels.CurrentLevel));
		Finish(2, 10, 0, 0, 0, 0);
		// Stage 2 is the last stage, so after its level 10 neither NextLevel nor NextStage can
		// move on.
		Assert.False(Levels.NextLevel());
		Assert.False(Levels.NextStage());
		Levels.LoadNewLevel(2, 4);
		// A failed NextStage leaves the current stage and level as they were.
		Assert.False(Levels.NextStage());
		Assert.Equal((2, 4), (Levels.CurrentStage, Levels.CurrentLevel));
		Finish(1, 10, 0, 0, 0, 0);
		// Finishing stage 1 again does not lower the saved last stage from 2.
		Assert.Equal(2, PlayerPrefs.GetInt("LastStageCompleted"));
	}

	[Fact]
	public void TheEndlessBestIsKeptWhenAWorseRunFollows()
	{
		Levels.LoadInfiniteRunner();
		Levels.AddCoins(20);
		Levels.SetDistanceTraveled(300);
		Levels.SetTime(90);
		Levels.SaveLevel(true);
		Levels.LoadInfiniteRunner();
		Levels.AddCoins(5);
		Levels.SetDistanceTraveled(100);
		Levels.SetTime(30);
		Levels.SaveLevel(true);
		LevelInfo best = Levels.GetInfiniteRunnerLevelInfo();
		// The better run is kept as a whole, including its time of 90. This differs from stage
		// levels, where the lowest time is the one kept.
		Assert.Equal((20f, 300f, 90f), (best.CoinsCollected, best.DistanceTravelled, best.Time));
	}
}
