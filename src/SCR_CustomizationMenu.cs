using System.Collections.Generic;
using UnityEngine;

public sealed class SCR_CustomizationMenu : MonoBehaviour
{
	struct ButtonComponent
	{
		public GameObject button;
		public GameObject box;
		public GameObject boxGlow;
		public GameObject checkmark;
	}
	Dictionary<string, ButtonComponent> buttonDictionary;
	CustomizationsManager customizationsManager;

	// Main panel
	UIPanel customizationPanel;

	// Hamstrong reference for animation management
	Transform hamstrong;
	Animation hamstrongAnimation;
	AnimationState hamstrongIdleState;
	AnimationState hamstrongRollDashState;
	AnimationState hamstrongSupermanState;
	AnimationState hamstrongPoseFlexState;
	AnimationState hamstrongPosePartyState;

	// Scroll list panels and scroll lists
	UIScrollList scrollListHats;
	UIScrollList scrollListDashes;
	UIPanel scrollListHatsPanel;
	UIPanel scrollListDashesPanel;

	// Store related texts
	SpriteText catagoryName;
	SpriteText coinAmount;

	// Customization option buttons
	GameObject hatBatham;
	GameObject hatBike;
	GameObject hatGentleman1;
	GameObject hatGentleman2;
	GameObject hatGladiator1;
	GameObject hatGladiator2;
	GameObject hatIronboy;
	GameObject hatMoto;
	GameObject hatGlasses;

	// Category buttons
	UIButton hatsCategoryButton;
	UIButton dashCategoryButton;

	// State buttons
	UIButton buyButton;
	UIButton equippedButton;
	UIButton unequipButton;

	// Handle for buy texts
	SpriteText buyPriceSpriteText;

	// Required for touch handling
	Vector2 touchStartPosition;

	// What was pressed
	string currentSelectedItem;

	// Currently selected tab
	int selectedTabIndex;

	// Last selected Hat item
	IUIListObject lastHatItem;

	// Last selected DashItem
	IUIListObject lastDashItem;

	// Used to determine what has to be scrolled with new button system (UP button and DOWN button)
	UIScrollList currentlyActiveScrollList;
	UIButton categoryChangeButtonDown;
	UIButton categoryChangeButtonUp;

