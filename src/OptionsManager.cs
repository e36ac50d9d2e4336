/*
 * Holds four on/off settings, stored in PlayerPrefs as 1 or 0, and mirrors the sound-effects flag
 * into the static UIManager.isSFXOn. Awake writes defaults on first launch and then loads. Each
 * property setter rewrites all four keys.
 */
#region

using UnityEngine;

#endregion

public sealed class OptionsManager : Singleton<OptionsManager>
{
    #region Methods

    #region Private

    #region Varaibles

    #region Editor
    #endregion Editor

    private bool isMusicEnabled;

    private bool isSFXEnabled;

    private bool isHardCoreInputEnabled;

    private bool isTutorialFinished;

    #endregion Variables

    #region Unity API

    private void Awake() {

        // Only the key's presence is tested; the defaults turn music and effects on and the other
        // two flags off.
        if (!PlayerPrefs.HasKey("Initialized_Options")) {
            CreateNewOptionsFile();

        }

        LoadOptionsFile();
    }

    private void CreateNewOptionsFile() {

        PlayerPrefs.SetInt("Initialized_Options", 0);
        PlayerPrefs.SetInt("Options_MusicEnabled", 1);
        PlayerPrefs.SetInt("Options_SFXEnabled", 1);
        PlayerPrefs.SetInt("Options_IsHardCoreInputEnabled", 0);
        PlayerPrefs.SetInt("Options_IsTutorialFinished", 0);

    }

    private void LoadOptionsFile() {

        // Any stored value other than 1 reads as off.
        isMusicEnabled = PlayerPrefs.GetInt("Options_MusicEnabled") == 1 ? true : false;
        isSFXEnabled = PlayerPrefs.GetInt("Options_SFXEnabled") == 1 ? true : false;
        isHardCoreInputEnabled = PlayerPrefs.GetInt("Options_IsHardCoreInputEnabled") == 1 ? true : false;
        isTutorialFinished = PlayerPrefs.GetInt("Options_IsTutorialFinished") == 1 ? true : false;

        // Keeps UIManager's static flag in step after every load, DeleteAll included.
        UIManager.isSFXOn = isSFXEnabled;
    }

    /// <summary>
    /// All four flags are written even when one changed, so any setter persists the whole set.
    /// </summary>
    private void SaveAll() {

        PlayerPrefs.SetInt("Options_MusicEnabled", isMusicEnabled ? 1 : 0);
        PlayerPrefs.SetInt("Options_SFXEnabled", isSFXEnabled ? 1 : 0);
        PlayerPrefs.SetInt("Options_IsHardCoreInputEnabled", isHardCoreInputEnabled ? 1 : 0);
        PlayerPrefs.SetInt("Options_IsTutorialFinished", isTutorialFinished ? 1 : 0);

    }

    public void DeleteAll() {
        CreateNewOptionsFile();
        LoadOptionsFile();
    }
    #endregion

    #region Gamelogic
    #endregion Gamelogic

    #region Helper
    #endregion Helper

    #endregion Private

    #endregion Methods

    #region Properties

    public bool IsMusicEnabled {
        get { return isMusicEnabled; }
        set {
            isMusicEnabled = value;
            SaveAll();
        }
    }

    public bool IsSFXEnabled {
        get {
            return isSFXEnabled;
        }
        set {
            isSFXEnabled = value;
            UIManager.isSFXOn = value;

            SaveAll();
        }
    }

    public bool IsHardCoreInputEnabled
    {
        get { return isHardCoreInputEnabled; }
        set {
            isHardCoreInputEnabled = value;
            SaveAll();
        }
    }

    public bool IsTutorialFinished
    {
        get { return isTutorialFinished; }
        set {
            isTutorialFinished = value;
            SaveAll();
        }
    }
    #endregion Properties
}
