/*
 * Grants a one-time coin reward for liking a page, using the Facebook SDK. ClaimCoinsButtonPressed
 * stores a callback and logs in if needed. IsPageLiked then asks the Graph API whether the user
 * likes the configured page. A matching reply credits StoreManager, sets and saves the claimed
 * flag, and runs the stored callback. The flag is kept in PlayerPrefs so the reward survives
 * restarts.
 */
#region

using Facebook;
using System;
using UnityEngine;

#endregion

public sealed class SocialManager : Singleton<SocialManager> {
    #region Variables

    #region Private

    /// <summary>
    /// Public fields are serialized by Unity, so Inspector values replace these defaults; the page
    /// ID feeds both the likes query and the page URL.
    /// </summary>
    public string Hamstrong2FacebookPageID = "YOUR_FACEBOOK_PAGE_ID";
    public int facebookLikeCoinReward = 2000;

    private bool facebookIsInit;
    private string lastResponse = string.Empty;

    private bool isCoinsClaimed;

    private Action coinsClaimedCallback;

    #endregion Private

    #endregion

    #region Methods

    #region Unity API

    private void Start() {
        CallFBInit();
        // On a fresh install the flag keeps its default of false, matching the 0 just stored, so
        // no load is needed.
        if (!PlayerPrefs.HasKey("Initialized_Social")) {
            CreateNewSocialFile();
        }
        else {
            LoadSocialFile();
        }
    }

    #endregion Unity API


    private void CreateNewSocialFile() {

        PlayerPrefs.SetInt("Initialized_Social", 0);
        PlayerPrefs.SetInt("Social_CoinsClaimed", 0);
    }

    private void LoadSocialFile() {

        isCoinsClaimed = PlayerPrefs.GetInt("Social_CoinsClaimed") == 0 ? false : true;
    }

    private void SaveAll() {

        PlayerPrefs.SetInt("Social_CoinsClaimed", isCoinsClaimed ? 1 : 0);
    }

    private void DeleteAll() {
        CreateNewSocialFile();
        LoadSocialFile();
    }
    #region Public

    public void ClaimCoinsButtonPressed(Action callback) {
        coinsClaimedCallback = callback;

        // Once the reward is claimed nothing further happens, though the callback is still stored.
        if(!isCoinsClaimed){
            if (!FB.IsLoggedIn) {
                Debug.Log("LoggingIn");
                CallFBLogin();
            }
            else {
                IsPageLiked(true);
            }
        }
    }

    #endregion Public

    #region Private

    #region Facebook

    void CallFBInit() {
        FB.Init(OnInitComplete, OnHideUnity, null);
    }

    void OnInitComplete() {
        facebookIsInit = true;
    }

    void OnHideUnity(bool isGameShown) {
    }

    void CallFBLogin() {
        // Requests the user_likes permission, which the likes query in IsPageLiked relies on.
        FB.Login("user_likes", LoginCallback);
    }

    void LoginCallback(FBResult result) {
        if (result.Error != null) {
            lastResponse = "Error Response:\n" + result.Error;
        }
        else if (!FB.IsLoggedIn) {
            lastResponse = "Login cancelled by Player";
        }
        else {
            lastResponse = "Login was successful!";
            IsPageLiked(true);
        }
    }

    void CallFBLogout() {
        FB.Logout();
    }
    #endregion Facebook y

    public bool IsPageLiked(bool showPage) {

        // The returned value is the flag when the method returns; the query's outcome is applied
        // later, in the delegate.
        if (!isCoinsClaimed && FB.IsLoggedIn) {

            FB.API("/" + FB.UserId + "/likes/" + Hamstrong2FacebookPageID, HttpMethod.GET, delegate (FBResult result) {
                if (!string.IsNullOrEmpty(result.Error)) {
                    lastResponse = "Error Response:\n" + result.Error;
                }
                else if (!isCoinsClaimed && result.Text.Contains("Hamstrong")) {
                    StoreManager.Instance.ChangeTotalCoins(facebookLikeCoinReward);

                    isCoinsClaimed = true;
                    SaveAll();

                    if (coinsClaimedCallback != null) {
                        coinsClaimedCallback();
                    }
                }
                else if (showPage) {
                    OpenHamstrongFacebookPage();
                }
            });
         }

        return isCoinsClaimed;
    }

	void OpenHamstrongFacebookPage() {
		Application.OpenURL("fb://profile/" + Hamstrong2FacebookPageID);
	}
    #endregion Gamelogic


    #endregion Methods

    #region Properties

    public bool IsCoinsClaimed {
        get { return isCoinsClaimed; }
    }

    public Action CoinsClaimedCallback {
        set { coinsClaimedCallback = value; }
    }

    #endregion Properties

}
