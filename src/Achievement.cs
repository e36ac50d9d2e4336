/*
 * Holds one achievement's definition: its name, description, type, completion rule and threshold
 * value1. It also carries two runtime flags, one for global membership and one for completion.
 * Unity does not serialize the private flags, so completion starts false and the manager restores
 * it from player preferences, keyed by Name.
 */
using UnityEngine;

[System.Serializable]
public class Achievement{
	
	public string name;
	public string description;
	
	private bool isGlobal;
		
	public AchievementType type;
	public AchievementCompletionType completionType;
	
	public float value1;
	
	private bool isCompleted;
	
	public Achievement(string name, string description, AchievementType achievementType, AchievementCompletionType completionType, float value)
	{
		this.name = name;
		this.description = description;
		this.type = achievementType;
		this.completionType = completionType;
		
		this.value1 = value;
		
		this.isCompleted = false;
		
		isGlobal = false;
	}
	
	//Getters and Setters
	public float Value1{
		get{return value1;}
		set{value1 = value;}
	}
		
	public bool IsGlobal{
		get{ return isGlobal; }
		set{ isGlobal = value;}
	}
	
	public string Name{get { return this.name; } }
	
	public string Description
	{
		get { return this.description; }
	}

	public AchievementType AchievementType
	{
		get { return type; }
	}
	
	public AchievementCompletionType AchievementCompletionType
	{
		get { return completionType; }
	}
	
	/// <summary>
	/// Setting this only changes memory; AchievementsManager writes it to PlayerPrefs when it
	/// completes an achievement.
	/// </summary>
	public bool IsCompleted
	{
		get { return this.isCompleted; }
		set { isCompleted = value; }
	}
}
