/// <summary>
/// Causes of death. The motor reports SmackedIntoObject when the player hits something from the
/// side.
/// </summary>
public enum DeathType
{
	FellDown,
	KilledByEnemy,
	SmackedIntoObject
}
