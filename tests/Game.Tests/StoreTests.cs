/*
 * Calls the store, boost and customization managers directly and checks their results against
 * coins and saved prefs. Holdings takes a snapshot of everything a box prize can add.
 * BoxPrizesGiveWhatTheirTypeSays adds each prize's effect to that snapshot and compares it with a
 * new one. BuyUpToLevel5 steps one upgrade through its price list to the maximum.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StoreTests : Session
{
	private static BoostManager Boosts
	{
		get { return BoostManager.Instance; }
	}

	private static StoreManager Store
	{
		get { return StoreManager.Instance; }
	}

	private static CustomizationsManager Customizations
	{
		get { return CustomizationsManager.Instance; }
	}

	[Fact]
	public void StoreCallsGrantOnlyWhatIsPaidOrWon()
	{
		int finished = 0;
		Assert.False(Store.BuyCoins(GemPackAmount.GemPack3, delegate { finished++; }));
		Assert.False(Store.BuyPremium(delegate { finished++; }));
		// Both calls fail with no coin grant, and exactly one of their two callbacks runs.
		Assert.Equal(1, finished);
		Assert.Equal(0, Store.TotalCoins);
		Assert.False(UpgradeManager.Instance.IsPremiumEnabled);
		Store.ChangeTotalCoins(5000);
		Assert.True(Customizations.BuyCustomization("HAT_Moto"));
		// HAT_Moto costs exactly the 5000 coins given, and the saved total drops to 0.
		Assert.Equal(0, PlayerPrefs.GetInt("Total_Coins"));

		// With no boxes held, opening one gives the ERROR type.
		Assert.Equal(MysteryBoxItemType.ERROR, Boosts.OpenMysteryBox(false).MysteryBoxItemType);
		Boosts.MysteryBoxes = 1;
		Assert.NotEqual(MysteryBoxItemType.ERROR, Boosts.OpenMysteryBox(false).MysteryBoxItemType);
		// Opening the one held box uses it up in the saved count.
		Assert.Equal(0, PlayerPrefs.GetInt("Consumable_MysteryBox"));
		Assert.NotEqual(MysteryBoxItemType.ERROR, Boosts.OpenJackpotBox().MysteryBoxItemType);

		Assert.Equal(750, Boosts.GetPriceNextCoinMultiplierLevel());
		Assert.True(Boosts.BuyCoinMultiplierUpgrade());
		// The first multiplier upgrade costs 750 and raises the multiplier to 1.5.
		Assert.Equal(1.5f, Boosts.CoinMultiplier);
		int headStarts = Boosts.GetHeadStartsAvailable(2);
		Assert.True(Boosts.BuyHeadStart(2));
		Assert.True(Boosts.BuyQuickRevive());
		Assert.Equal(headStarts + 1, PlayerPrefs.GetInt("Consumable_HeadStart_Level2"));
		Assert.Equal(Boosts.QuickRevives, PlayerPrefs.GetInt("Consumable_QuickRevive"));
		Assert.True(UpgradeManager.Instance.BuyUpgrade("DoubleJump"));
		// The same upgrade cannot be bought twice, and its saved level stays at 1.
		Assert.False(UpgradeManager.Instance.BuyUpgrade("DoubleJump"));
		Assert.Equal(1, PlayerPrefs.GetInt("Upgrade_DoubleJump"));
	}

	[Fact]
	public void FacebookLikeRewardIsNotGivenWithoutALogin()
	{
		SocialManager social = SocialManager.Instance;
		// One frame is run before the claim is made.
		Wait(1 / 60f);
		bool rewarded = false;
		social.ClaimCoinsButtonPressed(delegate { rewarded = true; });
		Assert.False(rewarded);
		Assert.False(social.IsPageLiked(true));
		Assert.Equal(0, Store.TotalCoins);
		// The -1 default tells an unset key apart from a saved 0, so the key must have been
		// written as 0.
		Assert.Equal(0, PlayerPrefs.GetInt("Social_CoinsClaimed", -1));
	}

	[Fact]
	public void CustomizationsAreBoughtWithEnoughCoinsAndEquippedOnePerType()
	{
		// A real prefs file lets the test restart the program on the saved state. The finally
		// block deletes the file even when an assert fails.
		string prefs = Path.GetTempFileName();
		try
		{
			Driver.Start(prefs);
			Assert.False(Customizations.BuyCustomization("HAT_Bike"));
			Store.ChangeTotalCoins(22000);
			Assert.False(Customizations.BuyCustomization("HAT_Unknown"));
			Assert.False(Customizations.EnableCustomization("HAT_Bike"));
			Assert.True(Customizations.BuyCustomization("HAT_Bike"));
			// A second purchase of an owned item fails without charging, so 22000 less the 2000
			// bike leaves 20000.
			Assert.False(Customizations.BuyCustomization("HAT_Bike"));
			Assert.Equal(20000, Store.TotalCoins);
			// DSH_Roll costs all the remaining 20000.
			Assert.True(Customizations.BuyCustomization("DSH_Roll"));
			Assert.Equal(0, Store.TotalCoins);
			Assert.True(Customizations.EnableCustomization("HAT_Bike"));
			Assert.True(Customizations.EnableCustomization("DSH_Roll"));
			Assert.False(Customizations.Customizations["HAT_Glasses"].IsEquiped);
			Assert.Equal("HAT_Bike", Customizations.CurrentEnabledHat.Name);
			Assert.True(Customizations.EnableCustomization("HAT_Glasses"));
			// Only one hat can be equipped at a time: equipping the glasses takes off the bike.
			// The dash slot is separate and keeps DSH_Roll.
			Assert.False(Customizations.Customizations["HAT_Bike"].IsEquiped);

			PlayerPrefs.Save();
			Driver.Start(prefs);
			Assert.Equal("HAT_Glasses", Customizations.CurrentEnabledHat.Name);
			Assert.Equal("DSH_Roll", Customizations.CurrentEnabledDash.Name);
			Assert.True(Customizations.Customizations["HAT_Bike"].IsBought);
			Assert.Equal(0, Store.TotalCoins);
			Assert.True(Customizations.DisableCustomization(CustomizationType.Hat));
			// Disabling succeeds only while a hat is equipped.
			Assert.False(Customizations.DisableCustomization(CustomizationType.Hat));
			Assert.Equal("DSH_Roll", Customizations.CurrentEnabledDash.Name);

			PlayerPrefs.Save();
			Driver.Start(prefs);
			Assert.Null(Customizations.CurrentEnabledHat);
			Assert.True(Customizations.Customizations["HAT_Glasses"].IsBought);
		}
		finally
		{
			File.Delete(prefs);
		}
	}

	private static int[] Holdings()
	{
		// The indexes are 0 for coins, 1 to 3 for head starts of levels 1 to 3, 4 for quick
		// revives, and 5 for the number of bought customizations.
		return new[]
		{
			Store.TotalCoins, Boosts.GetHeadStartsAvailable(1), Boosts.GetHeadStartsAvailable(2), Boosts.GetHeadStartsAvailable(3),
			Boosts.QuickRevives, Customizations.Customizations.Values.Count(c => c.IsBought)
		};
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void BoxPrizesGiveWhatTheirTypeSays(bool jackpot)
	{
		// Coin pack amounts are listed in pack order, with separate amounts for jackpot and
		// mystery boxes.
		int[] coinPacks = jackpot ? new[] { 500, 1000, 1500, 3000 } : new[] { 150, 350, 500, 1000 };
		HashSet<MysteryBoxItemType> drawn = new HashSet<MysteryBoxItemType>();
		for (int seed = 0; seed < 400; seed++)
		{
			int[] expected = Holdings();
			// Each seed from 0 to 399 gives a repeatable draw.
			UnityEngine.Random.seed = seed;
			MysteryBoxItemInfo prize = jackpot ? Boosts.OpenJackpotBox() : Boosts.OpenMysteryBox(true);
			MysteryBoxItemType type = prize.MysteryBoxItemType;
			drawn.Add(type);
			Assert.NotEqual(MysteryBoxItemType.ERROR, type);
			if (type >= MysteryBoxItemType.CoinPack1 && type <= MysteryBoxItemType.CoinPack4)
			{
				// The offset from CoinPack1 picks the amount: CoinPack3 adds coinPacks[2].
				expected[0] += coinPacks[type - MysteryBoxItemType.CoinPack1];
			}
			else if (type == MysteryBoxItemType.Jackpot)
			{
				expected[0] += 75000;
			}
			else if (type <= MysteryBoxItemType.HeadStartx350)
			{
				// Coin packs and the jackpot are already handled, so this branch relies on the
				// head start types being consecutive from HeadStartx150. HeadStartx150 maps to
				// index 1, the next type to 2 and the next to 3.
				expected[type - MysteryBoxItemType.HeadStartx150 + 1]++;
			}
			else if (type == MysteryBoxItemType.QuickRevive)
			{
				expected[4]++;
			}
			else
			{
				// Any other type is a customization, so one more is owned, and the item named by
				// TypeName must now be bought.
				expected[5]++;
				Assert.True(Customizations.Customizations[prize.TypeName].IsBought);
			}
			Assert.Equal(expected, Holdings());
		}
		// The 400 draws must cover nine different prize types for either box.
		Assert.Equal(9, drawn.Count);
	}

	private static void BuyUpToLevel5(Func<int> price, Func<bool> buy, Func<bool> isMaxed, string pref, params int[] prices)
	{
		foreach (int expected in prices)
		{
			Assert.False(isMaxed());
			Assert.Equal(expected, price());
			Assert.True(buy());
		}
		Assert.True(isMaxed());
		Assert.Equal(-1, price());
		Assert.False(buy());
		Assert.Equal(5, PlayerPrefs.GetInt(pref));
	}

	[Fact]
	public void UpgradeLevelsRiseToFiveAtTheirPrices()
	{
		BuyUpToLevel5(Boosts.GetPriceNextCoinMagnetDurationLevel, Boosts.BuyCoinMagnetUpgrade, Boosts.CoinMagnetIsMaxed,
			"Boost_CoinMagnet_Level", 1000, 3000, 7500, 25000);
		BuyUpToLevel5(Boosts.GetPriceNextCoinMultiplierLevel, Boosts.BuyCoinMultiplierUpgrade, Boosts.coinMultiplierIsMaxed,
			"Boost_CoinMuliplier_Level", 750, 1500, 3000, 6000);
		BuyUpToLevel5(Boosts.GetPriceNextCoinMultiplierDurationLevel, Boosts.BuyCoinMultiplierDurationUpgrade, Boosts.coinMultiplierDurationIsMaxed,
			"Boost_CoinMuliplierDuration_Level", 1000, 3000, 7500, 25000);
		// With all three upgrades at level 5, both boosts last 30 seconds and the multiplier is
		// 2.5.
		Assert.Equal(30f, Boosts.GetBoostDuration(BoostType.CoinMagnet));
		Assert.Equal(30f, Boosts.GetBoostDuration(BoostType.CoinMultiplier));
		Assert.Equal(2.5f, Boosts.CoinMultiplier);
	}

	[Fact]
	public void HeadStartsAndQuickRevivesAreUsedOnlyWhileSomeAreLeft()
	{
		// Fresh prefs hold two level 1 head starts, no level 3 head starts and two quick revives.
		// Each use takes one, and a use fails at zero.
		Assert.True(Boosts.UseHeadStart(1));
		Assert.True(Boosts.UseHeadStart(1));
		Assert.False(Boosts.UseHeadStart(1));
		Assert.False(Boosts.UseHeadStart(3));
		Assert.True(Boosts.BuyHeadStart(3));
		Assert.True(Boosts.UseHeadStart(3));
		Assert.False(Boosts.UseHeadStart(3));
		// Level 4 head starts can be neither bought nor used.
		Assert.False(Boosts.BuyHeadStart(4));
		Assert.False(Boosts.UseHeadStart(4));
		Assert.True(Boosts.UseQuickRevive());
		Assert.True(Boosts.UseQuickRevive());
		Assert.False(Boosts.UseQuickRevive());
		Assert.True(Boosts.BuyQuickRevive());
		Assert.True(Boosts.UseQuickRevive());
		Assert.False(Boosts.UseQuickRevive());
		// Using them all up leaves 0 saved for each.
		Assert.Equal(new[] { 0, 0, 0 }, new[] { PlayerPrefs.GetInt("Consumable_HeadStart_Level1"), PlayerPrefs.GetInt("Consumable_HeadStart_Level3"), PlayerPrefs.GetInt("Consumable_QuickRevive") });
	}
}
