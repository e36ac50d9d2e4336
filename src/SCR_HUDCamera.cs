/*
 * Drives the in-game HUD and menu overlays for both fixed levels and the infinite-runner mode.
 * Awake caches every panel, button, label and particle system by scene name. Start picks the
 * powerup widgets for the active mode and mirrors OptionsManager settings onto the option buttons.
 * The Show and Hide methods fill result panels from LevelManager, push panels through the shared
 * UIPanelManager, set SCR_Game's state and start a vignette fade. Update advances that fade and
 * rewrites the live counters every frame. Private handlers change options, revive, restart or load
 * scenes, pairing Time.timeScale changes with panel dismissals.
 */
using System;
using UnityEngine;

using StringExtensions;

public class SCR_HUDCamera : MonoBehaviour
{
	/// <summary>
	/// Inspector-filled message pools; the result panels pick one entry at random, and an empty
	/// array leaves the label's previous text unchanged.
	/// </summary>
	public string[] winText;
	public string[] loseText;
	public string[] okText;
	public string[] BestText;

	/// <summary>
	/// Exposes the cached panel manager to other scripts; it stays null until Awake has run.
	/// </summary>
	public UIPanelManager PanelManager { get { return panelManager; } }

	private UIPanelManager panelManager;
	
	private UIPanel hudPanel;
	private UIPanel irhudPanel;
	private UIPanel pausePanel;
	private UIPanel levelCompletePanel;
	private UIPanel losePanel;
	private UIPanel optionsMenuPanel;
	private UIPanel prestartPanel;
	private UIPanel quickRevivePanel;
	private UIPanel infiniteRunnerFinishedPanel;
	private UIPanel tutorialFinishedPanel;

	//Options menu
	private UIStateToggleBtn musicToggleButton;
	private UIStateToggleBtn sfxToggleButton;

	private UIRadioBtn inputHardcoreButton;
	private UIRadioBtn inputDefaultButton; 
	
	private SpriteText hudCoins;
	private SpriteText hudRoses;
	private SpriteText hudDistance;
	
	//Quick Revive text
	private SpriteText qrCoinsTitle;
	private SpriteText qrCoins; 
	private SpriteText qrCountdown; 
	private SpriteText qrTitle; 

	private UIButton useQuickReviveButton; 
	private UIButton buyQuickReviveButton;
	private SpriteText qrSpriteTextPrice;

	private SpriteText irhudCoins;
	private SpriteText irhudTime;
	private SpriteText irhudDistance;

	//Level Complete
	private SpriteText lfCoins;
	private SpriteText lfTime;
	private SpriteText lfRosePetals;

	//Level Lost
	private SpriteText llCoins;
	private SpriteText llDistance;
	private SpriteText llRosePetals;

	//Infinite Runner Complete
	private SpriteText irCoins;
	private SpriteText irTime;
	private SpriteText irDistance;

	private SpriteText powerupTimeLeft;
	private GameObject powerupMagnetIcon;
	private GameObject powerupMultiplierIcon;

	private UIButton buttonHeadStartLvl1;
	private UIButton buttonHeadStartLvl2;
	private UIButton buttonHeadStartLvl3;
	
	private SCR_Game game;
	private OptionsManager  optionsManager;
	private BoostManager boostManager;
	private LevelManager levelManager;
	private StoreManager storeManager;

	/// <summary>
	/// Shared scratch buffer for Update's label text; its maximum capacity of 128 means appending
	/// past 128 characters throws, and each use resets Length to 0 first so earlier text never
	/// carries into the next label.
	/// </summary>
	private System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(128, 128);

	private bool showCountdownTimer = false;

	/// <summary>
	/// Vignette fade state read by Update: isVignetteTransitioning gates the animation,
	/// isVignetteTransitioningIn picks the direction, and currentVignetteTime runs from 0 up to
	/// maxVignetteTime, which Awake sets to 1 second.
	/// </summary>
	private SpriteRenderer vignette;
	private bool isVignetteTransitioning;
	private bool isVignetteTransitioningIn;
	private float currentVignetteTime;
	private float maxVignetteTime;

	/// <summary>
	/// Mystery box icon and count on each result panel, shown only when SCR_Game has queued boxes.
	/// </summary>
	private GameObject levelCompleteMysteryBoxCollected;
	private SpriteText levelCompleteMysteryBoxCollectedAmount;

	private GameObject infiniteRunnerMysteryBoxCollected;
	private SpriteText infiniteRunnerMysteryBoxCollectedAmount;

	private SpriteText winMessageText; 
	private SpriteText loseMessageText;
	private SpriteText IRwinMessageText;

	private ParticleSystem irCollectGemParticleSystem; 

	private ParticleSystem collectGemParticleSystem; 
	private ParticleSystem collectRoseParticleSystem; 

	private UIPanel whiteFlashPanel;

	//WinLevelInfoText
	private SpriteText winLevelInfoText; 
	
