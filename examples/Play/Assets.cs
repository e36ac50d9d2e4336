// The host's Resources assets: achievements, the coin, box textures, and the tutorial and endless pieces.
using UnityEngine;

public static class Assets
{
	const float Length = 40f;

	public static void Register()
	{
		Host.RegisterAsset("GlobalAchievements", delegate
		{
			SCR_GlobalAchievements achievements = new GameObject("GlobalAchievements").AddComponent<SCR_GlobalAchievements>();
			achievements.globalAchievements = new[]
			{
				new Achievement("Achievement_Distance100", "Run 100 m", AchievementType.Distance, AchievementCompletionType.Below, 100),
				new Achievement("Achievement_Coins10", "Collect 10 coins", AchievementType.CollectCoins, AchievementCompletionType.Below, 10),
				new Achievement("Achievement_Roses1", "Collect a rose petal", AchievementType.CollectRoses, AchievementCompletionType.Below, 1),
				new Achievement("Achievement_Smash3", "Smash 3 objects", AchievementType.SmashObjects, AchievementCompletionType.Below, 3)
			};
			return achievements.gameObject;
		});
		Host.RegisterAsset("Collectable Objects/Coin", delegate { return LevelScenes.Coin(null, 0, 0); });
		for (int i = 1; i <= 3; i++)
		{
			string name = "Box" + i.ToString("00");
			Host.RegisterAsset("Box Textures/" + name, delegate { return LevelScenes.Texture(name); });
		}

		// The tutorial's lessons; those without ground lie on an empty platform the generator lays.
		Piece("Tutorial/TUT_CollectCoin", false, delegate(Transform piece) { LevelScenes.Coins(piece, 10, 2, 5, 5); });
		Piece("Tutorial/TUT_CollectPetal", false, delegate(Transform piece) { LevelScenes.Petal("FlowerPedal(Clone)", piece, 20, 2); });
		Piece("Tutorial/TUT_JumpOver", true, delegate(Transform piece)
		{
			LevelScenes.Smashable<SCR_Smashable>("Hurdle", piece, 20, 0, 2, 3, 0, 0).isSmashable = false;
		});
		Piece("Tutorial/TUT_DashThrough", true, Wall);
		// The gem platform, one level high at the end of the piece: the bounce from it reaches the
		// ground two levels up after the platform length of nothing the tutorial leaves behind it.
		Piece("Tutorial/TUT_SpecialPlatform", true, delegate(Transform piece)
		{
			GameObject gem = Build.Object("GemPlatform", piece, 26, 0, 0, "SpecialPlatform");
			Build.Box(gem, new Vector3(7, 2.5f, 0), new Vector3(14, 5, 10), false);
			gem.AddComponent<MeshRenderer>();
		});
		Piece("Tutorial/TUT_Boost_Magnet", false, delegate(Transform piece) { Boost(piece, BoostType.CoinMagnet); });
		Piece("Tutorial/TUT_Boost_Multiplier", false, delegate(Transform piece) { Boost(piece, BoostType.CoinMultiplier); });
		Piece("Tutorial/TUT_Boost_MysteryBox", false, delegate(Transform piece) { Boost(piece, BoostType.MysteryBox); });

		// The endless pieces, each with its own ground.
		Piece("EmptyPlatform", true, null);
		Piece("Platforms/PLT_Coins", true, delegate(Transform piece) { LevelScenes.Coins(piece, 6, 2, 8, 4); });
		Piece("Platforms/PLT_Wall", true, delegate(Transform piece)
		{
			Wall(piece);
			LevelScenes.Coins(piece, 32, 2, 2, 4);
		});
		Piece("Platforms/PLT_Gap", false, delegate(Transform piece)
		{
			LevelScenes.Ground("Ground01", piece, 0, 10, 0);
			LevelScenes.Ground("Ground02", piece, 30, Length, 0);
			LevelScenes.Coins(piece, 14, 8, 3, 6);
		});
		Piece("Platforms/PLT_Crate", true, delegate(Transform piece)
		{
			LevelScenes.Smashable<SCR_Smashable>("Crate", piece, 22, 0, 3, 3, 3, 0).gameObject.AddComponent<SCR_RandomBoxTexture>();
			LevelScenes.Coins(piece, 6, 2, 3, 4);
		});
		Piece("Platforms/PLT_Boost", true, delegate(Transform piece)
		{
			LevelScenes.BoostSpawner(piece, 20, 2);
			LevelScenes.Coins(piece, 26, 2, 3, 4);
		});
		Piece("Art/ART_Hills", false, Scenery);
		Piece("Art/ART_Trees", false, Scenery);
	}

	// A pooled piece spanning x from its position to position + 40. With ground, its own collider
	// is the ground (top at its y), switched off with the piece while it waits in the pool.
	static void Piece(string path, bool withGround, System.Action<Transform> fill)
	{
		Host.RegisterAsset(path, delegate
		{
			GameObject piece = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
			piece.AddComponent<SCR_PooledObject>();
			if (withGround)
			{
				Build.Box(piece, new Vector3(Length / 2, -1, 0), new Vector3(Length, 2, 10), false);
				piece.AddComponent<MeshRenderer>();
			}
			if (fill != null)
			{
				fill(piece.transform);
			}
			return piece;
		});
	}

	static void Wall(Transform piece)
	{
		LevelScenes.Smashable<SCR_Smashable>("BrickWall", piece, 24, 0, 2, 12, 6, 0);
	}

	static void Boost(Transform piece, BoostType type)
	{
		LevelScenes.BoostObject(piece, 20, 2, type);
	}

	static void Scenery(Transform piece)
	{
		Build.Add<MeshRenderer>("Scenery", piece).transform.localPosition = new Vector3(Length / 2, 10, 60);
	}
}
