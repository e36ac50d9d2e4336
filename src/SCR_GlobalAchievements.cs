/*
 * Holds the inspector-set achievements that AchievementsManager loads from the GlobalAchievements
 * prefab and marks as global.
 */
using UnityEngine;

public class SCR_GlobalAchievements : MonoBehaviour 
{
	public Achievement[] globalAchievements;
}
