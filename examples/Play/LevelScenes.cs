// The host's scene builders for the loading scene, the levels, the tutorial and the endless mode.
using UnityEngine;

public static class LevelScenes
{
	enum Mode { Level, Tutorial, Endless }

	static readonly string[] sounds =
	{
		"CataLaunch", "CataLaunch2", "Dash", "Death", "Falling2", "GemPickup", "GemPlatform", "Knight", "Lose",
		"PokerLaugh", "PokerPoke", "Powerup", "Rose", "Start", "WallSmash", "Win", "WoodExplosion"
	};
	static readonly string[] music = { "Music3", "WinMusic", "LoseMusic" };
	static readonly string[] hats = { "Batham", "Bike", "Ironboy", "Moto", "Gentleman1", "Gentleman2", "Gladiator1", "Gladiator2", "Glasses" };
	static readonly string[] effects = { "PRT_Dash", "PRT_WallSmash", "PRT_HLand", "PRT_KnightSmash", "PRT_Dead", "PRT_StartLand", "PRT_SuperJump" };
	static readonly string[] clips =
	{
		"Dash", "Roll", "Fly", "Entrance", "Jump", "KnockedOut", "Launch", "Run", "Sit", "StageStart", "Tantrum", "FlyLoop"
	};

	public static void Register()
	{
		Host.RegisterScene("SCN_Loading", delegate { Build.Object("Loading", null).AddComponent<SCR_Loading>(); });
		Host.RegisterScene("SCN_Tutorial", delegate { Common(Mode.Tutorial); });
		Host.RegisterScene("SCN_Level_InfiniteRunner", delegate { Common(Mode.Endless); });
		for (int stage = 1; stage <= 2; stage++)
		{
			for (int level = 1; level <= 10; level++)
			{
				Host.RegisterScene("SCN_Stage" + stage.ToString("00") + "_Level" + level.ToString("00"), BuildLevel);
			}
		}
		Assets.Register();
	}