	private void Awake()
	{
		customizationsManager = Singleton<CustomizationsManager>.Instance;
		// Create dictionary to easily reference buttons from within the code
		buttonDictionary = new Dictionary<string, ButtonComponent>();
		// Store the panel
		customizationPanel = GameObject.Find("Panel_Customization").GetComponent<UIPanel>();
		// Find Hamstrong to do animations on him
		hamstrong = customizationPanel.transform.Find("CSTM_Hamstrong");

		// Get the text meant to show category names
		catagoryName = customizationPanel.transform.Find("CSTM_SpriteText_CategoryName").GetComponent<SpriteText>();

		// Get both scroll list panels
		scrollListHatsPanel = customizationPanel.transform.Find("CSTM_HatsPanel").GetComponent<UIPanel>();
		scrollListDashesPanel = customizationPanel.transform.Find("CSTM_DashesPanel").GetComponent<UIPanel>();

		// Get both category buttons
		hatsCategoryButton = GameObject.Find("CSTM_Button_Hats").GetComponent<UIButton>();
		dashCategoryButton = GameObject.Find("CSTM_Button_Dashes").GetComponent<UIButton>();

		// Reference the coin total text to update it when buying, initialized here
		coinAmount = GameObject.Find("CSTM_Text_Coins").GetComponent<SpriteText>();
		// Get the two scroll lists
		scrollListHats = scrollListHatsPanel.transform.GetChild(0).GetComponent<UIScrollList>();
		scrollListDashes = scrollListDashesPanel.transform.GetChild(0).GetComponent<UIScrollList>();

		// Hat order is alphabetical
		// Grab part for each hat, this is what will be enabled and disabled to make it appear in game
		hatBatham = hamstrong.Find("HAT_Batham").gameObject;
		hatBike = hamstrong.Find("HAT_Bike").gameObject;
		hatGentleman1 = hamstrong.Find("HAT_Gentleman1").gameObject;
		hatGentleman2 = hamstrong.Find("HAT_Gentleman2").gameObject;
		hatGladiator1 = hamstrong.Find("HAT_Gladiator1").gameObject;
		hatGladiator2 = hamstrong.Find("HAT_Gladiator2").gameObject;
		hatIronboy = hamstrong.Find("HAT_Ironboy").gameObject;
		hatMoto = hamstrong.Find("HAT_Moto").gameObject;
		hatGlasses = hamstrong.Find("HAT_Glasses").gameObject;
		// Get the three important state buttons
		buyButton = GameObject.Find("CSTM_Button_Buy").GetComponent<UIButton>();
		equippedButton = GameObject.Find("CSTM_Button_Equip").GetComponent<UIButton>();
		unequipButton = GameObject.Find("CSTM_Button_Unequip").GetComponent<UIButton>();
		// Get the animation and associated states for hamstrong
		hamstrongAnimation = hamstrong.GetComponent<Animation>();
		hamstrongIdleState = hamstrongAnimation["ANI_Hamstrong_Menu_Idle"];
		hamstrongRollDashState = hamstrongAnimation["ANI_Hamstrong_Roll"];
		hamstrongSupermanState = hamstrongAnimation["ANI_Hamstrong_Fly"];
		hamstrongPoseFlexState = hamstrongAnimation["ANI_Hamstrong_Flex"];
		hamstrongPosePartyState = hamstrongAnimation["ANI_Hamstrong_Party"];

		// Create button aliases that lead to buttons and hats for easier manipulation, names are as follows
		// Hat names
		CreateButtonAlias("Glasses");
		CreateButtonAlias("Batham");
		CreateButtonAlias("Ironboy");
		CreateButtonAlias("Bike");
		CreateButtonAlias("Moto");
		CreateButtonAlias("Gentleman1");
		CreateButtonAlias("Gentleman2");
		CreateButtonAlias("Gladiator1");
		CreateButtonAlias("Gladiator2");
		// Dash names
		CreateButtonAlias("Superman");
		CreateButtonAlias("Roll");
		// Ability names
		CreateButtonAlias("Armour");
		CreateButtonAlias("Tie");
		CreateButtonAlias("Jacket1");
		CreateButtonAlias("Jacket2");

		// Default selection is default hat
		currentSelectedItem = string.Empty;
		selectedTabIndex = 0;

		// Handle for buy texts
		buyPriceSpriteText = GameObject.Find("SpriteText_CustomizationPrice").GetComponent<SpriteText>();

		// Get reference to category change buttons to deactivate them at ends of scroll lists
		categoryChangeButtonDown = GameObject.Find("Button_ChangeCategory_Down").GetComponent<UIButton>();
		categoryChangeButtonUp = GameObject.Find("Button_ChangeCategory_Up").GetComponent<UIButton>();
	}
	private void Start()
	{
		currentlyActiveScrollList = scrollListHats;

		// Update coins
		coinAmount.Text = Singleton<StoreManager>.Instance.TotalCoins.ToString();

		// Listen to item selections to pass text and appropriate actions
		scrollListHats.AddItemSnappedDelegate(SetGroupText);
		scrollListDashes.AddItemSnappedDelegate(SetGroupText);

		// Begin by disabling all hats
		DisableAllHats();
		SetAllButtons();
	}

