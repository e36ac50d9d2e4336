/*
 * Drives the level camera as a per-frame state machine in LateUpdate that switches on moveType.
 * Messages from the player, triggers and the game (landing, ramp, catapult, death, freeze,
 * restart) set moveType together with startPosition, targetPosition and a reset currentSmoothTime.
 * LateUpdate then either eases from startPosition toward the target or follows the player at
 * cameraOffset. Awake must run before LateUpdate because it finds the player and places the camera
 * for the level-entry scroll. A screen fade on the child mask and a decaying horizontal shake are
 * layered on top of the movement each frame.
 */
using UnityEngine;

public sealed class SCR_CameraMovement : MonoBehaviour
{

	/*----------------------------------------------------------- ENUM -----------------------------------------------------------*/
	#region ENUM

	public enum MoveType { EnteringLevel, Adjust, AdjustHeight, Death, UsingRamp,
		UsingCatapult, NotMoving, Freeze };

	#endregion
	
	/*----------------------------------------------------------- VARIABLES -----------------------------------------------------------*/
	#region VARIABLES

	public Vector3 cameraOffset = new Vector3( 5, 15, -45 );
	/// <summary>
	/// Offset added to the player or the snap point while a catapult launch is tracked.
	/// </summary>
	public Vector3 rampAndCatapultOffset = new Vector3( 0, 10, 0 );
	
	/// <summary>
	/// Intensity lost per second once a stutter starts; with intensity 2 and decay 4, a shake lasts
	/// 0.5 s.
	/// </summary>
	public float stutterDecay;
	public float stutterIntensity;
	
	/// <summary>
	/// Seconds for the height and death easing; introSmoothTime covers the Adjust ease after entry
	/// and catapultSmoothTime the launch ease.
	/// </summary>
	public float smoothTime = 1f;
	public float introSmoothTime = 0.5f;
	public float catapultSmoothTime = 2f;
	/// <summary>
	/// Level-entry start point; the camera begins at startXPosition minus cameraOffset.x, so -100
	/// with an offset of 5 gives x = -105.
	/// </summary>
	public float startYPosition = 18.08f;
	public float startXPosition = -100f;

	private bool isActive = true;
	/// <summary>
	/// Height baseline held between frames: NotMoving keeps the camera at this y while the player
	/// is airborne above it, and the easing modes write their result here.
	/// </summary>
	private Vector3 currentPosition;
	private SCR_Game game;

	/// <summary>
	/// Only ever set to zero, so the entry scroll ends when the camera's x reaches 0.
	/// </summary>
	private Vector3 lastStartPosition;

	private float currentDecay;
	private float currentIntensity;
	private Vector3 originalPos;
	private Vector3 positionOffset;
	private bool isShaking = false;

	private SCR_Hamstrong hamstrong;
	private Vector3 targetPosition;
	private Vector3 startPosition;
	/// <summary>
	/// Local position at load; its z is the depth used by the ramp-finished and death targets.
	/// </summary>
	private Vector3 originalPosition;

	/// <summary>
	/// Elapsed seconds of the current ease; each message that starts an ease resets it to zero.
	/// </summary>
	private float currentSmoothTime;
	private SCR_CameraMovement.MoveType moveType;

	private bool isRotating = false;
	private float currentRoationTime = 0f;
	/// <summary>
	/// The yaw swing from 0 to 18 degrees after entry takes this many seconds.
	/// </summary>
	private float rotationTime = 2f;

	private SpriteRenderer mask;
	private bool isFadingIn;
	private Timer fadeTimer;
	/// <summary>
	/// Set by FreezeOnPosition and copied to the camera every frame while frozen.
	/// </summary>
	private Vector3 freezePosition;

	#endregion
	
	/*----------------------------------------------------------- FUNCTIONS -----------------------------------------------------------*/
	#region FUNCTIONS

	// --- [ Unity Functions ] ---

	#region Unity Functions

