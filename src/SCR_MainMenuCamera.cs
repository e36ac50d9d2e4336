/*
 * Builds the main menu's level select from the scene hierarchy and the LevelManager's saved
 * progress, and moves the camera panel between the level select, options, customization and store
 * menus. Awake decides which level platforms can be selected. Start then loads them into two EZ
 * GUI scroll lists, sets the petal sliders and matches the option toggles to OptionsManager, so
 * Awake must run first. Leaving for a level or for endless mode plays a two-phase animation in
 * Update: clouds slide in, then the screen fades to black. After that, the stored exitAction loads
 * the target through the loading scene.
 */
using UnityEngine;
using System;

public class SCR_MainMenuCamera : MonoBehaviour 
{
	//Public Variables
	public UISlider SFXSlider;
	public UISlider musicSlider;
	public UIStateToggleBtn musicToggleBtn;
	public UIStateToggleBtn SFXToggleBtn;

	/// <summary>
	/// Holds every level platform, locked or not, while activeUIPlatforms holds only the selectable
	/// ones. Both are filled in Awake.
	/// </summary>
	public GameObject[][] levelSelectUIPlatforms; //inactive[stage][level]
	/// <summary>
	/// An element stays null for a level that is neither completed nor the first in its stage.
	/// </summary>
	public GameObject[][] activeUIPlatforms; //active[stage][level]

	public UIPanel customizationPanel;

	//Private Variables
	private OptionsManager optionsManager;
	private UIStateToggleBtn musicToggleButton;
	private UIStateToggleBtn sfxToggleButton;
	private UIRadioBtn inputHardcoreToggleButton;
	private UIRadioBtn inputDefaultToggleButton;

	private UIScrollList[] levelSelectScrollLists;

	private bool colliderSizeInitiated = false;
	private int activeStageList;

	private UIPanelManager levelSelectPanelManager;
	private SCR_MainMenuScene mainMenuScene;
	private UIInteractivePanel cameraPanel;

	private AsyncOperation async;

	private int[,] levelStagePetals;
	private UIProgressBar[][] levelSliders;

	private SpriteText endlessHighScoreText;

	private SCR_CustomizationMenu customizationMenu;
	/// <summary>
	/// Both storeMenu and mainMenuScene end up as the same SCR_MainMenuScene component on the
	/// "Scripts" object.
	/// </summary>
	private SCR_MainMenuScene storeMenu;

	private UIBtnChangePanel nextStageButton, previousStageButton;

	private GameObject uiPlatformHolder;
	private GameObject[] stageHolders;
	private int activeLevelSelectScrollListIndex = 0;

	private GameObject cameraMask, cameraCloud1, cameraCloud2;

	/// <summary>
	/// Phase one slides the clouds over exitAnimationTime and phase two fades the mask over
	/// fadeoutTime. Only one of these two flags is true at a time.
	/// </summary>
	private bool isExitAnimationPlaying = false;
	private bool isExitAnimationFadeoutPlaying = false;
	private float currentExitAnimationTime = 0f;
	private float exitAnimationTime = 1f;
	private float currentFadeoutTime = 0f;
	private float fadeoutTime = 0.5f;

	/// <summary>
	/// Runs once the fade finishes. PlayIRExitAnimation or PlayLevelExitAnimation sets it.
	/// </summary>
	private Action exitAction;

	private UIProgressBar[] levelSelectProgressBars;
	private SortingOrder[] levelSelectSliderKnob;
	/// <summary>
	/// These indexes record the last selectable platform handled in Awake.
	/// TransitionToLevelSelectMenu later uses lastSuccesfulLevelIndex to fill the stage progress
	/// bars.
	/// </summary>
	private int lastSuccessfulStageIndex;
	private int lastSuccesfulLevelIndex;

	private SCR_AudioManager audioManager;

