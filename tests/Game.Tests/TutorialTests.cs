/*
 * Plays the tutorial scene by reading its prompt text each frame and answering with the input it
 * asks for, then checks the prompt order, the saved rewards, the endless best distance and the
 * prompt timing. PlayTheTutorial loops over frames, records distinct prompts and passes each one
 * to Response to get a command. Response calls Ahead and returns null until the named obstacle or
 * platform is close enough.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests : Session
{
	/// <summary>
	/// These are the expected prompts in order. The tutorial shows another text between each pair,
	/// so they sit at even indices of what is seen.
	/// </summary>
	static readonly string[] prompts =
	{
		"TAP TO JUMP!", "SWIPE RIGHT TO DASH!", "COLLECT THE GEMS!", "COLLECT THE ROSE PETALS!", "JUMP OVER THE OBSTACLE!",
		"DASH THROUGH THE OBSTACLE!", "JUMP ON THE GEM PLATFORM!", "TAP AND HOLD TO \n \n CONTINUOUSLY JUMP!",
		"COLLECT THE MAGNET!", "COLLECT THE GEM MULTIPLIER!", "COLLECT THE MYSTERY BOX!"
	};

	// How far the nearest laid object that matches lies ahead of the player.
	static float Ahead(Func<Vector3, GameObject, bool> match)
	{
		Vector3 player = Player.transform.position;
		// Objects at or behind the player's x, or below -500, are left out. With no match the
		// result is float.MaxValue, so Response waits.
		return Host.SceneObjects.Where(go => go.transform.position.x > player.x && go.transform.position.y > -500 && match(player, go))
			.Select(go => go.transform.position.x - player.x).DefaultIfEmpty(float.MaxValue).Min();
	}

	// What a player does for the prompt shown; null: nothing this frame.
	static string Response(string prompt)
	{
		switch (prompt)
		{
			case "TAP TO JUMP!":
				return "tap";
			case "SWIPE RIGHT TO DASH!":
				return "swipe";
			case "JUMP OVER THE OBSTACLE!":
				return Ahead((p, go) => go.name == "Hurdle") < 15 ? "tap" : null;
			case "DASH THROUGH THE OBSTACLE!":
				return Ahead((p, go) => go.name == "BrickWall") < 25 ? "swipe" : null;
			case "JUMP ON THE GEM PLATFORM!":
				return Ahead((p, go) => go.name == "GemPlatform") < 20 ? "tap" : null;
			case "TAP AND HOLD TO \n \n CONTINUOUSLY JUMP!":
				// Only empty platforms no lower than one unit under the player count.
				return Ahead((p, go) => go.name == "EmptyPlatform(Clone)" && go.transform.position.y > p.y - 1) < 10 ? "hold 5" : null;
		}
		return null;
	}

	// From the menu's Play on a save whose tutorial is not finished, to its complete panel; gives the prompts seen.
	static List<string> PlayTheTutorial()
	{
		Run("click Button_Play");
		RunUntil(() => Application.loadedLevelName == "SCN_Tutorial", 10f);
		Host.Step();
		List<string> seen = new List<string>();
		// The 12000-frame cap ends the loop if the complete panel never shows.
		for (int i = 0; i < 12000 && !Shown("Panel_TutorialCompleteMenu"); i++)
		{
			string prompt = Text("TutorialText");
			// A prompt is recorded only when it differs from the last one recorded, so a prompt
			// shown over many frames counts once.
			if (prompt != "" && (seen.Count == 0 || seen[seen.Count - 1] != prompt))
			{
				seen.Add(prompt);
			}
			string response = Response(prompt);
			if (response == null)
			{
				Host.Step();
			}
			else
			{
				Run(response);
			}
		}
		return seen;
	}

	[Fact]
	public void PlayedAsItsPromptsAskTheTutorialEndsSavedWithItsCoinsAndPetals()
	{
		List<string> seen = PlayTheTutorial();
		Assert.True(Shown("Panel_TutorialCompleteMenu"));
		Assert.Equal(prompts, seen.Where((text, i) => i % 2 == 0));
		// Eleven prompts plus one text after each gives 22.
		Assert.Equal(22, seen.Count);
		Assert.Equal(1, PlayerPrefs.GetInt("Options_IsTutorialFinished"));
		LevelInfo run = LevelManager.Instance.CurrentLevelInfo;
		Assert.True(run.CoinsCollected > 10);
		Assert.Equal((int)run.CoinsCollected, PlayerPrefs.GetInt("Total_Coins"));
		Assert.Equal(1, PlayerPrefs.GetInt("Total_Roses"));
	}

	[Fact]
	public void EndlessFromTheCompletePanelIsJudgedAgainstTheEndlessBestAndKeepsIt()
	{
		// A stored best of 500 lets the test see that a shorter run leaves it unchanged.
		PlayerPrefs.SetFloat("InfiniteRunner_DistanceTraveled", 500);
		PlayTheTutorial();
		Run("click TutorialComplete_Button_InfiniteRunner");
		RunUntil(() => Application.loadedLevelName == "SCN_Level_InfiniteRunner", 10f);
		Host.Step();
		RunUntil(() => Shown("Panel_QuickRevive"), 60f);
		Run("click QuickRevive_Button_Cancel");
		Assert.True(LevelManager.Instance.CurrentLevelInfo.DistanceTravelled < 500);
		Assert.Contains(Text("InfiniteRunnerComplete_FlavorText"), new[] { "OUCH!", "TRY AGAIN!" });
		Assert.Equal(500, PlayerPrefs.GetFloat("InfiniteRunner_DistanceTraveled"));
	}

	[Fact]
	public void AStepWaitsItsFiveSecondsAndTheNextWaitsUntilItIsDone()
	{
		Load("SCN_Tutorial");
		// The first prompt appears between 4.9 and 5.1 seconds after the scene loads.
		Wait(4.9f);
		Assert.Equal("", Text("TutorialText"));
		Wait(0.2f);
		Assert.Equal("TAP TO JUMP!", Text("TutorialText"));
		// A wrong input leaves the prompt in place even after ten seconds.
		Run("swipe", "wait 10");
		Assert.Equal("TAP TO JUMP!", Text("TutorialText"));
		Run("tap", "wait 4.9");
		Assert.Equal("YOU GOT IT!", Text("TutorialText"));
		Run("wait 0.2");
		Assert.Equal("SWIPE RIGHT TO DASH!", Text("TutorialText"));
		Run("tap", "wait 10");
		Assert.Equal("SWIPE RIGHT TO DASH!", Text("TutorialText"));
	}
}