	//LoseLevelInfoText
	private SpriteText loseLevelInfoText;
	
	
	/// <summary>
	/// Resolves every scene reference by name. GameObject.Find only returns active objects, so each
	/// top-level name looked up here must be active when this runs or the chained GetComponent
	/// throws; children reached through a panel's transform are found even when inactive.
	/// </summary>
	private void Awake()
	{
		optionsManager = Singleton<OptionsManager>.Instance;
		levelManager = Singleton<LevelManager>.Instance;
		boostManager = Singleton<BoostManager>.Instance;
		storeManager = Singleton<StoreManager>.Instance;

		game = GameObject.Find("Scripts").GetComponent<SCR_Game>();
		
		panelManager = GameObject.Find("UIPanelManager").GetComponent<UIPanelManager>();
		
		hudPanel = GameObject.Find("Panel_HUD").GetComponent<UIPanel>();
		irhudPanel = GameObject.Find("Panel_InfiniteRunnerHUD").GetComponent<UIPanel>();

		whiteFlashPanel = GameObject.Find("Panel_WhiteFlash").GetComponent<UIPanel>();

		pausePanel = GameObject.Find("Panel_PauseMenu").GetComponent<UIPanel>();
		levelCompletePanel = GameObject.Find("Panel_LevelCompleteMenu").GetComponent<UIPanel>();
		losePanel = GameObject.Find("Panel_LoseMenu").GetComponent<UIPanel>();
		optionsMenuPanel = GameObject.Find("Panel_OptionsMenu").GetComponent<UIPanel>();
		prestartPanel = GameObject.Find("Panel_PrestartMenu").GetComponent<UIPanel>(); 
		quickRevivePanel = GameObject.Find("Panel_QuickRevive").GetComponent<UIPanel>(); 
		infiniteRunnerFinishedPanel = GameObject.Find("Panel_InfiniteRunnerCompleteMenu").GetComponent<UIPanel>();
		tutorialFinishedPanel = GameObject.Find("Panel_TutorialCompleteMenu").GetComponent<UIPanel>();

		buttonHeadStartLvl1 = prestartPanel.transform.Find("Prestart_Button_HeadStart_Lvl1").GetComponent<UIButton>();
		buttonHeadStartLvl2 = prestartPanel.transform.Find("Prestart_Button_HeadStart_Lvl2").GetComponent<UIButton>();
		buttonHeadStartLvl3 = prestartPanel.transform.Find("Prestart_Button_HeadStart_Lvl3").GetComponent<UIButton>();	
		
		musicToggleButton = optionsMenuPanel.transform.Find("Options_ToggleButton_Music").GetComponent<UIStateToggleBtn>();
		sfxToggleButton = optionsMenuPanel.transform.Find("Options_ToggleButton_SFX").GetComponent<UIStateToggleBtn>();

		inputHardcoreButton = optionsMenuPanel.transform.Find("Options_ToggleButton_InputHardcore").GetComponent<UIRadioBtn>();
		inputDefaultButton = optionsMenuPanel.transform.Find("Options_ToggleButton_InputDefault").GetComponent<UIRadioBtn>();

		qrCountdown = quickRevivePanel.transform.Find("QuickRevive_SpriteText_Timer").GetComponent<SpriteText>(); 
		qrCoins = quickRevivePanel.transform.Find("QuickRevive_SpriteText_Coins").GetComponent<SpriteText>();
		// These three are looked up scene-wide rather than under quickRevivePanel, so they must be
		// active at Awake like the other top-level lookups.
		useQuickReviveButton = GameObject.Find("QuickRevive_Button_UseRevive").GetComponent<UIButton>(); 
		buyQuickReviveButton = GameObject.Find("QuickRevive_Button_Buy&UseRevive").GetComponent<UIButton>();
		qrSpriteTextPrice = GameObject.Find("QuickRevive_SpriteText_Price").GetComponent<SpriteText>(); 

		winMessageText  = levelCompletePanel.transform.FindChild("LevelComplete_FlavorText").GetComponent<SpriteText>(); 
		IRwinMessageText  = infiniteRunnerFinishedPanel.transform.FindChild("InfiniteRunnerComplete_FlavorText").GetComponent<SpriteText>(); 

		levelCompleteMysteryBoxCollected = levelCompletePanel.transform.FindChild("LevelComplete_MysteryBox").gameObject; 
		levelCompleteMysteryBoxCollectedAmount = levelCompletePanel.transform.FindChild("LevelComplete_SpriteText_MysteryBoxAmount").GetComponent<SpriteText>(); 

		infiniteRunnerMysteryBoxCollected = infiniteRunnerFinishedPanel.transform.FindChild("InfiniteRunnerComplete_MysteryBox").gameObject; 
		infiniteRunnerMysteryBoxCollectedAmount = infiniteRunnerFinishedPanel.transform.FindChild("InfiniteRunnerComplete_SpriteText_MysteryBoxAmount").GetComponent<SpriteText>(); 

		loseMessageText = losePanel.transform.FindChild("SpriteText_Lose").GetComponent<SpriteText>(); 

		lfCoins = levelCompletePanel.transform.Find("LevelComplete_SpriteText_CoinCount").GetComponent<SpriteText>(); 
		lfTime = levelCompletePanel.transform.Find("LevelComplete_SpriteText_Time").GetComponent<SpriteText>(); 
		lfRosePetals = levelCompletePanel.transform.Find("LevelComplete_SpriteText_RosePetalCount").GetComponent<SpriteText>(); 

		irCoins = infiniteRunnerFinishedPanel.transform.Find("InfiniteRunnerComplete_SpriteText_CoinCount").GetComponent<SpriteText>(); 
		irTime = infiniteRunnerFinishedPanel.transform.Find("InfiniteRunnerComplete_SpriteText_Time").GetComponent<SpriteText>(); 
		irDistance = infiniteRunnerFinishedPanel.transform.Find("InfiniteRunnerComplete_SpriteText_Distance").GetComponent<SpriteText>(); 

		llCoins = losePanel.transform.Find("Lose_SpriteText_CoinCount").GetComponent<SpriteText>(); 
		llDistance = losePanel.transform.Find("Lose_SpriteText_Distance").GetComponent<SpriteText>(); 
		llRosePetals = losePanel.transform.Find("Lose_SpriteText_RosePetalCount").GetComponent<SpriteText>(); 


		hudCoins = GameObject.Find("HUD_SpriteText_CoinCount").GetComponent<SpriteText>();
		hudRoses = GameObject.Find("HUD_SpriteText_RosePedalCount").GetComponent<SpriteText>();
		hudDistance = GameObject.Find("HUD_SpriteText_Distance").GetComponent<SpriteText>();

		irhudCoins = GameObject.Find("IRHUD_SpriteText_CoinCount").GetComponent<SpriteText>();
		irhudDistance = GameObject.Find("IRHUD_SpriteText_Distance").GetComponent<SpriteText>();
		irhudTime = GameObject.Find("IRHUD_SpriteText_Time").GetComponent<SpriteText>();

		irCollectGemParticleSystem = GameObject.Find("IRHUD_PRT_Coin").GetComponent<ParticleSystem>(); 

		collectGemParticleSystem = GameObject.Find("HUD_PRT_Coin").GetComponent<ParticleSystem>();
		collectRoseParticleSystem = GameObject.Find("HUD_PRT_Flower").GetComponent<ParticleSystem>();

        vignette = GameObject.Find("UI_Mask").GetComponent<SpriteRenderer>();
        isVignetteTransitioning = false;
        isVignetteTransitioningIn = false;
        currentVignetteTime = 0.0f;
        maxVignetteTime = 1.0f;

		winLevelInfoText = GameObject.Find("SpriteText_WinLevelInfo").GetComponent<SpriteText>(); 
		loseLevelInfoText = GameObject.Find("SpriteText_LoseLevelInfo").GetComponent<SpriteText>(); 
	}

