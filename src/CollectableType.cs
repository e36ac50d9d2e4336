/// <summary>
/// The two kinds of collectable: coins and rose petals.
/// </summary>
public enum CollectableType
{
	Coin,
	RosePedal
}
