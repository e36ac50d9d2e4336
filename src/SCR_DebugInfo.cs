/*
 * Draws a draggable on-screen window that shows the current run, high scores, lifetime totals,
 * owned customizations and head-start counts. The values are read on each GUI pass from the
 * singleton managers cached in Awake. A text field takes commands, and ShowGUI hands its text to
 * RunCommand on a particular keyboard event. A recognized command clears the field. Commands wipe
 * one manager's saved data, wipe all PlayerPrefs, or load a level or stage by number.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This class defines a debugging tool that can be used in the Unity Editor.
/// </summary>
public class SCR_DebugInfo : MonoBehaviour
{
    /// <summary>
    /// The window sits at the bottom-left, 700 by 250, using the screen height known when the
    /// component wakes.
    /// </summary>
    private Rect startRect;

    private AchievementsManager achievementsManager;
    private CustomizationsManager customizationsManager;
    private LevelManager levelsManager; 
    private StoreManager storeManager; 
    private BoostManager boostManager; 
    private OptionsManager optionsManager; 

    private string debugString = string.Empty;

    void Awake()
    {
        startRect = new Rect(0, Screen.height-250, 700, 250);
        this.achievementsManager = Singleton<AchievementsManager>.Instance; 
        this.customizationsManager = Singleton<CustomizationsManager>.Instance; 
        this.levelsManager = Singleton<LevelManager>.Instance; 
        this.storeManager = Singleton<StoreManager>.Instance; 
        this.boostManager = Singleton<BoostManager>.Instance; 
        this.optionsManager = Singleton<OptionsManager>.Instance; 
    }

    void OnGUI()
    {
        // GUI.Window returns the rectangle after any drag, so storing it back keeps the window
        // where it was moved.
        startRect = GUI.Window(0, startRect, ShowGUI, string.Empty);
    }

    void ShowGUI(int windowID)
    {
        // Coordinates inside ShowGUI are relative to the window. An x of 500, a y of 225 and a
        // width of 200 put the field in the bottom-right corner of the 700 by 250 window.
        debugString = GUI.TextField(new Rect(500, 225, 200, 25), debugString);

        GUI.Label(new Rect(0, 0, 200, 100), "Stage" + levelsManager.CurrentStage + " Level " + levelsManager.CurrentLevel);

        //Current level
        GUI.Label(new Rect(0, 30, 200, 100), "Coins: " + levelsManager.CurrentLevelInfo.CoinsCollected);
        GUI.Label(new Rect(0, 45, 200, 100), "Roses: " + levelsManager.CurrentLevelInfo.PetalsCollected);
        GUI.Label(new Rect(0, 60, 200, 100), "Distance: " + levelsManager.CurrentLevelInfo.DistanceTravelled.ToString("N1"));
        GUI.Label(new Rect(0, 75, 200, 100), "Time: " + levelsManager.CurrentLevelInfo.Time.ToString("N1"));
        GUI.Label(new Rect(0, 90, 200, 100), "Timescale: " + Time.timeScale.ToString("N3"));

        //Highscore level
        GUI.Label(new Rect(100, 30, 200, 100), "Max Coins: " + levelsManager.HighScoreLevelInfo.CoinsCollected);
        GUI.Label(new Rect(100, 45, 200, 100), "Max Roses: " + levelsManager.HighScoreLevelInfo.PetalsCollected);
        GUI.Label(new Rect(100, 60, 200, 100), "Max Distance: " + levelsManager.HighScoreLevelInfo.DistanceTravelled.ToString("N1"));
        GUI.Label(new Rect(100, 90, 200, 100), "Max Time: " + levelsManager.HighScoreLevelInfo.Time.ToString("N1"));
        GUI.Label(new Rect(100, 105, 200, 100), "Time Offset: " + levelsManager.TimeOffset.ToString("N1"));

        //Total
        GUI.Label(new Rect(0, 105, 200, 100), "Total Coins: " + storeManager.TotalCoins);
        GUI.Label(new Rect(0, 120, 200, 100), "Total Roses: " + storeManager.TotalRoses);
        GUI.Label(new Rect(0, 145, 200, 100), "Total Mystery: " + boostManager.MysteryBoxes);

        //Any customizations that WE know of. Adjust this if needed
        float distance = 15;
        foreach (KeyValuePair<string, Customization> pair in customizationsManager.Customizations)
        {
            // Each customization gets one line, 15 pixels below the last, starting at y 15. B:Y or
            // B:N shows whether it is bought, and E:Y or E:N whether it is equipped.
            GUI.Label(new Rect(250f, distance, 400, 100), pair.Key + " - " + (pair.Value.IsBought ? "B:Y" : "B:N") + " " + (pair.Value.IsEquiped ? "E:Y" : "E:N"));
            distance += 15;
        }

        //The amount of boosters that the player has
        GUI.Label(new Rect(400, 15, 300, 100), "HeadStart Lvl1 " + boostManager.GetHeadStartsAvailable(1));
        GUI.Label(new Rect(400, 30, 300, 100), "HeadStart Lvl2 " + boostManager.GetHeadStartsAvailable(2));
        GUI.Label(new Rect(400, 45, 300, 100), "HeadStart Lvl3 " + boostManager.GetHeadStartsAvailable(3));

        // RunCommand is tried only when the current event equals the keyboard event built from the
        // string None. Unrecognized text stays in the field for editing.
        if (Event.current.Equals(Event.KeyboardEvent("None")))
        {
            if (RunCommand())
            {
                debugString = string.Empty;
            }
        }

        // Passing the full screen rectangle makes any part of the window a drag handle.
        GUI.DragWindow(new Rect(0, 0, Screen.width, Screen.height));
    }

    bool RunCommand()
    {
        // Exact, case-sensitive matches are checked first, and each one deletes one manager's
        // saved data.
        if (debugString.Equals("delete store"))
        {
            storeManager.DeleteAll();
            return true;
        }
        else if (debugString.Equals("delete boosts"))
        {
            boostManager.DeleteAll();
            return true;
        }
        else if (debugString.Equals("delete options"))
        {
            optionsManager.DeleteAll();
            return true;
        }
        else if (debugString.Equals("delete customizations"))
        {
            customizationsManager.DeleteAll();
            return true;
        }
        else if (debugString.Equals("delete level"))
        {
            levelsManager.DeleteLevelFile();
            return true;
        }
        else if (debugString.Equals("delete achievements"))
        {
            achievementsManager.DeleteAchievementsFile();
            return true;
        }
        else if (debugString.Equals("delete all"))
        {
            // PlayerPrefs.DeleteAll removes every key stored for the application, not only those
            // of one manager.
            PlayerPrefs.DeleteAll();
            return true;
        }

        // Otherwise the text must be exactly two space-separated tokens. "level 4" calls
        // LoadLevel(4). "level  4" with two spaces yields three tokens, and "level x" fails
        // parsing; both return false.
        string[] splitString = debugString.Split(' ');

        if (splitString.Length == 2)
        {
            if (splitString[0].Equals("level"))
            {
                int level = 0;
                
                if (int.TryParse(splitString[1], out level))
                {
                    levelsManager.LoadLevel(level);
                    return true;
                }
            }
            else if (splitString[0].Equals("stage"))
            {
                int stage;
                if (int.TryParse(splitString[1], out stage))
                {
                    levelsManager.LoadStage(stage);
                    return true;
                }
            }
        }

        // False leaves the text in the field.
        return false;
    }

    void Update()
    {
    }
}