	private void Start()
	{
		// Both HUDs carry their own copy of these widgets; a null LevelGenerator selects the
		// fixed-level HUD's copies, otherwise the infinite-runner HUD's ones are used.
		powerupTimeLeft = game.LevelGenerator == null ?  GameObject.Find("HUD_SpriteText_PowerupTimeRemaining").GetComponent<SpriteText>() : GameObject.Find("IRHUD_SpriteText_PowerupTimeRemaining").GetComponent<SpriteText>();
		powerupMagnetIcon = game.LevelGenerator == null ? GameObject.Find("HUD_Magnet") : GameObject.Find("IRHUD_Magnet"); 
		powerupMultiplierIcon = game.LevelGenerator == null ? GameObject.Find("HUD_Multiplier") : GameObject.Find("IRHUD_Multiplier");

		// Starts with no boost shown until SetPowerupTime reports one.
		powerupMagnetIcon.SetActive(false);
		powerupMultiplierIcon.SetActive(false);
		powerupTimeLeft.Text = string.Empty;

		// State index 0 marks the selected input mode and 1 the other, so the two radio buttons
		// always receive opposite states.
		if(optionsManager.IsHardCoreInputEnabled)
		{
			inputHardcoreButton.SetState(0);
			inputDefaultButton.SetState(1);
		}
		else
		{
			inputHardcoreButton.SetState(1);
			inputDefaultButton.SetState(0);
		}

		// Toggle state 0 stands for enabled and 1 for disabled here; SFXToggled and MusicToggled
		// read back the state name rather than this index.
		if(optionsManager.IsMusicEnabled)
		{
			musicToggleButton.SetState(0);
		}
		else
		{
			musicToggleButton.SetState(1);
		}

		if(optionsManager.IsSFXEnabled)
		{
			sfxToggleButton.SetState(0);
		}
		else
		{
			sfxToggleButton.SetState(1);
		}
	}

	/// <summary>
	/// A time of exactly zero clears the text and hides both icons; any other value shows the time
	/// and switches on the icon matching boostType, leaving the icon of any other boost type as it
	/// was.
	/// </summary>
	public void SetPowerupTime(BoostType boostType, float time)
	{
		if(time == 0)
		{
			powerupTimeLeft.Text = string.Empty;
			powerupMagnetIcon.SetActive(false);
			powerupMultiplierIcon.SetActive(false);
		}
		else
		{
			// The custom format rounds to a whole number and puts a literal colon before the last
			// two digits, e.g. 12.6 becomes "0:13".
			powerupTimeLeft.Text = time.ToString("0:00");

			if(boostType == BoostType.CoinMagnet)
			{
				powerupMagnetIcon.SetActive(true);
			}
			else if(boostType == BoostType.CoinMultiplier)
			{
				powerupMultiplierIcon.SetActive(true);
			}
	
		}
	}

