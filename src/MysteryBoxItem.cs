/*
 * A value struct holding a mystery box item type, its weight and a cumulative weight, with plain
 * get/set properties and no logic.
 */
using UnityEngine;

public struct MysteryBoxItem
{
	private MysteryBoxItemType boostType;
	private float weight;
	private float cumulativeWeight;

	public MysteryBoxItemType BoostType
	{
		get { return boostType; }
		set { boostType = value;}
	}
	
	public float Weight
	{
		get { return weight; }
		set { weight = value; }
	}

	public float CumulativeWeight
	{
		get { return cumulativeWeight; }
		set { cumulativeWeight = value; }
	}
}
