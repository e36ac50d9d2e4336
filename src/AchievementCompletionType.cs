/// <summary>
/// Completion types for achievements; Below is the only value.
/// </summary>
public enum AchievementCompletionType
{
	Below
}
