/*
 * Holds one scene's achievements, which AchievementsManager reads from the object named "Level".
 */
using UnityEngine;

public class SCR_LevelAchievements : MonoBehaviour 
{
	public Achievement[] levelAchievements;
}