	//Methods
	void Awake()
	{
		optionsManager = Singleton<OptionsManager>.Instance;
		customizationMenu = GameObject.Find("Scripts").GetComponent<SCR_CustomizationMenu>();
		storeMenu = GameObject.Find("Scripts").GetComponent<SCR_MainMenuScene>();

		uiPlatformHolder = GameObject.Find("UIPLATFORMHOLDER");

		audioManager = GameObject.Find("MainMenuCamera").GetComponent<SCR_AudioManager>();

		// The stage count is the number of CapsuleCollider components anywhere under
		// UIPLATFORMHOLDER, so adding or removing one there changes which StageNN children are
		// looked up.
		stageHolders = new GameObject[uiPlatformHolder.GetComponentsInChildren<CapsuleCollider>().Length];

		levelSelectUIPlatforms = new GameObject[stageHolders.Length][];
		activeUIPlatforms = new GameObject[stageHolders.Length][];

		// Holds the most recently selectable platform, and each locked platform after it in the
		// same stage is parented under it.
		GameObject lastNotCompletedPlatform = new GameObject();

		//Iterate each stage
		for(int i = 0; i < stageHolders.Length; i ++)
		{
			//instatiate each stage holder
			stageHolders[i] = uiPlatformHolder.transform.FindChild("Stage"+(i+1).ToString("00")).gameObject;

			//Set size of stage platforms arrays
			levelSelectUIPlatforms[i] = new GameObject[stageHolders[i].transform.childCount];
			// Arrays are sized by the holder's child count, so each child of StageNN must be found
			// as UIPlatform_SNN_LNN with a UIListItemContainer.
			activeUIPlatforms[i] = new GameObject[stageHolders[i].transform.childCount];

			//Iterate each level per stage
			for(int j = 0; j < levelSelectUIPlatforms[i].Length; j ++)
			{
				//Instatiate level platform into list
				levelSelectUIPlatforms[i][j] = stageHolders[i].transform.FindChild("UIPlatform_S"+(i+1).ToString("00")+"_L"+(j+1).ToString("00")).gameObject.GetComponent<UIListItemContainer>().gameObject;

				// The stage is passed as i+1 and the level as the zero-based j. Example: if levels
				// 0 and 1 of stage 0 are completed and level 2 is not, the active row is [L01,
				// L02, null, ...] and L03 onward become children of L02.
				if(Singleton<LevelManager>.Instance.GetLevelInfo(i+1, j).IsCompleted == true)
				{
					//Add the platform to an active list if its been completed already
					activeUIPlatforms[i][j] = stageHolders[i].transform.FindChild("UIPlatform_S"+(i+1).ToString("00")+"_L"+(j+1).ToString("00")).gameObject.GetComponent<UIListItemContainer>().gameObject;
					lastNotCompletedPlatform = activeUIPlatforms[i][j];
					lastSuccesfulLevelIndex = j;
					lastSuccessfulStageIndex = i;
				}
				//Add the platform to an active list if its the fisrt level platform in a stage (because its unlocked)
				else if(j == 0)
				{
					// This branch only runs when the stage's first level is not completed, and
					// that first level is still made selectable. lastSuccessfulStageIndex moves to
					// i here only when LastStageCompleted is past its previous value.
					if(i > lastSuccessfulStageIndex)
					{
						if(Singleton<LevelManager>.Instance.LastStageCompleted > lastSuccessfulStageIndex)
						{
							lastSuccessfulStageIndex = i;
						}
					}

					//Add the platform to an active list if its the fisrt level platform in a stage (because its unlocked)
					activeUIPlatforms[i][j] = stageHolders[i].transform.FindChild("UIPlatform_S"+(i+1).ToString("00")+"_L"+(j+1).ToString("00")).gameObject.GetComponent<UIListItemContainer>().gameObject;
					lastNotCompletedPlatform = activeUIPlatforms[i][j];

					//if the current stage is not the stage we are on
					//or the first level of the last successful stage isnt completed
					if(Singleton<LevelManager>.Instance.GetLevelInfo(i+1, 1).IsCompleted == false && lastSuccessfulStageIndex >= i )
					{
						lastSuccesfulLevelIndex = j;
					}
					//else if the stage is greater than the last stage completed
					else if(lastSuccessfulStageIndex > i)
					{
						lastSuccesfulLevelIndex = j + 1;
					}

					// Whichever branch ran above, lastSuccessfulStageIndex now equals this stage,
					// so the next stage compares against it.
					lastSuccessfulStageIndex = i;
				}
				//Else add (parent-child) the platform to its accompanying last complete platform
				else
				{
					//appear above the last active platform in hierarchy
					levelSelectUIPlatforms[i][j].transform.parent = lastNotCompletedPlatform.transform;
				}
			}
		}
	}

