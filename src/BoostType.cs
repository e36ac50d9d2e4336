/// <summary>
/// Boost kinds. Nothing is the zero value, so a default BoostInfo holds it.
/// </summary>
public enum BoostType
{
	Nothing,
	CoinMagnet,
	CoinMultiplier,
	MysteryBox
}
