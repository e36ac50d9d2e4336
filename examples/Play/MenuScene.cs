// Builds the main menu scene (SCN_MainMenu) for the host: the objects, names, tags and components its scripts look up.
using System.Reflection;
using UnityEngine;

/// <summary>
/// Scene layout tables plus BuildScene, which Register hands to the host under the scene name
/// SCN_MainMenu.
/// </summary>
public static class MenuScene
{
	// The customization scroll lists: each item's name, then the CSTM_<name> buttons it holds.
	static readonly string[][] hatItems =
	{
		new[] { "Item0_Glasses", "Glasses" },
		new[] { "Item1_Superheroes", "Batham", "Ironboy" },
		new[] { "Item2_Biker", "Bike", "Moto" },
		new[] { "Item3_Gentleman", "Gentleman1", "Gentleman2", "Tie", "Jacket1", "Jacket2" },
		new[] { "Item4_Gladiator", "Gladiator1", "Gladiator2", "Armour" }
	};
	/// <summary>
	/// Laid out like hatItems, with the item name first and its button names after it; this table
	/// holds one item with two dash buttons.
	/// </summary>
	static readonly string[][] dashItems =
	{
		new[] { "Item1_Dashes01", "Superman", "Roll" }
	};
	/// <summary>
	/// BuildScene makes one HAT_&lt;name&gt; renderer under CSTM_Hamstrong for each name here. Of
	/// the hat buttons in hatItems, Tie, Jacket1, Jacket2 and Armour have no HAT_ object.
	/// </summary>
	static readonly string[] hats = { "Batham", "Bike", "Gentleman1", "Gentleman2", "Gladiator1", "Gladiator2", "Ironboy", "Moto", "Glasses" };
	/// <summary>
	/// Each name becomes an empty AnimationClip on CSTM_Hamstrong's Animation, so a lookup by any
	/// of these names finds a clip.
	/// </summary>
	static readonly string[] hamstrongClips =
	{
		"ANI_Hamstrong_Menu_Idle", "ANI_Hamstrong_Roll", "ANI_Hamstrong_Fly", "ANI_Hamstrong_Flex",
		"ANI_Hamstrong_Party", "ANI_Hamstrong_Menu_Flex", "ANI_Hamstrong_Menu_Party"
	};

	public static void Register()
	{
		// Passes BuildScene to the host without calling it; nothing is built until the host runs
		// it.
		Host.RegisterScene("SCN_MainMenu", BuildScene);
	}

	// Start runs in creation order: the camera and "Scripts" come before the panel managers, whose
	// Start hides every panel but the current one (the camera's Start brings stage panel 0 in).
	static void BuildScene()
	{
		// The camera object is tagged MainCamera and sits 10 units back on z. The menu script, the
		// audio manager and the masks are on it or under it.
		GameObject cameraObject = Build.Object("MainMenuCamera", null, 0, 0, -10, "MainCamera");
		cameraObject.AddComponent<Camera>().orthographic = true;
		SCR_MainMenuCamera menu = cameraObject.AddComponent<SCR_MainMenuCamera>();
		SCR_AudioManager audio = cameraObject.AddComponent<SCR_AudioManager>();
		// The audio manager gets no sound effects and one music entry. Its clip is 44100 * 60 =
		// 2,646,000 samples at 44100 per second, which is 60 seconds, in 2 channels.
		audio.soundEffects = new SCR_AudioManager.SoundEffectInfo[0];
		SCR_AudioManager.MusicInfo music = new SCR_AudioManager.MusicInfo();
		music.name = "MainMenu";
		music.clip = AudioClip.Create("MainMenu", 44100 * 60, 2, 44100, false, false);
		audio.backgroundMusic = new[] { music };
		// All three masks sit one unit in front of the camera. Mask_Camera starts fully
		// transparent, and the two cloud masks sit 3.5 units to either side.
		Build.Object("Mask_Camera", cameraObject.transform, 0, 0, 1).AddComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, 0f);
		Build.Object("Mask_Cloud01", cameraObject.transform, -3.5f, 0, 1).AddComponent<SpriteRenderer>();
		Build.Object("Mask_Cloud02", cameraObject.transform, 3.5f, 0, 1).AddComponent<SpriteRenderer>();
		Build.Add<UIInteractivePanel>("Panel_Camera", null);