	/// <summary>
	/// Same reset as SetPowerupTime with zero, without needing a boost type.
	/// </summary>
	public void DisableBoosts()
	{
		powerupTimeLeft.Text = string.Empty;
		powerupMagnetIcon.SetActive(false);
		powerupMultiplierIcon.SetActive(false);
	}

	/// <summary>
	/// Shows at most one HUD: isNormal chooses the fixed-level panel over the infinite-runner one,
	/// and isHUDActive false hides both.
	/// </summary>
	public void SetHUD(bool isHUDActive, bool isNormal)
	{
		if(isHUDActive)
		{
			if(isNormal)
			{
				hudPanel.gameObject.SetActive(true);
				irhudPanel.gameObject.SetActive(false);
			}
			else
			{
				irhudPanel.gameObject.SetActive(true);
				hudPanel.gameObject.SetActive(false);
			}
		}
		else
		{
			hudPanel.gameObject.SetActive(false);
			irhudPanel.gameObject.SetActive(false);
		}

	}
	
	/// <summary>
	/// Fills and shows the level-complete panel, then pauses play through SCR_Game, hides its HUD
	/// and fades the vignette in.
	/// </summary>
	public void ShowLevelCompletePanel()
	{
		// Fewer than two petals picks a line from okText, two or more from winText.
		if(levelManager.CurrentLevelInfo.PetalsCollected < 2){
			if(okText.Length > 0) {
				int ranTexts = UnityEngine.Random.Range(0, okText.Length); 
				winMessageText.Text = (okText[ranTexts]); 
			}
		} else {
			if(winText.Length > 0) {
				int ranTexts = UnityEngine.Random.Range(0, winText.Length); 
				winMessageText.Text = (winText[ranTexts]); 
			}
		}

		lfCoins.Text = (levelManager.CurrentLevelInfo.CoinsCollected.ToString("N0"));
		// Total time adds TimeOffset, which QuickReviveUsed grows by each revived run's time; e.g.
		// 125.7 seconds prints minutes 2 and seconds 5 padded as "2:05".
		lfTime.Text = ((int)((levelManager.CurrentLevelInfo.Time + levelManager.TimeOffset) / 60)).ToString() + ":" + ((int)((levelManager.CurrentLevelInfo.Time + levelManager.TimeOffset) % 60)).ToString("00");
		lfRosePetals.Text = (levelManager.CurrentLevelInfo.PetalsCollected.ToString());

		winLevelInfoText.Text = "LEVEL " +  levelManager.CurrentLevel; 

		this.levelCompletePanel.BringIn(); 
		this.panelManager.BringIn(this.levelCompletePanel);

		game.SetHUD(false);
		game.GameState = GameState.Paused; 
		this.Vignette(true);
		
		// The icon and its "X" count appear only when boxes are queued, e.g. three queued boxes
		// show "X3"; otherwise both are hidden so a previous result does not linger.
		if(game.QueuedMysteryBoxes > 0) {
			levelCompleteMysteryBoxCollected.SetActive(true); 
			levelCompleteMysteryBoxCollectedAmount.gameObject.SetActive(true); 
			levelCompleteMysteryBoxCollectedAmount.Text = "X" + game.QueuedMysteryBoxes; 
		} else {
			levelCompleteMysteryBoxCollected.SetActive(false); 
			levelCompleteMysteryBoxCollectedAmount.gameObject.SetActive(false); 
		}
	}

