/*
 * Holds the catalogue of hats and dash styles, keyed by name, and tracks which ones are bought and
 * which are equipped. Each entry's state is saved in PlayerPrefs as two integer flags under the
 * key name plus "_Bought" or "_Equiped". Awake builds the catalogue, writes first-run flags when
 * needed, then loads them. Buying spends StoreManager coins, and equipping keeps at most one item
 * per CustomizationType in the enabled list.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class CustomizationsManager : Singleton<CustomizationsManager>
{
    private StoreManager storeManager;
    private Dictionary<string, Customization> customizations = new Dictionary<string, Customization>();
    /// <summary>
    /// Equipped items. EnableCustomization keeps it to one per CustomizationType, and
    /// LoadCustomizationsFile fills it from the saved flags.
    /// </summary>
    private List<Customization> currentEnabledCustomizations = new List<Customization>();

    /// <summary>
    /// The catalogue must exist before the file is created or loaded, since both loops iterate it
    /// to build their PlayerPrefs keys.
    /// </summary>
    void Awake()
    {
        storeManager = Singleton<StoreManager>.Instance;
        customizations["HAT_Glasses"] = new Customization("HAT_Glasses", CustomizationType.Hat, 0, 1f);

        customizations["HAT_Batham"] = new Customization("HAT_Batham", CustomizationType.Hat, 5000, 1f);
        customizations["HAT_Bike"] = new Customization("HAT_Bike", CustomizationType.Hat, 2000, 1f);
        customizations["HAT_Ironboy"] = new Customization("HAT_Ironboy", CustomizationType.Hat, 15000, 1f);
        customizations["HAT_Moto"] = new Customization("HAT_Moto", CustomizationType.Hat, 5000, 1f);
        customizations["HAT_Gentleman1"] = new Customization("HAT_Gentleman1", CustomizationType.Hat, 12500, 1f);
        customizations["HAT_Gentleman2"] = new Customization("HAT_Gentleman2", CustomizationType.Hat, 5000, 1f);
        customizations["HAT_Gladiator1"] = new Customization("HAT_Gladiator1", CustomizationType.Hat, 15000, 1f);
        customizations["HAT_Gladiator2"] = new Customization("HAT_Gladiator2", CustomizationType.Hat, 12500, 1f);

        customizations["DSH_Superman"] = new Customization("DSH_Superman", CustomizationType.Dash, 12500, 1f);
        customizations["DSH_Roll"] = new Customization("DSH_Roll", CustomizationType.Dash, 20000, 1f);

        if (!PlayerPrefs.HasKey("Initialized_Customizations"))
        {
            CreateNewCustomizationsFile();
        }

        LoadCustomizationsFile();
    }

    /// <summary>
    /// Writes 0 for every flag, then marks HAT_Glasses as bought and equipped, so a new player
    /// starts wearing it.
    /// </summary>
    private void CreateNewCustomizationsFile()
    {
        PlayerPrefs.SetInt("Initialized_Customizations", 0);
        foreach (KeyValuePair<string, Customization> customization in customizations)
        {
            PlayerPrefs.SetInt(customization.Key + "_Equiped", 0);
            PlayerPrefs.SetInt(customization.Key + "_Bought", 0);
        }

        PlayerPrefs.SetInt("HAT_Glasses_Equiped", 1);
        PlayerPrefs.SetInt("HAT_Glasses_Bought", 1);
    }

    private void LoadCustomizationsFile()
    {
        foreach (KeyValuePair<string, Customization> customization in customizations)
        {
            // Any nonzero stored value counts as true.
            customization.Value.IsEquiped = (PlayerPrefs.GetInt(customization.Key + "_Equiped") == 0) ? false : true;
            customization.Value.IsBought = (PlayerPrefs.GetInt(customization.Key + "_Bought") == 0) ? false : true;
            if (customization.Value.IsEquiped)
            {
                currentEnabledCustomizations.Add(customization.Value);
            }
        }
    }

    private void SaveAll()
    {
        foreach (KeyValuePair<string, Customization> customization in customizations)
        {
            PlayerPrefs.SetInt(customization.Key + "_Equiped", (customization.Value.IsEquiped) ? 1 : 0);
            PlayerPrefs.SetInt(customization.Key + "_Bought", (customization.Value.IsBought) ? 1 : 0);
        }
    }

    /// <summary>
    /// Zeroes every flag, HAT_Glasses included, and leaves the Initialized_Customizations marker in
    /// place, so first-run defaults are not rewritten.
    /// </summary>
    public void DeleteAll()
    {
        foreach (KeyValuePair<string, Customization> customization in customizations)
        {
            PlayerPrefs.SetInt(customization.Key + "_Equiped", 0);
            PlayerPrefs.SetInt(customization.Key + "_Bought", 0);
        }
        LoadCustomizationsFile();
    }

    /// <summary>
    /// Grants an item free of charge. It returns false for an unknown name or an item already
    /// owned, and nothing changes in those cases.
    /// </summary>
    public bool WinCustomization(string name)
    {
        if (customizations.ContainsKey(name) && !customizations[name].IsBought)
        {
            customizations[name].IsBought = true;
            SaveAll();
            return true;
        }

        return false;
    }

    public bool BuyCustomization(string name)
    {
        // Requires a known, unowned item whose price is no more than TotalCoins. A 2000-coin
        // HAT_Bike then calls AddCollectables with −2000.
        if (customizations.ContainsKey(name) && !customizations[name].IsBought && customizations[name].Price <= storeManager.TotalCoins)
        {
            customizations[name].IsBought = true;
            storeManager.AddCollectables(-customizations[name].Price, 0);
            SaveAll();
            return true;
        }

        return false;
    }

    /// <summary>
    /// Only owned items can be equipped. Every enabled item of the same type is unequipped and
    /// removed first, so the new one is the only one of its kind; equipping an item already worn
    /// removes it and adds it back.
    /// </summary>
    public bool EnableCustomization(string name)
    {
        if (customizations.ContainsKey(name))
        {
            Customization customization = customizations[name];
            if (customization.IsBought)
            {
                for (int i = 0; i < currentEnabledCustomizations.Count; i++)
                {
                    if (customization.CustomizationType == currentEnabledCustomizations[i].CustomizationType)
                    {
                        currentEnabledCustomizations[i].IsEquiped = false;
                        currentEnabledCustomizations.RemoveAt(i);
                        // Steps back so the entry that shifted into index i after RemoveAt is
                        // still checked.
                        i--;
                    }
                }
                customization.IsEquiped = true;
                currentEnabledCustomizations.Add(customization);
                SaveAll();
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Unequips only the first enabled item of the given type, then returns; false means none of
    /// that type was equipped.
    /// </summary>
    public bool DisableCustomization(CustomizationType type)
    {
        for (int i = 0; i < currentEnabledCustomizations.Count; i++)
        {
            if (currentEnabledCustomizations[i].CustomizationType == type)
            {
                currentEnabledCustomizations[i].IsEquiped = false;
                currentEnabledCustomizations.RemoveAt(i);
                SaveAll();
                return true;
            }
        }

        return false;
    }

    public Customization CurrentEnabledHat
    {
        get
        {
            // Also requires IsEquiped, so list entries whose flag has since been cleared are
            // skipped.
            for (int i = 0; i < currentEnabledCustomizations.Count; i++)
            {
                if (currentEnabledCustomizations[i].CustomizationType == CustomizationType.Hat && currentEnabledCustomizations[i].IsEquiped)
                {
                    return currentEnabledCustomizations[i];
                }
            }
            return null;
        }
    }

    public Customization CurrentEnabledDash
    {
        get
        {
            for (int i = 0; i < currentEnabledCustomizations.Count; i++)
            {
                if (currentEnabledCustomizations[i].CustomizationType == CustomizationType.Dash && currentEnabledCustomizations[i].IsEquiped)
                {
                    return currentEnabledCustomizations[i];
                }
            }
            return null;
        }
    }

    public Dictionary<string, Customization> Customizations
    {
        get
        {
            return customizations;
        }
    }

}
