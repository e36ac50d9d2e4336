/*
 * Moves the player along a waypoint path toward the catapult after something enters this trigger.
 * OnTriggerEnter points the camera at movementPoints[indexOfCatapultStart], records the player's
 * position and disables its motor. Update then steps indexOfCurrentNodeMovement from -1 (recorded
 * position to this object) through 0 (this object to the first point) and on along the points,
 * with MoveObject interpolating each segment. The segment after indexOfCatapultStart pauses for
 * delayAtCatapultStart behind a camera fade, and running past the last point finishes the level
 * and resets state.
 */
using UnityEngine;

public class SCR_JumpToCatapult : MonoBehaviour {

	public MovementPoint[] movementPoints;
	public float delayAtCatapultStart;
	public float timeToFirstPoint;
	public int indexOfCatapultStart;
	
	private GameObject hamstrongGO;
	private SCR_Game gameScript;
	private SCR_Catapult catapult;
	private SCR_HamstrongMotor hamstrongMotor;
	
	private Vector3 hamstrongStartPosition;
	
	/// <summary>
	/// -1 selects the segment from the recorded start to this object; EndMovement sets it back to
	/// -1.
	/// </summary>
	private  int indexOfCurrentNodeMovement = -1;
	private float timeInterp;
	private float rate;
	private float catapultTimer;

	private bool isTriggerWasHit;
	private bool isLevelDone;

    private SCR_AudioManager audioManager;

	void Awake () {
		hamstrongGO = GameObject.Find("Hamstrong");
		hamstrongMotor = hamstrongGO.GetComponent<SCR_HamstrongMotor>();
		gameScript = GameObject.Find("Scripts").GetComponent<SCR_Game>();
		catapult = transform.parent.GetComponent<SCR_Catapult>();
        audioManager = GameObject.Find("Main Camera").GetComponent<SCR_AudioManager>();
		
		timeInterp = 0f;
		// Segment -1 lasts timeToFirstPoint seconds; later segments use each point's timeToPoint.
		rate = 1f / timeToFirstPoint;
		catapultTimer = 0f;
		isTriggerWasHit = false;
		isLevelDone = false;
	}	

	void OnDrawGizmos()
	{
		if(movementPoints.Length > 0)
		{
			foreach(MovementPoint point in movementPoints)
			{
				Gizmos.color = Color.red;
				Gizmos.DrawSphere(point.movementPoint.transform.position, 0.5f);
			}
			
			Gizmos.DrawSphere(gameObject.transform.position, 0.5f);
		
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
			Gizmos.DrawLine(gameObject.transform.position, movementPoints[0].movementPoint.transform.position);
		}
	}

	private void Restart()
	{
		timeInterp = 0f;
		rate = 1f / timeToFirstPoint;
		catapultTimer = 0f;
		isTriggerWasHit = false;
		isLevelDone = false;
	}
	
	void Update()
	{
		if(isTriggerWasHit)
		{
	       	if(indexOfCurrentNodeMovement < movementPoints.Length)
			{
	           	if(indexOfCurrentNodeMovement == -1)
				{
					MoveObject(hamstrongGO.transform, hamstrongStartPosition, gameObject.transform.position);
	            }
				else if(indexOfCurrentNodeMovement == 0)
				{
					MoveObject(hamstrongGO.transform, gameObject.transform.position, movementPoints[indexOfCurrentNodeMovement].movementPoint.transform.position);
	            }
				else if(indexOfCurrentNodeMovement == indexOfCatapultStart + 1)
				{
	                // The first frame at this index starts the camera fade. Later frames add frame
	                // time to catapultTimer, and movement resumes once it is strictly above the
	                // delay. Even a zero delay costs two frames: one for the fade and one to push
	                // the timer above zero.
	                if(catapultTimer > delayAtCatapultStart)
					{
						MoveObject(hamstrongGO.transform, movementPoints[indexOfCurrentNodeMovement - 1].movementPoint.transform.position, movementPoints[indexOfCurrentNodeMovement].movementPoint.transform.position);
						
					}
					else if(isLevelDone == false)
					{
						isLevelDone = true;
						Debug.Log("In");
						gameScript.CameraSmoothFollow.Fade();
					}
					else
					{
						catapultTimer += Time.deltaTime;
					}
	            }
				else
				{
					MoveObject(hamstrongGO.transform, movementPoints[indexOfCurrentNodeMovement - 1].movementPoint.transform.position, movementPoints[indexOfCurrentNodeMovement].movementPoint.transform.position);
	            }
	        }
			else
			{
	            // Reached once MoveObject pushes the index to Length; EndMovement clears
	            // isTriggerWasHit, so this runs once.
	            EndMovement();
	        }
		}
	}
	
	/// <summary>
	/// Uses the same stepping as the catapult's MoveHamstrong, but with Slerp throughout.
	/// Vector3.Slerp treats positions as directions from the world origin and interpolates their
	/// lengths linearly, so the path bends around the origin rather than running straight. For
	/// example, a timeToPoint of 0.25 gives rate 4, about 15 frames at 60 fps.
	/// </summary>
	private void MoveObject(Transform thisTransform, Vector3 startPos, Vector3 endPos)
	{        
        timeInterp += Time.deltaTime * rate;
        if (timeInterp > 1.0f)
        {
            timeInterp = 1.0f;
            thisTransform.position = Vector3.Slerp(startPos, endPos, timeInterp);
            if ((++indexOfCurrentNodeMovement) < movementPoints.Length)
            {
                timeInterp = 0.0f;
                rate = 1.0f / movementPoints[indexOfCurrentNodeMovement].timeToPoint;
            }
        }
        else
        {
            thisTransform.position = Vector3.Slerp(startPos, endPos, timeInterp);
        }
	}
	
	void OnTriggerEnter(Collider other)
	{
		// Runs for any collider that enters; indexOfCatapultStart must be a valid index into
		// movementPoints.
		gameScript.CameraSmoothFollow.HamstrongCatapultStart(movementPoints[indexOfCatapultStart].movementPoint.transform.position);
        hamstrongStartPosition = hamstrongGO.transform.position;
        BeginMovement(other.gameObject);
        audioManager.FadeOut();
	}
	
	private void EndMovement()
	{
		if(hamstrongMotor.canControl)
		{
		    hamstrongMotor.IsEnabled = true;
		}
		LevelFinished();
		isTriggerWasHit = false;
		indexOfCurrentNodeMovement = -1;
		Debug.Log ("Test");
	}
	
	private void LevelFinished()
	{
		gameScript.LevelFinished();
		Restart();
	}
	
	private void BeginMovement(GameObject hamstrong)
	{
		hamstrongMotor.IsEnabled = false;
		isTriggerWasHit = true;
	}
}
