/// <summary>
/// Seven gem pack sizes, GemPack1 to GemPack7, with values 0 to 6.
/// </summary>
public enum GemPackAmount
{
	GemPack1,
	GemPack2,
	GemPack3,
	GemPack4,
	GemPack5,
	GemPack6,
	GemPack7
}