		// Holds the customization script and the scene script. The customization reference is kept
		// so the customization buttons can be wired to it further down.
		GameObject scripts = Build.Object("Scripts", null);
		SCR_CustomizationMenu customization = scripts.AddComponent<SCR_CustomizationMenu>();
		scripts.AddComponent<SCR_MainMenuScene>();

		// The level platforms; the stage count is the number of capsule colliders under the holder.
		Transform holder = Build.Object("UIPLATFORMHOLDER", null, 100, -10, 0).transform;
		// Each stage holder sits 20 units below the previous one: Stage01 at y 0 and Stage02 at y
		// -20 under the holder.
		for (int stage = 1; stage <= 2; stage++)
		{
			GameObject stageHolder = Build.Object("Stage" + stage.ToString("00"), holder, 0, (1 - stage) * 20, 0);
			stageHolder.AddComponent<CapsuleCollider>().isTrigger = true;
			for (int level = 1; level <= 10; level++)
			{
				// Names run from UIPlatform_S01_L01 to UIPlatform_S02_L10, with ten platforms per
				// stage placed 10 units apart on x, starting at x 10.
				GameObject platform = Build.Object("UIPlatform_S" + stage.ToString("00") + "_L" + level.ToString("00"), stageHolder.transform, level * 10, 0, 0);
				platform.AddComponent<UIListItemContainer>();
				platform.AddComponent<MeshRenderer>();
				Build.Add<UIProgressBar>("Slider_Petals", platform.transform);
			}
		}

		// Main screen, with the stretched panel and the smashable decorations.
		Transform main = Build.Add<UIPanel>("Panel_Main", null).transform;
		// Each button name is followed by the SCR_MainMenuCamera method that button calls.
		Buttons(main, menu, "Button_Play", "TransitionToLevelSelectMenu", "Button_Endless", "PlayIRExitAnimation",
			"Button_Options", "TransitionToOptionsMenu", "Button_Customization", "TransitionToCustomizationMenu",
			"Button_Store", "TransitionToStoreMenu");
		// This list replaces the panel's transitions with one entry. It has a translate element
		// with vec (0, 10, 0) and a scale element with vec2 set to one.
		EZTransition stretch = new EZTransition("Bring In Forward");
		stretch.AddElement(EZAnimation.ANIM_TYPE.Translate).vec = new Vector3(0f, 10f, 0f);
		stretch.AddElement(EZAnimation.ANIM_TYPE.Scale).vec2 = Vector3.one;
		main.GetComponent<UIPanel>().transitions.list = new[] { stretch };
		main.gameObject.AddComponent<SCR_StretchUtility>();
		// The three decorations sit at x -10, 0 and 10, all at y -15, and each is tagged
		// UICollision.
		for (int i = 1; i <= 3; i++)
		{
			Smashable("Deco_Smashable" + i.ToString("00"), main, i * 10 - 20, -15, "UICollision");
		}
		// Untagged, it falls onto the middle decoration when the menu opens and bursts it.
		Smashable("Deco_Faller", main, 0, -8, null).AddComponent<Rigidbody>();

		// Level select: one panel per stage in the manager, each with its list, bar and slider.
		Transform levelSelect = Build.Add<UIPanel>("Panel_LevelSelect", null).transform;
		// Level select is placed 100 units to the right, and options 100 units to the left, of the
		// main panel.
		levelSelect.position = new Vector3(100, 0, 0);
		UIPanelManager stages = Build.Add<UIPanelManager>("PanelManager_LevelSelect", levelSelect);
		for (int stage = 1; stage <= 2; stage++)
		{
			UIPanel panel = Build.Add<UIPanel>("Panel_Stage" + stage.ToString("00"), stages.transform);
			// The panels get indexes 0 and 1, in the order the stages are made.
			panel.index = stage - 1;
			GameObject list = Build.Object("ScrollList_Stage" + stage.ToString("00"), panel.transform);
			// The list object gets a 90 by 40 box at its centre before its UIScrollList is added.
			Build.Box(list, Vector3.zero, new Vector3(90, 40, 0), false);
			list.AddComponent<UIScrollList>();
			Build.Add<UIProgressBar>("ProgressBar", panel.transform);
			Build.Add<SpriteRenderer>("Slider - Knob", Build.Object("Slider", panel.transform).transform);
		}
		// Both stage buttons drive the same manager, one forward and one back, and each also calls
		// UpdateActiveStageList on the menu.
		ChangePanel("Button_NextStage", levelSelect, stages, UIBtnChangePanel.CHANGE_TYPE.Forward, menu, "UpdateActiveStageList");
		ChangePanel("Button_PreviousStage", levelSelect, stages, UIBtnChangePanel.CHANGE_TYPE.Back, menu, "UpdateActiveStageList");
		Buttons(levelSelect, menu, "Button_PlayLevel", "PlayLevelExitAnimation", "Button_LevelSelect_Back", "TransitionToMainMenu");
		Build.Text("TXT_HighScore_Value", levelSelect, "0");

