/*
 * Moves the player with its CharacterController: runs right at movement.maxSpeed under gravity,
 * jumps, dashes and super dashes level, and reports landings and dashes to SCR_Hamstrong.
 */
using UnityEngine;
using System;

public sealed class SCR_HamstrongMotor : MonoBehaviour
{
	/// <summary>
	/// Both values are per second. Update applies gravity on every frame that is not a live dash.
	/// </summary>
	[System.Serializable]
	public class MovementInfo
	{
		public float maxSpeed = 40.0f;
		public float gravity = 100.0f;
	}

	[System.Serializable]
	public class JumpingInfo
	{
		// Rises about 9.7 units; the gem platform bounce about 21.
		public float jumpSpeed = 45.0f;
		public float specialPlatformJumpSpeed = 66.0f;

		/// <summary>
		/// Set from outside. When it is held, Landed jumps again the moment the player touches
		/// down.
		/// </summary>
		private bool jumpButtonHeld;

		public bool JumpButtonHeld
		{
			get
			{
				return jumpButtonHeld;
			}
			set
			{
				jumpButtonHeld = value;
			}
		}
	}

	[System.Serializable]
	public class DashingInfo
	{
		public float dashSpeed = 100.0f;
		/// <summary>
		/// A single dashTimer counts down dashTime, then postDashGraceTime: a 0.3 second dash is
		/// followed by 0.15 seconds of grace.
		/// </summary>
		public float dashTime = 0.3f;
		public float postDashGraceTime = 0.15f;
		/// <summary>
		/// This is the forward speed used while super dashing; at its default of 0 the player makes
		/// no forward progress.
		/// </summary>
		public float superDashStrength = 0.0f;

		private bool isDashing;
		private bool isInPostDashGrace;
		private bool isSuperDashing;

		// A super dash counts as a dash, so what it meets is smashed.
		public bool IsDashing
		{
			get
			{
				return isDashing || isSuperDashing;
			}
			// This only sets the normal dash flag; a super dash has to be cleared through
			// IsSuperDashing.
			set
			{
				isDashing = value;
			}
		}

		public bool IsInPostDashGrace
		{
			get
			{
				return isInPostDashGrace;
			}
			set
			{
				isInPostDashGrace = value;
			}
		}

		public bool IsSuperDashing
		{
			get
			{
				return isSuperDashing;
			}
			set
			{
				isSuperDashing = value;
			}
		}
	}

	public CharacterController controller;
	public BoxCollider hamstrongCollider;
	public bool canControl = true;
	public MovementInfo movement = new MovementInfo();
	public JumpingInfo jumping = new JumpingInfo();
	public DashingInfo dashing = new DashingInfo();

	private SCR_Hamstrong hamstrong;
	private UpgradeManager upgradeManager;

	private bool isEnabled;
	private bool grounded;
	private bool firstTimeGrounded;
	private bool inputJump;
	private bool inputDash;
	/// <summary>
	/// True from Reset until it is cleared from outside. While it is true and the prestart timer is
	/// running, the player stands still.
	/// </summary>
	private bool introSequence = true;
	private bool jumpTutorialFinished;
	private Action landedAction;
	private Action dashAction;

	private float verticalSpeed;
	private float dashTimer;
	/// <summary>
	/// Count the jumps and dashes made since leaving the ground; both are reset to 0 on every
	/// grounded frame.
	/// </summary>
	private int airJumps;
	private int airDashes;

	void Awake()
	{
		controller = GetComponent<CharacterController>();
		hamstrongCollider = GetComponent<BoxCollider>();
		hamstrong = GetComponent<SCR_Hamstrong>();
		upgradeManager = Singleton<UpgradeManager>.Instance;
	}

	/// <summary>
	/// Readies the motor for a new run. isEnabled, canControl, jumpTutorialFinished and both
	/// actions are left unchanged.
	/// </summary>
	public void Reset()
	{
		grounded = false;
		firstTimeGrounded = false;
		inputJump = false;
		inputDash = false;
		introSequence = true;
		jumping.JumpButtonHeld = false;
		dashing.IsDashing = false;
		dashing.IsInPostDashGrace = false;
		dashing.IsSuperDashing = false;
		verticalSpeed = 0.0f;
		dashTimer = 0.0f;
		airJumps = 0;
		airDashes = 0;
	}

