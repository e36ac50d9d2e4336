/*
 * A value struct pairing a mystery box item type with a name string, with no logic.
 */
using UnityEngine;

public struct MysteryBoxItemInfo
{
	private MysteryBoxItemType mysteryBoxItemType;
	private string typeName;

	public MysteryBoxItemType MysteryBoxItemType
	{
		get { return mysteryBoxItemType; }
		set { mysteryBoxItemType = value;}
	}

	public string TypeName
	{
		get { return typeName; }
		set { typeName = value; }
	}
}
