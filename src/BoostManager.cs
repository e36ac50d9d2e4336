/*
 * Keeps the player's boost upgrade levels and consumable counts, and draws random rewards from
 * weighted mystery-box and jackpot-box tables. Awake fills the per-level lookup tables and reward
 * tables, then loads saved values from PlayerPrefs, creating defaults on first run. The buy, use
 * and open methods change the in-memory counts and then call SaveAll, which writes every value
 * back. Rewards are paid through ProcessItem: coin prizes go to StoreManager, hats go through
 * CustomizationsManager, and head starts and revives go to this class's own counters. Both
 * managers are fetched as singletons in Awake and must already exist.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class BoostManager : Singleton<BoostManager>
{
    private StoreManager storeManager;
    private CustomizationsManager customizationManager;
    private static System.Random random = new System.Random();
    /// <summary>
    /// Current upgrade levels. Each must be a key of its table (1 to 5), because GetBoostDuration
    /// and CoinMultiplier index the tables with them directly; only the Buy...Upgrade methods and
    /// LoadBoostsFile change them.
    /// </summary>
    private int coinMagnetDurationLevel;
    private int coinMuliplierLevel;
    private int coinMultiplierDurationLevel;
    /// <summary>
    /// Owned consumable counts, persisted by SaveAll; the Use methods never let quickRevives go
    /// below zero.
    /// </summary>
    private int quickRevives;
    private int mysteryBoxes;
    private int jackpotBoxes;
    /// <summary>
    /// Running sums of the weights added so far; after Awake they are the upper bounds for the
    /// random draws.
    /// </summary>
    private float totalMBWeight;
    private float totalJBWeight;
    public int coinPack1Amount = 150;
    public int coinPack2Amount = 350;
    public int coinPack3Amount = 500;
    public int coinPack4Amount = 1000;
    public int coinPackJackpot1Amount = 500;
    public int coinPackJackpot2Amount = 1000;
    public int coinPackJackpot3Amount = 1500;
    public int coinPackJackpot4Amount = 3000;
    /// <summary>
    /// Coins paid by WinJackpot; unlike the pack amounts above, this one is private.
    /// </summary>
    private int coinPackJackpotAmount = 75000;
    private float headStartLvl1Distance = 150f;
    private float headStartLvl2Distance = 250f;
    private float headStartLvl3Distance = 350f;

    private Dictionary<int, float> coinMagnetDurationLevels = new Dictionary<int, float>();
    private Dictionary<int, float> coinMultipliers = new Dictionary<int, float>();
    private Dictionary<int, float> coinMultiplierDurations = new Dictionary<int, float>();
    private Dictionary<int, float> headStartLevels = new Dictionary<int, float>();
    /// <summary>
    /// Owned head starts per level 1 to 3. SaveAll and GetHeadStartsAvailable index these keys
    /// directly, so all three must stay present.
    /// </summary>
    private Dictionary<int, int> headStarts = new Dictionary<int, int>();
    /// <summary>
    /// Reward entries in insertion order, so their CumulativeWeight values rise strictly along each
    /// list.
    /// </summary>
    private List<MysteryBoxItem> mysteryBoxItems = new List<MysteryBoxItem>();
    private List<MysteryBoxItem> jackpotBoxItems = new List<MysteryBoxItem>();

    /// <summary>
    /// The tables are filled before LoadBoostsFile runs, so every loaded level already has a value
    /// to look up.
    /// </summary>
    void Awake()
    {
        storeManager = Singleton<StoreManager>.Instance;
        customizationManager = Singleton<CustomizationsManager>.Instance;

        // Placeholder levels; LoadBoostsFile replaces them at the end of Awake.
        coinMagnetDurationLevel = 1;
        coinMuliplierLevel = 1;
        coinMultiplierDurationLevel = 1;

        coinMultipliers[1] = 1.25f;
        coinMultipliers[2] = 1.5f;
        coinMultipliers[3] = 1.75f;
        coinMultipliers[4] = 2f;
        coinMultipliers[5] = 2.5f;

        coinMultiplierDurations[1] = 10f;
        coinMultiplierDurations[2] = 15f;
        coinMultiplierDurations[3] = 20f;
        coinMultiplierDurations[4] = 25f;
        coinMultiplierDurations[5] = 30f;

        coinMagnetDurationLevels[1] = 10f;
        coinMagnetDurationLevels[2] = 15f;
        coinMagnetDurationLevels[3] = 20f;
        coinMagnetDurationLevels[4] = 25f;
        coinMagnetDurationLevels[5] = 30f;

        headStartLevels[1] = headStartLvl1Distance;
        headStartLevels[2] = headStartLvl2Distance;
        headStartLevels[3] = headStartLvl3Distance;

        headStarts[1] = 0;
        headStarts[2] = 0;
        headStarts[3] = 0;

        quickRevives = 0;
        mysteryBoxes = 0;
        jackpotBoxes = 0;

        // Weights are relative and sum to 4.873, so CoinPack2 comes up about 2.5 / 4.873 ≈ 51% of
        // the time and Hat about 0.57%.
        AddMysteryBoxItem(MysteryBoxItemType.HeadStartx150, 0.28f);
        AddMysteryBoxItem(MysteryBoxItemType.HeadStartx250, 0.2f);
        AddMysteryBoxItem(MysteryBoxItemType.HeadStartx350, 0.14f);
        AddMysteryBoxItem(MysteryBoxItemType.CoinPack1, 0.5f);
        AddMysteryBoxItem(MysteryBoxItemType.CoinPack2, 2.5f);
        AddMysteryBoxItem(MysteryBoxItemType.CoinPack3, 0.7f);
        AddMysteryBoxItem(MysteryBoxItemType.CoinPack4, 0.35f);
        AddMysteryBoxItem(MysteryBoxItemType.QuickRevive, 0.175f);
        AddMysteryBoxItem(MysteryBoxItemType.Hat, 0.028f);


        // These sum to 5.5167, giving Jackpot about 0.0167 / 5.5167 ≈ 0.30%; this table has no
        // CoinPack4 entry.
        AddJackpotBoxItem(MysteryBoxItemType.HeadStartx150, 1f); 
        AddJackpotBoxItem(MysteryBoxItemType.HeadStartx250, 0.75f); 
        AddJackpotBoxItem(MysteryBoxItemType.HeadStartx350, 0.5f); 
        AddJackpotBoxItem(MysteryBoxItemType.CoinPack1, 1.25f);
        AddJackpotBoxItem(MysteryBoxItemType.CoinPack2, 0.83f); 
        AddJackpotBoxItem(MysteryBoxItemType.CoinPack3, 0.42f);
        AddJackpotBoxItem(MysteryBoxItemType.QuickRevive, 0.65f); 
        AddJackpotBoxItem(MysteryBoxItemType.Hat, 0.1f);
        AddJackpotBoxItem(MysteryBoxItemType.Jackpot, 0.0167f);



        // HasKey tests only whether the key exists, so the 0 stored under it by
        // CreateNewBoostsFile is enough to skip re-creation on later runs.
        if (!PlayerPrefs.HasKey("Initialized_Boosts"))
        {
            CreateNewBoostsFile();
        }

        // Runs on every start, so fresh defaults and existing saves load through the same path.
        LoadBoostsFile();
    }

    #region SaveFiles

    /// <summary>
    /// Writes the starting save: every upgrade at level 1, two level-1 head starts and two quick
    /// revives. It does not touch the in-memory fields, so a load must follow.
    /// </summary>
    private void CreateNewBoostsFile()
    {
        PlayerPrefs.SetInt("Initialized_Boosts", 0);
        PlayerPrefs.SetInt("Boost_CoinMagnet_Level", 1);
        PlayerPrefs.SetInt("Boost_CoinMuliplier_Level", 1);
        PlayerPrefs.SetInt("Boost_CoinMuliplierDuration_Level", 1);
        PlayerPrefs.SetInt("Consumable_HeadStart_Level1", 2);
        PlayerPrefs.SetInt("Consumable_HeadStart_Level2", 0);
        PlayerPrefs.SetInt("Consumable_HeadStart_Level3", 0);
        PlayerPrefs.SetInt("Consumable_QuickRevive", 2);
        PlayerPrefs.SetInt("Consumable_MysteryBox", 0);
        PlayerPrefs.SetInt("Consumable_JackpotBox", 0);
    }

    /// <summary>
    /// PlayerPrefs.GetInt returns 0 for a missing key. A level read as 0 has no entry in the
    /// tables, so later duration or multiplier lookups would throw.
    /// </summary>
    private void LoadBoostsFile()
    {
        coinMagnetDurationLevel = PlayerPrefs.GetInt("Boost_CoinMagnet_Level");
        coinMuliplierLevel = PlayerPrefs.GetInt("Boost_CoinMuliplier_Level");
        coinMultiplierDurationLevel = PlayerPrefs.GetInt("Boost_CoinMuliplierDuration_Level");

        headStarts[1] = PlayerPrefs.GetInt("Consumable_HeadStart_Level1");
        headStarts[2] = PlayerPrefs.GetInt("Consumable_HeadStart_Level2");
        headStarts[3] = PlayerPrefs.GetInt("Consumable_HeadStart_Level3");

        quickRevives = PlayerPrefs.GetInt("Consumable_QuickRevive");
        mysteryBoxes = PlayerPrefs.GetInt("Consumable_MysteryBox");
        jackpotBoxes = PlayerPrefs.GetInt("Consumable_JackpotBox");
    }

    /// <summary>
    /// Writes every field at once. Each mutating method calls it right after its change, so the
    /// save never falls behind memory.
    /// </summary>
    public void SaveAll()
    {
        PlayerPrefs.SetInt("Boost_CoinMagnet_Level", coinMagnetDurationLevel);
        PlayerPrefs.SetInt("Boost_CoinMuliplier_Level", coinMuliplierLevel);
        PlayerPrefs.SetInt("Boost_CoinMuliplierDuration_Level", coinMultiplierDurationLevel);
        PlayerPrefs.SetInt("Consumable_HeadStart_Level1", headStarts[1]);
        PlayerPrefs.SetInt("Consumable_HeadStart_Level2", headStarts[2]);
        PlayerPrefs.SetInt("Consumable_HeadStart_Level3", headStarts[3]);
        PlayerPrefs.SetInt("Consumable_QuickRevive", quickRevives);
        PlayerPrefs.SetInt("Consumable_MysteryBox", mysteryBoxes);
        PlayerPrefs.SetInt("Consumable_JackpotBox", jackpotBoxes);
    }

    /// <summary>
    /// Rewrites the starting values and reloads them, so memory and the save both return to the
    /// first-run state.
    /// </summary>
    public void DeleteAll()
    {
        CreateNewBoostsFile();
        LoadBoostsFile();
    }

    #endregion

    #region RandomGeneration

    /// <summary>
    /// Each entry stores the total weight up to and including itself. The first three calls yield
    /// cumulative 0.28, 0.48 and 0.62.
    /// </summary>
    private void AddMysteryBoxItem(MysteryBoxItemType boostType, float weight)
    {
        totalMBWeight += weight;

        mysteryBoxItems.Add(new MysteryBoxItem
        {
            BoostType = boostType,
            Weight = weight,
            CumulativeWeight = totalMBWeight
        });
    }

    private void AddJackpotBoxItem(MysteryBoxItemType boostType, float weight)
    {
        totalJBWeight += weight;

        jackpotBoxItems.Add(new MysteryBoxItem
        {
            BoostType = boostType,
            Weight = weight,
            CumulativeWeight = totalJBWeight
        });
    }

    /// <summary>
    /// UnityEngine.Random.Range with float bounds includes both ends, so the draw lies in [0,
    /// total]. The scan returns the first entry whose cumulative weight reaches the draw. For
    /// example, 1.5 skips HeadStartx350 (0.62) and CoinPack1 (1.12) and lands on CoinPack2 (3.62).
    /// A draw exactly on a boundary goes to the earlier entry. An empty list leaves the loop
    /// without a match and yields ERROR.
    /// </summary>
    private MysteryBoxItemType GetRandomMysteryBoxItem()
    {
        float randomNumber = UnityEngine.Random.Range(0, totalMBWeight);

        for (int i = 0; i < mysteryBoxItems.Count; i++)
        {
            if (randomNumber <= mysteryBoxItems[i].CumulativeWeight)
            {
                // Lower edge of the entry's slice, CumulativeWeight minus Weight; for CoinPack2
                // that is 3.62 − 2.5 = 1.12.
                if (randomNumber >= mysteryBoxItems[i].CumulativeWeight - mysteryBoxItems[i].Weight)
                {
                    return mysteryBoxItems[i].BoostType;
                }
            }
        }

        return MysteryBoxItemType.ERROR;
    }

    /// <summary>
    /// Same scan over the jackpot table; a draw of 5.45 falls between 5.4 and 5.5 and returns Hat.
    /// </summary>
    private MysteryBoxItemType GetRandomJackpotBoxItem()
    {
        float randomNumber = UnityEngine.Random.Range(0, totalJBWeight);

        for (int i = 0; i < jackpotBoxItems.Count; i++)
        {
            if (randomNumber <= jackpotBoxItems[i].CumulativeWeight)
            {
                if (randomNumber >= jackpotBoxItems[i].CumulativeWeight - jackpotBoxItems[i].Weight)
                {
                    return jackpotBoxItems[i].BoostType;
                }
            }
        }

        return MysteryBoxItemType.ERROR;
    }

    #endregion

    /// <summary>
    /// With isInstant true the draw happens whatever the box count is, and nothing is decremented.
    /// Otherwise a box must be owned and one is spent. When neither holds, the result is ERROR with
    /// an empty name.
    /// </summary>
    public MysteryBoxItemInfo OpenMysteryBox(bool isInstant)
    {
        MysteryBoxItemType itemType = MysteryBoxItemType.ERROR;
        string typeName = string.Empty;

        if (isInstant || mysteryBoxes > 0)
        {
            itemType = GetRandomMysteryBoxItem();
            typeName = ProcessItem(itemType, false);
            if (!isInstant)
            {
                mysteryBoxes--;
                // Persists the decrement; ProcessItem may already have saved, but only before this
                // change.
                SaveAll();
            }
        }

        return new MysteryBoxItemInfo
        {
            MysteryBoxItemType = itemType,
            TypeName = typeName
        };
    }

    /// <summary>
    /// Draws unconditionally, and the jackpotBoxes count is neither checked nor changed here.
    /// </summary>
    public MysteryBoxItemInfo OpenJackpotBox()
    {
        MysteryBoxItemType itemType = MysteryBoxItemType.ERROR;
        string typeName = string.Empty;

        itemType = GetRandomJackpotBoxItem();
        typeName = ProcessItem(itemType, true);
        return new MysteryBoxItemInfo
        {
            MysteryBoxItemType = itemType,
            TypeName = typeName
        };
    }

    /// <summary>
    /// Pays the reward for one drawn item and returns a name only for a won customization. Every
    /// other case returns an empty string, and ERROR falls through the switch with no reward.
    /// </summary>
    private string ProcessItem(MysteryBoxItemType item, bool isJackpot)
    {
        string typeName = string.Empty;

        switch (item)
        {
            case MysteryBoxItemType.CoinPack1:
                if (isJackpot)
                {
                    Singleton<StoreManager>.Instance.ChangeTotalCoins(coinPackJackpot1Amount);
                }
                else
                {
                    Singleton<StoreManager>.Instance.ChangeTotalCoins(coinPack1Amount);
                }
                break;
            case MysteryBoxItemType.CoinPack2:
                if (isJackpot)
                {
                    Singleton<StoreManager>.Instance.ChangeTotalCoins(coinPackJackpot2Amount);
                }
                else
                {
                    Singleton<StoreManager>.Instance.ChangeTotalCoins(coinPack2Amount);
                }
                break;
            case MysteryBoxItemType.CoinPack3:
                if (isJackpot)
                {
                    Singleton<StoreManager>.Instance.ChangeTotalCoins(coinPackJackpot3Amount);
                }
                else
                {
                    Singleton<StoreManager>.Instance.ChangeTotalCoins(coinPack3Amount);
                }
                break;
            case MysteryBoxItemType.CoinPack4:
                if (isJackpot)
                {
                    Singleton<StoreManager>.Instance.ChangeTotalCoins(coinPackJackpot4Amount);
                }
                else
                {
                    Singleton<StoreManager>.Instance.ChangeTotalCoins(coinPack4Amount);
                }
                break;
            // Head-start rewards reuse BuyHeadStart, which adds one to that level's count and
            // saves.
            case MysteryBoxItemType.HeadStartx150:
                BuyHeadStart(1);
                break;
            case MysteryBoxItemType.HeadStartx250:
                BuyHeadStart(2);
                break;
            case MysteryBoxItemType.HeadStartx350:
                BuyHeadStart(3);
                break;
            // A null result means no unowned customization was picked; the player gets coins
            // instead.
            case MysteryBoxItemType.Hat:
                Customization wonCustomization = WinRandomHat();
                if (wonCustomization != null)
                {
                    typeName = wonCustomization.Name;
                }
                else
                {
                    // The fallback always pays coinPack3Amount, whether the box was a jackpot box
                    // or not.
                    Singleton<StoreManager>.Instance.ChangeTotalCoins(coinPack3Amount);
                }
                break;
            case MysteryBoxItemType.QuickRevive:
                BuyQuickRevive();
                break;
            case MysteryBoxItemType.Jackpot:
                WinJackpot();
                break;
        }
        return typeName;
    }

    private void WinJackpot()
    {
        Singleton<StoreManager>.Instance.ChangeTotalCoins(coinPackJackpotAmount);
    }

    /// <summary>
    /// Picks among every unbought customization of any CustomizationType, weighted by
    /// MysteryBoxWinWieght. The first pass sums those weights; the second walks the same dictionary
    /// in the same order until the running sum passes the draw. With ten unowned entries of weight
    /// 1, a draw of 3.4 picks the fourth one.
    /// </summary>
    private Customization WinRandomHat()
    {
        int notOwnedCount = 0;
        float notOwnedCustomizationWeight = 0;

        foreach (KeyValuePair<string, Customization> item in customizationManager.Customizations)
        {
            if (!item.Value.IsBought)
            {
                notOwnedCount++;
                notOwnedCustomizationWeight += item.Value.MysteryBoxWinWieght;
            }
        }

        if (notOwnedCount == 0)
        {
            return null;
        }

        // Range includes the top value, and the test below uses a strict less-than, so a draw
        // exactly equal to the total matches nothing and the method returns null.
        float randomNumber = UnityEngine.Random.Range(0, notOwnedCustomizationWeight);
        float accumulator = 0;
        foreach (KeyValuePair<string, Customization> item in customizationManager.Customizations)
        {
            if (!item.Value.IsBought)
            {
                accumulator += item.Value.MysteryBoxWinWieght;
                if (randomNumber < accumulator)
                {
                    // Marks the entry bought and saves it through CustomizationsManager.
                    customizationManager.WinCustomization(item.Key);
                    return item.Value;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Charges no coins itself; it only raises the level while the next key exists. From level 4 it
    /// moves to 5; at 5 it returns false.
    /// </summary>
    public bool BuyCoinMagnetUpgrade()
    {
        if (coinMagnetDurationLevels.ContainsKey(coinMagnetDurationLevel + 1))
        {
            coinMagnetDurationLevel++;
            SaveAll();
            return true;
        }

        return false;
    }

    /// <summary>
    /// True exactly when BuyCoinMagnetUpgrade would return false.
    /// </summary>
    public bool CoinMagnetIsMaxed()
    {
        if (!coinMagnetDurationLevels.ContainsKey(coinMagnetDurationLevel + 1))
        {
            return true;
        }

        return false;
    }

    public bool BuyCoinMultiplierUpgrade()
    {
        if (coinMultipliers.ContainsKey(coinMuliplierLevel + 1))
        {
            coinMuliplierLevel++;
            SaveAll();
            return true;
        }

        return false;
    }

    public bool coinMultiplierIsMaxed()
    {
        // Reads the level through the CoinMuliplierLevel property, which returns the same field.
        if (!coinMultipliers.ContainsKey(CoinMuliplierLevel + 1))
        {
            return true;
        }

        return false;
    }

    public bool BuyCoinMultiplierDurationUpgrade()
    {
        if (coinMultiplierDurations.ContainsKey(coinMultiplierDurationLevel + 1))
        {
            coinMultiplierDurationLevel++;
            SaveAll();
            return true;
        }

        return false;
    }

    public bool coinMultiplierDurationIsMaxed()
    {
        if (!coinMultiplierDurations.ContainsKey(coinMultiplierDurationLevel + 1))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Accepts only levels 1 to 3 and returns false for anything else. ProcessItem also calls it to
    /// grant free head starts.
    /// </summary>
    public bool BuyHeadStart(int level)
    {
        if (headStarts.ContainsKey(level))
        {
            headStarts[level]++;
            SaveAll();
            return true;
        }

        return false;
    }

    /// <summary>
    /// Has no upper limit and always succeeds.
    /// </summary>
    public bool BuyQuickRevive()
    {
        quickRevives++;
        SaveAll();
        return true;
    }

    /// <summary>
    /// Spends one head start only when that level exists and has stock; otherwise nothing changes.
    /// </summary>
    public bool UseHeadStart(int level)
    {
        if (headStarts.ContainsKey(level) && headStarts[level] > 0)
        {
            headStarts[level]--;
            SaveAll();
            return true;
        }

        return false;
    }

    public bool UseQuickRevive()
    {
        if (quickRevives > 0)
        {
            quickRevives--;
            SaveAll();
            return true;
        }

        return false;
    }

    /// <summary>
    /// Looks up the value for the current level; at coin magnet level 3 this returns 20. Boost
    /// types other than these two get 0.
    /// </summary>
    public float GetBoostDuration(BoostType boostType)
    {
        switch (boostType)
        {
            case BoostType.CoinMagnet:
                return coinMagnetDurationLevels[coinMagnetDurationLevel];
            case BoostType.CoinMultiplier:
                return coinMultiplierDurations[coinMultiplierDurationLevel];
            default:
                return 0;
        }
    }

    /// <summary>
    /// Looks up the price of the level after the current one. At level 2 it returns
    /// priceCoinMagnetLvl3; at level 5, 6 exceeds the five table entries and it returns -1. A level
    /// of 0 also returns -1, since no case handles 1.
    /// </summary>
    public int GetPriceNextCoinMagnetDurationLevel()
    {
        if (coinMagnetDurationLevel + 1 <= coinMagnetDurationLevels.Count)
        {
            switch (coinMagnetDurationLevel + 1)
            {
                case 2:
                    return storeManager.priceCoinMagnetLvl2;
                case 3:
                    return storeManager.priceCoinMagnetLvl3;
                case 4:
                    return storeManager.priceCoinMagnetLvl4;
                case 5:
                    return storeManager.priceCoinMagnetLvl5;
            }
        }

        return -1;
    }

    public int GetPriceNextCoinMultiplierLevel()
    {
        if (coinMuliplierLevel + 1 <= coinMultipliers.Count)
        {
            switch (coinMuliplierLevel + 1)
            {
                case 2:
                    return storeManager.priceCoinMultiplierLvl2;
                case 3:
                    return storeManager.priceCoinMultiplierLvl3;
                case 4:
                    return storeManager.priceCoinMultiplierLvl4;
                case 5:
                    return storeManager.priceCoinMultiplierLvl5;
            }
        }

        return -1;
    }

    public int GetPriceNextCoinMultiplierDurationLevel()
    {
        if (coinMultiplierDurationLevel + 1 <= coinMultiplierDurations.Count)
        {
            switch (coinMultiplierDurationLevel + 1)
            {
                case 2:
                    return storeManager.priceCoinMultiplierDurationLvl2;
                case 3:
                    return storeManager.priceCoinMultiplierDurationLvl3;
                case 4:
                    return storeManager.priceCoinMultiplierDurationLvl4;
                case 5:
                    return storeManager.priceCoinMultiplierDurationLvl5;
            }
        }

        return -1;
    }

    /// <summary>
    /// Throws KeyNotFoundException for any level other than 1, 2 or 3.
    /// </summary>
    public int GetHeadStartsAvailable(int level)
    {
        return headStarts[level];
    }

    public float CoinMultiplier
    {
        // At level 3 this is 1.75.
        get { return coinMultipliers[coinMuliplierLevel]; }
    }

    public int CoinMagnetDurationLevel
    {
        get { return coinMagnetDurationLevel; }
    }


    public int CoinMuliplierLevel
    {
        get { return coinMuliplierLevel; }
    }

    public int CoinMultiplierDurationLevel
    {
        get { return coinMultiplierDurationLevel; }
    }

    public int QuickRevives
    {
        get { return quickRevives; }
    }

    public int MysteryBoxes
    {
        get
        {
            return mysteryBoxes;
        }
        // Assigns without calling SaveAll, so the new count is written only by the next save.
        set
        {
            mysteryBoxes = value;
        }
    }

    public int JackpotBoxes
    {
        get
        {
            return jackpotBoxes;
        }
    }

    public float HeadStartLvl1Distance
    {
        get
        {
            return headStartLvl1Distance;
        }
    }

    public float HeadStartLvl2Distance
    {
        get
        {
            return headStartLvl2Distance;
        }
    }

    public float HeadStartLvl3Distance
    {
        get
        {
            return headStartLvl3Distance;
        }
    }

}