	void Start () 
	{
		musicToggleButton = GameObject.Find("Button_MusicToggle").GetComponent<UIStateToggleBtn>();
		sfxToggleButton = GameObject.Find("Button_SFXToggle").GetComponent<UIStateToggleBtn>();
		inputHardcoreToggleButton = GameObject.Find("Button_InputHardcoreToggle").GetComponent<UIRadioBtn>();
		inputDefaultToggleButton = GameObject.Find("Button_InputDefaultToggle").GetComponent<UIRadioBtn>();

		cameraMask = GameObject.Find("Mask_Camera");
		cameraCloud1 = GameObject.Find("Mask_Cloud01");
		cameraCloud2 = GameObject.Find("Mask_Cloud02");

		//Get panel manager at the start of the scene, so that it can be accessed later
		levelSelectPanelManager = GameObject.Find("PanelManager_LevelSelect").GetComponent<UIPanelManager>();

		//Get music toggle button at the start of the scene, so that it can be accessed later
		musicToggleBtn = GameObject.Find("Button_MusicToggle").GetComponent<UIStateToggleBtn>();

		//Get SFX toggle button at the start of the scene, so that it can be accessed later
		SFXToggleBtn = GameObject.Find("Button_SFXToggle").GetComponent<UIStateToggleBtn>();

		cameraPanel = GameObject.Find("Panel_Camera").GetComponent<UIInteractivePanel>();

		mainMenuScene = GameObject.Find("Scripts").GetComponent<SCR_MainMenuScene>();

		endlessHighScoreText = GameObject.Find("TXT_HighScore_Value").GetComponent<SpriteText>();

		// There are exactly two scroll lists, so only stages 0 and 1 of the platform arrays get
		// list items and sliders.
		levelSelectScrollLists = new UIScrollList[2];

		nextStageButton = GameObject.Find("Button_NextStage").GetComponent<UIBtnChangePanel>();
		previousStageButton = GameObject.Find("Button_PreviousStage").GetComponent<UIBtnChangePanel>();


		// Stage panel 0 is brought in at once so that CurrentPanel is set before
		// UpdateActiveStageList reads its index.
		levelSelectPanelManager.BringInImmediate(0);
		
		levelSelectScrollLists[0] = GameObject.Find("ScrollList_Stage01").GetComponent<UIScrollList>();
		levelSelectScrollLists[1] = GameObject.Find("ScrollList_Stage02").GetComponent<UIScrollList>();

		customizationPanel = GameObject.Find("Panel_Customization").GetComponent<UIPanel>();

		UpdateActiveStageList();

		levelSelectProgressBars = new UIProgressBar[levelSelectScrollLists.Length];
		levelSelectSliderKnob = new SortingOrder[levelSelectScrollLists.Length];

		//for each scroll list
		for(int i = 0; i < levelSelectScrollLists.Length; i ++)
		{
			//get the progress bar and set the sorting order of the slider knob
			levelSelectProgressBars[i] = levelSelectScrollLists[i].transform.parent.transform.FindChild("ProgressBar").GetComponent<UIProgressBar>();
			// Setting sortingOrder right after AddComponent takes effect because SortingOrder
			// copies the value to the renderer in its own Start, which runs later.
			levelSelectSliderKnob[i] = levelSelectScrollLists[i].transform.parent.transform.FindChild("Slider").FindChild("Slider - Knob").gameObject.AddComponent<SortingOrder>();
			levelSelectSliderKnob[i].sortingOrder = 6;
		}

		levelSliders = new UIProgressBar[levelSelectScrollLists.Length][];

		//for each scroll list
		for(int i = 0; i < levelSelectScrollLists.Length; i ++)
		{
			//populate the scroll list with the platforms for each level in this stage
			levelSelectScrollLists[i].sceneItems = activeUIPlatforms[i];

			// Sliders are set for every platform, locked ones included.
			levelSliders[i] = new UIProgressBar[levelSelectUIPlatforms[i].Length];

			//for each platform
			for(int j = 0; j < levelSliders[i].Length; j ++)
			{
				//Set the petal sliders to the amount of petals a level was completed with
				levelSliders[i][j] = levelSelectUIPlatforms[i][j].GetComponentInChildren<UIProgressBar>();

				// Petal counts, indexed [stage, level] from zero, map to slider fill as 3 to 1, 2
				// to 0.65, 1 to 0.35 and 0 to 0. Any other count leaves the slider untouched.
				if(Singleton<LevelManager>.Instance.GetPetalCounts()[i,j] == 3)
				{
					//three petals
					levelSliders[i][j].Value = 1f;
				}
				else if(Singleton<LevelManager>.Instance.GetPetalCounts()[i,j] == 2)
				{
					//two petals
					levelSliders[i][j].Value = 0.65f;
				}
				else if(Singleton<LevelManager>.Instance.GetPetalCounts()[i,j] == 1)
				{
					//one petals
					levelSliders[i][j].Value = 0.35f;
				}
				else if(Singleton<LevelManager>.Instance.GetPetalCounts()[i,j] == 0)
				{
					//zero petals
					levelSliders[i][j].Value = 0f;
				}
			}
		}

		//Set the Input mode toggle to the correct state upon initialization
		if(optionsManager.IsHardCoreInputEnabled)
		{
			// In the input radio pair, state 0 is set on whichever mode is enabled.
			inputHardcoreToggleButton.SetState(0);
		}
		else
		{
			inputDefaultToggleButton.SetState(0);
		}

		//Set the Music toggle to the correct state upon initialization
		if(optionsManager.IsMusicEnabled)
		{
			// For both the music and SFX toggles, state 0 means enabled and state 1 means
			// disabled.
			musicToggleButton.SetState(0);
		}
		else
		{
			musicToggleButton.SetState(1);
		}

		//Set the SFX toggle to the correct state upon initialization
		if(optionsManager.IsSFXEnabled)
		{
			sfxToggleButton.SetState(0);
		}
		else
		{
			sfxToggleButton.SetState(1);
		}

		audioManager.PlayMusic("MainMenu");
	}