	/// <summary>
	/// Chooses a message and matching audio for an infinite-runner run, fills the summary labels
	/// and pauses the game.
	/// </summary>
	public void ShowInfiniteRunnerCompletePanel()
	{
		// Beating the distance held by GetInfiniteRunnerLevelInfo picks BestText; otherwise the
		// run falls into bands: under 500 uses loseText with lose audio, 500 to under 1000 uses
		// okText, and 1000 or more uses winText, e.g. 750 gives an okText line with win audio.
		// Music and clip play only when the chosen array has entries.
		if(levelManager.CurrentLevelInfo.DistanceTravelled > Singleton<LevelManager>.Instance.GetInfiniteRunnerLevelInfo().DistanceTravelled){
			if(BestText.Length > 0) {
				game.AudioManager.FadeIn("WinMusic"); 
				game.AudioManager.PlayClip("Win"); 

				int ranTexts = UnityEngine.Random.Range(0, BestText.Length); 
				IRwinMessageText.Text = (BestText[ranTexts]); 
			}
		} else {
			if(levelManager.CurrentLevelInfo.DistanceTravelled < 500) {
				if(loseText.Length > 0) {
					game.AudioManager.FadeIn("LoseMusic"); 
					game.AudioManager.PlayClip("Lose"); 

					int ranTexts = UnityEngine.Random.Range(0, loseText.Length); 
					IRwinMessageText.Text = (loseText[ranTexts]); 
				}
			} else if(levelManager.CurrentLevelInfo.DistanceTravelled < 1000) {
				if(okText.Length > 0) {
					game.AudioManager.FadeIn("WinMusic"); 
					game.AudioManager.PlayClip("Win"); 

					int ranTexts = UnityEngine.Random.Range(0, okText.Length); 
					IRwinMessageText.Text = (okText[ranTexts]); 
				}
			} else {
				if(winText.Length > 0) {
					game.AudioManager.FadeIn("WinMusic"); 
					game.AudioManager.PlayClip("Win"); 

					int ranTexts = UnityEngine.Random.Range(0, winText.Length); 
					IRwinMessageText.Text = (winText[ranTexts]); 
				}
			}
		}

		irCoins.Text = (levelManager.CurrentLevelInfo.CoinsCollected.ToString("N0"));
		irTime.Text = ((int)((levelManager.CurrentLevelInfo.Time + levelManager.TimeOffset) / 60)).ToString() + ":" + ((int)((levelManager.CurrentLevelInfo.Time + levelManager.TimeOffset) % 60)).ToString("00");
		// Distance is floored before N0 formatting, so 1234.9 shows as 1,234M with the current
		// culture's group separator.
		irDistance.Text = (Mathf.FloorToInt(levelManager.CurrentLevelInfo.DistanceTravelled).ToString("N0")) + "M";

		this.panelManager.BringIn(this.infiniteRunnerFinishedPanel);
		game.GameState = GameState.Paused; 
		game.SetHUD(false);
		this.Vignette(true);
	
		if(game.QueuedMysteryBoxes > 0) {
			infiniteRunnerMysteryBoxCollected.SetActive(true); 
			infiniteRunnerMysteryBoxCollectedAmount.gameObject.SetActive(true); 
			infiniteRunnerMysteryBoxCollectedAmount.Text = "X" + game.QueuedMysteryBoxes; 
		} else {
			infiniteRunnerMysteryBoxCollected.SetActive(false); 
			infiniteRunnerMysteryBoxCollectedAmount.gameObject.SetActive(false); 
		}
	}
	
	/// <summary>
	/// Disables each head-start button whose level has no head starts left (nothing here re-enables
	/// them), then shows the prestart panel with the vignette.
	/// </summary>
	public void ShowPrestartPanel()
	{
		if(boostManager.GetHeadStartsAvailable(1) < 1)
		{
			buttonHeadStartLvl1.controlIsEnabled = false;
		}

		if(boostManager.GetHeadStartsAvailable(2) < 1)
		{
			buttonHeadStartLvl2.controlIsEnabled = false;
		}

		if(boostManager.GetHeadStartsAvailable(3) < 1)
		{
			buttonHeadStartLvl3.controlIsEnabled = false;
		}
		
		this.panelManager.BringIn(this.prestartPanel);
		this.Vignette(true);
	}

	/// <summary>
	/// Resumes play and dismisses the top panel only if it is the prestart panel, so another panel
	/// brought in meanwhile is left open.
	/// </summary>
	public void HidePrestartPanel()
	{
		game.GameState = GameState.Playing;
		if(this.panelManager.CurrentPanel == this.prestartPanel)
		{
			this.panelManager.Dismiss();
		}
		this.Vignette(false);
	}

	/// <summary>
	/// Refreshes coin and price labels. It enables the use button only when at least one revive is
	/// owned, and the buy button only when coins cover the price (e.g. 90 coins against a price of
	/// 100 disables it). Then it pauses and shows the panel.
	/// </summary>
	public void ShowQuickRevivePanel()
	{
		qrCoins.Text = (storeManager.TotalCoins.ToString()); 
		qrSpriteTextPrice.Text = (storeManager.priceQuickRevive.ToString()); 

		if(boostManager.QuickRevives <= 0) {
			useQuickReviveButton.controlIsEnabled = false; 
		} else {
			useQuickReviveButton.controlIsEnabled = true;
		}

		if(storeManager.TotalCoins < storeManager.priceQuickRevive) {
			buyQuickReviveButton.controlIsEnabled = false; 
		} else {
			buyQuickReviveButton.controlIsEnabled = true;
		}

		game.GameState = GameState.Paused; 
		this.panelManager.BringIn(this.quickRevivePanel);
		this.Vignette(true);
	}

	/// <summary>
	/// Unlike HidePrestartPanel, dismisses whatever panel is current without checking which one it
	/// is.
	/// </summary>
	public void HideQuickRevivePanel()
	{
		game.GameState = GameState.Playing;
		this.panelManager.Dismiss();
		this.Vignette(false);
	}
	