	public void Initialize()
	{
		// If for some reason the tab index is out of scope, don't do anything
		switch (selectedTabIndex)
		{
			case 0:
				scrollListHatsPanel.gameObject.SetActive(true);
				scrollListDashesPanel.gameObject.SetActive(false);
				break;
			case 1:
				scrollListHatsPanel.gameObject.SetActive(false);
				scrollListDashesPanel.gameObject.SetActive(false);
				break;
			case 2:
				scrollListHatsPanel.gameObject.SetActive(false);
				scrollListDashesPanel.gameObject.SetActive(true);
				break;
		}

		// Reset panel position
		customizationPanel.transform.localPosition = new Vector3(50f, 50f, 0f);

		DisableAllHats();
		HatsButtonPressed();		
		
		// Select hat manager
		Customization customization = customizationsManager.CurrentEnabledHat;
		if(customization != null)
		{
			string name = customization.Name;
			if(name != null)
			{
				switch (name)
				{
				case "HAT_Glasses":
					ShowHat(hatGlasses);
					break;
				case "HAT_Batham":
					ShowHat(hatBatham);
					break;
				case "HAT_Bike":
					ShowHat(hatBike);
					break;
				case "HAT_Ironboy":
					ShowHat(hatIronboy);
					break;
				case "HAT_Moto":
					ShowHat(hatMoto);
					break;
				case "HAT_Gentleman1":
					ShowHat(hatGentleman1);
					break;
				case "HAT_Gentleman2":
					ShowHat(hatGentleman2);
					break;
				case "HAT_Gladiator1":
					ShowHat(hatGladiator1);
					break;
				case "HAT_Gladiator2":
					ShowHat(hatGladiator2);
					break;
				}
			}
			currentSelectedItem = customization.Name;
		}

		buyButton.SetControlState(UIButton.CONTROL_STATE.DISABLED);

		// Update coins
		coinAmount.Text = Singleton<StoreManager>.Instance.TotalCoins.ToString();

		if(customizationsManager.CurrentEnabledHat == null)
		{
			equippedButton.SetControlState(UIButton.CONTROL_STATE.DISABLED);
			unequipButton.SetControlState(UIButton.CONTROL_STATE.DISABLED);
			equippedButton.gameObject.SetActive(true);
			unequipButton.gameObject.SetActive(false);
		}
		else
		{
			equippedButton.SetControlState(UIButton.CONTROL_STATE.DISABLED);
			unequipButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			equippedButton.gameObject.SetActive(false);
			unequipButton.gameObject.SetActive(true);
		}
	}
	public void changeCategoryDown()
	{
		if (currentlyActiveScrollList.SnappedItem.Index + 1 < currentlyActiveScrollList.sceneItems.Length)
		{
			currentlyActiveScrollList.SetSelectedItem(currentlyActiveScrollList.SnappedItem.Index + 1);
			currentlyActiveScrollList.ScrollToItem(currentlyActiveScrollList.SelectedItem, 0.5f);
		}
		SetGroupText(currentlyActiveScrollList.SnappedItem);
	}
	public void changeCategoryUp()
	{
		if (currentlyActiveScrollList.SnappedItem.Index > 0)
		{
			currentlyActiveScrollList.SetSelectedItem(currentlyActiveScrollList.SnappedItem.Index - 1);
			currentlyActiveScrollList.ScrollToItem(currentlyActiveScrollList.SelectedItem, 0.5f);
		}
		SetGroupText(currentlyActiveScrollList.SnappedItem);
	}
	void SetGroupText(IUIListObject item)
	{
		// Ok so this requires some special care,first off, item keeps either the hat or the dash type depending on the scroll list we're calling the function from, so all checks are different

		// Accomodate for categories being at ends of scroll list, this change happens return to bounds is called, which in turns call this function
		if (item.Index == currentlyActiveScrollList.sceneItems.Length - 1)
		{
			categoryChangeButtonDown.controlIsEnabled = false;
		}
		else
		{
			categoryChangeButtonDown.controlIsEnabled = true;
		}
		if(item.Index == 0)
		{
			categoryChangeButtonUp.controlIsEnabled = false;
		}
		else
		{
			categoryChangeButtonUp.controlIsEnabled = true;
		}
		if (item != null)
		{
			if (item.name.Equals("Item0_Glasses"))
			{
				// Store last selected item
				lastHatItem = item;
				
				catagoryName.Text = "GLASSES";
			}
			if (item.name.Equals("Item1_Superheroes"))
			{
				// Store last selected item
				lastHatItem = item;

				catagoryName.Text = "SUPERHEROES";
			}
			if (item.name.Equals("Item2_Biker"))
			{
				// Store last selected item
				lastHatItem = item;

				catagoryName.Text = "MOTO";
			}
			if (item.name.Equals("Item3_Gentleman"))
			{
				// Store last selected item
				lastHatItem = item;

				catagoryName.Text = "GENTLEMEN";
			}
			if (item.name.Equals("Item4_Gladiator"))
			{
				// Store last selected item
				lastHatItem = item;
				
				catagoryName.Text = "GLADIATORS";
			}

			if (item.name.Equals("Item1_Dashes01"))
			{
				// Store last selected item
				lastDashItem = item;

				catagoryName.Text = "ANIMATIONS";
			}
		}
	}
	void CreateButtonAlias(string buttonName)
	{
		buttonDictionary[buttonName] = new ButtonComponent
		{
			button = GameObject.Find("CSTM_" + buttonName),
			box = GameObject.Find("CSTM_" + buttonName + "_Box"),
			boxGlow = GameObject.Find("CSTM_" + buttonName + "_Box_Glow"),
			checkmark = GameObject.Find("CSTM_" + buttonName + "_Checkmark")
		};
	}