	void Update()
	{
		// Inputs last only one frame. They are cleared before the enabled check, so a press made
		// while disabled or at zero deltaTime is dropped, not kept.
		bool jump = inputJump && canControl && hamstrong.IsAlive;
		bool dash = inputDash && canControl && hamstrong.IsAlive;
		inputJump = false;
		inputDash = false;

		if (!isEnabled || Time.deltaTime <= 0.0f)
		{
			return;
		}

		// When the dash time runs out, the timer switches to grace and restarts with
		// postDashGraceTime; when the grace time runs out, grace simply ends.
		if (dashTimer > 0.0f)
		{
			dashTimer -= Time.deltaTime;
			if (dashTimer <= 0.0f)
			{
				if (dashing.IsInPostDashGrace)
				{
					dashing.IsInPostDashGrace = false;
				}
				else
				{
					dashing.IsDashing = false;
					dashing.IsInPostDashGrace = true;
					dashTimer = dashing.postDashGraceTime;
				}
			}
		}

		// A dash takes priority over a jump in the same frame. In the air only one dash is
		// allowed, or two with the double dash upgrade.
		if (dash && !dashing.IsSuperDashing && (grounded || airDashes < (upgradeManager.IsDoubleDashEnabled ? 2 : 1)))
		{
			if (!grounded)
			{
				airDashes++;
			}
			dashing.IsDashing = true;
			dashing.IsInPostDashGrace = false;
			dashTimer = dashing.dashTime;
			if (dashAction != null)
			{
				dashAction();
			}
			hamstrong.PlayDashAnimation();
		}
		else if (jump && !dashing.IsDashing && (grounded || (upgradeManager.IsDoubleJumpEnabled && airJumps < 1)))
		{
			if (!grounded)
			{
				airJumps++;
			}
			Jump();
		}

		// Example: the player runs at 40, dashes at 100, and uses superDashStrength while super
		// dashing.
		float speed = dashing.IsSuperDashing ? dashing.superDashStrength : (dashing.IsDashing ? dashing.dashSpeed : movement.maxSpeed);
		// While the endless prestart waits for the head start choice, the player stands.
		if (!hamstrong.IsAlive || (introSequence && hamstrong.Game.PrestartTimer.IsActive))
		{
			speed = 0.0f;
		}

		// A live dash holds the height level. Gravity starts again once the dash ends or the
		// player dies.
		if (dashing.IsDashing && hamstrong.IsAlive)
		{
			verticalSpeed = 0.0f;
		}
		else
		{
			verticalSpeed -= movement.gravity * Time.deltaTime;
		}

		// At speed 40 and a 1/60 second frame, this moves the player about 0.67 units forward.
		CollisionFlags flags = controller.Move(new Vector3(speed, verticalSpeed, 0.0f) * Time.deltaTime);
		bool wasGrounded = grounded;
		grounded = (flags & CollisionFlags.Below) != 0;

		// Hitting something from the side is fatal unless the player is dashing.
		if ((flags & CollisionFlags.Sides) != 0 && !hamstrong.IsDashing)
		{
			hamstrong.Die(DeathType.SmackedIntoObject);
		}

		if (grounded)
		{
			verticalSpeed = 0.0f;
			airJumps = 0;
			airDashes = 0;
			if (!wasGrounded)
			{
				// Landed runs after verticalSpeed has been zeroed, so any launch speed it sets
				// carries into the next frame. It fires only on the frame contact begins.
				Landed();
			}
		}
	}

	private void Landed()
	{
		if (landedAction != null)
		{
			// The landed action runs even when the player is dead; the bounce and the held-button
			// jump run only when the player is alive.
			landedAction();
		}

		if (!hamstrong.IsAlive)
		{
			return;
		}

		// A special platform takes priority over a held jump and gives the higher bounce.
		if (IsOnSpecialPlatform())
		{
			hamstrong.LandedOnSpecialPlatform();
			Launch(jumping.specialPlatformJumpSpeed);
		}
		else if (jumping.JumpButtonHeld && canControl)
		{
			Jump();
		}
	}

	private void Jump()
	{
		// Any jump marks the tutorial as done, including the held-button jump on landing, and
		// Reset does not clear this.
		jumpTutorialFinished = true;
		Launch(jumping.jumpSpeed);
	}

	private void Launch(float speed)
	{
		verticalSpeed = speed;
		// Clearing grounded here makes the next frame's dash and jump checks treat the player as
		// in the air.
		grounded = false;
		hamstrong.PlayAnimation(AnimationType.Jump, false);
	}

	// Casts down from the player with its own colliders switched off, past any triggers, to the
	// ground it landed on.
	private bool IsOnSpecialPlatform()
	{
		bool isSpecial = false;
		Vector3 origin = transform.position;
		RaycastHit hit;

		// Both colliders are switched off so the rays do not hit the player, and they are switched
		// back on before returning.
		controller.enabled = false;
		hamstrongCollider.enabled = false;
		// Makes up to four casts, each as long as the controller's height. After a trigger hit,
		// the next cast starts 0.01 below that hit; if no solid collider is hit, the result is
		// false.
		for (int i = 0; i < 4 && Physics.Raycast(new Ray(origin, Vector3.down), out hit, controller.height); i++)
		{
			if (!hit.collider.isTrigger)
			{
				isSpecial = hit.collider.gameObject.tag == "SpecialPlatform";
				break;
			}
			origin = hit.point + Vector3.down * 0.01f;
		}
		controller.enabled = true;
		hamstrongCollider.enabled = true;

		return isSpecial;
	}

	/// <summary>
	/// While this is false, Update only drops input.
	/// </summary>
	public bool IsEnabled
	{
		get
		{
			return isEnabled;
		}
		set
		{
			isEnabled = value;
		}
	}

	/// <summary>
	/// Holds the result of the last Move, or false right after a launch.
	/// </summary>
	public bool Grounded
	{
		get
		{
			return grounded;
		}
	}

	/// <summary>
	/// Reset clears this, and nothing in this class sets it to true.
	/// </summary>
	public bool FirstTimeGrounded
	{
		get
		{
			return firstTimeGrounded;
		}
		set
		{
			firstTimeGrounded = value;
		}
	}

	/// <summary>
	/// Set to true when jump is pressed; the next Update uses it and clears it.
	/// </summary>
	public bool InputJump
	{
		get
		{
			return inputJump;
		}
		set
		{
			inputJump = value;
		}
	}

	public bool InputDash
	{
		get
		{
			return inputDash;
		}
		set
		{
			inputDash = value;
		}
	}

	public bool IntroSequence
	{
		get
		{
			return introSequence;
		}
		set
		{
			introSequence = value;
		}
	}

	public bool JumpTutorialFinished
	{
		get
		{
			return jumpTutorialFinished;
		}
	}

	/// <summary>
	/// Called on every touchdown, before the alive check.
	/// </summary>
	public Action LandedAction
	{
		get
		{
			return landedAction;
		}
		set
		{
			landedAction = value;
		}
	}

	/// <summary>
	/// Called when a dash starts, before the dash animation plays.
	/// </summary>
	public Action DashAction
	{
		get
		{
			return dashAction;
		}
		set
		{
			dashAction = value;
		}
	}
}