	void PlayIRExitAnimation()
	{
		// The exit target is chosen before the animation starts, and Update calls it after the
		// fade.
		exitAction = GoToEndless;
		PlayExitAnimation();
	}

	void PlayLevelExitAnimation()
	{
		exitAction = GoToLevel;
		PlayExitAnimation();
	}

	void PlayExitAnimation()
	{
		// fadeoutTime becomes 1 second here, replacing its 0.5 starting value. Resetting both
		// timers and flags makes a repeated call restart the animation from the beginning.
		fadeoutTime = 1f;
		currentFadeoutTime = 0f;
		currentExitAnimationTime = 0f;
		isExitAnimationPlaying = true;
		isExitAnimationFadeoutPlaying = false;
	}

	void SetHardcoreInputPressed()
	{
		Singleton<OptionsManager>.Instance.IsHardCoreInputEnabled = true;
	}

	void SetDefaultInputPressed()
	{
		Singleton<OptionsManager>.Instance.IsHardCoreInputEnabled = false;
	}

	void SetSFXIsEnabled()
	{
		// Only the exact state names "ON" and "OFF" change the option, and any other name leaves
		// it as it was.
		if(SFXToggleBtn.StateName == "ON")
		{
			Singleton<OptionsManager>.Instance.IsSFXEnabled = true;
		}
		else if(SFXToggleBtn.StateName == "OFF")
		{
			Singleton<OptionsManager>.Instance.IsSFXEnabled = false;
		}
	}

	void SetMusicIsEnabled()
	{
		// Turning music on also starts the main menu track, and turning it off stops the track
		// straight away.
		if(musicToggleBtn.StateName == "ON")
		{
			Singleton<OptionsManager>.Instance.IsMusicEnabled = true;

			audioManager.PlayMusic("MainMenu");
		}
		else if(musicToggleBtn.StateName == "OFF")
		{
			Singleton<OptionsManager>.Instance.IsMusicEnabled = false;

			audioManager.StopMusic();
		}
	}

