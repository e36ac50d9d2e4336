/// <summary>
/// Mystery box prizes. ERROR is the zero value and comes before the real items.
/// </summary>
public enum MysteryBoxItemType
{
	ERROR,
	HeadStartx150,
	HeadStartx250,
	HeadStartx350,
	CoinPack1,
	CoinPack2,
	CoinPack3,
	CoinPack4,
	QuickRevive,
	Hat,
	Jackpot
}