	/*----------------------------------------*
	 *				Awake()
	 *----------------------------------------*/
	// Called when the script is loaded
	void Awake ()
	{
		originalPosition = transform.localPosition;
		targetPosition = originalPosition;
		startPosition = originalPosition;

		currentSmoothTime = smoothTime;

		// Objects are looked up by name, so the scene needs a "Hamstrong" object, a "Scripts"
		// object and a "Mask" child; the player must be found before the lines below read its z.
		hamstrong = GameObject.Find( "Hamstrong" ).GetComponent<SCR_Hamstrong>();
		game = GameObject.Find ("Scripts").GetComponent<SCR_Game>();

		mask = transform.Find( "Mask" ).GetComponent<SpriteRenderer>();
		isFadingIn = false;
		// FadeFinished is handed to the timer so that the fade can turn around once it ends.
		fadeTimer = new Timer( 0.1f, FadeFinished );

		// Starts to the left of the level at a fixed height, pitched down 10 degrees with no yaw;
		// Restart(true) repeats this placement.
		transform.position = new Vector3( startXPosition - cameraOffset.x, startYPosition, hamstrong.transform.position.z + cameraOffset.z );
		currentPosition = transform.position;
		transform.rotation = Quaternion.Euler( 10, 0, 0 );

		targetPosition = new Vector3( startXPosition - cameraOffset.x, startYPosition, hamstrong.transform.position.z + cameraOffset.z );
		startPosition = new Vector3( startXPosition - cameraOffset.x, startYPosition, hamstrong.transform.position.z + cameraOffset.z );
		lastStartPosition = Vector3.zero;
		positionOffset = Vector3.zero;

		moveType = MoveType.EnteringLevel;

		isShaking = false;
		isRotating = false;
	} // Awake()