	void UpdateActiveStageList()
	{
		// The panel manager's current panel index is the stage index used for every scroll list
		// lookup below.
		activeStageList = levelSelectPanelManager.CurrentPanel.index;

		levelSelectScrollLists[activeStageList].ScrollToItem(0, 0f);

		// On stage 0, the previous arrow is always disabled and the next arrow is enabled only
		// when LastStageCompleted is 1 or more. For example, with LastStageCompleted at 0 both
		// arrows are off.
		if(activeStageList == 0)
		{
			previousStageButton.controlIsEnabled = false;

			if(Singleton<LevelManager>.Instance.LastStageCompleted < 1)
			{
				nextStageButton.controlIsEnabled = false;
			}
			else
				nextStageButton.controlIsEnabled = true;
		}
		else if(activeStageList == levelSelectScrollLists.Length - 1)
		{
			nextStageButton.controlIsEnabled = false;
			previousStageButton.controlIsEnabled = true;
		}
		else
		{
			previousStageButton.controlIsEnabled = true;
			nextStageButton.controlIsEnabled = true;

			// For a middle stage, the manager's last panel is dismissed. The next arrow stays
			// enabled only while LastStageCompleted is greater than the current stage index.
			UIPanelBase[] panels = levelSelectPanelManager.GetPanels();

			panels[panels.Length - 1].Dismiss();

			if(Singleton<LevelManager>.Instance.LastStageCompleted <= activeStageList)
			{
				nextStageButton.controlIsEnabled = false;
			}
		}
	}

	void TransitionToLevelSelectMenu()
	{
		// Until the tutorial is finished, the tutorial is opened through the loading scene instead
		// of level select. SceneName is set first so it holds the target when SCN_Loading starts.
		if(!Singleton<OptionsManager>.Instance.IsTutorialFinished)
		{
			SCR_Loading.SceneName = "SCN_Tutorial";
			Application.LoadLevel("SCN_Loading");
		}
		else
		{
			// A new camera transition is not started while one is running, but the scroll reset,
			// score and bars below are updated either way.
			if(!cameraPanel.IsTransitioning)
			{
				foreach (UIScrollList scrollList in levelSelectScrollLists)
				{
					scrollList.GetComponent<BoxCollider>().size = new Vector3(90, 40, 0);
				}

				cameraPanel.StartTransition("Dismiss Back");
			}
			
			//make sure scroll lists are in start position
			levelSelectScrollLists[activeStageList].ScrollToItem(0, 0f);
			
			//update endless high score
			endlessHighScoreText.Text = Mathf.FloorToInt(Singleton<LevelManager>.Instance.GetInfiniteRunnerLevelInfo().DistanceTravelled).ToString();

			// The endless score above is floored, so 123.9 shows as 123. Stages at or past
			// LastStageCompleted get a bar of lastSuccesfulLevelIndex / 10 + 0.1 (for example 0.4
			// when the index is 3), and earlier stages are shown full.
			for(int i = 0; i < levelSelectProgressBars.Length; i ++)
			{
				if(Singleton<LevelManager>.Instance.LastStageCompleted <= i)
				{
					levelSelectProgressBars[i].Value = lastSuccesfulLevelIndex / 10f + 0.1f;
				}
				else
				{
					levelSelectProgressBars[i].Value = 1f;
				}
			}
		}
	}

	void TransitionToOptionsMenu()
	{
		if(!cameraPanel.IsTransitioning)
		{
			cameraPanel.StartTransition("Bring In Back");
		}
	}

	void TransitionToCustomizationMenu()
	{
		if(!cameraPanel.IsTransitioning)
		{
			// The customization menu is initialized first, and the temporary delegate brings its
			// panel in when the "Dismiss Forward" transition finishes.
			customizationMenu.Initialize();
			cameraPanel.AddTempTransitionDelegate(BringInCustomization);
			cameraPanel.StartTransition("Dismiss Forward");
		}
	}

	void BringInCustomization(UIPanelBase panel, EZTransition trans)
	{
		customizationPanel.BringIn();
	}

	void TransitionToStoreMenu()
	{
		if(!cameraPanel.IsTransitioning)
		{
			// storeMenu and mainMenuScene are one component, so Initialize and TransitionIn reach
			// the same object. The camera panel is then transitioned and forced into its hidden
			// state.
			storeMenu.Initialize();
			mainMenuScene.TransitionIn();

			cameraPanel.StartTransition(UIInteractivePanel.STATE.HIDDEN, UIInteractivePanel.STATE.NONE);
			cameraPanel.SetPanelState(UIInteractivePanel.STATE.HIDDEN);
		}
	}

