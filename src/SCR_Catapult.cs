/*
 * Runs the scripted end-of-level catapult sequence. Touching the trigger takes control from the
 * player, who keeps running until past the catapult position plus hamstrongStartMoveOffset. Update
 * then steps indexOfCurrentNodeMovement from -1 through movementPoints, and MoveHamstrong
 * interpolates each segment and advances the index. The segment after indexOfCatapultStart waits
 * delayAtCatapultStart and fires the launch, the last two segments reveal and scroll a stage
 * background, and stepping past the end finishes the level and resets state through Restart.
 */
using UnityEngine;

public class SCR_Catapult : MonoBehaviour {

	public MovementPoint[] movementPoints;
	public float delayAtCatapultStart;
	public float timeToFirstPoint;
	public int indexOfCatapultStart;

	public Vector2[] stageBackgroundScrollSpeed;
	
	private GameObject backgroundSprite;

	private SCR_Hamstrong hamstrong;
	private SCR_Game game;
	private SCR_CameraMovement cameraMovement;
	private Animation catapultAnimation;
	private SCR_AudioManager audioManager;
	
	private bool isBackgroundMoving;
	/// <summary>
	/// -1 is the segment from where the player stood to the offset point, 0 runs from the offset
	/// point to movementPoints[0], and any n above 0 runs from movementPoints[n-1] to
	/// movementPoints[n].
	/// </summary>
	public int indexOfCurrentNodeMovement = -1;
	private Material backgroundMaterial;
	public Vector2 backgroundScrollDelta;
	private Vector3 hamstrongStartPosition;
	public Vector3 hamstrongStartMoveOffset = new Vector3(40f, 0f, 0f);
	
	private float timeInterp;
	public float rate;
	private float catapultTimer;
	
	private bool isTriggerWasHit;
	private bool isLevelDone;
	private bool isEnteringCatapult;
	private bool isFinished;
	
	public Texture2D[] StageTextures;

    void Awake()
	{
		hamstrong = GameObject.Find("Hamstrong").GetComponent<SCR_Hamstrong>();
		game = GameObject.Find("Scripts").GetComponent<SCR_Game>();
		cameraMovement = GameObject.Find("Main Camera").GetComponent<SCR_CameraMovement>();
		catapultAnimation = transform.Find("FBX_Catapult_Animation").GetComponent<Animation>();
		audioManager = GameObject.Find("Main Camera").GetComponent<SCR_AudioManager>();
		isBackgroundMoving = false;
		timeInterp = 0f;
		rate = 1f / timeToFirstPoint;
		catapultTimer = 0f;
		isTriggerWasHit = false;
		isLevelDone = false;
		isEnteringCatapult = false;
		isFinished = false;
	}

	void Start()
	{
		backgroundSprite = GameObject.Find("SPR_CatapultBackground");
		backgroundMaterial = backgroundSprite.GetComponent<Renderer>().material;
		// CurrentStage is treated as 1-based here and for stageBackgroundScrollSpeed, so stage 1
		// uses index 0. The sprite stays hidden until the next-to-last segment.
		backgroundMaterial.mainTexture = StageTextures[Singleton<LevelManager>.Instance.CurrentStage - 1];
		backgroundSprite.gameObject.SetActive(false);
		
		// Speed 0 holds the launch clip on its first frame until PlayAnimation runs it at double
		// speed.
		catapultAnimation["ANI_Catapult_Launch"].time = 0.0f;
        catapultAnimation["ANI_Catapult_Launch"].speed = 0.0f;
        catapultAnimation.Play("ANI_Catapult_Launch");
	}