	/// <summary>
	/// Picks a random loseText line and fills coin, floored distance and petal labels. It plays the
	/// lose clip and music before pausing and hiding the HUD.
	/// </summary>
	public void ShowLosePanel()
	{
		if(loseText.Length > 0) {
			int ranTexts = UnityEngine.Random.Range(0, loseText.Length); 
			loseMessageText.Text = (loseText[ranTexts]); 
		}

		llCoins.Text = (levelManager.CurrentLevelInfo.CoinsCollected.ToString("N0"));
		llDistance.Text = (Mathf.FloorToInt(levelManager.CurrentLevelInfo.DistanceTravelled).ToString("N0")) + "M";
		llRosePetals.Text = (levelManager.CurrentLevelInfo.PetalsCollected.ToString());

		loseLevelInfoText.Text = "LEVEL " +  levelManager.CurrentLevel; 

		this.losePanel.BringIn(); 
		this.panelManager.BringIn(this.losePanel);

		game.AudioManager.PlayClip("Lose");
		game.AudioManager.FadeIn("LoseMusic");
		game.GameState = GameState.Paused;
		game.SetHUD(false);
		this.Vignette(true);
	}

	/// <summary>
	/// Adds the tutorial's coins and petals to the store totals before showing the panel; coins are
	/// cast to int, dropping any fraction.
	/// </summary>
	public void ShowTutorialCompletePanel()
	{
		//Store tutorial score
		storeManager.ChangeTotalCoins((int)levelManager.CurrentLevelInfo.CoinsCollected);
		storeManager.ChangeTotalPetals(levelManager.CurrentLevelInfo.PetalsCollected);

		//Show ui
		this.panelManager.BringIn(this.tutorialFinishedPanel);
		game.GameState = GameState.Paused;
		this.Vignette(true);
	}

	private void LoadNextLevel()
	{
		game.LoadNextLevel();
	}

	/// <summary>
	/// Pauses only while Playing, with the pause panel not mid-transition and time not already
	/// stopped, which keeps repeated presses from stacking the panel. It freezes time through
	/// timeScale and the generator's IsPaused flag but leaves GameState as Playing; Resume undoes
	/// both.
	/// </summary>
	public void Pause()
	{
		if(game.GameState == GameState.Playing && !this.pausePanel.IsTransitioning && Time.timeScale != 0) 
		{
			Time.timeScale = 0;
			if(game.LevelGenerator != null)
			{
				game.LevelGenerator.IsPaused = true;
			}
			this.panelManager.BringIn(this.pausePanel);
			this.Vignette(true);
		}
	}

	/// <summary>
	/// Restarts the fade from its starting end on every call, so an interrupted fade jumps back to
	/// fully clear when fading in, or to half opacity when fading out, before animating again.
	/// </summary>
	public void Vignette(bool activate) {
		if(activate) {
			isVignetteTransitioning = true; 
			isVignetteTransitioningIn = true; 
			currentVignetteTime = 0; 
		} else {
			isVignetteTransitioning = true; 
			isVignetteTransitioningIn = false; 
			currentVignetteTime = 0; 
		}
	}

	/// <summary>
	/// Restores the time scale: 1 for fixed levels, or the generator's CurrentTimeScale in
	/// infinite-runner mode so the run keeps the scale the generator holds.
	/// </summary>
	private void Resume()
	{
		game.GameState = GameState.Playing;
		if(game.LevelGenerator == null)
		{
			Time.timeScale =1;
		}
		else
		{
			game.LevelGenerator.IsPaused = false;
			Time.timeScale = game.LevelGenerator.CurrentTimeScale;
		}

		this.panelManager.Dismiss();
		this.Vignette(false); 
	}

	/// <summary>
	/// Starts the run from the prestart panel without a head start. It calls StartGenerating on
	/// LevelGenerator with no null check, so it requires infinite-runner mode, and it ends by
	/// cancelling the prestart timer in SCR_Game.
	/// </summary>
	public void ClosePrestart()
	{
		game.GameState = GameState.Playing;
		this.panelManager.Dismiss();
		this.Vignette(false);

		game.LevelGenerator.StartGenerating();
		game.Hamstrong.Motor.IntroSequence = false;
		game.Hamstrong.IsControllable = true;

		game.CancelPrestartTimer(); 
	}

	/// <summary>
	/// Plays the coin burst on whichever HUD the caller's mode uses.
	/// </summary>
	public void TriggerHUDCoinParticles(bool isInfiniteRunner) {
		if(isInfiniteRunner) 
			irCollectGemParticleSystem.Play(); 
		else 
			collectGemParticleSystem.Play(); 
	}

	public void TriggerHUDRoseParticles() {
		collectRoseParticleSystem.Play(); 
	}

	/// <summary>
	/// A LevelGenerator marks infinite-runner mode, which needs IRRestart's extra resets.
	/// </summary>
	private void Restart()
	{
		if(game.LevelGenerator != null)
		{
			IRRestart();
		}
		else
		{
			LevelRestart();
		}
	}

	/// <summary>
	/// Resets play state, time scale, distance, time and HUD labels, then calls game.Restart(true).
	/// It closes the lose and level-complete panels and dismisses the white flash.
	/// </summary>
	private void LevelRestart()
	{
		game.GameState = GameState.Playing;
		game.Hamstrong.Motor.canControl = true;

		Time.timeScale =1;
		panelManager.Dismiss();

		levelManager.SetDistanceTraveled(0);
		levelManager.SetTime(0);

		hudCoins.Text = ("0");  
		hudRoses.Text = ("0"); 
		hudDistance.Text = ("0M"); 
		
		losePanel.Dismiss();
		game.Restart(true);
		this.Vignette(false);

		levelCompletePanel.Dismiss(); 
		FadeOut(); 
	}

