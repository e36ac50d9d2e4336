/*
 * Plays endless mode from the main menu with a head start and quick revives. It checks the pooled
 * platform pieces ahead of and behind the player and that collectables are hidden during the dash
 * and shown again after a revive. It finishes with the saved best distance, the consumable counts
 * and the coin counter after a restart.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EndlessTests : Session
{
	static bool Showing(string name)
	{
		return Host.SceneObjects.Any(go => go.name == name && go.activeInHierarchy);
	}

	// The platform pieces in play (scenery left out).
	static SCR_PooledObject[] Pieces()
	{
		return Host.SceneObjects.Select(go => go.GetComponent<SCR_PooledObject>()).Where(p => p != null && p.IsObjectActive && !p.name.StartsWith("ART_")).ToArray();
	}

	[Fact]
	public void AHeadStartDashesOverHiddenCoinsThenTheRunGoesOnToItsSavedBest()
	{
		// 1000 stored endless coins let the later check show that the run leaves that saved value
		// untouched.
		PlayerPrefs.SetInt("InfiniteRunner_CoinsCollected", 1000);
		Run("click Button_Endless");
		RunUntil(() => Application.loadedLevelName == "SCN_Level_InfiniteRunner", 10);
		Host.Step();
		RunUntil(() => Showing("Panel_PrestartMenu"), 10);
		Run("wait 1.5", "click Prestart_Button_HeadStart_Lvl1", "wait 2");
		Assert.False(Showing("Panel_PrestartMenu"));
		Assert.True(Player.IsSuperDashing);
		Assert.True(Time.timeScale > 1.1f);
		float x = Player.transform.position.x;
		SCR_PooledObject[] pieces = Pieces();
		// During the dash, pieces reach more than 60 ahead of the player and none is left more
		// than 160 behind. Every collectable on them is inactive.
		Assert.True(pieces.Max(p => p.transform.position.x) > x + 60);
		Assert.True(pieces.Min(p => p.transform.position.x) > x - 160);
		Assert.Contains(pieces, p => p.CollectableObjects.Length > 0);
		Assert.DoesNotContain(pieces.SelectMany(p => p.CollectableObjects), c => c.IsObjectActive);
		RunUntil(() => Showing("Panel_QuickRevive"), 30);
		Run("click QuickRevive_Button_UseRevive", "wait 0.1");
		Assert.True(Player.IsAlive);
		// After the revive, some collectables on the pieces in play are active again.
		Assert.Contains(Pieces().SelectMany(p => p.CollectableObjects), c => c.IsObjectActive);
		RunUntil(() => Showing("Panel_QuickRevive"), 30);
		Run("click QuickRevive_Button_Cancel");
		Assert.True(Showing("Panel_InfiniteRunnerCompleteMenu"));
		float best = PlayerPrefs.GetFloat("InfiniteRunner_DistanceTraveled");
		Assert.True(best > 150);
		Assert.Equal(Mathf.FloorToInt(best).ToString("N0") + "M", Text("InfiniteRunnerComplete_SpriteText_Distance"));
		Assert.Equal((1, 1), (PlayerPrefs.GetInt("Consumable_HeadStart_Level1"), PlayerPrefs.GetInt("Consumable_QuickRevive")));
		Assert.Equal(1000, PlayerPrefs.GetInt("InfiniteRunner_CoinsCollected"));
		LevelManager.Instance.AddCoins(3);
		Run("click InfiniteRunnerComplete_Button_Restart", "wait 0.1");
		// After a restart the HUD coin count reads 0.00, even though 3 coins were added just
		// before it.
		Assert.Equal("0.00", Text("IRHUD_SpriteText_CoinCount"));
	}
}