	void OnDrawGizmos()
	{
		if(movementPoints.Length > 0)
		{
			foreach(MovementPoint point in movementPoints)
			{
				Gizmos.color = Color.magenta;
				Gizmos.DrawSphere(point.movementPoint.transform.position, 0.5f);
			}
			
			Gizmos.color = Color.cyan;
			Gizmos.DrawSphere(transform.position + hamstrongStartMoveOffset, 1f);
		
			// Segments before indexOfCatapultStart draw yellow and the rest green; an empty array
			// draws nothing.
			for(int i = 0; i < movementPoints.Length - 1; i++)
			{
				if(i < indexOfCatapultStart)
				{
					Gizmos.color = Color.yellow;
					Gizmos.DrawLine(movementPoints[i].movementPoint.transform.position, movementPoints[i + 1].movementPoint.transform.position);
				}
				else
				{
					Gizmos.color = Color.green;
					Gizmos.DrawLine(movementPoints[i].movementPoint.transform.position, movementPoints[i + 1].movementPoint.transform.position);
				}
			}
			
			Gizmos.color = Color.yellow;
			Gizmos.DrawLine(transform.position + hamstrongStartMoveOffset, movementPoints[0].movementPoint.transform.position);
		}
	}

	private void Restart()
	{
		timeInterp = 0f;
		rate = 1f / timeToFirstPoint;
		catapultTimer = 0f;
		isTriggerWasHit = false;
		isLevelDone = false;
		isEnteringCatapult = false;
		isFinished = false;
		RestartAnimation();
	}
	
	private void RestartAnimation()
	{
        catapultAnimation["ANI_Catapult_Launch"].time = 0.0f;
        catapultAnimation["ANI_Catapult_Launch"].speed = 0.0f;
        catapultAnimation.Play("ANI_Catapult_Launch");
	}
	
	private void PlayAnimation()
	{
        catapultAnimation["ANI_Catapult_Launch"].time = 0.0f;
        catapultAnimation["ANI_Catapult_Launch"].speed = 2.0f;
        catapultAnimation.Play("ANI_Catapult_Launch");
	}
	
	void Update()
	{
        if (isEnteringCatapult)
        {
            // Only x is compared, so the hand-off happens once the player has run past the offset
            // point, and its position at that moment becomes the start of segment -1.
            if (hamstrong.transform.position.x >= transform.position.x + hamstrongStartMoveOffset.x)
            {
                isEnteringCatapult = false;
                hamstrongStartPosition = hamstrong.transform.position;
                hamstrong.PlayAnimation(AnimationType.Jump, false);
				hamstrong.Motor.IsEnabled = false;
                isTriggerWasHit = true;
            }
        }
		if(isTriggerWasHit)
		{
	       	// Indexes below Length - 2 cover the ordinary and launch segments; the last two
	       	// segments and the finish are handled by the branches after this one.
	       	if(indexOfCurrentNodeMovement < movementPoints.Length - 2)
			{
	           	if(indexOfCurrentNodeMovement == -1)
				{
                    MoveHamstrong(hamstrongStartPosition, transform.position + hamstrongStartMoveOffset);
	            }
				else if(indexOfCurrentNodeMovement == 0)
				{
                    MoveHamstrong(transform.position + hamstrongStartMoveOffset, movementPoints[indexOfCurrentNodeMovement].movementPoint.transform.position);
	            }
				else if(indexOfCurrentNodeMovement == indexOfCatapultStart + 1)
				{
	                // The player waits at movementPoints[indexOfCatapultStart]. The first frame
	                // sits and freezes the camera, later frames count the delay and fire sounds
	                // and animations when it is reached, and movement resumes the frame after
	                // that. With a delay of 0 this test passes at once, so neither the sit nor the
	                // launch effects play.
	                if(catapultTimer >= delayAtCatapultStart)
					{
                        MoveHamstrong(movementPoints[indexOfCurrentNodeMovement - 1].movementPoint.transform.position, movementPoints[indexOfCurrentNodeMovement].movementPoint.transform.position);
						
					}
					else if(!isLevelDone)
					{
						isLevelDone = true;
						hamstrong.PlayAnimation(AnimationType.Sit, false);
						cameraMovement.FreezeOnPosition(hamstrong.transform.position, false);
						
					}
					else
					{
						catapultTimer += Time.deltaTime;
						if(catapultTimer >= delayAtCatapultStart)
						{
							audioManager.PlayClip("CataLaunch");
							audioManager.PlayClip("CataLaunch2");
							PlayAnimation();
                            hamstrong.PlayAnimation(AnimationType.Launch, false);
						}
					}
	            }
				else
				{
                    MoveHamstrong(movementPoints[indexOfCurrentNodeMovement - 1].movementPoint.transform.position, movementPoints[indexOfCurrentNodeMovement].movementPoint.transform.position);
	            }
	        }
		    else if(indexOfCurrentNodeMovement == movementPoints.Length - 2)
			{
				// This branch runs every frame of the next-to-last segment, so the background,
				// camera freeze, fly loop and HUD calls repeat until MoveHamstrong steps on.
				backgroundSprite.SetActive(true);
				game.CameraSmoothFollow.FreezeOnPosition(movementPoints[movementPoints.Length - 1].movementPoint.transform.position + new Vector3(-40f, -12f, 0f), true);
				hamstrong.PlayAnimation(AnimationType.FlyLoop, true);
				game.SetHUD(false);
                MoveHamstrong(movementPoints[indexOfCurrentNodeMovement - 1].movementPoint.transform.position, movementPoints[indexOfCurrentNodeMovement].movementPoint.transform.position);
				
	        }
			else if(indexOfCurrentNodeMovement == movementPoints.Length - 1)
			{
				MoveHamstrong(movementPoints[indexOfCurrentNodeMovement - 1].movementPoint.transform.position, movementPoints[movementPoints.Length - 1].movementPoint.transform.position);
				isBackgroundMoving = true;
	        }
			else if(!isFinished)
			{
				// Reached once MoveHamstrong pushes the index to Length; EndMovement clears
				// isTriggerWasHit, so this block does not run again.
				isFinished = true;
	            EndMovement();
	        }
		}
		
		if(isBackgroundMoving)
		{
			backgroundScrollDelta += stageBackgroundScrollSpeed[Singleton<LevelManager>.Instance.CurrentStage - 1] * Time.deltaTime;
			backgroundMaterial.SetTextureOffset("_MainTex", backgroundScrollDelta);
		}
	}
	