	/// <summary>
	/// Mirrors LevelRestart for the infinite runner but also zeroes TimeOffset so the next run's
	/// clock starts from zero, and closes the infinite-runner result panel.
	/// </summary>
	private void IRRestart()
	{
		game.GameState = GameState.Playing;
		game.Hamstrong.Motor.canControl = true;

		Time.timeScale =1;
		panelManager.Dismiss();

		levelManager.SetDistanceTraveled(0);
		levelManager.SetTime(0);

		irhudDistance.Text = "0M"; 
		irhudTime.Text = "0"; 

		levelManager.TimeOffset = 0; 
		
		game.Restart(true);
		this.Vignette(false);

		infiniteRunnerFinishedPanel.Dismiss();
		FadeOut(); 
	}

	/// <summary>
	/// Spends an owned revive first; only if none is available does it charge priceQuickRevive from
	/// the coins, and with neither, play does not resume. In both paid paths TimeOffset grows by
	/// the current run time before game.Restart(false); e.g. dying at 40 seconds with offset 0
	/// leaves 40, so timers built from Time plus TimeOffset keep counting. The white flash is
	/// dismissed in every case.
	/// </summary>
	private void QuickReviveUsed()
	{
		if(boostManager.UseQuickRevive())
		{
			game.GameState = GameState.Playing;
			panelManager.Dismiss();  
			levelManager.TimeOffset += levelManager.CurrentLevelInfo.Time;

			this.Vignette(false); 
			game.Restart(false);
			game.AudioManager.PlayMusic("Music3");
		}
		else if(storeManager.TotalCoins >= storeManager.priceQuickRevive)
		{
			storeManager.ChangeTotalCoins(-storeManager.priceQuickRevive);
			game.GameState = GameState.Playing;
			panelManager.Dismiss();
			levelManager.TimeOffset += levelManager.CurrentLevelInfo.Time; 

			this.Vignette(false);
			game.Restart(false);
			game.AudioManager.PlayMusic("Music3");
		}

		FadeOut(); 
	}

	private void QuickReviveCancel()
	{
		game.QuickReviveFinished(); 
	}

	/// <summary>
	/// Swaps the top panel for the options panel; OptionsBack does the reverse, bringing the pause
	/// panel back.
	/// </summary>
	private void Options()
	{
		panelManager.Dismiss();
		panelManager.BringIn(optionsMenuPanel);
	}

	private void OptionsBack()
	{
		panelManager.Dismiss();
		panelManager.BringIn(pausePanel);
	}

	/// <summary>
	/// Acts only if BoostManager grants a level-1 head start. The level is queued and activated in
	/// SCR_Game, and HidePrestartPanel sets play running before control returns to the character.
	/// Levels 2 and 3 below differ only in the number.
	/// </summary>
	private void ActivateSuperDashLevel1()
	{
		if(boostManager.UseHeadStart(1))
		{
			game.QueueForHeadStart = 1;

			game.ActivateHeadStart(1);
			this.HidePrestartPanel();
			game.Hamstrong.Motor.IntroSequence = false;
			game.Hamstrong.IsControllable = true;
			
		}
	}

	private void ActivateSuperDashLevel2()
	{
		if(boostManager.UseHeadStart(2))
		{
			game.QueueForHeadStart = 2;

			game.ActivateHeadStart(2);
			this.HidePrestartPanel();
			game.Hamstrong.Motor.IntroSequence = false;
			game.Hamstrong.IsControllable = true;
			
		}
	}

	private void ActivateSuperDashLevel3()
	{
		if(boostManager.UseHeadStart(3))
		{
			game.QueueForHeadStart = 3;

			game.ActivateHeadStart(3);
			this.HidePrestartPanel();
			game.Hamstrong.Motor.IntroSequence = false;
			game.Hamstrong.IsControllable = true;

		}
	}

	/// <summary>
	/// Reads the button's state name; names other than "On" or "Off" change nothing.
	/// </summary>
	private void SFXToggled()
	{
		if(sfxToggleButton.StateName.Equals("On"))
		{
			optionsManager.IsSFXEnabled = true;
		}
		else if(sfxToggleButton.StateName.Equals("Off"))
		{
			optionsManager.IsSFXEnabled = false;
		}
	}

	/// <summary>
	/// Besides storing the setting, starts or stops the music track straight away.
	/// </summary>
	private void MusicToggled()
	{
		if(musicToggleButton.StateName.Equals("On"))
		{
			optionsManager.IsMusicEnabled = true;
			game.AudioManager.PlayMusic("Music3");
		}
		else if(musicToggleButton.StateName.Equals("Off"))
		{
			optionsManager.IsMusicEnabled = false;
			game.AudioManager.StopMusic();
		}
	}

	private void InputHardcoreToggled()
	{
		optionsManager.IsHardCoreInputEnabled = true;
	}

	private void InputDefaultToggled()
	{
		optionsManager.IsHardCoreInputEnabled = false;
	}