	/*----------------------------------------*
	 *				LateUpdate()
	 *----------------------------------------*/
	// Called at the end of every frame, but after updates
	void LateUpdate ()
	{
		// If the camera is active
		if( isActive )
		{
			// The fade, rotation and movement run only while active; the shake block further down
			// runs regardless.
			fadeTimer.Update();
			if( fadeTimer.IsActive )
			{
				// While fading out, the mask darkens with the timer's Ratio; while fading in, it
				// uses 1 - Ratio, which clears the screen.
				if( !isFadingIn ) mask.color = new Color( 0f, 0f, 0f, fadeTimer.Ratio );
				else mask.color = new Color( 0f, 0f, 0f, 1f - fadeTimer.Ratio );
			}

			// If the camera angle is starting to go up
			if( isRotating )
			{
				currentRoationTime += Time.deltaTime;
				// Ease maps progress 0..1 onto yaw 0..18 with ease-in-out, so halfway gives 9
				// degrees; progress can pass 1 in the final frame, so the block below pins the yaw
				// to exactly 18.
				transform.rotation = Quaternion.Euler( transform.rotation.eulerAngles.x, Ease( 0, 18, currentRoationTime / rotationTime),
					transform.rotation.eulerAngles.z );

				if( currentRoationTime >= rotationTime )
				{
					isRotating = false;
					currentRoationTime = 0f;
					transform.rotation = Quaternion.Euler( transform.rotation.eulerAngles.x, 18f,
						transform.rotation.eulerAngles.z );
				}
			}

			// Follow position is the player, shifted by the offset
			Vector3 followPosition = hamstrong.transform.position + cameraOffset;

			// Move according to the current move type
			switch( moveType )
			{
				case MoveType.EnteringLevel:
					// Scrolls right at the player's max speed. Once past lastStartPosition.x, it
					// places the player under the camera, starts the game's enter sequence, begins
					// the yaw swing and hands over to NotMoving.
					transform.Translate( hamstrong.Motor.movement.maxSpeed * Time.deltaTime, 0, 0 );
					if( transform.position.x >= lastStartPosition.x )
					{
						hamstrong.transform.position = new Vector3( transform.position.x - cameraOffset.x, hamstrong.transform.position.y, hamstrong.transform.position.z );
						game.StartHamstrongEnterSequence();
						isRotating = true;
						moveType = MoveType.NotMoving;
					}
					break;
				case MoveType.NotMoving:
					// If the player is below the held baseline, the camera follows the drop
					// directly. If the player is grounded, it snaps fully and adopts the new
					// height as the baseline. Otherwise it keeps the baseline y, so jumps don't
					// bob the camera.
					if( hamstrong.transform.position.y < currentPosition.y - cameraOffset.y ) // The player is falling!
					{
						transform.position = new Vector3( followPosition.x, hamstrong.transform.position.y + cameraOffset.y, followPosition.z );
					}
					else if( hamstrong.Motor.Grounded )
					{
						transform.position = hamstrong.transform.position + cameraOffset;
						currentPosition = hamstrong.transform.position + cameraOffset;
					}
					else
					{ 
						transform.position = new Vector3( followPosition.x, currentPosition.y, followPosition.z );
					}
					break;
				case MoveType.UsingRamp:
					transform.position = new Vector3( followPosition.x, followPosition.y, followPosition.z );
					break;
				case MoveType.UsingCatapult:
					// Increment the smooth time by the delta time
					currentSmoothTime += Time.deltaTime;

					// After catapultSmoothTime the camera locks onto the player plus
					// rampAndCatapultOffset; this mode has no exit of its own and lasts until
					// another message changes moveType.
					if( currentSmoothTime >= catapultSmoothTime )
					{
						currentSmoothTime = catapultSmoothTime;
						currentPosition = rampAndCatapultOffset + hamstrong.transform.position;
						transform.position = new Vector3( currentPosition.x, currentPosition.y, followPosition.z );
					}
					else
					{
						// Ease!
						float ratio = currentSmoothTime / catapultSmoothTime;
						// Quadratic ease-out: position = start + (target - start) * r * (2 - r),
						// so r = 0.5 gives 75% of the way and r = 1 gives the target. Adjust,
						// AdjustHeight and Death use the same formula.
						currentPosition = -( targetPosition - startPosition ) * ratio *
							( ratio - 2f ) + startPosition;
						transform.position = new Vector3( currentPosition.x, currentPosition.y, followPosition.z );
					}
					break;
				case MoveType.Adjust:
					// The target position is the player, but shifted
					targetPosition = hamstrong.transform.position + cameraOffset;

					// Increment the current time by the delta time
					currentSmoothTime += Time.deltaTime;

					// The clamp makes the last frame still ease with r = 1, so the camera lands
					// exactly on the live followPosition, which moves with the player, before
					// NotMoving takes over.
					if( currentSmoothTime >= introSmoothTime )
					{
						moveType = MoveType.NotMoving;
						currentSmoothTime = introSmoothTime;
					}

					// Ease!
					float r = currentSmoothTime / introSmoothTime;
					currentPosition = -( followPosition - startPosition ) * r *
						( r - 2f ) + startPosition;
					transform.position = new Vector3( currentPosition.x, currentPosition.y, followPosition.z );
					break;
				case MoveType.AdjustHeight:
					targetPosition = hamstrong.transform.position + cameraOffset;
					currentSmoothTime += Time.deltaTime;
					if( currentSmoothTime >= smoothTime )
					{
						moveType = MoveType.NotMoving;
						currentSmoothTime = smoothTime;
					}

					// Ease!
					float heightRatio = currentSmoothTime / smoothTime;
					currentPosition = -( targetPosition - startPosition ) * heightRatio *
						( heightRatio - 2f ) + startPosition;
					// Only the height is eased; x and z follow the player directly.
					transform.position = new Vector3( followPosition.x, currentPosition.y, followPosition.z );

					// If the player drops below the eased baseline, the ease is abandoned and
					// NotMoving's falling branch tracks the drop.
					if( hamstrong.transform.position.y < currentPosition.y - cameraOffset.y )
					{
						moveType = MoveType.NotMoving;
					}
					break;
				case MoveType.Death:
					// Increment the current time by the delta time
					currentSmoothTime += Time.deltaTime;
					if( currentSmoothTime >= smoothTime )
					{
						currentSmoothTime = smoothTime;
					}

					// Ease!
					float r2 = currentSmoothTime / smoothTime;
					currentPosition = -( targetPosition - startPosition ) * r2 *
						( r2 - 2f ) + startPosition;
					// Only x eases, to 10 units right of where the camera was at death, over
					// smoothTime; y and z hold, and the mode stays in Death until Restart.
					transform.position = new Vector3( currentPosition.x, transform.position.y, transform.position.z );
					break;
				case MoveType.Freeze:
					transform.position = freezePosition;
					break;
			}
		}

		// The shake adds a random x offset of up to ±currentIntensity to the local position after
		// the move; modes that set the position absolutely each frame overwrite it the next frame,
		// so the offset doesn't build up.
		if( isShaking )
		{
			// Check to see if the stutter is over.
			if( currentIntensity > 0 )
			{ 
				// Get the offset.
				positionOffset = new Vector3( Random.Range( -currentIntensity, currentIntensity ), 0, 0 );

				transform.localPosition += positionOffset;

				// Decrement the intensity.
				currentIntensity -= currentDecay * Time.deltaTime;
			}
			else
			{
				// Set the intensity to zero and stop shaking.
				currentIntensity = 0;
				isShaking = false;
			}
		}
	} // LateUpdate()