		// Options.
		Transform options = Build.Add<UIPanel>("Panel_Options", null).transform;
		options.position = new Vector3(-100, 0, 0);
		// Each toggle has two states, with ON listed first.
		Build.Control<UIStateToggleBtn>("Button_MusicToggle", options, menu, "SetMusicIsEnabled").states = new[] { "ON", "OFF" };
		Build.Control<UIStateToggleBtn>("Button_SFXToggle", options, menu, "SetSFXIsEnabled").states = new[] { "ON", "OFF" };
		// Both radio buttons are in group 1, so only one input mode is selected at a time.
		Build.Control<UIRadioBtn>("Button_InputHardcoreToggle", options, menu, "SetHardcoreInputPressed").radioGroup = 1;
		Build.Control<UIRadioBtn>("Button_InputDefaultToggle", options, menu, "SetDefaultInputPressed").radioGroup = 1;
		Buttons(options, menu, "Button_Options_Back", "TransitionToMainMenu");

		// Store: SCR_MainMenuScene shows the coin total here and brings the panel in.
		UIPanelManager storeManager = Build.Add<UIPanelManager>("PanelManager_Store", null);
		// The store panel is a child of its own manager, which is what lets the back button
		// dismiss it through that manager.
		Transform store = Build.Add<UIPanel>("Panel_Store", storeManager.transform).transform;
		Build.Text("Store_SpriteText_Coins", store, "0");
		ChangePanel("Store_Button_Back", store, storeManager, UIBtnChangePanel.CHANGE_TYPE.Dismiss, menu, "TransitionToMainMenu");

