/*
 * Gathers achievements from the GlobalAchievements resource prefab and from the scene object named
 * "Level". Each achievement's completion is mirrored as a PlayerPrefs int keyed by its name, 1 for
 * done and 0 for not. Every frame, each uncompleted achievement is checked against the current
 * level's stats from LevelManager. ReloadLevelAchievements rebuilds the list and then reloads the
 * flags. Awake runs it and, on the first run, seeds the keys. A completed achievement is saved at
 * once.
 */
using UnityEngine;
using System.Collections.Generic;

public sealed class AchievementsManager : Singleton<AchievementsManager> 
{
	private LevelManager levelManager;

	/// <summary>
	/// The Achievements property returns this live list, and ReloadLevelAchievements clears and
	/// refills it in place.
	/// </summary>
	private List<Achievement> achievements = new List<Achievement>();
	
	void Awake()
	{
		levelManager = Singleton<LevelManager>.Instance;
		
		//Setup Level Achievements
		ReloadLevelAchievements();
		
		//Load Achievements
		if(!PlayerPrefs.HasKey("Initialized_Achievements"))
		{
			// this is the first time the app is running.
			//Default the achievement player prefs to not completed.
			CreateNewAchievementsFile();
		}
		else
		{
			LoadAchievementsFile();
		}
	}
	
	private void CreateNewAchievementsFile()
	{
		// Only the presence of this marker key matters, because Awake tests it with HasKey. Keys
		// are written just for achievements in the list at that moment; achievements loaded later
		// have no key and read back as 0.
		PlayerPrefs.SetInt("Initialized_Achievements", 0);
		
		for (int i = 0; i < achievements.Count; i++)
		{
			PlayerPrefs.SetInt(achievements[i].Name, 0);
		}
	}
	
	
	/// <summary>
	/// Zeroes the key of every achievement currently listed, then reloads, so all of them become
	/// uncompleted. Keys of achievements that aren't loaded keep their saved values.
	/// </summary>
	public void DeleteAchievementsFile()
	{
		CreateNewAchievementsFile();
		LoadAchievementsFile();
	}
	
	private void LoadAchievementsFile()
	{
		for (int i = 0; i < achievements.Count; i++)
		{
			// A missing key reads as 0, which means not completed, and any nonzero value counts as
			// completed. Two achievements with the same Name share one key.
			achievements[i].IsCompleted = PlayerPrefs.GetInt(achievements[i].Name)==0 ? false:true;
		}
	}
	
	/// <summary>
	/// Writes 1 or 0 under the achievement's name. PlayerPrefs.Save is not called here.
	/// </summary>
	private void SaveAchievement(Achievement achievement)
	{
		//Save the achievement key
		PlayerPrefs.SetInt(achievement.Name, achievement.IsCompleted == true? 1 : 0);
	}
	
	
	/// <summary>
	/// Runs in Awake and again from SCR_Game.Start once a level scene is up, so that scene's level
	/// achievements get added. The order is: clear, add the global ones, add the level ones, then
	/// reload saved completion for the whole list.
	/// </summary>
	public void ReloadLevelAchievements()
	{
		
		//Clear achievements
		achievements.Clear();
		
		//Add global achievements
		SCR_GlobalAchievements globalAchievementsObject = ((GameObject)Resources.Load("GlobalAchievements")).GetComponent<SCR_GlobalAchievements>();
		
		for (int i = 0; i < globalAchievementsObject.globalAchievements.Length; i++)
			globalAchievementsObject.globalAchievements[i].IsGlobal = true;
		
		if (globalAchievementsObject != null) achievements.AddRange(globalAchievementsObject.globalAchievements);
		
		//Refresh the achievement for the current level
		GameObject levelObject = GameObject.Find("Level");
		
		// Scenes with no "Level" object, or with one that lacks SCR_LevelAchievements, contribute
		// only global achievements.
		if (levelObject != null) {
			SCR_LevelAchievements levelAchievementScr = levelObject.GetComponent<SCR_LevelAchievements>();
			
			if (levelAchievementScr != null) {
				achievements.AddRange(levelAchievementScr.levelAchievements);
			}
		}
		
		LoadAchievementsFile();
	}
	
	//**************************************************************************************//
	// Sub Function Definitions
	//***************************************************************************************
	void Update()
	{
		// Completed achievements are skipped, so each one completes and saves at most once per
		// session. Types missing from the switch are never checked.
		for (int i = 0; i < achievements.Count; i++)
		{
			if (!achievements[i].IsCompleted)
			{
				switch (achievements[i].AchievementType)
				{
					case AchievementType.Distance:	CheckDistance(achievements[i]);			break;
					case AchievementType.CollectCoins:		CheckCoinsCollected(achievements[i]);	break;
					case AchievementType.CollectRoses:		CheckRosesCollected(achievements[i]);		break;
					case AchievementType.SmashObjects:	CheckObjectsSmashed(achievements[i]);	break;
				}
			}
		}
	}
	
	//Basic
	private void CheckDistance(Achievement achievement)
	{
		// This method and the three below it handle only the Below completion type, which
		// completes when the stat reaches the threshold. For example, with Value1 = 500 the check
		// passes once DistanceTravelled is 500 or more. Any other completion type never completes.
		if (achievement.AchievementCompletionType == AchievementCompletionType.Below)
		{
			if(levelManager.CurrentLevelInfo.DistanceTravelled >= achievement.Value1)
			{
				achievement.IsCompleted = true;
				SaveAchievement(achievement);
			}
		}
	}
	
	private void CheckCoinsCollected(Achievement achievement)
	{
		if (achievement.AchievementCompletionType == AchievementCompletionType.Below)
		{
			if(levelManager.CurrentLevelInfo.CoinsCollected >= achievement.Value1)
			{
				achievement.IsCompleted = true;
				SaveAchievement(achievement);
			}
		}
	}

	private void CheckRosesCollected(Achievement achievement)
	{
		if (achievement.AchievementCompletionType == AchievementCompletionType.Below)
		{
			if(levelManager.CurrentLevelInfo.PetalsCollected >= achievement.Value1)
			{
				achievement.IsCompleted = true;
				SaveAchievement(achievement);
			}
		}
	}


	private void CheckObjectsSmashed(Achievement achievement)
	{
		if (achievement.AchievementCompletionType == AchievementCompletionType.Below)
		{

			if(levelManager.CurrentLevelInfo.ObjectsSmashed >= achievement.Value1)
			{
				achievement.IsCompleted = true;
				SaveAchievement(achievement);
			}
		}
	}

	/// <summary>
	/// Returns the list itself rather than a copy, so caller changes affect the checks in Update.
	/// </summary>
	public List<Achievement> Achievements
	{
		get { return achievements; }
	}
}