	// The part every playing scene shares. Creation order is Start order: the HUD (its manager hides
	// its panels), then "Scripts" (SCR_Game.Start shows the HUD), the pool, the player and the camera.
	static void Common(Mode mode)
	{
		Hud.Create(mode == Mode.Tutorial);

		GameObject scripts = Build.Object("Scripts", null);
		scripts.AddComponent<SCR_Game>();
		if (mode == Mode.Tutorial)
		{
			scripts.AddComponent<SCR_TutorialGenerator>();
		}
		else if (mode == Mode.Endless)
		{
			scripts.AddComponent<SCR_LevelGenerator>();
		}

		// Pooled pieces wait here, far below any ground.
		Build.Object("ObjectPool", null, 0, -1000, 0);

		// The player: a 2x4x2 box; it drops onto the ground when the camera has scrolled in.
		GameObject player = Build.Object("Hamstrong", null, -5, 12, 0);
		CharacterController controller = player.AddComponent<CharacterController>();
		controller.center = Vector3.zero;
		controller.radius = 1;
		controller.height = 4;
		Build.Box(player, Vector3.zero, new Vector3(2, 4, 2), true);
		player.AddComponent<SCR_HamstrongMotor>();
		SCR_Hamstrong hamstrong = player.AddComponent<SCR_Hamstrong>();
		hamstrong.coinMagnetRange = 30;
		hamstrong.coinMagnetAttractSpeed = 80;
		GameObject model = Build.Object("FBX_Hamstrong", player.transform);
		Animation animation = model.AddComponent<Animation>();
		foreach (string clip in clips)
		{
			animation["ANI_Hamstrong_" + clip].length = clip == "Entrance" ? 0.708f : 0.5f;
		}
		foreach (string hat in hats)
		{
			Build.Add<MeshRenderer>("HAT_" + hat, model.transform);
		}
		Build.Add<Light>("Light", player.transform);
		foreach (string effect in effects)
		{
			Build.Particles(effect, player.transform);
		}

		GameObject cameraObject = Build.Object("Main Camera", null, -105, 18.08f, -45, "MainCamera");
		cameraObject.AddComponent<Camera>();
		SCR_CameraMovement cameraMovement = cameraObject.AddComponent<SCR_CameraMovement>();
		cameraMovement.stutterIntensity = 0.5f;
		cameraMovement.stutterDecay = 2;
		SCR_AudioManager audio = cameraObject.AddComponent<SCR_AudioManager>();
		audio.soundEffects = new SCR_AudioManager.SoundEffectInfo[sounds.Length];
		for (int i = 0; i < sounds.Length; i++)
		{
			audio.soundEffects[i] = new SCR_AudioManager.SoundEffectInfo();
			audio.soundEffects[i].name = sounds[i];
			audio.soundEffects[i].clip = AudioClip.Create(sounds[i], 22050, 1, 44100, false, false);
			audio.soundEffects[i].poolSize = 2;
		}
		audio.backgroundMusic = new SCR_AudioManager.MusicInfo[music.Length];
		for (int i = 0; i < music.Length; i++)
		{
			audio.backgroundMusic[i] = new SCR_AudioManager.MusicInfo();
			audio.backgroundMusic[i].name = music[i];
			audio.backgroundMusic[i].clip = AudioClip.Create(music[i], 44100 * 60, 2, 44100, false, false);
		}
		Build.Object("Mask", cameraObject.transform, 0, 0, 1).AddComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, 0f);
		GameObject background = Build.Object("Background", cameraObject.transform, 0, 0, 300);
		background.AddComponent<MeshRenderer>();
		background.AddComponent<SCR_ParalaxScroller>().speed = 0.02f;
	}

	// One layout for every level (ground tops at y = 0; x positions in the report of the layout):
	// coins, spawned coin groups, a magnet, coins above the run, a petal, a random boost, the gem
	// platform, the checkpoint, then the risky parts (gap, wall, two crates, breakable floor, knight,
	// poker), the ramp, more coins and a petal, and the catapult with its jump trigger at the end.
	static void BuildLevel()
	{
		Common(Mode.Level);

		GameObject debug = Build.Object("DebugTools", null);
		debug.AddComponent<SCR_DebugInfo>();
		debug.AddComponent<FPSDisplayScript>();

		SCR_LevelAchievements achievements = Build.Add<SCR_LevelAchievements>("Level", null);
		achievements.levelAchievements = new[]
		{
			new Achievement("LevelAchievement_Coins20", "Collect 20 coins in a level", AchievementType.CollectCoins, AchievementCompletionType.Below, 20),
			new Achievement("LevelAchievement_Roses2", "Collect 2 rose petals in a level", AchievementType.CollectRoses, AchievementCompletionType.Below, 2)
		};
		Transform level = achievements.transform;

		Ground("Ground01", level, -30, 330, 0);
		Ground("GemPlatform", level, 330, 360, 0, "SpecialPlatform");
		Ground("Ground02", level, 360, 500, 0);
		Ground("Ground03", level, 520, 950, 0);
		// A long run-out: after the jump-to-catapult sequence the player lands and runs on.
		Ground("Ground04", level, 962, 6000, 0);

		Coins(level, 40, 2, 5, 10);
		Build.Object("CoinSpawner", level).AddComponent<SCR_CoinSpawner>().numberOfActiveGroups = 2;
		for (int i = 0; i < 3; i++)
		{
			GameObject group = Build.Object("SpawnGroup" + (i + 1).ToString("00"), level, 140 + 30 * i, 2, 0, "Spawn Group Parent");
			for (int j = 0; j < 3; j++)
			{
				Build.Object("SpawnPoint" + (j + 1).ToString("00"), group.transform, 5 * j, 0, 0);
			}
		}
		BoostObject(level, 120, 2, BoostType.CoinMagnet);
		// Above the run line: missed by a runner, drawn in by the magnet.
		for (int i = 0; i < 3; i++)
		{
			Coin(level, 220 + 5 * i, 8).name = "CoinAbove" + (i + 1).ToString("00");
		}
		Petal("FlowerPedal", level, 240, 2);
		BoostSpawner(level, 280, 2);

		GameObject checkpoint = Build.Object("Checkpoint", level, 420, 0, 0, "Interactable");
		Build.Box(checkpoint, new Vector3(0, 20, 0), new Vector3(2, 40, 10), true);
		checkpoint.AddComponent<SCR_Checkpoint>();

		Smashable<SCR_Smashable>("BrickWall", level, 650, 0, 2, 12, 6, 0);
		Smashable<SCR_Smashable>("Crate01", level, 800, 0, 3, 3, 3, 0).gameObject.AddComponent<SCR_RandomBoxTexture>();
		Smashable<SCR_Smashable>("Crate02", level, 870, 0, 3, 3, 3, 0).gameObject.AddComponent<SCR_RandomBoxTexture>();
		Smashable<SCR_BreakableFloor>("BreakableFloor", level, 950, -2, 12, 2, 0, 1);
		Enemy(level, 1100, SCR_Enemy.EnemyType.Knight);
		Enemy(level, 1250, SCR_Enemy.EnemyType.Poker);

		GameObject ramp = Build.Object("Ramp", level, 1400, 2, 0);
		Build.Box(ramp, new Vector3(0, 8, 0), new Vector3(2, 20, 10), true);
		ramp.AddComponent<SCR_Ramp>().movementPoints = Points(ramp.transform, "RampPoint", 40, 20, 0.8f, 100, 20, 1f, 140, 1, 0.6f);

		Coins(level, 1600, 2, 5, 8);
		Petal("FlowerPedal", level, 1680, 2);

		// The catapult: its trigger on the run (tall, so a jump does not pass over it), and a jump
		// trigger above the run before it that only a jumping player reaches.
		GameObject catapultObject = Build.Object("Catapult", level, 1800, 2, 0);
		Build.Box(catapultObject, new Vector3(0, 13, 0), new Vector3(4, 30, 10), true);
		Build.Object("FBX_Catapult_Animation", catapultObject.transform).AddComponent<Animation>()["ANI_Catapult_Launch"].length = 1;
		SCR_Catapult catapult = catapultObject.AddComponent<SCR_Catapult>();
		catapult.timeToFirstPoint = 0.3f;
		catapult.delayAtCatapultStart = 1;
		catapult.indexOfCatapultStart = 1;
		// Into the seat, the seat (indexOfCatapultStart: the pause before the launch), the launch,
		// the flight with the background shown, the end.
		catapult.movementPoints = Points(catapultObject.transform, "CatapultPoint", 46, 2, 0.3f, 48, 2, 0.2f, 80, 60, 1f, 160, 90, 1f, 260, 100, 1f);
		catapult.StageTextures = new[] { Texture("Catapult_Stage01"), Texture("Catapult_Stage02") };
		catapult.stageBackgroundScrollSpeed = new[] { new Vector2(0.1f, 0), new Vector2(0.15f, 0.05f) };
		GameObject jump = Build.Object("JumpToCatapult", catapultObject.transform, -25, 10, 0);
		Build.Box(jump, Vector3.zero, new Vector3(20, 8, 10), true);
		SCR_JumpToCatapult jumpToCatapult = jump.AddComponent<SCR_JumpToCatapult>();
		jumpToCatapult.timeToFirstPoint = 0.3f;
		jumpToCatapult.delayAtCatapultStart = 0.5f;
		jumpToCatapult.indexOfCatapultStart = 1;
		// Onto the seat, the seat (the pause and fade), then over the catapult down to the run-out.
		jumpToCatapult.movementPoints = Points(jump.transform, "JumpPoint", 30, -6, 0.4f, 35, -6, 0.2f, 85, 20, 0.8f);
		Build.Object("SPR_CatapultBackground", level, 2000, 60, 50).AddComponent<MeshRenderer>();

		GameObject foreground = Build.Object("Foreground", level, 0, -5, -5);
		foreground.AddComponent<SpriteRenderer>();
		foreground.AddComponent<SortingOrder>().sortingOrder = 10;
	}

	internal static Texture2D Texture(string name)
	{
		Texture2D texture = new Texture2D(2, 2);
		texture.name = name;
		return texture;
	}

	// Ground from x0 to x1 with its top at top: a solid box 2 thick (thin, so that a player falling
	// into a gap passes under the far side).
	internal static GameObject Ground(string name, Transform parent, float x0, float x1, float top, string tag = null)
	{
		GameObject ground = Build.Object(name, parent, x0, top, 0, tag);
		Build.Box(ground, new Vector3((x1 - x0) / 2, -1, 0), new Vector3(x1 - x0, 2, 10), false);
		ground.AddComponent<MeshRenderer>();
		return ground;
	}

	internal static void Coins(Transform parent, float x, float y, int count, float step)
	{
		for (int i = 0; i < count; i++)
		{
			Coin(parent, x + i * step, y);
		}
	}

	internal static GameObject Coin(Transform parent, float x, float y)
	{
		GameObject coin = Build.Object("Coin", parent, x, y, 0, "Collectable");
		coin.AddComponent<SCR_Collectable>().type = CollectableType.Coin;
		Build.Box(coin, Vector3.zero, new Vector3(2, 2, 2), true);
		coin.AddComponent<MeshRenderer>();
		Build.Particles("PRT_Coin", coin.transform);
		return coin;
	}

	internal static GameObject Petal(string name, Transform parent, float x, float y)
	{
		GameObject petal = Build.Object(name, parent, x, y, 0, "Collectable");
		petal.AddComponent<SCR_Collectable>().type = CollectableType.RosePedal;
		Build.Box(petal, Vector3.zero, new Vector3(2, 2, 2), true);
		Build.Add<MeshRenderer>("FlowerObject", petal.transform);
		Build.Particles("PRT_Flower", petal.transform);
		return petal;
	}

	internal static void BoostObject(Transform parent, float x, float y, BoostType type)
	{
		GameObject boost = Build.Object("Boost_" + type, parent, x, y, 0, "Interactable");
		Build.Box(boost, Vector3.zero, new Vector3(2, 2, 2), true);
		boost.AddComponent<MeshRenderer>();
		boost.AddComponent<SCR_BoostObject>().boostType = type;
	}

	internal static void BoostSpawner(Transform parent, float x, float y)
	{
		GameObject spawner = Build.Object("BoostSpawner", parent, x, y, 0, "Interactable");
		Build.Box(spawner, Vector3.zero, new Vector3(2, 2, 2), true);
		foreach (string child in new[] { "MysteryBox", "CoinMultiplier", "CoinMagnet" })
		{
			Build.Add<MeshRenderer>(child, spawner.transform);
		}
		spawner.AddComponent<SCR_BoostObjectSpawner>();
	}

	// A smashable from x to x + width and y to y + height: its solid box first (the script's
	// collider, off once smashed), then a trigger reaching lead further left and above higher, so
	// that the player enters the trigger before the solid stops him; three hidden fragments.
	internal static T Smashable<T>(string name, Transform parent, float x, float y, float width, float height, float lead, float above) where T : SCR_Smashable
	{
		GameObject smashable = Build.Object(name, parent, x, y, 0, "Interactable");
		Build.Box(smashable, new Vector3(width / 2, height / 2, 0), new Vector3(width, height, 10), false);
		Build.Box(smashable, new Vector3((width - lead) / 2, (height + above) / 2, 0), new Vector3(width + lead, height + above, 10), true);
		smashable.AddComponent<MeshRenderer>();
		Fragments(smashable.transform, width / 2, height);
		return smashable.AddComponent<T>();
	}

	static void Fragments(Transform parent, float x, float height)
	{
		for (int i = 1; i <= 3; i++)
		{
			GameObject fragment = Build.Object("Fragment" + i.ToString("00"), parent, x, height * i / 4, 0);
			fragment.AddComponent<MeshRenderer>();
			fragment.AddComponent<Exploder.Fragment>();
		}
	}

	// A knight (3x6, dash through it) or a poker (3x4, jump over it) standing on the ground at x.
	internal static SCR_Enemy Enemy(Transform parent, float x, SCR_Enemy.EnemyType type)
	{
		bool isKnight = type == SCR_Enemy.EnemyType.Knight;
		GameObject enemyObject = Build.Object(isKnight ? "ENM_Knight" : "ENM_Poker", parent, x, 0, 0, "Enemy");
		float height = isKnight ? 6 : 4;
		Build.Box(enemyObject, new Vector3(0, height / 2, 0), new Vector3(3, height, 6), true);
		if (isKnight)
		{
			GameObject knight = Build.Object("Knight", enemyObject.transform);
			knight.AddComponent<Animation>()["ANI_Knight_Assemble"].length = 0.5f;
			Build.Add<MeshRenderer>("knight", knight.transform);
			Build.Particles("PRT_Knight", enemyObject.transform);
			Fragments(enemyObject.transform, 0, height);
		}
		else
		{
			GameObject poker = Build.Object("FBX_Poker", enemyObject.transform);
			Animation animation = poker.AddComponent<Animation>();
			animation["ANI_Poker_PokeSideways"].length = 0.5f;
			animation["ANI_Poker_Laugh"].length = 1;
			poker.AddComponent<MeshRenderer>();
			Build.Particles("PRT_Poker", enemyObject.transform);
		}
		SCR_Enemy enemy = enemyObject.AddComponent<SCR_Enemy>();
		enemy.enemyType = type;
		return enemy;
	}

	// Movement points under parent from (x, y, seconds to reach it) triples.
	static MovementPoint[] Points(Transform parent, string name, params float[] values)
	{
		MovementPoint[] points = new MovementPoint[values.Length / 3];
		for (int i = 0; i < points.Length; i++)
		{
			points[i] = new MovementPoint();
			points[i].movementPoint = Build.Object(name + (i + 1).ToString("00"), parent, values[3 * i], values[3 * i + 1], 0);
			points[i].timeToPoint = values[3 * i + 2];
		}
		return points;
	}
}
