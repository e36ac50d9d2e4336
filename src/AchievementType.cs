/// <summary>
/// The four kinds of achievement goal: distance, coins, roses and smashed objects.
/// </summary>
public enum AchievementType
{
	Distance,
	CollectCoins,
	CollectRoses,
	SmashObjects
}