	void SetAllButtons()
	{
		foreach (var item in customizationsManager.Customizations)
		{
			if(item.Value.IsEquiped)
			{
				buttonDictionary[item.Key.Substring(4)].box.SetActive(false);
				buttonDictionary[item.Key.Substring(4)].boxGlow.SetActive(true);
				buttonDictionary[item.Key.Substring(4)].checkmark.SetActive(true);
			}
			else if(item.Value.IsBought)
			{
				buttonDictionary[item.Key.Substring(4)].box.SetActive(false);
				buttonDictionary[item.Key.Substring(4)].boxGlow.SetActive(true);
				buttonDictionary[item.Key.Substring(4)].checkmark.SetActive(false);
			}
			else
			{
				buttonDictionary[item.Key.Substring(4)].box.SetActive(true);
				buttonDictionary[item.Key.Substring(4)].boxGlow.SetActive(false);
				buttonDictionary[item.Key.Substring(4)].checkmark.SetActive(false);
			}
		}
	}

	void HatsButtonPressed()
	{
		if (selectedTabIndex != 0)
		{
			if(lastHatItem == null)
			{
				catagoryName.Text = "GLASSES";
			}
			else
			{
				SetGroupText(lastHatItem);
			}

			hatsCategoryButton.SetControlState(UIButton.CONTROL_STATE.ACTIVE);
			dashCategoryButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);

			scrollListHatsPanel.BringIn();
			scrollListDashesPanel.Dismiss();

			selectedTabIndex = 0;
		}
		// Set selected item to glasses
		currentlyActiveScrollList = scrollListHats;
		currentlyActiveScrollList.SetSelectedItem(0);
		currentlyActiveScrollList.ScrollToItem(currentlyActiveScrollList.SelectedItem, 0.1f);
	}

	void DashesButtonPressed()
	{
		if (selectedTabIndex != 2)
		{
			if (lastDashItem == null)
			{
				catagoryName.Text = "ANIMATIONS";
			}
			else
			{
				SetGroupText(lastDashItem);
			}

			hatsCategoryButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			dashCategoryButton.SetControlState(UIButton.CONTROL_STATE.ACTIVE);

			scrollListDashesPanel.BringIn();
			// Set selected item to rolling
			currentlyActiveScrollList = scrollListDashes;
			currentlyActiveScrollList.SetSelectedItem(0);
			currentlyActiveScrollList.ScrollToItem(currentlyActiveScrollList.SelectedItem, 0.1f);

			scrollListHatsPanel.Dismiss();

			selectedTabIndex = 2;
		}
	}

	void DisableAllHats()
	{
		hatBatham.renderer.enabled = false;
		hatBike.renderer.enabled = false;
		hatGentleman1.renderer.enabled = false;
		hatGentleman2.renderer.enabled = false;
		hatGladiator1.renderer.enabled = false;
		hatGladiator2.renderer.enabled = false;
		hatIronboy.renderer.enabled = false;
		hatMoto.renderer.enabled = false;
		hatGlasses.renderer.enabled = false;
	}

	void ShowHat(GameObject hat)
	{
		DisableAllHats();
		// Show the hat
		hat.renderer.enabled = true;

		PlayRandomPoseAnimation();
	}

	void ShowHat(string hatName)
	{
		switch (hatName)
		{
			case "HAT_Glasses":
				ShowHat(hatGlasses);
				break;
			case "HAT_Batham":
				ShowHat(hatBatham);
				break;
			case "HAT_Bike":
				ShowHat(hatBike);
				break;
			case "HAT_Ironboy":
				ShowHat(hatIronboy);
				break;
			case "HAT_Moto":
				ShowHat(hatMoto);
				break;
			case "HAT_Gentleman1":
				ShowHat(hatGentleman1);
				break;
			case "HAT_Gentleman2":
				ShowHat(hatGentleman2);
				break;
			case "HAT_Gladiator1":
				ShowHat(hatGladiator1);
				break;
			case "HAT_Gladiator2":
				ShowHat(hatGladiator2);
				break;
		}
	}

	void PlayAnimation(AnimationType animationType)
	{
		string animationName;
		AnimationState state;
		switch (animationType)
		{
			case AnimationType.Idle:
				animationName = "ANI_Hamstrong_Menu_Idle";
				state = hamstrongIdleState;
				break;
			case AnimationType.Roll:
				animationName = "ANI_Hamstrong_Roll";
				state = hamstrongRollDashState;
				break;
			case AnimationType.Fly:
				animationName = "ANI_Hamstrong_Fly";
				state = hamstrongSupermanState;
				break;
			case AnimationType.Flex:
				animationName = "ANI_Hamstrong_Menu_Flex";
				state = hamstrongPoseFlexState;
				break;
			case AnimationType.Party:
				animationName = "ANI_Hamstrong_Menu_Party";
				state = hamstrongPosePartyState;
				break;
			default:
				animationName = "ANI_Hamstrong_Fly";
				state = hamstrongRollDashState;
				break;
		}
		hamstrongAnimation.CrossFade(animationName, 0.1f);
	}

	void PlayRandomPoseAnimation()
	{
		if (hamstrongAnimation.IsPlaying("ANI_Hamstrong_Menu_Idle"))
		{
			// Play an animation
			int randomNumber = Random.Range(0, 2);
			switch (randomNumber)
			{
				case 0:
					PlayAnimation(AnimationType.Flex);
					break;
				case 1:
					PlayAnimation(AnimationType.Party);
					break;						
			}
		}
	}

	void UpdateButtons()
	{
		unequipButton.gameObject.SetActive(false);
		equippedButton.gameObject.SetActive(true);
		unequipButton.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		equippedButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);

		if (!customizationsManager.Customizations[currentSelectedItem].IsBought)
		{
			buyPriceSpriteText.Text = customizationsManager.Customizations[currentSelectedItem].Price.ToString();
		}
		else
		{
			buyPriceSpriteText.Text = "OWNED";
		}
		
		if (customizationsManager.Customizations[currentSelectedItem].IsEquiped)
		{
			// If selected item is already equiped, grey out buy button
			buyButton.controlIsEnabled = false;
			// Show the unequip button if the item is enabled
			equippedButton.gameObject.SetActive(false);
			equippedButton.controlIsEnabled = false;
			unequipButton.gameObject.SetActive(true);
			unequipButton.controlIsEnabled = true;
		}			
		else if (customizationsManager.Customizations[currentSelectedItem].IsBought)
		{
			// If selected item is bought, grey out buy button
			buyButton.controlIsEnabled = false;
			// Make sure the Equip button is active
			equippedButton.controlIsEnabled = true;
		}			
		else
		{
			// Else it can be bought
			buyButton.controlIsEnabled = true;
			// And it can't be equiped because it isn't bought
			equippedButton.controlIsEnabled = false;
		}			
	}
	void CustomizationRollDashButtonPressed()
	{
		PlayAnimation(AnimationType.Roll);
		currentSelectedItem = "DSH_Roll";
		UpdateButtons();
	}
	void CustomizationSupermanDashButtonPressed()
	{
		PlayAnimation(AnimationType.Fly);
		currentSelectedItem = "DSH_Superman";
		UpdateButtons();
	}

	void CustomizationGlassesButtonPressed()
	{
		ShowHat(hatGlasses);
		currentSelectedItem = "HAT_Glasses";
		UpdateButtons();
	}
	void CustomizationBathamButtonPressed()
	{
		ShowHat(hatBatham);
		currentSelectedItem = "HAT_Batham";
		UpdateButtons();
	}
	void CustomizationBikeButtonPressed()
	{
		ShowHat(hatBike);
		currentSelectedItem = "HAT_Bike";
		UpdateButtons();
	}
	void CustomizationGentleman1ButtonPressed()
	{
		ShowHat(hatGentleman1);
		currentSelectedItem = "HAT_Gentleman1";
		UpdateButtons();
	}
	void CustomizationGentleman2ButtonPressed()
	{
		ShowHat(hatGentleman2);
		currentSelectedItem = "HAT_Gentleman2";
		UpdateButtons();
	}
	void CustomizationGladiator1ButtonPressed()
	{
		ShowHat(hatGladiator1);
		currentSelectedItem = "HAT_Gladiator1";
		UpdateButtons();
	}
	void CustomizationGladiator2ButtonPressed()
	{
		ShowHat(hatGladiator2);
		currentSelectedItem = "HAT_Gladiator2";
		UpdateButtons();
	}
	void CustomizationIronboyButtonPressed()
	{
		ShowHat(hatIronboy);
		currentSelectedItem = "HAT_Ironboy";
		UpdateButtons();
	}
	void CustomizationMotoButtonPressed()
	{
		ShowHat(hatMoto);
		currentSelectedItem = "HAT_Moto";
		UpdateButtons();
	}

	// Check which button it is and invoke buy and equip from customizationsManager when appropriate
	void BuyButtonPressed()
	{
		if(customizationsManager.BuyCustomization(currentSelectedItem))
		{
		}
		// Update coins
		coinAmount.Text = Singleton<StoreManager>.Instance.TotalCoins.ToString();
		// Update boxes and glows if the new buttons are bought but not enabled
		SetAllButtons();
		UpdateButtons();
	}
	void EquipButtonPressed()
	{
		if (customizationsManager.EnableCustomization(currentSelectedItem))
		{
			ShowHat(currentSelectedItem);
			unequipButton.gameObject.SetActive(true);
			equippedButton.gameObject.SetActive(false);
			unequipButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			equippedButton.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		}
		else
		{
		}
		// Update coins
		coinAmount.Text = Singleton<StoreManager>.Instance.TotalCoins.ToString();
		// Update boxes and glows
		SetAllButtons();
	}
	void UnequipButtonPressed()
	{
		switch (selectedTabIndex)
		{
			case 0:
				if (customizationsManager.DisableCustomization(CustomizationType.Hat))
				{
					// Update boxes and glows
					SetAllButtons();
					// No hat is selected
					DisableAllHats();
				}
				else
				{
				}
				break;
			case 2:
				if (customizationsManager.DisableCustomization(CustomizationType.Dash))
				{
					// Update boxes and glows
					SetAllButtons();
				}
				else
				{
				}
				break;
		}
		unequipButton.gameObject.SetActive(false);
		equippedButton.gameObject.SetActive(true);
		unequipButton.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		equippedButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
	}

	private void Update()
	{
		if (!hamstrongAnimation.isPlaying)
		{
			PlayAnimation(AnimationType.Idle);
		}

		switch (selectedTabIndex)
		{
			case 0:
				hatsCategoryButton.SetControlState(UIButton.CONTROL_STATE.ACTIVE);
				break;
			case 2:
				dashCategoryButton.SetControlState(UIButton.CONTROL_STATE.ACTIVE);
				break;
		}
	}
}