	void TransitionToMainMenu()
	{
		// When "Bring In Forward" ends, ScrollListsToStart scrolls every stage list back to its start.
		cameraPanel.AddTempTransitionDelegate(ScrollListsToStart);
		cameraPanel.StartTransition("Bring In Forward");
	}
	
	void ScrollListsToStart(UIPanelBase panel, EZTransition trans)
	{
		foreach (UIScrollList scrollList in levelSelectScrollLists)
		{
			scrollList.ScrollListTo(0);
		}
	}

	void GoToLevel()
	{
		// If no item is snapped, the first item is the level, and the list is scrolled to it over
		// 0.5 seconds.
		IUIListObject snappedItem = levelSelectScrollLists[activeStageList].SnappedItem;
		if(snappedItem == null)
		{
			snappedItem = levelSelectScrollLists[activeStageList].GetItem(0);
			levelSelectScrollLists[activeStageList].ScrollToItem(snappedItem, 0.5f);
		}

		int currentStage = activeStageList + 1;
		// Example: stage index 0 with snapped item index 2 gives "SCN_Stage01_Level03" and
		// LoadNewLevel(1, 3), so both numbers are one-based here.
		int currentLevel = snappedItem.Index + 1;
		
		string nextSceneName = "SCN_Stage" + currentStage.ToString("00") + "_Level" + currentLevel.ToString("00");
		SCR_Loading.SceneName = nextSceneName;
		Singleton<LevelManager>.Instance.LoadNewLevel(currentStage, currentLevel);
		
		Application.LoadLevel("SCN_Loading");
	}

	void GoToEndless()
	{
		// Endless mode is loaded as stage 0, level 0, with the endless bests to beat.
		SCR_Loading.SceneName = "SCN_Level_InfiniteRunner";
		Singleton<LevelManager>.Instance.LoadInfiniteRunner();
		Application.LoadLevel("SCN_Loading");
	}

	void ActivateItemAnimations()
	{
		// Builds a transition in code that slides Store_Item1 along x from about -15.9 to 157.5
		// over 2 seconds with SinusOut easing, keeping y at about -8.3.
		EZTransition itemTransition = new EZTransition("no1");

		itemTransition.MainSubject = GameObject.Find("Store_Item1");

		AnimParams itemLogoPosition = itemTransition.AddElement(EZAnimation.ANIM_TYPE.Translate);
		itemLogoPosition.mode = EZAnimation.ANIM_MODE.FromTo;
		itemLogoPosition.duration = 2f;	
		itemLogoPosition.easing = EZAnimation.EASING_TYPE.SinusOut;	
		itemLogoPosition.vec = new Vector3(-15.94933f, -8.329975f, 0);
		itemLogoPosition.vec2 = new Vector3(157.5476f, -8.329975f, 0);

		itemTransition.Start();
	}

	// Update is called once per frame
	void Update () 
	{
		if(isExitAnimationPlaying)
		{
			currentExitAnimationTime += Time.deltaTime;
			
			// The time is clamped so the clouds finish exactly at x = 0, and the fade phase starts
			// on the next frame.
			if(currentExitAnimationTime >= exitAnimationTime)
			{
				currentExitAnimationTime = exitAnimationTime;
				isExitAnimationFadeoutPlaying = true;
				isExitAnimationPlaying = false;
			}
			
			// The clouds slide from x = -3.5 and 3.5 toward 0, so halfway through the 1 second
			// they sit at -1.75 and 1.75.
			cameraCloud1.transform.localPosition = new Vector3(Mathf.Lerp(-3.5f, 0f, currentExitAnimationTime / exitAnimationTime), 0f, 1f);
			
			cameraCloud2.transform.localPosition = new Vector3(Mathf.Lerp(3.5f, 0f, currentExitAnimationTime / exitAnimationTime), 0f, 1f);
		}
		else if(isExitAnimationFadeoutPlaying)
		{
			currentFadeoutTime += Time.deltaTime;

			// Once fadeoutTime has passed, exitAction runs and the mask is no longer updated.
			if(currentFadeoutTime >= fadeoutTime)
			{
				if(exitAction != null)
					exitAction();

				return;
			}
			
			// Mask alpha is elapsed time divided by fadeoutTime, so 0.25 seconds into a 1 second
			// fade gives alpha 0.25.
			cameraMask.GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, currentFadeoutTime / fadeoutTime);
		}
	}
}