	/// <summary>
	/// Progress grows by frame time times rate, where rate is 1/timeToFirstPoint for segment -1 and
	/// 1/movementPoints[k].timeToPoint for segment k. Below 1 the player is lerped. On overshoot it
	/// is placed at endPos and the next segment starts from 0. For example, a timeToPoint of 0.5
	/// gives rate 2, about 30 frames at 60 fps.
	/// </summary>
	private void MoveHamstrong(Vector3 startPos, Vector3 endPos)
	{        
        timeInterp += Time.deltaTime * rate;
        if(timeInterp > 1.0f)
        {
            timeInterp = 1.0f;
            hamstrong.transform.position = Vector3.Slerp(startPos, endPos, timeInterp);
            // Past the last point the index equals Length and progress stays at 1, which sends
            // Update to its finish branch.
            if((++indexOfCurrentNodeMovement) < movementPoints.Length) 
            {
                timeInterp = 0.0f;
                rate = 1.0f / movementPoints[indexOfCurrentNodeMovement].timeToPoint;
            }
        }
        else
        {
            hamstrong.transform.position = Vector3.Lerp(startPos, endPos, timeInterp);
        }
	}
	
	void OnTriggerEnter(Collider other)
	{
		// Only the player's object starts the sequence; input is taken away, the game enters End
		// and the music fades.
		if(other.gameObject == hamstrong.gameObject)
		{
            isEnteringCatapult = true;
			hamstrong.Motor.canControl = false;
			game.GameState = GameState.End;
			audioManager.FadeOut();
		}
	}
	
	private void EndMovement()
	{
		isBackgroundMoving = true;
		hamstrong.gameObject.transform.localEulerAngles = new Vector3(0f, 40f, 0f);
		// The motor comes back only if canControl is true again, since OnTriggerEnter cleared it.
		if(hamstrong.Motor.canControl)
		{
		    hamstrong.Motor.IsEnabled = true;
		}
		LevelFinished();
		audioManager.FadeIn("WinMusic");
		audioManager.PlayClip("Win");
		isTriggerWasHit = false;
		indexOfCurrentNodeMovement = -1;
	}
	
	private void LevelFinished()
	{
		game.LevelFinished();
		Restart();
	}
}
