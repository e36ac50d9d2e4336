/*
 * Runs the player character: Awake finds scene objects, particle systems and hat models and gives
 * the motor its landing and dash callbacks, and Start caches the animation states and shows the
 * chosen hat. Input calls set flags on the motor, and PlayAnimation maps each AnimationType to a
 * clip, a speed and a cross-fade time. Each frame Update runs the intro timer, ends a super dash
 * once the travelled distance reaches its target, ticks the boost helper and kills the character
 * if it drops below the height set on its last landing. After death, Update waits deathTime
 * seconds and then calls game.Die once. HamstrongBoost holds at most one timed boost, runs its
 * per-frame action and sends the remaining time to the HUD.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public sealed class SCR_Hamstrong: MonoBehaviour
{
	public bool terminatorMode = false;

	private SCR_Game game;
	private CustomizationsManager customizationsManager;
	private BoostManager boostManager;

	private SCR_HamstrongMotor motor;
	private SCR_CameraMovement cameraMovement;
	private Animation hamstrongAnimation;
	private HamstrongBoost hamstrongBoost;

	private string hamstrongDefaultDash;
	private string hamstrongSupermanDash;
	private string hamstrongRollDash;
	private string hamstrongEntrance;
	private string hamstrongJump;
	private string hamstrongKnockedOut;
	private string hamstrongLaunch;
	private string hamstrongRun;
	private string hamstrongSit;
	private string hamstrongStageStart;
	private string hamstrongTantrum;
	private string hamstrongFlyLoop;

	private AnimationState hamstrongDefaultDashState;
	private AnimationState hamstrongSupermanDashState;
	private AnimationState hamstrongRollDashState;
	private AnimationState hamstrongEntranceState;
	private AnimationState hamstrongJumpState;
	private AnimationState hamstrongKnockedOutState;
	private AnimationState hamstrongLaunchState;
	private AnimationState hamstrongRunState;
	private AnimationState hamstrongSitState;
	private AnimationState hamstrongStageStartState;
	private AnimationState hamstrongTantrumState;
	private AnimationState hamstrongFlyLoopState;
	
	private ParticleSystem landingParticleSystem;
	private ParticleSystem wallSmashParticleSystem;
	private ParticleSystem dashParticleSystem;
	private ParticleSystem knightSmashParticleSystem;
	private ParticleSystem deathParticleSystem;
	private ParticleSystem firstGroundedParticleSystem;
	private ParticleSystem superJumpParticleSystem;

	private GameObject hatBatham;
	private GameObject hatBike;
	private GameObject hatIronboy;
	private GameObject hatMoto;
	private GameObject hatGentleman1;
	private GameObject hatGentleman2;
	private GameObject hatGladiator1;
	private GameObject hatgladiator2;
	private GameObject hatGlasses;

	private Light hamstrongLight;

	/// <summary>
	/// Seconds between Die and the call to game.Die in Update; with 1.0 the knocked-out animation
	/// and death particles run for about a second first.
	/// </summary>
	public float deathTime = 1.0f;

	private bool isAlive;
	
	private bool isControllable = true;

	private float currentDeathTime;
	private bool deathEventSent;

	/// <summary>
	/// Collectables within this world distance of the character are pulled in by CoinMagnetAction.
	/// </summary>
	public float coinMagnetRange = 20.0f;
	/// <summary>
	/// Units per second, scaled by Time.deltaTime in MoveTowards, so 1.0 moves a collectable at
	/// most one unit each second.
	/// </summary>
	public float coinMagnetAttractSpeed = 1.0f;

	/// <summary>
	/// Target value of DistanceTravelled at which Update ends the super dash.
	/// </summary>
	private float superDashDistance = 0.0f;

	/// <summary>
	/// Number of coins added by each LandedOnSpecialPlatform call.
	/// </summary>
	public int specialPlatformGemAmount = 10;

	//Intro animation
	private bool isIntroAnimationPlaying;
	/// <summary>
	/// Seconds added up while isIntroAnimationPlaying is true; Update clears the flag once this
	/// reaches introAnimationMaxDelta.
	/// </summary>
	private float introAnimationDelta;
	private float introAnimationMaxDelta;

	/// <summary>
	/// Chosen in Awake from the enabled dash customization; PlayDashAnimation uses it to pick the
	/// dash clip.
	/// </summary>
	private DashType dashType = DashType.Default;

	private SCR_HUDCamera hudCamera;
	private SCR_AudioManager audioManager;

	
	void Awake()
	{
		// These lookups depend on exact scene object names; GameObject.Find returns null when no
		// object has the name.
		game = GameObject.Find("Scripts").GetComponent<SCR_Game>();
		audioManager = GameObject.Find("Main Camera").GetComponent<SCR_AudioManager>();
		customizationsManager = Singleton<CustomizationsManager>.Instance;
		boostManager = Singleton<BoostManager>.Instance;

		cameraMovement = Camera.main.GetComponent<SCR_CameraMovement>();
		motor = GetComponent<SCR_HamstrongMotor>();
		
		// Transform.Find searches direct children only, so these child names must match the prefab
		// hierarchy exactly.
		hamstrongAnimation = transform.Find("FBX_Hamstrong").GetComponent<Animation>();
		hamstrongLight = transform.Find("Light").GetComponent<Light>();
		
		dashParticleSystem = transform.Find("PRT_Dash").particleSystem;
		wallSmashParticleSystem = transform.Find("PRT_WallSmash").particleSystem;
		landingParticleSystem = transform.Find("PRT_HLand").particleSystem;
		knightSmashParticleSystem = transform.Find("PRT_KnightSmash").particleSystem;
		deathParticleSystem = transform.Find("PRT_Dead").particleSystem;
		firstGroundedParticleSystem = transform.Find("PRT_StartLand").particleSystem;
		superJumpParticleSystem = transform.Find("PRT_SuperJump").particleSystem;
		
		hatBatham = transform.Find("FBX_Hamstrong").Find("HAT_Batham").gameObject;
		hatBike = transform.Find("FBX_Hamstrong").Find("HAT_Bike").gameObject;
		hatIronboy = transform.Find("FBX_Hamstrong").Find("HAT_Ironboy").gameObject;
		hatMoto = transform.Find("FBX_Hamstrong").Find("HAT_Moto").gameObject;
		hatGentleman1 = transform.Find("FBX_Hamstrong").Find("HAT_Gentleman1").gameObject;
		hatGentleman2 = transform.Find("FBX_Hamstrong").Find("HAT_Gentleman2").gameObject;
		hatGladiator1 = transform.Find("FBX_Hamstrong").Find("HAT_Gladiator1").gameObject;
		hatgladiator2 = transform.Find("FBX_Hamstrong").Find("HAT_Gladiator2").gameObject;
		hatGlasses = transform.Find("FBX_Hamstrong").Find("HAT_Glasses").gameObject;

		hamstrongBoost = new HamstrongBoost(this);

		// The motor calls these delegates back into this class: landing goes to
		// HamstrongIsOnGround, and a dash goes to DashAction for particles and a camera stutter.
		motor.LandedAction = HamstrongIsOnGround;
		motor.DashAction = DashAction;

		currentDeathTime = 0.0f;
		deathEventSent = false;

		hamstrongDefaultDash = "ANI_Hamstrong_Dash";
		hamstrongRollDash = "ANI_Hamstrong_Roll";
		hamstrongSupermanDash = "ANI_Hamstrong_Fly";
		hamstrongEntrance = "ANI_Hamstrong_Entrance";
		hamstrongJump = "ANI_Hamstrong_Jump";
		hamstrongKnockedOut = "ANI_Hamstrong_KnockedOut";
		hamstrongLaunch = "ANI_Hamstrong_Launch";
		hamstrongRun = "ANI_Hamstrong_Run";
		hamstrongSit = "ANI_Hamstrong_Sit";
		hamstrongStageStart = "ANI_Hamstrong_StageStart";
		hamstrongTantrum = "ANI_Hamstrong_Tantrum";
		hamstrongFlyLoop = "ANI_Hamstrong_FlyLoop";

		isIntroAnimationPlaying = false;
		introAnimationDelta = 0.0f;
		// Seconds the intro timer in Update runs after the first landing.
		introAnimationMaxDelta = 0.708f;

		// A dash whose name matches neither case leaves dashType at its Default initializer.
		if (customizationsManager.CurrentEnabledDash == null) {
			dashType = DashType.Default;
		} else if (customizationsManager.CurrentEnabledDash.Name.Equals("DSH_Roll")) {
			dashType = DashType.Roll;
		} else if (customizationsManager.CurrentEnabledDash.Name.Equals("DSH_Superman")) {
			dashType = DashType.Superman;
		}

		hudCamera = GameObject.Find("HUDCamera").GetComponent<SCR_HUDCamera>();
	}
	
	void Start()
	{
		isAlive = true;
		deathEventSent = false;
		// The character starts frozen; the first landing (when the prestart timer is inactive) or
		// RunInfiniteRunnerIntroSequence turns the motor and input back on.
		motor.IsEnabled = false;
		isControllable = false;
		
		// Cached once here, because PlayAnimation sets the speed on these state objects and does
		// nothing for a state that is null.
		if (hamstrongAnimation != null)
		{
			hamstrongDefaultDashState = hamstrongAnimation[hamstrongDefaultDash];
			hamstrongRollDashState = hamstrongAnimation[hamstrongRollDash];
			hamstrongSupermanDashState = hamstrongAnimation[hamstrongSupermanDash];
			hamstrongEntranceState = hamstrongAnimation[hamstrongEntrance];
			hamstrongJumpState = hamstrongAnimation[hamstrongJump];
			hamstrongKnockedOutState = hamstrongAnimation[hamstrongKnockedOut];
			hamstrongLaunchState = hamstrongAnimation[hamstrongLaunch];
			hamstrongRunState = hamstrongAnimation[hamstrongRun];
			hamstrongSitState = hamstrongAnimation[hamstrongSit];
			hamstrongStageStartState = hamstrongAnimation[hamstrongStageStart];
			hamstrongTantrumState = hamstrongAnimation[hamstrongTantrum];
			hamstrongFlyLoopState = hamstrongAnimation[hamstrongFlyLoop];
		}

		EnableCustomizations();

		// The light is on only on stage 2; Restart applies the same check again.
		if (Singleton<LevelManager>.Instance.CurrentStage == 2)
		{
			hamstrongLight.enabled = true;
		}
		else
		{
			hamstrongLight.enabled = false;
		}
	}

	/// <summary>
	/// Every hat is switched off first, so at most one is visible, and a null hat or a name that
	/// matches none leaves all of them hidden.
	/// </summary>
	private void EnableCustomizations() {
		hatBatham.SetActive(false);
		hatBike.SetActive(false);
		hatIronboy.SetActive(false);
		hatMoto.SetActive(false);
		hatGentleman1.SetActive(false);
		hatGentleman2.SetActive(false);
		hatGladiator1.SetActive(false);
		hatgladiator2.SetActive(false);
		hatGlasses.SetActive(false);
		
		Customization hat = customizationsManager.CurrentEnabledHat;
		if (hat != null) {
			if (hat.Name.Equals("HAT_Batham")) {
				hatBatham.SetActive(true);
			} else if (hat.Name.Equals("HAT_Bike")) {
				hatBike.SetActive(true);
			} else if (hat.Name.Equals("HAT_Ironboy")) {
				hatIronboy.SetActive(true);
			} else if (hat.Name.Equals("HAT_Moto")) {
				hatMoto.SetActive(true);
			} else if (hat.Name.Equals("HAT_Gentleman1")) {
				hatGentleman1.SetActive(true);
			} else if (hat.Name.Equals("HAT_Gentleman2")) {
				hatGentleman2.SetActive(true);
			} else if (hat.Name.Equals("HAT_Gladiator1")) {
				hatGladiator1.SetActive(true);
			} else if (hat.Name.Equals("HAT_Gladiator2")) {
				hatgladiator2.SetActive(true);
			} else if (hat.Name.Equals("HAT_Glasses")) {
				hatGlasses.SetActive(true);
			}
		}
	}

	/// <summary>
	/// The motor calls this on landing, and it does nothing once the character is dead. The first
	/// landing plays the start particles and the Entrance animation and starts the intro timer; it
	/// enables play only when the prestart timer is not running. Later landings only play the
	/// landing particles.
	/// </summary>
	private void HamstrongIsOnGround()
	{
		if (isAlive) {
			if (!motor.FirstTimeGrounded)
			{
				motor.FirstTimeGrounded = true;
				firstGroundedParticleSystem.Play(true);
				PlayAnimation(AnimationType.Entrance, false);
				isIntroAnimationPlaying = true;

				if (!game.PrestartTimer.IsActive)
				{
					motor.IsEnabled = true;
					game.GameState = GameState.Playing;
					isControllable = true;
				}
			}
			else
			{
				landingParticleSystem.Play(true);
			}

			cameraMovement.HamstrongHasLanded();
			// Sets the fall-death height 50 units below the model, so a landing at y = 12 gives
			// -38; Update calls Die once the character drops below it.
			game.levelBoundsHeight = hamstrongAnimation.transform.position.y - 50f;
		}
	}

	public void LandedOnSpecialPlatform()
	{
		Singleton<LevelManager>.Instance.AddCoins(specialPlatformGemAmount);
		superJumpParticleSystem.Play();
		// Passes whether a level generator exists.
		hudCamera.TriggerHUDCoinParticles(game.LevelGenerator != null);
		audioManager.PlayClip("GemPlatform");
    }

	/// <summary>
	/// Returns true after showing the prestart panel when the player owns a head start of level 1,
	/// 2 or 3, and leaves the motor disabled for the panel to resolve. Otherwise it starts play and
	/// level generation at once and returns false.
	/// </summary>
	public bool RunInfiniteRunnerIntroSequence()
	{
		if (game.LevelGenerator != null && !game.LevelGenerator.IsTutorial) 
		{
			if (boostManager.GetHeadStartsAvailable(1) > 0 ||
				boostManager.GetHeadStartsAvailable(2) > 0 ||
				boostManager.GetHeadStartsAvailable(3) > 0) 
			{
				hudCamera.ShowPrestartPanel();
				return true;
			}
		}
		
		Motor.IsEnabled = true;
		game.GameState = GameState.Playing;
		IsControllable = true;
		game.LevelGenerator.StartGenerating();
		return false;
	}
	
	public void ActivateBoost(BoostType boostType)
	{
		hamstrongBoost.ActivateBoost(boostType);
	}
	
	/// <summary>
	/// Stores the target distance for Update and sets the dash strength from it. The level-2
	/// head-start distance is divided by 0.4 and any other distance by 0.3, so a distance of 120
	/// gives 300 or 400.
	/// </summary>
	public void ActivateSuperDash(float distance)
	{
		superDashDistance = distance;
		
		motor.dashing.IsSuperDashing = true;
		if (distance == boostManager.HeadStartLvl2Distance)
		{
			motor.dashing.superDashStrength = distance / 0.4f;
		}
		else
		{
			motor.dashing.superDashStrength = distance / 0.3f;
		}
		
		PlayAnimation (AnimationType.FastRun, false);
	}
	

	/// <summary>
	/// Restores the alive state, clears the death timer and any active boost, and resets the motor
	/// to disabled. As in Start, the motor stays off until the next first landing or the intro
	/// sequence turns it back on.
	/// </summary>
	public void Restart()
	{
		motor.hamstrongCollider.center = new Vector3(0.0f, 0.0f, 0.0f);
		motor.controller.center = new Vector3(0.0f, 0.0f, 0.0f);

		isAlive = true;
		deathEventSent = false;
		
		motor.Reset();
		motor.IsEnabled = false;
		
		deathParticleSystem.Stop(true);
		
		hamstrongBoost.Restart();
		
		StopDeathParticleSystem();
		currentDeathTime = 0.0f;

		introAnimationDelta = 0.0f;

		if (Singleton<LevelManager>.Instance.CurrentStage == 2)
		{
			hamstrongLight.enabled = true;
		}
		else
		{
			hamstrongLight.enabled = false;
		}
	}

	public void StartIntro()
	{
		PlayAnimation(AnimationType.StageStart, true);
	}

	/// <summary>
	/// Counts the post-dash grace period as dashing.
	/// </summary>
	public bool IsDashing
	{
		get
		{
			return motor.dashing.IsDashing || motor.dashing.IsInPostDashGrace;
		}
	}

	public SCR_HamstrongMotor Motor
	{
		get
		{
			return motor;
		}
	}

	public bool IsAlive
	{
		get
		{
			return isAlive;
		}
	}

	public SCR_Game Game
	{
		get
		{
			return game;
		}
	}

	public bool IsSuperDashing
	{
		get
		{
			return motor.dashing.IsSuperDashing;
		}
	}

	public bool TerminatorMode
	{
		get
		{
			return terminatorMode;
		}
	}

	/// <summary>
	/// The isAlive guard makes repeated calls do nothing, such as Update calling this each frame
	/// while the character falls. KnockedOut must play before isAlive is cleared, because
	/// PlayAnimation ignores requests once the character is dead.
	/// </summary>
	public void Die(DeathType deathType)
	{
		if (isAlive)
		{
			PlayAnimation(AnimationType.KnockedOut, false);

			cameraMovement.HamstrongHasDied();
			
			isAlive = false;
			currentDeathTime = 0.0f;
			
			PlayDeathParticleSystem();
			
			Singleton<SCR_AnalyticsManager>.Instance.SendDeathEvent(deathType, game.CurrentNumberOfRetries, this.transform.position);
			audioManager.FadeOut();
			// Any other death type fades out the audio without playing a death clip.
			switch (deathType) {
			case DeathType.FellDown:
				audioManager.PlayClip("Falling2");
				break;
			case DeathType.KilledByEnemy:
				audioManager.PlayClip("Death");
				break;
			case DeathType.SmackedIntoObject:
				audioManager.PlayClip("Death");
				break;
			}
		}
	}
	
	public void PlayWallDashParticleSystem()
	{
		if (wallSmashParticleSystem != null)
		{
			wallSmashParticleSystem.Play(true);
		}
	}
	
	public void PlayKnightSmashParticleSystem()
	{
		if (knightSmashParticleSystem != null)
		{
			knightSmashParticleSystem.Play(true);
		}
	}
	
	public void PlayDeathParticleSystem()
	{
		if (deathParticleSystem != null)
		{
			deathParticleSystem.Play(true);
		}
	}

	public void StopDeathParticleSystem()
	{
		if (deathParticleSystem != null)
		{
			deathParticleSystem.Stop(true);
		}
	}
	
	
	public void PlayDashAnimation()
	{
		if (dashType == DashType.Default)
		{
			PlayAnimation(AnimationType.Dash, false);
		}
		else if (dashType == DashType.Roll)
		{
			PlayAnimation(AnimationType.Roll, false);
		}
		else if (dashType == DashType.Superman)
		{
			PlayAnimation(AnimationType.Fly, false);
		}
		
		audioManager.PlayClip("Dash");
	}

	/// <summary>
	/// Does nothing without an Animation component or after death. With isImmediate the clip starts
	/// at once; otherwise it cross-fades over the time set for that type. A type with no case, or a
	/// state that could not be cached, leaves animationState null, so nothing plays.
	/// </summary>
	public void PlayAnimation(AnimationType animationType, bool isImmediate)
	{
		if (hamstrongAnimation != null && isAlive)
		{
			// Used only when a case matches, since a null state skips playback.
			String animationName = hamstrongDefaultDash;
			AnimationState animationState = null;
			float animationSpeed = 0.0f;
			float crossFade = 0.0f;
			switch (animationType)
			{
			case AnimationType.Dash:
				animationName = hamstrongDefaultDash;
				animationState = hamstrongDefaultDashState;
				animationSpeed = 1.5f;
				crossFade = 0.0f;
				break;
			case AnimationType.Roll:
				animationName = hamstrongRollDash;
				animationState = hamstrongRollDashState;
				animationSpeed = 1.5f;
				crossFade = 0.0f;
				break;
			case AnimationType.Fly:
				animationName = hamstrongSupermanDash;
				animationState = hamstrongSupermanDashState;
				animationSpeed = 1.5f;
				crossFade = 0.0f;
				break;
			case AnimationType.Entrance:
				animationName = hamstrongEntrance;
				animationState = hamstrongEntranceState;
				animationSpeed = 1.0f;
				crossFade = 0.1f;
				break;
			case AnimationType.Sit:
				animationName = hamstrongSit;
				animationState = hamstrongSitState;
				animationSpeed = 1.25f;
				crossFade = 0.1f;
				break;
			case AnimationType.StageStart:
				animationName = hamstrongStageStart;
				animationState = hamstrongStageStartState;
				animationSpeed = 0.9f;
				crossFade = 0.01f;
				break;
			case AnimationType.Jump:
				// Stops every playing clip, so the jump fades in from no active clip instead of
				// blending with the one before.
				hamstrongAnimation.Stop();
				animationName = hamstrongJump;
				animationState = hamstrongJumpState;
				animationSpeed = 0.75f;
				crossFade = 0.1f;
				break;
			case AnimationType.KnockedOut:
				animationName = hamstrongKnockedOut;
				animationState = hamstrongKnockedOutState;
				animationSpeed = 1.0f;
				crossFade = 0.05f;
				break;
			case AnimationType.Run:
				animationName = hamstrongRun;
				animationState = hamstrongRunState;
				animationSpeed = 1.25f;
				crossFade = 0.1f;
				break;
			case AnimationType.FastRun:
				animationName = hamstrongRun;
				animationState = hamstrongRunState;
				// FastRun reuses the run clip at twice the Run speed (2.5 against 1.25).
				animationSpeed = 2.5f;
				crossFade = 0.1f;
				break;
			case AnimationType.Tantrum:
				animationName = hamstrongTantrum;
				animationState = hamstrongTantrumState;
				// A speed of zero holds the tantrum clip still.
				animationSpeed = 0f;
				crossFade = 0f;
				break;
			case AnimationType.FlyLoop:
				animationName = hamstrongFlyLoop;
				animationState = hamstrongFlyLoopState;
				animationSpeed = 0.8f;
				crossFade = 0f;
				break;
			case AnimationType.Launch:
				animationName = hamstrongLaunch;
				animationState = hamstrongLaunchState;
				animationSpeed = 0.75f;
				crossFade = 0.1f;
				break;
			}
			
			if (animationState != null)
			{
				// The speed is written to the shared cached state, so it stays for later plays of
				// the same clip; this is why Run and FastRun each set their own speed.
				animationState.speed = animationSpeed;
				
				if (isImmediate)
				{
					hamstrongAnimation.Play(animationName);
				}
				else
				{
					hamstrongAnimation.CrossFade(animationName, crossFade);
				}
			}
		}
	}
	
	private void DashAction()
	{
		dashParticleSystem.Play();
		cameraMovement.Stutter();
	}
	
	/// <summary>
	/// Setting a dash clears any pending jump, and the reverse is true in Jump. Both mark the jump
	/// button as held until ResetInput clears it. Input is ignored until the character is
	/// controllable and alive.
	/// </summary>
	public void Dash()
	{
		if (isControllable && isAlive)
		{
			motor.InputDash = true;
			motor.InputJump = false;
			motor.jumping.JumpButtonHeld = true;
		}
	}
	
	public void Jump()
	{
		if (isControllable && isAlive)
		{
			motor.InputJump = true;
			motor.InputDash = false;
			motor.jumping.JumpButtonHeld = true;
		}
	}
	
	public void ResetInput()
	{
		motor.jumping.JumpButtonHeld = false;
	}

	public bool IsControllable
	{
		set
		{
			isControllable = value;
		}
	}
	
	void Update()
	{
		if (isAlive)
		{
			if (isIntroAnimationPlaying)
			{
				introAnimationDelta += Time.deltaTime;
				if (introAnimationDelta >= introAnimationMaxDelta)
				{
					isIntroAnimationPlaying = false;
					introAnimationDelta = 0.0f;
				}
			}
			
			// The super dash ends on the first frame DistanceTravelled reaches superDashDistance;
			// the character then runs again and the game is told.
			if (motor.dashing.IsSuperDashing)
			{
				if (Singleton<LevelManager>.Instance.CurrentLevelInfo.DistanceTravelled >= superDashDistance)
				{
					motor.dashing.IsSuperDashing = false;
					PlayAnimation(AnimationType.Run, false);
					game.SuperDashFinished();
				}
			}

			hamstrongBoost.Update();
			// Die clears isAlive, so from the next frame Update takes the death-timer branch
			// instead.
			if (transform.position.y < game.levelBoundsHeight) 
			{
				Die(DeathType.FellDown);
			}
		}
		else if (!deathEventSent)
		{			
			currentDeathTime += Time.deltaTime;
			if (currentDeathTime >= deathTime)
			{
				deathEventSent = true;
				game.Die();
				currentDeathTime = 0.0f;
			}
		}
	}

	public bool IsIntroAnimationPlaying
	{
		get
		{
			return isIntroAnimationPlaying;
		}
	}

	public SCR_AudioManager AudioManager
	{
		get
		{
			return audioManager;
		}
	}

	public HamstrongBoost HamstrongBoost {
		get {
			return hamstrongBoost;
		}
	}
}

public class HamstrongBoost 
{
	private BoostManager boostManager;
	private SCR_Hamstrong hamstrong;

	/// <summary>
	/// Only the coin magnet and coin multiplier are registered, so ActivateBoost ignores any other
	/// type; the multiplier has no per-frame action.
	/// </summary>
	private Dictionary<BoostType, Boost> boosts = new Dictionary<BoostType, Boost> ();

	private Boost currentBoost;
	private float currentBoostDuration;

	public HamstrongBoost(SCR_Hamstrong hamstrong) 
	{
		this.hamstrong = hamstrong;

		boostManager = Singleton<BoostManager>.Instance;

		boosts [BoostType.CoinMagnet] = new CoinMagnetBoost (CoinMagnetAction);
		boosts [BoostType.CoinMultiplier] = new CoinMultiplierBoost (null);
	}

	/// <summary>
	/// Deactivates the active boost before dropping it, so its effect does not outlast it.
	/// </summary>
	public void Restart()
	{
		if (currentBoost != null)
		{
			currentBoost.Deactivate();
		}
		currentBoost = null;
	}

	/// <summary>
	/// A new boost replaces the current one rather than stacking: the old boost is deactivated and
	/// the timer restarts from BoostManager's duration for the new type.
	/// </summary>
	public void ActivateBoost(BoostType boostType)
	{
		if (boosts.ContainsKey(boostType))
		{
			hamstrong.AudioManager.PlayClip("Powerup");
			hamstrong.Game.HudCamera.DisableBoosts();

			Restart();
			currentBoost = boosts[boostType];
			currentBoostDuration = boostManager.GetBoostDuration(boostType);
			currentBoost.Activate();
		}
	}

	/// <summary>
	/// Runs each frame while the magnet is active and moves every collectable in range toward the
	/// character; at speed 1.0 and 60 frames per second, each step is about 0.017 units.
	/// </summary>
	private void CoinMagnetAction()
	{
		foreach (GameObject collectable in hamstrong.Game.Collectables)
		{
			if (Vector3.Distance(collectable.transform.position, hamstrong.transform.position) <= hamstrong.coinMagnetRange)
			{
				collectable.transform.position = Vector3.MoveTowards(collectable.transform.position, hamstrong.transform.position, hamstrong.coinMagnetAttractSpeed * Time.deltaTime);
			}
		}
	}

	/// <summary>
	/// Called from SCR_Hamstrong.Update only while the character is alive. It runs the boost's
	/// action and then counts down; a 5-second boost ends on the frame its remaining time reaches
	/// zero, which hides the HUD boost display, and until then each frame sends the remaining time
	/// to the HUD.
	/// </summary>
	public void Update()
	{
		if (currentBoost != null)
		{
			if (currentBoost.BoostUpdateAction != null)
			{
				currentBoost.BoostUpdateAction();
			}
			
			currentBoostDuration -= Time.deltaTime;
			
			if (currentBoostDuration <= 0)
			{
				currentBoostDuration = 0.0f;
				
				currentBoost.Deactivate();
				currentBoost = null;

				hamstrong.Game.HudCamera.DisableBoosts();
			} 
			else 
			{
				hamstrong.Game.HudCamera.SetPowerupTime(currentBoost.BoostInfo.BoostType, currentBoostDuration);
			}
		}
	}

	public Boost CurrentBoost {
		get {
			return currentBoost;
		}
	}
}