		// Customization: active at load (SCR_CustomizationMenu.Awake finds its parts), hidden by its manager.
		UIPanelManager customizationManager = Build.Add<UIPanelManager>("PanelManager_Customization", null);
		Transform panelCustomization = Build.Add<UIPanel>("Panel_Customization", customizationManager.transform).transform;
		// The customization preview character is placed 20 units to the left of the panel.
		GameObject hamstrong = Build.Object("CSTM_Hamstrong", panelCustomization, -20, 0, 0);
		Animation animation = hamstrong.AddComponent<Animation>();
		foreach (string clip in hamstrongClips)
		{
			animation.AddClip(new AnimationClip(), clip);
		}
		foreach (string hat in hats)
		{
			Build.Add<MeshRenderer>("HAT_" + hat, hamstrong.transform);
		}
		// The category label starts as GLASSES, the coin text starts at 0, and the price text is
		// made with no starting text.
		Build.Text("CSTM_SpriteText_CategoryName", panelCustomization, "GLASSES");
		Build.Text("CSTM_Text_Coins", panelCustomization, "0");
		Build.Text("SpriteText_CustomizationPrice", panelCustomization);
		// Hats and dashes get separate panels, each with its own scroll list built from the tables
		// above.
		ScrollList("CSTM_HatsPanel", panelCustomization, customization, hatItems);
		ScrollList("CSTM_DashesPanel", panelCustomization, customization, dashItems);
		// These buttons call SCR_CustomizationMenu methods, not the camera's.
		Buttons(panelCustomization, customization, "CSTM_Button_Hats", "HatsButtonPressed", "CSTM_Button_Dashes", "DashesButtonPressed",
			"CSTM_Button_Buy", "BuyButtonPressed", "CSTM_Button_Equip", "EquipButtonPressed", "CSTM_Button_Unequip", "UnequipButtonPressed",
			"Button_ChangeCategory_Down", "changeCategoryDown", "Button_ChangeCategory_Up", "changeCategoryUp");
		// This button dismisses the panel through the customization manager and calls
		// TransitionToMainMenu on the camera script.
		ChangePanel("CSTM_Button_Back", panelCustomization, customizationManager, UIBtnChangePanel.CHANGE_TYPE.Dismiss, menu, "TransitionToMainMenu");
	}

	// A smashable with a solid box and three fragments, named after it.
	static GameObject Smashable(string name, Transform parent, float x, float y, string tag)
	{
		GameObject smashable = Build.Object(name, parent, x, y, 0, tag);
		smashable.AddComponent<MeshRenderer>();
		// A 4-unit box covers the whole smashable object.
		Build.Box(smashable, Vector3.zero, new Vector3(4, 4, 4), false);
		smashable.AddComponent<SCR_UISmashable>();
		for (int j = 1; j <= 3; j++)
		{
			// The fragments sit at local x -1, 0 and 1 and are named <name>_Fragment01 to
			// _Fragment03. Their Exploder.Fragment component is what Explodable looks for when it
			// collects pieces.
			GameObject fragment = Build.Object(name + "_Fragment" + j.ToString("00"), smashable.transform, j - 2, 0, 0);
			fragment.AddComponent<MeshRenderer>();
			fragment.AddComponent<Exploder.Fragment>();
		}
		return smashable;
	}

	// UIButtons from name and handler pairs.
	static void Buttons(Transform parent, MonoBehaviour script, params string[] namesAndMethods)
	{
		// Names are read two at a time, so the list must hold whole pairs. A trailing name with no
		// method would make namesAndMethods[i + 1] index past the end.
		for (int i = 0; i < namesAndMethods.Length; i += 2)
		{
			Build.Control<UIButton>(namesAndMethods[i], parent, script, namesAndMethods[i + 1]);
		}
	}

	/// <summary>
	/// Makes a button like Buttons does, and also ties it to a panel manager and sets how that
	/// manager changes panel.
	/// </summary>
	static void ChangePanel(string name, Transform parent, UIPanelManager manager, UIBtnChangePanel.CHANGE_TYPE type, MonoBehaviour script, string method)
	{
		UIBtnChangePanel button = Build.Control<UIBtnChangePanel>(name, parent, script, method);
		button.panelManager = manager;
		button.changeType = type;
	}

	// A UIPanel whose first child is a scroll list of the given items, each holding its CSTM_<name>
	// buttons (wired to the menu's Customization<name>[Dash]ButtonPressed where one exists) with
	// their box, glow and checkmark.
	static void ScrollList(string panelName, Transform parent, SCR_CustomizationMenu script, string[][] items)
	{
		Transform panel = Build.Add<UIPanel>(panelName, parent).transform;
		UIScrollList list = Build.Add<UIScrollList>(panelName + "_ScrollList", panel);
		// sceneItems is sized to the item count and filled in table order, so each item's position
		// in the list matches its row in the table.
		list.sceneItems = new GameObject[items.Length];
		for (int i = 0; i < items.Length; i++)
		{
			// Items are stacked 10 units apart going down: y 0, -10, -20 and so on.
			GameObject item = Build.Object(items[i][0], list.transform, 0, -10 * i, 0);
			item.AddComponent<UIListItemContainer>();
			list.sceneItems[i] = item;
			for (int j = 1; j < items[i].Length; j++)
			{
				string name = items[i][j];
				// Example: Batham looks for CustomizationBathamButtonPressed first, then
				// CustomizationBathamDashButtonPressed. If neither exists, the button gets an
				// empty method name.
				string method = "Customization" + name + "ButtonPressed";
				if (Handler(method) == null)
				{
					method = "Customization" + name + "DashButtonPressed";
				}
				if (Handler(method) == null)
				{
					method = "";
				}
				Transform button = Build.Control<UIButton>("CSTM_" + name, item.transform, script, method).transform;
				// Buttons are spaced 8 units apart starting at x 8, in table order.
				button.localPosition = new Vector3(j * 8, 0, 0);
				foreach (string part in new[] { "_Box", "_Box_Glow", "_Checkmark" })
				{
					Build.Add<SpriteRenderer>("CSTM_" + name + part, button);
				}
			}
		}
	}

	/// <summary>
	/// Looks up a public or non-public instance method with this name on SCR_CustomizationMenu, and
	/// returns null when there is none.
	/// </summary>
	static MethodInfo Handler(string method)
	{
		return typeof(SCR_CustomizationMenu).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
	}
}