	#endregion

	// --- [ Messages ] ---

	#region Messages

	// Called from SCR_Game's Restart() method to restarts the camera
	internal void Restart( bool fromStart )
	{
		// fromStart repeats Awake's entry placement and scroll; otherwise the camera snaps onto
		// the player with the post-entry yaw of 18 degrees and follows at once.
		if( fromStart )
		{
			transform.position = new Vector3( startXPosition - cameraOffset.x, startYPosition, hamstrong.transform.position.z + cameraOffset.z );
			currentPosition = transform.position;
			transform.rotation = Quaternion.Euler( 10, 0, 0 );

			targetPosition = new Vector3( startXPosition - cameraOffset.x, startYPosition, hamstrong.transform.position.z + cameraOffset.z );
			startPosition = new Vector3( startXPosition - cameraOffset.x, startYPosition, hamstrong.transform.position.z + cameraOffset.z );
			lastStartPosition = Vector3.zero;
			moveType = MoveType.EnteringLevel;
		}
		else
		{
			transform.position = hamstrong.transform.position + cameraOffset;
			currentPosition = transform.position;
			transform.rotation = Quaternion.Euler( 10, 18, 0 );
			
			targetPosition = hamstrong.transform.position + cameraOffset;
			startPosition = hamstrong.transform.position + cameraOffset;
			lastStartPosition = Vector3.zero;
			moveType = MoveType.NotMoving;
		}

		// Clears rotation and shake in both cases, so a restart never inherits a half-finished
		// swing or offset.
		currentRoationTime = 0f;
		positionOffset = Vector3.zero;
		isShaking = false;
		isRotating = false;
	} // Restart()

	// Called from hamstrong when he reaches the end of a level
	internal void HamstrongRampStart()
	{
		moveType = MoveType.UsingRamp;
	} // HamstrongRampStart()

	// Called from hamstrong when he finishes using a ramp
	internal void HamstrongRampFinished()
	{
		moveType = MoveType.AdjustHeight;
		currentSmoothTime = 0;
		startPosition = transform.position;
		// Aims at the player's height plus cameraOffset.y; AdjustHeight recomputes targetPosition
		// each frame anyway.
		targetPosition = new Vector3( hamstrong.transform.position.x, hamstrong.transform.position.y + cameraOffset.y, originalPosition.z );
	} // HamstrongRampFinished()

	// Called from hamstrong when he triggers the catapult start
	internal void HamstrongCatapultStart( Vector3 catapultSnapPosition )
	{
		moveType = MoveType.UsingCatapult;
		startPosition = transform.position;
		targetPosition = catapultSnapPosition + new Vector3( rampAndCatapultOffset.x, rampAndCatapultOffset.y, transform.position.z + rampAndCatapultOffset.z );
		currentSmoothTime = 0f;
	} // HamstrongCatapultStart()

	// Called from triggers to freeze the camera in place
	internal void FreezeOnPosition( Vector3 fposition, bool isEndLevel )
	{
		moveType = MoveType.Freeze;
		if( !isEndLevel ) freezePosition = fposition + cameraOffset;
		else
		{
			// At level end the x offset is dropped so the camera centers on fposition, and the yaw
			// is reset to 0.
			freezePosition = fposition + ( cameraOffset - new Vector3( cameraOffset.x, 0f, 0f ) );
			transform.rotation = Quaternion.Euler( 10, 0, 0 );
		}
	} // FreezeOnPosition()