	/// <summary>
	/// Scene loads go through SCN_Loading, with the target stored in SCR_Loading.SceneName first;
	/// the infinite runner also has LevelManager load its own data.
	/// </summary>
	private void LoadInfiniteRunner()
	{
		SCR_Loading.SceneName = "SCN_Level_InfiniteRunner";
		levelManager.LoadInfiniteRunner();
		Application.LoadLevelAsync("SCN_Loading");
	}

	private void LoadLevel1()
	{
		SCR_Loading.SceneName = "SCN_Stage01_Level01";
		Application.LoadLevelAsync("SCN_Loading");
	}

	/// <summary>
	/// Resets timeScale first because it is global and survives scene loads, so quitting from pause
	/// would otherwise leave the main menu frozen; any exception from loading is swallowed.
	/// </summary>
	private void Quit() {
		try
		{
			Time.timeScale = 1;
			SCR_Loading.SceneName = "SCN_MainMenu";
			Application.LoadLevelAsync("SCN_Loading");
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Shows the white flash panel with Fadeout registered as a temporary transition delegate, so
	/// the panel's transition callback dismisses it again.
	/// </summary>
	public void Flash() {
		this.whiteFlashPanel.AddTempTransitionDelegate(Fadeout); 
		this.whiteFlashPanel.BringIn(); 
	}

	/// <summary>
	/// Dismisses the flash at once; Fadeout ignores both arguments, so passing null is enough.
	/// </summary>
	public void FadeOut() {
		Fadeout(null, null); 
	}

	private void Fadeout(UIPanelBase panel, EZTransition trans) {
		whiteFlashPanel.Dismiss(); 
	}
	
	/// <summary>
	/// Each frame advances the vignette fade and rewrites the quick-revive countdown and the
	/// counters of whichever HUD the mode uses.
	/// </summary>
	private void Update()
	{
		if(isVignetteTransitioning) {
			// fixedDeltaTime is not reduced when timeScale is zero, so the fade still runs while
			// paused. The step is per frame, e.g. 0.02 per frame takes 50 frames for the
			// one-second fade.
			currentVignetteTime += Time.fixedDeltaTime; 

			// Check if complete

			if(currentVignetteTime >= maxVignetteTime) {
				// Clamping to maxVignetteTime makes the final frame land exactly on the end alpha
				// and stops further updates.
				isVignetteTransitioning = false; 
				currentVignetteTime = maxVignetteTime; 
			}

			if(isVignetteTransitioningIn) {
				// Alpha goes from 0 to 0.5 when fading in, e.g. a quarter of the way through it is
				// 0.125; fading out runs it back from 0.5 to 0.
				vignette.color = new Color(0, 0, 0, Mathf.Lerp(0, 0.5f, ( currentVignetteTime / maxVignetteTime ))); 
			} else {
				vignette.color = new Color(0, 0, 0, Mathf.Lerp(0.5f, 0, ( currentVignetteTime / maxVignetteTime ))); 
			}
		}

		stringBuilder.Length = 0;
		// The countdown shows the remaining time as maximum minus elapsed, and is rewritten even
		// while the quick-revive panel is hidden.
		stringBuilder.Concat(game.QuickReviveTimerMaxTime - game.QuickReviveTimer);
		qrCountdown.Text = stringBuilder.ToString(0, stringBuilder.Length);


		if(!game.IsInfiniteRunnerMode)
		{
			stringBuilder.Length = 0;
			stringBuilder.Concat(levelManager.CurrentLevelInfo.CoinsCollected);
			hudCoins.Text = stringBuilder.ToString(0, stringBuilder.Length);
			
			stringBuilder.Length = 0;
			stringBuilder.Concat(levelManager.CurrentLevelInfo.PetalsCollected);
			hudRoses.Text = stringBuilder.ToString(0, stringBuilder.Length);
			
			stringBuilder.Length = 0;
			stringBuilder.Concat(Mathf.FloorToInt(levelManager.CurrentLevelInfo.DistanceTravelled));
			stringBuilder.Append('M');
			hudDistance.Text = stringBuilder.ToString(0, stringBuilder.Length);
		}
		else
		{
			stringBuilder.Length = 0;
			stringBuilder.Concat(levelManager.CurrentLevelInfo.CoinsCollected);
			irhudCoins.Text = stringBuilder.ToString(0, stringBuilder.Length);

			stringBuilder.Length = 0;
			// Minutes and seconds of the total time including TimeOffset; the seconds are
			// truncated to an int and cast back to float for the Concat overload that takes the
			// two extra arguments.
			stringBuilder.Concat((int)((levelManager.CurrentLevelInfo.Time + levelManager.TimeOffset) / 60));
			stringBuilder.Append(':');
			stringBuilder.Concat((float)(int)((levelManager.CurrentLevelInfo.Time + levelManager.TimeOffset) % 60), 0u, 2u);
			
			irhudTime.Text = stringBuilder.ToString(0, stringBuilder.Length);

			stringBuilder.Length = 0;
			stringBuilder.Concat(Mathf.FloorToInt(levelManager.CurrentLevelInfo.DistanceTravelled));
			stringBuilder.Append('M');

			irhudDistance.Text = stringBuilder.ToString(0, stringBuilder.Length);
		}
	}
}
