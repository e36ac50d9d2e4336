/*
 * Plays the first level along a fixed route of taps and swipes keyed to the player's x. It checks
 * what the hazards do: smashable walls, floors and knights under the dash upgrades, knights and
 * pokers that kill, and the quick revive and lose panels after a death. It also checks the
 * analytics lines written for deaths and what a revive or a restart puts back.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

public class HazardTests : Session
{
	/// <summary>
	/// Each entry is an x position and the command to run on reaching it, listed in rising x so
	/// that PlayTo meets them in order.
	/// </summary>
	static readonly string[] route = { "270 tap", "490 tap", "615 swipe", "775 swipe", "845 swipe", "940 swipe", "1075 swipe", "1230 tap" };

	static float X
	{
		get { return Player.transform.position.x; }
	}

	// Runs to x, jumping over the random boost, the gap and the poker and dashing through the rest.
	static void PlayTo(float x)
	{
		foreach (string move in route)
		{
			string[] atAndCommand = move.Split(' ');
			float at = float.Parse(atAndCommand[0], CultureInfo.InvariantCulture);
			// A move runs only if it lies before the target and the player has not yet passed it,
			// so a later PlayTo skips moves already behind. For example, PlayTo(1120) after
			// PlayTo(600) starts at 615 swipe and stops after 1075 swipe.
			if (at < x && X < at)
			{
				RunTo(at);
				Run(atAndCommand[1]);
			}
		}
		RunTo(x);
	}

	// Runs into what stands at x and waits for the game to take the death in.
	static void DieAt(float x)
	{
		// Route moves past x - 40 are left out, so the player meets the hazard unprotected. For
		// example, DieAt(500) plays only 270 tap and never jumps at 490.
		PlayTo(x - 40);
		RunTo(x + 60, 3.5f);
	}

	[Theory]
	[InlineData(false, 9f, 0f)]
	[InlineData(true, 25f, 3f)]
	public void DashingSmashesWallsFloorsAndKnightsAsTheUpgradesSay(bool upgraded, float thrown, float treasure)
	{
		// Without the upgrades the first fragment ends 9 from (651, 3, 0), rounded to two
		// decimals, and no treasure coins are added. With both upgrades it ends 25 away and the
		// smashes add 3 coins.
		if (upgraded)
		{
			Singleton<UpgradeManager>.Instance.BuyUpgrade("DashExplosion");
			Singleton<UpgradeManager>.Instance.BuyUpgrade("HiddenTreasure");
		}
		StartLevel();
		PlayTo(600);
		// Coins are read at 600, so only what the stretch up to 1120 adds is compared with the
		// treasure bonus.
		float coins = Singleton<LevelManager>.Instance.CurrentLevelInfo.CoinsCollected;
		PlayTo(1120);
		Assert.True(Player.IsAlive);
		Assert.False(Find<SCR_Smashable>("BrickWall").IsObjectActive);
		Assert.False(Find<MeshRenderer>("BrickWall").enabled);
		Assert.Equal(thrown, Vector3.Distance(Find("BrickWall").transform.Find("Fragment01").position, new Vector3(651, 3, 0)), 2);
		Assert.False(Find<SCR_Smashable>("BreakableFloor").IsObjectActive);
		Assert.False(Find<SCR_Enemy>("ENM_Knight").IsObjectActive);
		Assert.Equal(coins + treasure, Singleton<LevelManager>.Instance.CurrentLevelInfo.CoinsCollected);
	}

	[Fact]
	public void KnightsAssembleAndFallApartPokersPokeAndTouchingEitherKills()
	{
		StartLevel();
		PlayTo(1060);
		// The knight's mesh stays hidden at 1060. By 1070 it shows and the assemble animation
		// plays, and running on into it kills.
		Assert.False(Find<MeshRenderer>("knight").enabled);
		RunTo(1070);
		Assert.True(Find<MeshRenderer>("knight").enabled);
		Assert.True(Find<Animation>("Knight").IsPlaying("ANI_Knight_Assemble"));
		RunTo(1100, 1.5f);
		Assert.False(Player.IsAlive);
		Assert.False(Find<MeshRenderer>("knight").enabled);
		Run("wait 1", "click QuickRevive_Button_UseRevive");
		PlayTo(1210);
		// The poker sits at y 0 at 1210 and is up at 4 by 1225, and running into it at 1250 kills.
		Assert.Equal(0f, Find("FBX_Poker").transform.position.y);
		RunTo(1225);
		Assert.Equal(4f, Find("FBX_Poker").transform.position.y);
		RunTo(1250, 1f);
		Assert.False(Player.IsAlive);
	}

	[Fact]
	public void DeathsPastTheCheckpointOfferAQuickReviveUsedOrBoughtOrTheLosePanel()
	{
		// 2000 coins is exactly the revive price: buying one at the second death leaves
		// Total_Coins at 0, so the buy button is disabled at the third death.
		Singleton<StoreManager>.Instance.ChangeTotalCoins(2000);
		Singleton<BoostManager>.Instance.UseQuickRevive();
		StartLevel();
		DieAt(500);
		Assert.True(Shown("Panel_QuickRevive"));
		Run("click QuickRevive_Button_UseRevive");
		Assert.False(Shown("Panel_QuickRevive"));
		Assert.True(Player.IsAlive);
		// A revive puts the player back at the checkpoint, between x 415 and 422.
		Assert.InRange(X, 415f, 422f);
		DieAt(650);
		Assert.Equal("QuickRevive_Button_UseRevive is disabled", Run("click QuickRevive_Button_UseRevive"));
		Run("click QuickRevive_Button_Buy&UseRevive");
		Assert.Equal(0, PlayerPrefs.GetInt("Total_Coins"));
		Assert.InRange(X, 415f, 422f);
		DieAt(500);
		Assert.Equal("QuickRevive_Button_Buy&UseRevive is disabled", Run("click QuickRevive_Button_Buy&UseRevive"));
		Run("click QuickRevive_Button_Cancel");
		Assert.True(Shown("Panel_LoseMenu"));
		Assert.Equal("LEVEL 1", Text("SpriteText_LoseLevelInfo"));
		Run("click Lose_Button_Restart");
		Assert.False(Shown("Panel_LoseMenu"));
		Assert.Equal(new Vector3(-5, 12, 0), Player.transform.position);
		Assert.Equal(GameState.Loading, Game.GameState);
	}

	// Before the checkpoint a death shows the lose panel at once; after it, the quick revive panel
	// (its buttons as the revives left and the coins against the price allow) until its time runs out.
	[Fact]
	public void DieShowsTheLosePanelBeforeTheCheckpointOrOnceTheReviveTimeRunsOut()
	{
		// 1999 coins is one short of the price, so the buy button starts disabled, and the single
		// coin added near the end enables it.
		Singleton<StoreManager>.Instance.ChangeTotalCoins(1999);
		StartLevel();
		RunTo(440);
		Player.Die(DeathType.FellDown);
		Wait(1.1f);
		// Cancelling the offered revive and restarting leaves the revive unused, as the enabled
		// button at the next death past the checkpoint shows.
		Run("click QuickRevive_Button_Cancel", "click Lose_Button_Restart");
		// 200 lies before the checkpoint, and 440 lies past it.
		RunTo(200);
		Player.Die(DeathType.FellDown);
		Wait(1.1f);
		Assert.True(Shown("Panel_LoseMenu"));
		Assert.False(Shown("Panel_QuickRevive"));
		Run("click Lose_Button_Restart");
		RunTo(440);
		Player.Die(DeathType.FellDown);
		Wait(1.1f);
		Assert.True(Find<UIButton>("QuickRevive_Button_UseRevive").controlIsEnabled);
		Assert.False(Find<UIButton>("QuickRevive_Button_Buy&UseRevive").controlIsEnabled);
		Wait(5);
		// Five seconds into the offer the timer reads between 4.5 and 5. Five more seconds end it
		// and the lose panel replaces the offer.
		Assert.InRange(float.Parse(Text("QuickRevive_SpriteText_Timer"), CultureInfo.InvariantCulture), 4.5f, 5f);
		Wait(5);
		Assert.True(Shown("Panel_LoseMenu"));
		Assert.False(Shown("Panel_QuickRevive"));
		Run("click Lose_Button_Restart");
		Singleton<StoreManager>.Instance.ChangeTotalCoins(1);
		RunTo(440);
		Player.Die(DeathType.FellDown);
		Wait(1.1f);
		Assert.True(Find<UIButton>("QuickRevive_Button_Buy&UseRevive").controlIsEnabled);
	}

	[Fact]
	public void DeathsAreSentToAnalyticsWithTheRetriesSoFar()
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		// Analytics events are read from standard output, which is swapped for a StringWriter and
		// restored in finally even if a step throws.
		Console.SetOut(output);
		try
		{
			StartLevel();
			DieAt(500);
			Run("click QuickRevive_Button_UseRevive");
			DieAt(650);
			Run("click QuickRevive_Button_UseRevive");
			DieAt(1100);
		}
		finally
		{
			Console.SetOut(console);
		}
		// The value counts the retries before each death, 0, 1 and 2, and the smack at 650 is
		// logged at an x starting with 649.
		Assert.Contains("GA design event Death:FellDown value 0 at (", output.ToString());
		Assert.Contains("GA design event Death:SmackedIntoObject value 1 at (649", output.ToString());
		Assert.Contains("GA design event Death:KilledByEnemy value 2 at (", output.ToString());
	}

	[Fact]
	public void ARevivePutsBackTheCheckpointAndARestartTheStart()
	{
		StartLevel();
		PlayTo(700);
		// Passing 700 breaks the brick wall, and the revive after the death at 800 must rebuild
		// it.
		Assert.False(Find<SCR_Smashable>("BrickWall").IsObjectActive);
		DieAt(800);
		Run("click QuickRevive_Button_UseRevive");
		Assert.InRange(X, 415f, 422f);
		Assert.Equal(2f, Player.transform.position.y, 1);
		Assert.True(Find<SCR_Smashable>("BrickWall").IsObjectActive);
		Assert.True(Find<MeshRenderer>("BrickWall").enabled);
		Run("click HUD_Button_Pause", "click PauseMenu_Button_Restart");
		Assert.Equal(new Vector3(-5, 12, 0), Player.transform.position);
		// After the pause-menu restart the flower pedal is active again, alongside the start
		// position.
		Assert.True(Find<SCR_Collectable>("FlowerPedal").IsObjectActive);
	}
}