	// Called from hamstrong when he touches the ground
	internal void HamstrongHasLanded()
	{
		// The first landing during entry eases the whole position (Adjust). Later landings ease
		// only if the height differs, by exact float comparison, so a landing at the same height
		// starts no ease; a frozen camera stays frozen.
		if( moveType == MoveType.EnteringLevel )
		{
			moveType = MoveType.Adjust;
			currentSmoothTime = 0;
			startPosition = transform.position;
			targetPosition = hamstrong.transform.position + cameraOffset;
		}
		else if( moveType != MoveType.Freeze && transform.position.y != hamstrong.transform.position.y + cameraOffset.y )
		{
			moveType = MoveType.AdjustHeight;
			currentSmoothTime = 0;
			startPosition = transform.position;
			targetPosition = hamstrong.transform.position + cameraOffset;
		}
	} // HamstrongHasLanded()

	// Called from hamstrong when he dies
	internal void HamstrongHasDied()
	{
		moveType = MoveType.Death;
		currentSmoothTime = 0;
		startPosition = transform.position;
		targetPosition = new Vector3( transform.position.x + 10f, transform.position.y, originalPosition.z );
	} // HamstrongHasDied()

	// Called from hamstrong when he bounces
	public void StopShaking()
	{
		if( isShaking )
		{ 
			// Puts the camera back where the shake began; Stutter calls this first so that a new
			// shake captures an unshaken originalPos.
			transform.localPosition = originalPos;
			currentIntensity = 0f;
			positionOffset = Vector3.zero;
			isShaking = false;
		}
	} // StopShaking()

	#endregion

	// --- [ Public Methods ] ---
	
	#region Public Methods

	/*----------------------------------------*
	 *				Stutter()
	 *----------------------------------------*/
	// Called from hamstrong when he bounces on stuff
	public void Stutter()
	{
		// Make sure the camera is active
		if( isActive )
		{
			// Stop the shake and set variables accordingly.
			StopShaking();

			isShaking = true;
			originalPos = transform.localPosition;

			// Restarts at full stutterIntensity rather than adding to a shake already in progress.
			currentIntensity = stutterIntensity;
			currentDecay = stutterDecay;
		}
	} // Stutter()

	/*----------------------------------------*
	 *				Fade()
	 *----------------------------------------*/
	// Called from the game script when it wants a fade
	public void Fade()
	{
		isFadingIn = false;
		// A fade always begins with the darkening half.
		fadeTimer.Start();
	} // Fade()

	#endregion
	
	// --- [ Private Methods ] ---
	
	#region Private Methods

	// Ease function because Unity doesn't have it.
	private float Ease( float start, float end, float value )
	{
		// Scale the value so each half of the curve spans 0 to 1.
		value /= .5f;
		// From here, end holds the distance and value is progress doubled. The first half is
		// ease-in t², the second eases out: Ease(0, 18, 0.25) gives 2.25, 0.5 gives 9 and 1 gives
		// 18.
		end -= start;
		
		if( value < 1 )
			return end*0.5f*value*value + start;
		value--;
		return -end*0.5f*( value*
			( value-2 ) - 1 ) + start;
		} // Ease()

	/*----------------------------------------*
	 *				FadeFinished()
	 *----------------------------------------*/
	// Called when the fade for the camera has finished
	private void FadeFinished()
	{
		// Only the end of the darkening half restarts the timer for the clearing half; the end of
		// the clearing half does nothing, so one Fade call goes dark and then clear.
		if( !isFadingIn )
		{
			fadeTimer.Start();
			isFadingIn = true;
		}
	} // FadeFinished()

	#endregion
	
	// --- [ Properties ] ---
	
	#region Properties

	// Indicates whether the camera is fading in
	public bool IsFadingIn { get { return isFadingIn; } }

	// Indicates whether the camera can move or not
	public bool IsActive { set { isActive = value; } }

	#endregion

	#endregion
} // SCR_CameraMovement
