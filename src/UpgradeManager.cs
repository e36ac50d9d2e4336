using UnityEngine;
using System.Collections.Generic;

// serves as a lookup system for save game and persons possible upgrades in the game
// will cache the values that are saved in the save game and update only when its needed

public class UpgradeManager : Singleton<UpgradeManager> {

	// The one that saves if we enabled or not a upgrade
	Dictionary<string, bool> upgrades = new Dictionary<string, bool> ();

	const float premiumDiscount = 0.6f;
	float normalForce = 90f;
	float superForce = 250f;

	// Use this for initialization
	void Awake () {
		// SETTING UP THE NEW DICTIONARY
		upgrades ["SuperDash"] = false;
		upgrades ["DashExplosion"] = false;
		upgrades ["HiddenTreasure"] = false;
		upgrades ["Premium"] = false;
		upgrades ["DoubleJump"] = false;
		upgrades ["DoubleDash"] = false;

		// CHECKING IF THE PLAYERPREFS HAS THE UPGRADES
		if (!PlayerPrefs.HasKey ("Initialized_Upgrades")) {
			CreateNewUpgradesFile ();
		} else {
			LoadUpgradesFile ();
		}
	}

	// DELETE EVERYTHING AND CREATES NEW DATA
	private void CreateNewUpgradesFile() {
		PlayerPrefs.SetInt ("Initialized_Upgrades", 0);
		PlayerPrefs.SetInt ("Upgrade_SuperDash", 0);
		PlayerPrefs.SetInt ("Upgrade_DashExplosion", 0);
		PlayerPrefs.SetInt ("Upgrade_HiddenTreasure", 0);
		PlayerPrefs.SetInt ("Upgrade_Premium", 0);
		PlayerPrefs.SetInt ("Upgrade_DoubleJump", 0);
		PlayerPrefs.SetInt ("Upgrade_DoubleDash", 0);
	}

	private void LoadUpgradesFile() {
		upgrades ["SuperDash"] = PlayerPrefs.GetInt ("Upgrade_SuperDash") == 0 ? false : true;
		upgrades ["DashExplosion"] = PlayerPrefs.GetInt ("Upgrade_DashExplosion") == 0 ? false : true;
		upgrades ["HiddenTreasure"] = PlayerPrefs.GetInt ("Upgrade_HiddenTreasure") == 0 ? false : true;
		upgrades ["Premium"] = PlayerPrefs.GetInt ("Upgrade_Premium") == 0 ? false : true;
		upgrades ["DoubleJump"] = PlayerPrefs.GetInt ("Upgrade_DoubleJump") == 0 ? false : true;
		upgrades ["DoubleDash"] = PlayerPrefs.GetInt ("Upgrade_DoubleDash") == 0 ? false : true;
	}

	private void SaveAll() {
		PlayerPrefs.SetInt ("Upgrade_SuperDash", upgrades["SuperDash"] ? 1 : 0);
		PlayerPrefs.SetInt ("Upgrade_DashExplosion", upgrades["DashExplosion"] ? 1 : 0);
		PlayerPrefs.SetInt ("Upgrade_HiddenTreasure", upgrades["HiddenTreasure"] ? 1 : 0);
		PlayerPrefs.SetInt ("Upgrade_Premium", upgrades["Premium"] ? 1 : 0);
		PlayerPrefs.SetInt ("Upgrade_DoubleJump", upgrades["DoubleJump"] ? 1 : 0);
		PlayerPrefs.SetInt ("Upgrade_DoubleDash", upgrades["DoubleDash"] ? 1 : 0);
	}

	public void DeleteAll() {
		CreateNewUpgradesFile ();
		LoadUpgradesFile ();
	}

	// Returns true if its possible to buy the upgrade
	public bool BuyUpgrade(string upgradeName) {
		if (upgrades.ContainsKey(upgradeName)) {
			// only if we didnt bought before
			if (!upgrades [upgradeName]) {
				upgrades [upgradeName] = true;
				// now save to keep track on disk
				SaveAll();
				return true;
			}
		}

		return false;
	}

	public bool GetUpgradeStatus(string upgradeName) {
		return upgrades [upgradeName] ? true : false;
	}

	// calculated based on the dash explosion upgrade
	public float GetExplosionForce {
		get {
			return upgrades ["DashExplosion"] ? superForce : normalForce;
		}
	}

	public bool IsHiddenTreasureActive {
		get { return upgrades ["HiddenTreasure"]; }
		set { upgrades ["HiddenTreasure"] = value; }
	}

	public bool IsSuperDashActive {
		get { return upgrades ["SuperDash"]; }
		set { upgrades ["SuperDash"] = value; }
	}

	public bool IsDashExplosionActive {
		get { return upgrades ["DashExplosion"];}
		set{ upgrades ["DashExplosion"] = value;}
	}
	public bool IsDoubleJumpEnabled {
		get { return upgrades ["DoubleJump"];}
		set{ upgrades ["DoubleJump"] = value;}
	}
	public bool IsDoubleDashEnabled {
		get { return upgrades ["DoubleDash"];}
		set{ upgrades ["DoubleDash"] = value;}
	}
	public bool IsPremiumEnabled {
		get { return upgrades ["Premium"];}
		set{ upgrades ["Premium"] = value;}
	}

	public float NormalForce {
		get { return normalForce; }
		set { normalForce = value; }
	}

	public float SuperForce {
		get { return superForce; }
		set { superForce = value; }
	}

	public float PremiumDiscount { get { return premiumDiscount; } }
}
