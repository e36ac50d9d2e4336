/*
 * Runs the tutorial level as a queue of Tutorial steps that Update advances one frame at a time.
 * Start loads the lesson prefabs, creates their pools and queues eleven steps, each with a
 * 5-second delay. When a step starts, its action shows a prompt and sets a spawning flag. The
 * platform-generation branch reads that flag to place the lesson object once, and the cleanup loop
 * reacts when that object falls behind the player. Either can make the step's finished function
 * return true, which removes the step. When the queue is empty, completion is recorded in the
 * options and the completion panel appears three seconds later.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class SCR_TutorialGenerator : SCR_LevelGenerator
{
	public GUIStyle guiStyle;
	
	/// <summary>
	/// Seconds since the last step finished, or since the scene started. Compared with each step's
	/// Time and with the 3-second panel delay, and reset to 0 when a step is removed or the queue
	/// empties.
	/// </summary>
	private float time;
	/// <summary>
	/// Only index 0 is ever examined, so steps run strictly in the order Start adds them.
	/// </summary>
	private List<Tutorial> tutorials = new List<Tutorial>();
	private GameObject gemPrefab;
	private GameObject petalPrefab;
	private GameObject jumpOverPrefab;
	private GameObject dashThroughPrefab;
	private GameObject specialPlatformPrefab;
	private GameObject boostMagnetPrefab;
	private GameObject boostMultiplierPrefab;
	private GameObject boostMysteryBoxPrefab;
	/// <summary>
	/// Spawning flags are set by a lesson action. Update's generation and cleanup chains read them
	/// in this same order, so the first flag set takes priority.
	/// </summary>
	private bool spawningGems;
	private bool spawningRosePetals;
	private bool spawningJumpObstacle;
	private bool spawningDashThroughObstacle;
	private bool spawningSpecialPlatform;
	private bool spawningTriplePlatform;
	private bool spawningBoostMagnet;
	private bool spawningBoostMultiplier;
	private bool spawningBoostMysteryBox;
	/// <summary>
	/// Spawned flags make sure each lesson object is generated once. Restart clears them, and
	/// cleanup clears the collectable ones when a missed object passes behind the player, so
	/// another copy is spawned.
	/// </summary>
	private bool gemSpawned;
	private bool petalSpawned;
	private bool jumpOverSpawned;
	private bool dashThroughSpawned;
	private bool specialPlatformSpawned;
	private bool triplePlatformSpawned;
	private bool boostMagnetSpawned;
	private bool boostMultiplierSpawned;
	private bool boostMysteryBoxSpawned;
	/// <summary>
	/// The most recent lesson object; cleanup compares pooled objects with it to decide whether a
	/// lesson was passed or missed.
	/// </summary>
	private SCR_PooledObject tutObject;
	private SpriteText tutorialSpriteText;
	private GameObject tutorialPaw;
	private bool isPawJumpTutorial;
	private bool isPawDashTutorial;
	/// <summary>
	/// Animation phase shared by the jump and dash paw animations; both actions reset it to 0.
	/// </summary>
	private float pawJumpTutorialDelta;
	/// <summary>
	/// Long-press tracking: while checkLongPressedTap is set, longPressedTapDelta counts seconds of
	/// continuous mouse hold, and isLongPressedTapped latches once it reaches 1 second.
	/// </summary>
	private bool checkLongPressedTap;
	private float longPressedTapDelta;
	private bool isLongPressedTapped;
	/// <summary>
	/// tutorialFinished marks the queue as emptied, and isFinished marks the panel as shown, so
	/// each of those branches in Update runs once.
	/// </summary>
	private bool tutorialFinished;
	private bool isMouseDown;
	private bool isFinished;
	
	protected override void Awake()
	{
		levelManager = LevelManager.Instance;
		spawningGems = false;
		spawningRosePetals = false;
		spawningJumpObstacle = false;
		spawningDashThroughObstacle = false;
		spawningSpecialPlatform = false;
		spawningBoostMagnet = false;
		spawningBoostMultiplier = false;
		spawningBoostMysteryBox = false;
		tutorialFinished = false;
		checkLongPressedTap = false;
		longPressedTapDelta = 0;
		isLongPressedTapped = false;
		isFinished = false;
		
		base.Awake();
	}
	
	protected override void Start()
	{
		game.IsTutorial = true;
		
		gemPrefab = Resources.Load<GameObject>("Tutorial/TUT_CollectCoin");
		petalPrefab = Resources.Load<GameObject>("Tutorial/TUT_CollectPetal");
		jumpOverPrefab = Resources.Load<GameObject>("Tutorial/TUT_JumpOver");
		dashThroughPrefab = Resources.Load<GameObject>("Tutorial/TUT_DashThrough");
		specialPlatformPrefab = Resources.Load<GameObject>("Tutorial/TUT_SpecialPlatform");
		boostMagnetPrefab = Resources.Load<GameObject>("Tutorial/TUT_Boost_Magnet");
		boostMultiplierPrefab = Resources.Load<GameObject>("Tutorial/TUT_Boost_Multiplier");
		boostMysteryBoxPrefab = Resources.Load<GameObject>("Tutorial/TUT_Boost_MysteryBox");
		tutorialSpriteText = GameObject.Find("TutorialText").GetComponent<SpriteText>();
		tutorialPaw = GameObject.Find("TutorialPaw");
		
		objectFactory.CreatePool(gemPrefab, 2, false);
		objectFactory.CreatePool(petalPrefab, 2, false);
		objectFactory.CreatePool(jumpOverPrefab, 2, false);
		objectFactory.CreatePool(dashThroughPrefab, 2, false);
		objectFactory.CreatePool(specialPlatformPrefab, 2, false);
		objectFactory.CreatePool(boostMagnetPrefab, 2, false);
		objectFactory.CreatePool(boostMultiplierPrefab, 2, false);
		objectFactory.CreatePool(boostMysteryBoxPrefab, 2, false);	
		
		tutorialSpriteText.Text = string.Empty;
		
		// With time reset on every removal, each step starts 5 seconds after the previous one
		// finished; the first starts 5 seconds after the scene begins.
		tutorials.Add(new Tutorial(5.0f, JumpTutorial, JumpTutorialFinished));
		tutorials.Add(new Tutorial(5.0f, DashTutorial, DashTutorialFinished));
		
		tutorials.Add(new Tutorial(5.0f, CollectGemTutorial, CollectGemFinished));
		tutorials.Add(new Tutorial(5.0f, CollectRosePetalTutorial, CollectRosePetalFinished));
		tutorials.Add(new Tutorial(5.0f, JumpOverTutorial, JumpOverFinished));
		tutorials.Add(new Tutorial(5.0f, DashThroughTutorial, DashThroughFinished));
		tutorials.Add(new Tutorial(5.0f, SpecialPlatformTutorial, SpecialPlatformFinished));
		tutorials.Add(new Tutorial(5.0f, TriplePlatformTutorial, TriplePlatformFinished));
		tutorials.Add(new Tutorial(5.0f, CollectMagnetTutorial, CollectMagnetFinished));
		tutorials.Add(new Tutorial(5.0f, CollectMultiplierTutorial, CollectMultiplierFinished));
		tutorials.Add(new Tutorial(5.0f, CollectMysteryBoxTutorial, CollectMysteryBoxFinished));
		
		isTutorial = true;
		
		isPawJumpTutorial = false;
		pawJumpTutorialDelta = 0;
		
		base.Start();
	}
	
	public override void Restart(bool fromBeginning)
	{
		gemSpawned = false;
		petalSpawned = false;
		jumpOverSpawned = false;
		dashThroughSpawned = false;
		specialPlatformSpawned = false;
		triplePlatformSpawned = false;
		boostMagnetSpawned = false;
		boostMultiplierSpawned = false;
		boostMysteryBoxSpawned = false;
		
		isFinished = false;
		
		isMouseDown = false;
		
		isPawJumpTutorial = false;
		pawJumpTutorialDelta = 0;
		
		// If the current step had already started, its action runs again to restore its prompt,
		// paw and spawning flag; the spawned flags cleared above let its object be generated anew.
		if (tutorials.Count > 0 && tutorials[0].HasActivated)
		{
			tutorials[0].TutorialAction.Invoke();
		}
		else
		{
			tutorialPaw.SetActive(false);
			tutorialSpriteText.Text = string.Empty;
		}
		
		base.Restart(fromBeginning);
	}
		
	#region Tutorial Functions
	
	/// <summary>
	/// Sets isPawJumpTutorial so that Update pulses the paw's scale.
	/// </summary>
	private void JumpTutorial()
	{
		tutorialSpriteText.Text = "TAP TO JUMP!";
		tutorialPaw.SetActive(true);
		isPawJumpTutorial = true;
		pawJumpTutorialDelta = 0;
	}
	
	/// <summary>
	/// Update checks the jump animation first, so the dash animation plays only because
	/// JumpTutorialFinished has already cleared isPawJumpTutorial.
	/// </summary>
	private void DashTutorial()
	{
		tutorialSpriteText.Text = "SWIPE RIGHT TO DASH!";
		tutorialPaw.SetActive(true);
		isPawDashTutorial = true;
		pawJumpTutorialDelta = 0;
	}
	
	/// <summary>
	/// The content lessons all hide the paw, stop the dash animation and raise one spawning flag
	/// for the generation branch in Update.
	/// </summary>
	private void CollectGemTutorial()
	{
		tutorialPaw.SetActive(false);
		isPawDashTutorial = false;
		spawningGems = true;
		tutorialSpriteText.Text = "COLLECT THE GEMS!";
	}
	
	private void CollectRosePetalTutorial()
	{
		tutorialPaw.SetActive(false);
		isPawDashTutorial = false;
		spawningRosePetals = true;
		tutorialSpriteText.Text = "COLLECT THE ROSE PETALS!";
	}
	
	private void JumpOverTutorial()
	{
		tutorialPaw.SetActive(false);
		isPawDashTutorial = false;
		spawningJumpObstacle = true;
		tutorialSpriteText.Text = "JUMP OVER THE OBSTACLE!";
	}
	
	private void DashThroughTutorial()
	{
		tutorialPaw.SetActive(false);
		isPawDashTutorial = false;
		spawningDashThroughObstacle = true;
		tutorialSpriteText.Text = "DASH THROUGH THE OBSTACLE!";
	}
	
	private void SpecialPlatformTutorial()
	{
		tutorialPaw.SetActive(false);
		isPawDashTutorial = false;
		spawningSpecialPlatform = true;
		tutorialSpriteText.Text = "JUMP ON THE GEM PLATFORM!";
	}
	
	/// <summary>
	/// Also turns on long-press tracking, which TriplePlatformFinished needs in order to pass the
	/// lesson.
	/// </summary>
	private void TriplePlatformTutorial()
	{
		tutorialPaw.SetActive(false);
		isPawDashTutorial = false;
		spawningTriplePlatform = true;
		checkLongPressedTap = true;
		tutorialSpriteText.Text = "TAP AND HOLD TO \n \n CONTINUOUSLY JUMP!";
	}
	
	private void CollectMagnetTutorial()
	{
		tutorialPaw.SetActive(false);
		isPawDashTutorial = false;
		spawningBoostMagnet = true;
		tutorialSpriteText.Text = "COLLECT THE MAGNET!";
	}
	
	private void CollectMultiplierTutorial()
	{
		tutorialPaw.SetActive(false);
		isPawDashTutorial = false;
		spawningBoostMultiplier = true;
		tutorialSpriteText.Text = "COLLECT THE GEM MULTIPLIER!";
	}
	
	private void CollectMysteryBoxTutorial()
	{
		tutorialPaw.SetActive(false);
		isPawDashTutorial = false;
		spawningBoostMysteryBox = true;
		tutorialSpriteText.Text = "COLLECT THE MYSTERY BOX!";
	}
	
	/// <summary>
	/// Finished functions are polled every frame once their step is active. Their success text
	/// stays on screen until the next step's action replaces it, 5 seconds later.
	/// </summary>
	private bool JumpTutorialFinished()
	{
		if (hamstrong.Motor.JumpTutorialFinished)
		{
			tutorialPaw.SetActive(false);
			tutorialSpriteText.Text = "YOU GOT IT!";
			isPawJumpTutorial = false;
			return true;
		}
		return false;
	}
	
	private bool DashTutorialFinished()
	{
		if (hamstrong.Motor.dashing.IsDashing)
		{
			tutorialPaw.SetActive(false);
			tutorialSpriteText.Text = "GOOD JOB!";
			isPawDashTutorial = false;
			return true;
		}
		return false;
	}
	
	private bool CollectGemFinished()
	{
		if (levelManager.CurrentLevelInfo.CoinsCollected > 0)
		{
			tutorialSpriteText.Text = "NICE!";
			spawningGems = false;
			return true;
		}
		return false;
	}
	
	private bool CollectRosePetalFinished()
	{
		if (levelManager.CurrentLevelInfo.PetalsCollected > 0)
		{
			tutorialSpriteText.Text = "WELL DONE!";
			spawningRosePetals = false;
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// spawningJumpObstacle is cleared only by the cleanup loop, once the obstacle is more than 100
	/// units behind the player, so this step ends when the obstacle has been passed.
	/// </summary>
	private bool JumpOverFinished()
	{
		if (spawningJumpObstacle == false)
		{
			tutorialSpriteText.Text = "NICE!";
			spawningJumpObstacle = false;
			return true;
		}
		return false;
	}
	
	private bool DashThroughFinished()
	{
		if (spawningDashThroughObstacle == false)
		{
			tutorialSpriteText.Text = "GOOD JOB!";
			spawningDashThroughObstacle = false;
			return true;
		}
		return false;
	}
	
	private bool SpecialPlatformFinished()
	{
		if(spawningSpecialPlatform == false)
		{
			tutorialSpriteText.Text = "THE GEM PLATFORM \n \n GIVES YOU BONUS GEMS!";
			spawningSpecialPlatform = false;
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// When the platforms are passed, the lesson ends only if a 1-second hold was detected.
	/// Otherwise the spawning flag is set again and the spawned flag cleared, so a fresh set of
	/// platforms is generated and the lesson repeats.
	/// </summary>
	private bool TriplePlatformFinished()
	{
		if (spawningTriplePlatform == false)
		{
			if (isLongPressedTapped)
			{
				tutorialSpriteText.Text = "VERY NICE!";
				spawningTriplePlatform = false;
				return true;
			}
			else
			{
				spawningTriplePlatform = true;
				triplePlatformSpawned = false;
				return false;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Passes only while the active boost is a coin magnet; any other active boost, or none, keeps
	/// the step waiting.
	/// </summary>
	private bool CollectMagnetFinished()
	{
		if(hamstrong.HamstrongBoost.CurrentBoost != null)
		{
			if (hamstrong.HamstrongBoost.CurrentBoost.BoostInfo.BoostType == BoostType.CoinMagnet)
			{
				tutorialSpriteText.Text = "MAGNETS ATTRACT GEMS\nTO YOU!";
				spawningBoostMagnet = false;
				return true;
			}
		}
		return false;
	}
	
	private bool CollectMultiplierFinished()
	{
		if(hamstrong.HamstrongBoost.CurrentBoost != null)
		{
			if (hamstrong.HamstrongBoost.CurrentBoost.BoostInfo.BoostType == BoostType.CoinMultiplier)
			{
				tutorialSpriteText.Text = "MULTIPLIERS INCREASE THE\nAMOUNT OF GEMS YOU GET!";
				spawningBoostMultiplier = false;
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Passes as soon as at least one mystery box is queued in the game state.
	/// </summary>
	private bool CollectMysteryBoxFinished()
	{
		if (game.QueuedMysteryBoxes > 0)
		{
			tutorialSpriteText.Text = "YOU CAN OPEN MYSTERY BOXES\nIN THE STORE FOR PRIZES!";
			spawningBoostMysteryBox = false;
			return true;
		}
		return false;
	}
	
	#endregion
	
	protected override void Update()
	{
		time += Time.deltaTime;
		
		// Every frame without the button held resets the hold counter. For example, at 60 fps
		// about 60 consecutive held frames are needed to reach 1.0 and set the latch.
		if (checkLongPressedTap)
		{
			if (Input.GetMouseButtonDown(0))
			{
				isMouseDown = true;
			}
			if (Input.GetMouseButtonUp(0))
			{
				isMouseDown = false;
			}
			if (isMouseDown)
			{
				longPressedTapDelta += Time.deltaTime;
			}
			else
			{
				longPressedTapDelta = 0;
			}
			if (longPressedTapDelta >= 1.0f)
			{
				isLongPressedTapped = true;
			}
		}
		else
		{
			// The latch is cleared whenever long-press tracking is off.
			isLongPressedTapped = false;
		}
		
		if (isPawJumpTutorial)
		{
			// Phase advances 5 radians per second and wraps to [0, 2π), giving one pulse about
			// every 1.26 s.
			pawJumpTutorialDelta += Time.deltaTime * 5.0f;
			pawJumpTutorialDelta %= 2.0f * Mathf.PI;
			
			tutorialPaw.transform.position = new Vector3(tutorialPaw.transform.position.x, 1000, tutorialPaw.transform.position.z);
			// (sin + 1) * 0.5 + 1 swings the scale uniformly between 1 and 2; y is pinned to 1000
			// every frame.
			tutorialPaw.transform.localScale = new Vector3((Mathf.Sin(pawJumpTutorialDelta) + 1.0f)*0.5f + 1.0f, (Mathf.Sin(pawJumpTutorialDelta) + 1.0f)*0.5f + 1.0f, (Mathf.Sin(pawJumpTutorialDelta) + 1.0f)*0.5f + 1.0f);
		}
		else if (isPawDashTutorial)
		{
			float pawDashPhase = 0;
			pawJumpTutorialDelta += Time.deltaTime * 5.0f;
			// The phase taken modulo π is clamped to [0, π/2]. sin(pawDashPhase) * 6 therefore
			// slides the paw's x from 0 to 6 over about 0.31 s, holds it there for about 0.31 s,
			// then snaps back. For example, phase 0.5 gives x ≈ 2.88, and phase 2.0 clamps to π/2
			// and gives x = 6.
			pawDashPhase = Mathf.Clamp(pawJumpTutorialDelta % Mathf.PI, 0, Mathf.PI*0.5f);
			
			tutorialPaw.transform.localScale = Vector3.one;
			tutorialPaw.transform.position = new Vector3(Mathf.Sin(pawDashPhase) * 6.0f, tutorialPaw.transform.position.y, tutorialPaw.transform.position.z);
		}
		
		// The head step waits until time reaches its delay, then is marked active and its action
		// runs once. After that its finished function is polled every frame, and when it returns
		// true the timer resets and the step is removed.
		if (tutorials.Count > 0)
		{
			if (tutorials[0].HasActivated == false)
			{
				if (time >= tutorials[0].Time)
				{
					tutorials[0].HasActivated = true;
					tutorials[0].TutorialAction.Invoke();
				}
			}
			else
			{
				if (tutorials[0].TutorialFinishedFunc.Invoke())
				{
					time = 0;
					tutorials.RemoveAt(0);
				}
			}
		}
		else if (tutorialFinished == false)
		{
			tutorialFinished = true;
			OptionsManager.Instance.IsTutorialFinished = true;
			time = 0;
		}
		else if (isFinished == false && tutorialFinished && time >= 3.0f)
		{
			tutorialSpriteText.Text = string.Empty;
			game.HudCamera.ShowTutorialCompletePanel();
			isFinished = true;
		}
		
		// One generation runs per frame while the player is within 125 units of the last platform.
		// The else-if order picks the active lesson, and an empty platform is generated when no
		// lesson object is due.
		if (hamstrong.transform.position.x >= positionOfLastGeneratedPlatform.x - 125.0f && isGenerating)
		{
			if (spawningGems && gemSpawned == false)
			{
				tutObject = GenerateGameObject(gemPrefab, true);
				gemSpawned = true;
			}
			else if (spawningRosePetals && petalSpawned == false)
			{
				tutObject = GenerateGameObject(petalPrefab, true);
				// The petal child's renderer and collider are switched on explicitly on every
				// spawn instead of relying on the prefab's state.
				tutObject.transform.Find("FlowerPedal(Clone)").Find("FlowerObject").renderer.enabled = true;
				tutObject.transform.Find("FlowerPedal(Clone)").collider.enabled = true;
				petalSpawned = true;
			}
			else if (spawningJumpObstacle && jumpOverSpawned == false)
			{
				tutObject = GenerateGameObject(jumpOverPrefab, false);
				jumpOverSpawned = true;
			}
			else if (spawningDashThroughObstacle && dashThroughSpawned == false)
			{
				tutObject = GenerateGameObject(dashThroughPrefab, false);
				dashThroughSpawned = true;
			}
			else if (spawningSpecialPlatform && specialPlatformSpawned == false)
			{
				tutObject = GenerateGameObject(specialPlatformPrefab, false);
				// The special platform raises the platform level by two before adding empty
				// platforms.
				currentPlatformLevel += 2;
				GenerateEmptyPlatforms(2, 1, true);
				specialPlatformSpawned = true;
			}
			else if (spawningTriplePlatform && triplePlatformSpawned == false)
			{
				// Builds a three-step staircase: the level rises once before each of two empty
				// platforms and once more before a random regular platform. That top platform
				// becomes tutObject, so cleanup reacts when it is passed.
				currentPlatformLevel ++;
				GenerateEmptyPlatforms(1, 0, true);
				currentPlatformLevel ++;
				GenerateEmptyPlatforms(1, 0, true);
				currentPlatformLevel ++;
				tutObject = GenerateGameObject(platformPrefabs[Random.Range(0, platformPrefabs.Length)], false);
				triplePlatformSpawned = true;
			}
			else if (spawningBoostMagnet && boostMagnetSpawned == false)
			{
				tutObject = GenerateGameObject(boostMagnetPrefab, true);
				boostMagnetSpawned = true;
			}
			else if (spawningBoostMultiplier && boostMultiplierSpawned == false)
			{
				tutObject = GenerateGameObject(boostMultiplierPrefab, true);
				boostMultiplierSpawned = true;
			}
			else if (spawningBoostMysteryBox && boostMysteryBoxSpawned == false)
			{
				tutObject = GenerateGameObject(boostMysteryBoxPrefab, true);
				boostMysteryBoxSpawned = true;
			}
			else
			{
				GenerateEmptyPlatforms(1, 0, true);
			}
		}
		
		// Pooled objects more than 100 units behind the player are deinitialized and dropped from
		// the list.
		for (int i = 0; i < pooledObjects.Count; ++i)
		{
			if (pooledObjects[i].transform.position.x + 100.0f < hamstrong.transform.position.x)
			{
				// A passed lesson object is handled by lesson type. For collectables it means a
				// miss, so the spawned flag is cleared to spawn another. For obstacles and
				// platforms the spawning flag is cleared, which their finished functions read as
				// completion.
				if (tutObject != null && tutObject == pooledObjects[i])
				{
					if (spawningGems)
					{
						gemSpawned = false;
					}
					else if (spawningRosePetals)
					{
						petalSpawned = false;
					}
					else if (spawningJumpObstacle)
					{
						spawningJumpObstacle = false;
					}
					else if (spawningDashThroughObstacle)
					{
						spawningDashThroughObstacle = false;
					}
					else if (spawningSpecialPlatform)
					{
						spawningSpecialPlatform = false;
					}
					else if (spawningTriplePlatform)
					{
						spawningTriplePlatform = false;
					}
					else if (spawningBoostMagnet)
					{
						boostMagnetSpawned = false;
					}
					else if (spawningBoostMultiplier)
					{
						boostMultiplierSpawned = false;
					}
					else if (spawningBoostMysteryBox)
					{
						boostMysteryBoxSpawned = false;
					}
				}
				pooledObjects[i].Deinitialize();
				pooledObjects.RemoveAt(i);
			}
		}
		
		// Scenery is generated 50 units ahead of the last art object and removed once it is 450
		// units behind the player.
		if (hamstrong.transform.position.x >= positionOfLastGeneratedArt.x - 50.0f)
		{
			GenerateArtObject("Art");
		}
		
		for (int i = 0; i < pooledArtObjects.Count; ++i)
		{
			if (pooledArtObjects[i].transform.position.x + 450.0f < hamstrong.transform.position.x)
			{
				pooledArtObjects[i].Deinitialize();
				pooledArtObjects.RemoveAt(i);
			}
		}
	}
}
