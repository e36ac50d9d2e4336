/*
 * Plays stage levels through the Session helpers and checks the camera, movement, input gestures,
 * collectables, boosts, the finish screens, saved results and the pause menu. Level runs are
 * scripted by PlayTo, which walks the route table and does each move the player has not yet
 * passed. Finish extends that to the end of the level, and RestartUntil retries the level from the
 * pause menu until a random boost comes out as needed. Each test starts from the fresh in-memory
 * prefs that the Session constructor gives it.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : Session
{
	/// <summary>
	/// Each entry is an x position and a command, split on the space. The entries must stay in
	/// rising x order, because PlayTo skips any move the player is already past, so an entry placed
	/// after a larger x would never run.
	/// </summary>
	static readonly string[] route = { "270 tap", "490 tap", "615 swipe", "775 swipe", "845 swipe", "940 swipe", "1075 swipe", "1230 tap" };

	static Vector3 Position
	{
		get { return Player.transform.position; }
	}

	static float Coins
	{
		// The count is parsed with the invariant culture so a value like 12.5 reads the same on
		// any machine. It is a float because a coin multiplier can leave a half coin.
		get { return float.Parse(Text("HUD_SpriteText_CoinCount"), CultureInfo.InvariantCulture); }
	}

	// The collectables taken so far.
	static SCR_Collectable[] Taken()
	{
		// A collectable counts as taken once its object is no longer active. Objects without the
		// component give null and are dropped.
		return Host.SceneObjects.Select(go => go.GetComponent<SCR_Collectable>()).Where(c => c != null && !c.IsObjectActive).ToArray();
	}

	// Runs to x, jumping over the random boost, the gap and the poker and dashing through the rest.
	static void PlayTo(float x)
	{
		foreach (string move in route)
		{
			string[] atAndCommand = move.Split(' ');
			float at = float.Parse(atAndCommand[0], CultureInfo.InvariantCulture);
			// A move runs only if it lies before the target and ahead of the player. For example,
			// PlayTo(310) after RunTo(265) does the tap at 270 and skips the 490 tap, since 490 is
			// not below 310.
			if (at < x && Position.x < at)
			{
				RunTo(at);
				Run(atAndCommand[1]);
			}
		}
		// The player always ends at x itself, even when no route move was due.
		RunTo(x);
	}

	static void Finish(bool jumpToCatapult)
	{
		// 1750 is past the last route entry, so the whole route is played.
		PlayTo(1750);
		if (jumpToCatapult)
		{
			Run("tap");
		}
		// This waits at most 20 seconds (1200 frames) and asserts nothing itself. The test's later
		// asserts on the panel catch a finish that never came.
		RunUntil(() => Shown("Panel_LevelCompleteMenu"), 20f);
	}

	// Restarts from the pause menu until the random boost at 280 has done what is asked.
	static bool RestartUntil(Func<bool> done)
	{
		// The loop is capped at 200 tries. A false result lets the caller's Assert.True fail
		// instead of looping forever.
		for (int i = 0; i < 200; i++)
		{
			// 290 is past the boost at 280, so done() sees what that boost turned into.
			RunTo(290);
			if (done())
			{
				return true;
			}
			// A restart reloads the level, so the next try draws a new random boost.
			Run("click HUD_Button_Pause", "click PauseMenu_Button_Restart");
		}
		return false;
	}

	[Fact]
	public void TheCameraScrollsInThenThePlayerRunsJumpsDashesAndTheHudCounts()
	{
		Load("SCN_Stage01_Level01");
		Wait(1);
		// One second after the load the intro camera is still scrolling in. By 3.2 seconds the
		// state is Playing.
		Assert.Equal(GameState.Loading, Game.GameState);
		Assert.Equal(-5f, Position.x);
		Assert.InRange(Find("Main Camera").transform.position.x, -70f, -60f);
		Wait(2.2f);
		Assert.Equal(GameState.Playing, Game.GameState);
		Assert.True(Player.IsIntroAnimationPlaying);
		float x = Position.x;
		Run("wait 0.5");
		// The precision of 0 rounds both values to whole units: 0.5 seconds of running covers
		// about 20 units.
		Assert.Equal(x + 20f, Position.x, 0);
		Run("tap", "wait 0.2");
		Assert.True(Position.y > 5f);
		Run("wait 1", "hold 1.5");
		Assert.True(Position.y > 5f);
		Run("wait 1.5", "swipe");
		x = Position.x;
		Wait(0.2f);
		Assert.True(Player.IsDashing);
		Assert.True(Position.x > x + 15f);
		RunTo(250);
		// The camera stays 5 units ahead of the player, checked to one decimal place.
		Assert.Equal(Position.x + 5f, Find("Main Camera").transform.position.x, 1);
		SCR_Collectable[] taken = Taken();
		// With no multiplier picked up, the HUD coin count equals the number of coins taken.
		Assert.Equal(taken.Count(c => c.type == CollectableType.Coin), Coins);
		Assert.True(Coins > 0);
		Assert.Equal(taken.Count(c => c.type == CollectableType.RosePedal).ToString(), Text("HUD_SpriteText_RosePedalCount"));
		// The HUD shows a tenth of the x travelled since the start, with an "M" suffix. It may
		// read up to one below that exact value.
		float distance = (Position.x - Game.StartPosition) / 10;
		Assert.InRange(float.Parse(Text("HUD_SpriteText_Distance").TrimEnd('M')), distance - 1, distance);
	}

	// Default input: a press moved right past the dash distance dashes, any other press jumps unless
	// it is on a HUD button; hardcore input: the left half dashes, the right half jumps.
	[Theory]
	[InlineData(false, 960, 360, 0, "jump")]
	[InlineData(false, 512, 360, 128, "dash")]
	[InlineData(false, 700, 360, -100, "jump")]
	[InlineData(false, 1210, 670, 0, "none")]
	[InlineData(true, 320, 360, 0, "dash")]
	[InlineData(true, 960, 360, 0, "jump")]
	[InlineData(true, 1210, 670, 0, "none")]
	public void GesturesTellTapsFromLinesAndTheHardcoreHalves(bool hardcore, float x, float y, float move, string seen)
	{
		// Hardcore input is switched on from the main menu's options before the level loads.
		if (hardcore)
		{
			Run("click Button_Options", "click Button_InputHardcoreToggle");
		}
		StartLevel();
		Wait(0.5f);
		// The press starts at (x, y) and moves right by move/3 on each of three frames, then is
		// released on a fourth. For example, 512 with 128 is seen at 512, 554.67, 597.33 and 640.
		Host.MousePosition = new Vector2(x, y);
		Host.MouseHeld = true;
		for (int i = 1; i <= 3; i++)
		{
			Host.Step();
			Host.MousePosition = new Vector2(x + move * i / 3, y);
		}
		Host.Step();
		Host.MouseHeld = false;
		Wait(0.1f);
		// A dash outranks a jump. Otherwise a height above 3 counts as a jump, and anything else
		// as no action.
		Assert.Equal(seen, Player.IsDashing ? "dash" : Position.y > 3f ? "jump" : "none");
	}

	[Fact]
	public void CoinsPetalsSpawnedCoinsAndTheGemPlatformCount()
	{
		StartLevel();
		GameObject[] spawned = Host.SceneObjects.Where(go => go.name == "Coin(Clone)").ToArray();
		Vector3[] points = Host.SceneObjects.Where(go => go.name.StartsWith("SpawnPoint")).Select(go => go.transform.position).ToArray();
		Assert.Equal(6, spawned.Length);
		Assert.All(spawned, coin => Assert.Contains(coin.transform.position, points));
		// The cast truncates the offset from x 140 into 30-unit bands, so x 155 falls in band 0
		// and x 175 in band 1. The six coins must cover exactly two bands.
		Assert.Equal(2, spawned.Select(coin => (int)((coin.transform.position.x - 140f) / 30f)).Distinct().Count());
		RunTo(85);
		Assert.Equal(5f, Coins);
		RunTo(265);
		Assert.Equal(14f, Coins);
		Assert.Equal("1", Text("HUD_SpriteText_RosePedalCount"));
		// Taking the petal hides the flower's mesh.
		Assert.False(Find<MeshRenderer>("FlowerObject").enabled);
		PlayTo(310);
		// The jump at 310 reaches the gem platform, which is higher than 15 and holds the coins
		// that bring the count to 24.
		Run("tap", "wait 1.3");
		Assert.True(Position.y > 15f);
		Assert.Equal(24f, Coins);
	}

	[Fact]
	public void BoostsPullCoinsMultiplyThemAndQueueMysteryBoxes()
	{
		StartLevel();
		RunTo(110);
		Assert.False(Shown("HUD_Magnet"));
		bool pulled = false;
		// The position is sampled every 5 units between 125 and 210. A pull is any active
		// collectable away from its OriginalPosition at one of those stops.
		for (float x = 125; x < 215; x += 5)
		{
			RunTo(x);
			pulled |= Host.SceneObjects.Select(go => go.GetComponent<SCR_Collectable>()).Any(c => c != null && c.IsObjectActive && c.transform.position != c.OriginalPosition);
		}
		Assert.True(pulled);
		Assert.True(Shown("HUD_Magnet"));
		Assert.Equal("0:08", Text("HUD_SpriteText_PowerupTimeRemaining"));
		PlayTo(530);
		Assert.False(Shown("HUD_Magnet"));
		// The timer text is empty once no boost is running.
		Assert.Equal("", Text("HUD_SpriteText_PowerupTimeRemaining"));

		Assert.True(RestartUntil(() => Shown("HUD_Multiplier")));
		float coins = Coins;
		RunTo(300);
		Run("tap", "wait 1.3");
		// The multiplier gives a count that ends in a half, which is why Coins is a float.
		Assert.Equal(coins + 12.5f, Coins);

		Assert.True(RestartUntil(() => Game.QueuedMysteryBoxes == 1));
		Finish(false);
		Assert.Equal("X1", Text("LevelComplete_SpriteText_MysteryBoxAmount"));
		Assert.Equal("19", Text("LevelComplete_SpriteText_CoinCount"));
		// The queued box is written to the saved consumable count when the level completes.
		Assert.Equal(1, PlayerPrefs.GetInt("Consumable_MysteryBox"));

		SCR_BoostObjectSpawner spawner = Find<SCR_BoostObjectSpawner>("BoostSpawner");
		// Zeroing all three rates means the restarted level spawns no boost, and the spawner's
		// collider is switched off as well.
		spawner.coinMagnetSpawnRate = spawner.coinMultiplierSpawnRate = spawner.mysteryBoxSpawnRate = 0;
		Run("click LevelComplete_Button_Restart");
		Assert.False(Shown("MysteryBox") || Shown("CoinMultiplier") || Shown("CoinMagnet"));
		Assert.False(spawner.collider.enabled);
	}

	[Fact]
	public void TheMagnetDrawsInAndCountsACoinAboveTheRunThatStaysWithoutIt()
	{
		StartLevel();
		RunTo(240);
		// With the magnet from the route active, the coin above the run is drawn in and taken, and
		// it is counted in the HUD.
		SCR_Collectable coin = Find<SCR_Collectable>("CoinAbove01");
		Assert.False(coin.IsObjectActive);
		Assert.Equal(Taken().Count(c => c.type == CollectableType.Coin), Coins);

		StartLevel();
		// StartLevel has reloaded the level, and switching off the magnet boost before running
		// leaves the coin untouched at its placed position.
		Find("Boost_CoinMagnet").SetActive(false);
		RunTo(240);
		coin = Find<SCR_Collectable>("CoinAbove01");
		Assert.True(coin.IsObjectActive);
		Assert.Equal(new Vector3(220, 8, 0), coin.transform.position);
	}

	[Theory]
	[InlineData("SCN_Stage01_Level01", true, "SCN_Stage01_Level02")]
	[InlineData("SCN_Stage01_Level10", false, "SCN_Stage02_Level01")]
	[InlineData("SCN_Stage02_Level10", false, "SCN_MainMenu")]
	public void TheRampAndCatapultFinishTheLevelWhichIsSavedBeforeTheNext(string scene, bool jumpToCatapult, string next)
	{
		StartLevel(scene);
		PlayTo(1470);
		// At x 1470 every scene stands at height 22, checked to whole units.
		Assert.Equal(22f, Position.y, 0);
		Finish(jumpToCatapult);
		// The catapult background appears only when the player does not jump at the end.
		Assert.Equal(!jumpToCatapult, Shown("SPR_CatapultBackground"));
		Assert.Contains(Text("LevelComplete_FlavorText"), new[] { "WHAT A RUN!", "PERFECT RUN!", "UNSTOPPABLE!" });
		Assert.Equal("19", Text("LevelComplete_SpriteText_CoinCount"));
		Assert.Equal("2", Text("LevelComplete_SpriteText_RosePetalCount"));
		// The level number is read from fixed positions in the scene name. For example,
		// "SCN_Stage02_Level10" gives "02" and "10", so the key prefix is "Stage2Level10_".
		string level = "Stage" + int.Parse(scene.Substring(9, 2)) + "Level" + int.Parse(scene.Substring(17)) + "_";
		Assert.Equal(19, PlayerPrefs.GetInt(level + "CoinsCollected"));
		Assert.Equal(2, PlayerPrefs.GetInt(level + "PetalsCollected"));
		Assert.Equal(1, PlayerPrefs.GetInt(level + "IsCompleted"));
		Assert.InRange(PlayerPrefs.GetFloat(level + "DistanceTraveled"), 170f, 200f);
		// The time screen shows "0:" followed by the saved time's whole seconds padded to two
		// digits.
		Assert.Equal("0:" + ((int)PlayerPrefs.GetFloat(level + "Time")).ToString("00"), Text("LevelComplete_SpriteText_Time"));
		// The fresh prefs of each test make the total equal to this one run's 19 coins.
		Assert.Equal(19, PlayerPrefs.GetInt("Total_Coins"));
		Run("click LevelComplete_Button_NextLevel", "wait 0.1");
		// Level 10 of stage 1 leads to stage 2, and level 10 of stage 2 returns to the main menu.
		Assert.Equal(next, Application.loadedLevelName);
	}

	[Fact]
	public void ThePauseMenuStopsResumesShowsOptionsRestartsAndQuits()
	{
		StartLevel();
		RunTo(100);
		Run("click HUD_Button_Pause");
		float x = Position.x;
		Wait(1);
		Assert.True(Shown("Panel_PauseMenu"));
		// While paused the player does not move for a full second.
		Assert.Equal(x, Position.x);
		Run("click PauseMenu_Button_Options");
		Assert.True(Shown("Panel_OptionsMenu"));
		Assert.False(Shown("Panel_PauseMenu"));
		Run("click Options_Button_Back", "click PauseMenu_Button_Resume", "wait 0.5");
		Assert.False(Shown("Panel_PauseMenu"));
		Assert.Equal(x + 20f, Position.x, 0);
		Run("click HUD_Button_Pause", "click PauseMenu_Button_Restart");
		Assert.False(Shown("Panel_PauseMenu"));
		// A restart puts the player back at the start position with the coin count at zero.
		Assert.Equal(new Vector3(-5, 12, 0), Position);
		Assert.Equal(0f, Coins);
		RunTo(20);
		Run("click HUD_Button_Pause", "click PauseMenu_Button_Quit", "wait 0.1");
		Assert.Equal("SCN_MainMenu", Application.loadedLevelName);
		// After quitting from the pause menu the main menu runs at normal time scale.
		Assert.Equal(1f, Time.timeScale);
	}
}
