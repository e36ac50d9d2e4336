/*
 * Keeps the player's coin and rose totals in PlayerPrefs under Total_Coins and Total_Roses, and
 * turns in-app purchases into coins. Awake initialises the IAP plugin and then creates or loads
 * the totals. Each change method adds to a total and rewrites both keys at once. BuyCoins maps a
 * pack to its coin value. In the editor it credits the coins immediately; otherwise it starts a
 * store purchase that credits them in a callback. Other managers call ChangeTotalCoins when runs
 * are saved or rewards granted.
 */
#region

using System;
using UnityEngine;

#endregion

public class StoreManager : Singleton<StoreManager>
{
    #region Variables

    #region Editor
    /// <summary>
    /// Coins credited per gem pack; both the editor shortcut and the store purchase path in
    /// BuyCoins use these.
    /// </summary>
    public const int gemPack1Value = 7500;
    public const int gemPack2Value = 25000;
    public const int gemPack3Value = 45000;
    public const int gemPack4Value = 67500;
    public const int gemPack5Value = 110000;
    public const int gemPack6Value = 225000;
    public const int gemPack7Value = 575000;
    #endregion

    #region Private
    private int totalCoins;
    public int TotalCoins {
        get { return totalCoins; }
        set { totalCoins = value; }
    }

    private int totalRoses;
    public int TotalRoses {
        get { return totalRoses; }
        set { totalRoses = value; }
    }

    #endregion

    #region Product Id's
    private string[] androidSkus = new string[] {
        "com.bradezo.hamstrong2.gempack1_7500",
        "com.bradezo.hamstrong2.gempack1_25000",
        "com.bradezo.hamstrong2.gempack1_45000",
        "com.bradezo.hamstrong2.gempack1_67500",
        "com.bradezo.hamstrong2.gempack1_110000",
        "com.bradezo.hamstrong2.gempack1_225000",
        "com.bradezo.hamstrong2.gempack1_575000",
        "com.bradezo.hamstrong2.premium_upgrade"
    };

    private string[] iosProductIds = new string[] {
        "com.bradezo.hamstrong2.gempack1_7500",
        "com.bradezo.hamstrong2.gempack1_25000",
        "com.bradezo.hamstrong2.gempack1_45000",
        "com.bradezo.hamstrong2.gempack1_67500",
        "com.bradezo.hamstrong2.gempack1_110000",
        "com.bradezo.hamstrong2.gempack1_225000",
        "com.bradezo.hamstrong2.gempack1_575000",
        "com.bradezo.hamstrong2.premium_upgrade"
      
    };
    #endregion

    #region Item prices
    /// <summary>
    /// Coin prices per item and upgrade level; as public fields they are serialized, so the
    /// Inspector can override these defaults.
    /// </summary>
    public int priceCoinMagnetLvl2 = 1000;
    public int priceCoinMagnetLvl3 = 3000;
    public int priceCoinMagnetLvl4 = 7500;
    public int priceCoinMagnetLvl5 = 25000;

    public int priceCoinMultiplierLvl2 = 750;
    public int priceCoinMultiplierLvl3 = 1500;
    public int priceCoinMultiplierLvl4 = 3000;
    public int priceCoinMultiplierLvl5 = 6000;

    public int priceCoinMultiplierDurationLvl2 = 1000;
    public int priceCoinMultiplierDurationLvl3 = 3000;
    public int priceCoinMultiplierDurationLvl4 = 7500;
    public int priceCoinMultiplierDurationLvl5 = 25000;

    public int priceHeadStartLvl1 = 1250;
    public int priceHeadStartLvl2 = 1750;
    public int priceHeadStartLvl3 = 2000;

    public int priceQuickRevive = 2000;

    public int priceMysteryBox = 500;
    public int priceJackpotBox = 1500;

    public int priceSuperDash = 12500;

    public int priceDashExplosion = 2000;

    public int priceHiddenTreasure = 8500;

    public int priceDoubleJump = 10000;

    public int priceDoubleDash = 15000;
    #endregion

    #endregion

    

    #region Unity API

    void Awake()
    {
		string base64EncodedPublicKey = "YOUR_BASE64_ENCODED_PUBLIC_KEY";

        IAP.init(base64EncodedPublicKey);

        // A fresh install writes zero totals and skips loading, since the fields already default
        // to 0.
        if (!PlayerPrefs.HasKey("Initialized_Store")) {
			CreateNewStoreFile();
        }
        else {
            LoadStoreFile();
        }
    }

    #endregion Unity API

    #region Methods


    #region Private

    #region Toolkit
    #endregion

    #region Gamelogic

    void CreateNewStoreFile() {

        PlayerPrefs.SetInt("Initialized_Store", 0);
        PlayerPrefs.SetInt("Total_Coins", 0);
        PlayerPrefs.SetInt("Total_Roses",0);
    }

    void LoadStoreFile() {
        totalCoins = PlayerPrefs.GetInt("Total_Coins");
        totalRoses = PlayerPrefs.GetInt("Total_Roses");
    }

    void SaveAll() {
        PlayerPrefs.SetInt("Total_Coins", totalCoins);
        PlayerPrefs.SetInt("Total_Roses", totalRoses);
    }

    #endregion



    #endregion Private

    #region Public

    #region Coins
    public void DeleteAll() {
        CreateNewStoreFile();
        LoadStoreFile();
    }

