/*
 * Carries whatever enters this trigger along a chain of scene points, in straight segments, while
 * its SCR_HamstrongMotor is disabled and the camera runs its ramp sequence. OnTriggerEnter stores
 * the object and sets triggerWasHit. Update then interpolates along the current segment each frame
 * through MoveObject. After the last point, EndMovement re-enables the motor, notifies the camera
 * and resets the index so the ramp can run again. Gizmos draw the points and the path in the
 * editor.
 */
using UnityEngine;

[System.Serializable]
public class MovementPoint
{
    public GameObject movementPoint;
    /// <summary>
    /// Seconds to travel from the previous point, or from the ramp itself for the first point, to
    /// this one. Its reciprocal becomes the interpolation rate.
    /// </summary>
    public float timeToPoint;
}

public class SCR_Ramp : MonoBehaviour
{
    public MovementPoint[] movementPoints = new MovementPoint[0];

    private GameObject hamstrongGO;
    private SCR_Game gameScript;

    private bool isMoving = false;
    private bool triggerWasHit = false;

    /// <summary>
    /// Index of the point the object is currently heading toward; it reaches movementPoints.Length
    /// when the path is done.
    /// </summary>
    private int indexOfCurrentNodeMovement = 0;

    private float timeInterp;
    private float rate;

    void OnDrawGizmos()
    {
        if (movementPoints.Length > 0)
        {
            foreach (MovementPoint point in movementPoints)
            {
                Gizmos.color = Color.red;
                Gizmos.DrawSphere(point.movementPoint.transform.position, .5f);
            }
            Gizmos.DrawSphere(this.gameObject.transform.position, .5f);


            for (int i = 0; i < movementPoints.Length - 1; i++)
            {
                Gizmos.color = Color.yellow;
                Gizmos.DrawLine(movementPoints[i].movementPoint.transform.position, movementPoints[i + 1].movementPoint.transform.position);
            }

            Gizmos.DrawLine(this.gameObject.transform.position, movementPoints[0].movementPoint.transform.position);
        }
    }

    // Use this for initialization
    void Start()
    {
        gameScript = GameObject.Find("Scripts").GetComponent<SCR_Game>();
    }

    // Update is called once per frame
    void Update()
    {
        if (triggerWasHit)
        {
            if (indexOfCurrentNodeMovement < movementPoints.Length)
            {
                // A new segment starts whenever isMoving is false. Progress resets, and the rate
                // is set so progress reaches 1 after timeToPoint seconds; for example, 2 seconds
                // gives a rate of 0.5 per second.
                if (!isMoving)
                {
                    timeInterp = 0f;
                    rate = 1f / movementPoints[indexOfCurrentNodeMovement].timeToPoint;
                }

                if (indexOfCurrentNodeMovement == 0)
                {
                    // The first segment starts from the ramp's own position; later segments start
                    // at the previous point.
                    MoveObject(this.hamstrongGO.transform, this.gameObject.transform.position, movementPoints[indexOfCurrentNodeMovement].movementPoint.transform.position);
                }
                else
                {
                    MoveObject(this.hamstrongGO.transform, movementPoints[indexOfCurrentNodeMovement - 1].movementPoint.transform.position, movementPoints[indexOfCurrentNodeMovement].movementPoint.transform.position);
                }
            }
            else
            {
                EndMovement();
            }
        }
    }

    void MoveObject(Transform thisTransform, Vector3 startPos, Vector3 endPos)
    {
        isMoving = true;

        // Lerp clamps its parameter, so overshooting 1 on the last step lands exactly on endPos.
        // The index advances only on the following frame, once progress is seen to be at least 1.
        if (timeInterp < 1)
        {
            timeInterp += Time.deltaTime * rate;
            thisTransform.position = Vector3.Lerp(startPos, endPos, timeInterp);
        }
        else
        {
            indexOfCurrentNodeMovement++;
            isMoving = false;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        //Tell the camera to switch targets to the boss so it can pan to him
        gameScript.CameraSmoothFollow.HamstrongRampStart();

        // Any collider entering the trigger starts the sequence and becomes the moved object.
        BeginMovement(other.gameObject);
    }

    void EndMovement()
    {
        isMoving = false;
        hamstrongGO.GetComponent<SCR_HamstrongMotor>().IsEnabled = true;
        gameScript.CameraSmoothFollow.HamstrongRampFinished();
        triggerWasHit = false;
        // Resetting the index lets the ramp run again on its next trigger.
        indexOfCurrentNodeMovement = 0;
    }

    void BeginMovement(GameObject hamstrong)
    {
        hamstrongGO = hamstrong;

        //Disable the script so Hamstrong can't move
        hamstrong.GetComponent<SCR_HamstrongMotor>().IsEnabled = false;
        triggerWasHit = true;
    }
}