    /// <summary>
    /// A negative amount deducts, e.g. 5000 then -1500 leaves 3500; both totals are rewritten on
    /// each call.
    /// </summary>
    public void ChangeTotalCoins(int amount) {
        totalCoins += amount;
        SaveAll();

    }

    public void ChangeTotalPetals(int amount) {
        totalRoses += amount;
        SaveAll();  
    }

    /// <summary>
    /// Banks the current run's collectables, truncating fractional coins, so 12.5 coins and 3 roses
    /// add 12 and 3.
    /// </summary>
    public void SaveCollectables() {
        AddCollectables((int)LevelManager.Instance.CurrentLevelInfo.CoinsCollected, LevelManager.Instance.CurrentLevelInfo.PetalsCollected);
    }

    /// <summary>
    /// Same effect as adding both amounts and calling SaveAll.
    /// </summary>
    public void AddCollectables(int coins, int roses) {
        totalCoins += coins;
        totalRoses += roses;

        PlayerPrefs.SetInt("Total_Coins", totalCoins);
        PlayerPrefs.SetInt("Total_Roses", totalRoses);

    }
    #endregion

    #region IAP

    /// <summary>
    /// The finished callback runs on success and on failure alike; only success unlocks the Premium
    /// upgrade.
    /// </summary>
    public bool BuyPremium(Action buyFinishedcallback) {
        bool result = false;
        IAP.purchaseConsumableProduct("com.bradezo.hamstrong2.premium_upgrade", delegate (bool callback) {
            if (callback) {
                UpgradeManager.Instance.BuyUpgrade("Premium");
                result = true;
            }
            else {
                result = false;
            }
            
            buyFinishedcallback();

        });

        return result;
    }
    public bool BuyCoins(GemPackAmount type, Action buyFinishedcallback) {

        // In the editor the pack is credited at once and true is returned without running
        // buyFinishedcallback.
        if (Application.isEditor) {
            switch (type) {

                case GemPackAmount.GemPack1:
                    ChangeTotalCoins(gemPack1Value);
                    break;
                case GemPackAmount.GemPack2:
                    ChangeTotalCoins(gemPack2Value);
                    break;
                case GemPackAmount.GemPack3:
                    ChangeTotalCoins(gemPack3Value);
                    break;
                case GemPackAmount.GemPack4:
                    ChangeTotalCoins(gemPack4Value);
                    break;
                case GemPackAmount.GemPack5:
                    ChangeTotalCoins(gemPack5Value);
                    break;
                case GemPackAmount.GemPack6:
                    ChangeTotalCoins(gemPack6Value);
                    break;
                case GemPackAmount.GemPack7:
                    ChangeTotalCoins(gemPack7Value);
                    break;
            }
            return true;
        }
        else {
            // Outside the editor each pack goes through ProcessBuyOrder with its product ID and
            // coin value; an unknown pack returns false.
            switch (type) {
                case GemPackAmount.GemPack1:
                    return ProcessBuyOrder("com.bradezo.hamstrong2.gempack1_7500", "com.bradezo.hamstrong2.gempack1_7500", gemPack1Value, buyFinishedcallback);
                case GemPackAmount.GemPack2:
                    return ProcessBuyOrder("com.bradezo.hamstrong2.gempack2_25000", "com.bradezo.hamstrong2.gempack2_25000", gemPack2Value, buyFinishedcallback);
                case GemPackAmount.GemPack3:
                    return ProcessBuyOrder("com.bradezo.hamstrong2.gempack3_45000", "com.bradezo.hamstrong2.gempack3_45000", gemPack3Value, buyFinishedcallback);
                case GemPackAmount.GemPack4:
                    return ProcessBuyOrder("com.bradezo.hamstrong2.gempack4_67500", "com.bradezo.hamstrong2.gempack4_67500", gemPack4Value, buyFinishedcallback);
                case GemPackAmount.GemPack5:
                    return ProcessBuyOrder("com.bradezo.hamstrong2.gempack5_110000", "com.bradezo.hamstrong2.gempack5_110000", gemPack5Value, buyFinishedcallback);
                case GemPackAmount.GemPack6:
                    return ProcessBuyOrder("com.bradezo.hamstrong2.gempack6_225000", "com.bradezo.hamstrong2.gempack6_225000", gemPack6Value, buyFinishedcallback);
                case GemPackAmount.GemPack7:
                    return ProcessBuyOrder("com.bradezo.hamstrong2.gempack7_575000", "com.bradezo.hamstrong2.gempack7_575000", gemPack7Value, buyFinishedcallback);
                default:
                    return false;
            }

        }
    }

    /// <summary>
    /// On a successful purchase the coins are credited before buyFinishedcallback runs; on failure
    /// nothing is credited and the callback is not invoked.
    /// </summary>
    bool ProcessBuyOrder(string androidProductID, string iOSProductID, int gemAmount, Action buyFinishedcallback) {

        bool success = false;

        IAP.purchaseConsumableProduct(androidProductID, delegate (bool callback) {
            if (callback) {
                ChangeTotalCoins(gemAmount);
                buyFinishedcallback();
            }
            success = callback;

        });

        return success;
    }

    #endregion IAP

    #endregion Public


    #endregion Methods

    #region Properties
    #endregion Properties
}
