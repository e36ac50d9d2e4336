/*
 * Turns single-pointer input into jump and dash commands for the player character, while the game
 * state is Playing. The default mode records pointer positions during a press. It classifies them
 * as a tap or a rightward line once the button is released, four points have been collected, or
 * 0.08 passes, and calls Jump or Dash. The hardcore mode picks by screen half instead: left half
 * dashes, right half jumps. In both modes, a press that hits any HUD collider is treated as a
 * button press and triggers no jump.
 */
using UnityEngine;
using System.Collections.Generic;

public class GestureManager
{

    private SCR_Game game;
    private SCR_Hamstrong hamstrong;
    private OptionsManager optionsManager;

    private bool mouseDown = false;
    /// <summary>
    /// Time budget, measured with Time.deltaTime, before a still-undecided press is classified
    /// anyway.
    /// </summary>
    private float waitForGestureTime = 0.08f;
    private float currentGestureTime = 0f;
    /// <summary>
    /// False while the current press is still waiting for its first classification. Once true,
    /// further dragging can only produce a mid-air dash.
    /// </summary>
    private bool firstGestureComplete = true;
    private float dashDistance;
    private bool lastMouseDown = false;

    /// <summary>
    /// Distinct pointer positions of the current press; StartRecognizer clears the list on every
    /// call.
    /// </summary>
    private List<Vector2> pointArr = new List<Vector2>(255);

    public GestureManager(SCR_Game game, float dashDistancePercentOfScreen)
    {
        this.game = game;
        hamstrong = game.Hamstrong;
        optionsManager = Singleton<OptionsManager>.Instance;
        currentGestureTime = 0;
        firstGestureComplete = true;
        mouseDown = false;
        // Swipe threshold in pixels; on a 1080-pixel-wide screen with 0.1 it is 108.
        dashDistance = Screen.width * dashDistancePercentOfScreen;
        Input.multiTouchEnabled = false;
        lastMouseDown = false;
    }

    public void Update()
    {
        if (game.GameState == GameState.Playing)
        {
            if (!optionsManager.IsHardCoreInputEnabled)
            {
                ProcessDefaultInput();
            }
            else
            {
                ProcessHardCoreInput();
            }
        }
    }

    private void ProcessHardCoreInput()
    {

        // A fresh press clears firstGestureComplete, so in the same frame the else branch below
        // chooses dash or jump by which half of the screen was pressed.
        if (Input.GetMouseButtonDown(0) && !lastMouseDown)
        {
            firstGestureComplete = false;
        }

        if (Input.GetMouseButtonDown(0))
        {
            if (firstGestureComplete)
            {
                if (!hamstrong.Motor.Grounded)
                {
                    if (Input.mousePosition.x < Screen.width * 0.5f)
                    {
                        hamstrong.Dash();
                        firstGestureComplete = true;
                        hamstrong.ResetInput();
                    }
                }
            }
            else
            {
                if (Input.mousePosition.x < Screen.width * 0.5f)
                {
                    if (!CheckHitButton())
                    {
                        hamstrong.Dash();
                        firstGestureComplete = true;
                    }
                }
                else
                {
                    if (!CheckHitButton())
                    {
                        hamstrong.Jump();
                        firstGestureComplete = true;
                    }
                }
            }
        }

        // On release the character's input is reset whatever was triggered.
        if (Input.GetMouseButtonUp(0))
        {
            hamstrong.ResetInput();
        }

        lastMouseDown = Input.GetMouseButtonDown(0);
    }

    private void ProcessDefaultInput()
    {
        //Click Down
        if (Input.GetMouseButtonDown(0))
        {
            // A new press starts a new gesture: recording restarts and the timer and points are
            // cleared.
            mouseDown = true;
            firstGestureComplete = false;
            currentGestureTime = 0;
            pointArr.Clear();
        }

        // Move point of drag
        if (mouseDown)
        {
            currentGestureTime += Time.deltaTime;
            Vector2 mousePos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            // A position is appended only when it differs from the last one, so a still pointer
            // adds nothing after its first sample.
            if (pointArr.Count == 0 || pointArr[pointArr.Count - 1].x != mousePos.x || pointArr[pointArr.Count - 1].y != mousePos.y)
            {
                pointArr.Add(mousePos);
            }
        }


        // Check for gesture
        if ((!firstGestureComplete && (Input.GetMouseButtonUp(0) || pointArr.Count >= 4 || currentGestureTime >= waitForGestureTime)) ||
            (firstGestureComplete && pointArr.Count >= 4))
        {
            // Runs inside the gesture test. After the first classification, four new points while
            // airborne can still give a dash if they form a rightward line; other shapes do
            // nothing.
            if (firstGestureComplete)
            {
                if (!hamstrong.Motor.Grounded)
                {
                    GestureType gt = StartRecognizer();
                    if (gt == GestureType.Line)
                    {
                        hamstrong.Dash();
                        firstGestureComplete = true;
                        pointArr.Clear();
                        currentGestureTime = 0f;

                        mouseDown = false;
                        hamstrong.ResetInput();
                        currentGestureTime = 0f;
                    }
                }
            }
            else
            {
                // First classification of the press. A tap jumps unless it hit a HUD button, and a
                // line dashes straight away.
                GestureType gt = StartRecognizer();
                switch (gt)
                {
                    case GestureType.Tap:
                        if (!CheckHitButton())
                        {
                            hamstrong.Jump();
                            firstGestureComplete = true;
                            pointArr.Clear();
                            currentGestureTime = 0f;
                        }
                        break;
                    case GestureType.Line:
                        hamstrong.Dash();
                        firstGestureComplete = true;
                        pointArr.Clear();
                        currentGestureTime = 0f;
                        break;
                }
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            // Handled after the gesture test, so the release frame can still classify the press
            // before recording stops.
            mouseDown = false;
            hamstrong.ResetInput();
            currentGestureTime = 0;
        }
    }

    /// <summary>
    /// Compares only the first and last recorded points. A move of no more than dashDistance is a
    /// Tap; a longer move ending further right is a Line; a longer leftward move, or no points at
    /// all, also gives Tap. Every path clears the points and sets firstGestureComplete.
    /// </summary>
    private GestureType StartRecognizer()
    {
        if (pointArr.Count > 0)
        {
            Vector2 firstPoint = pointArr[0];
            Vector2 lastPoint = pointArr[pointArr.Count - 1];
            if (Vector2.Distance(firstPoint, lastPoint) <= dashDistance)
            {
                firstGestureComplete = true;
                pointArr.Clear();
                return GestureType.Tap;
            }
            else
            {
                if (lastPoint.x > firstPoint.x)
                {
                    firstGestureComplete = true;
                    pointArr.Clear();
                    return GestureType.Line;
                }
            }
        }
        firstGestureComplete = true;
        pointArr.Clear();
        return GestureType.Tap;
    }

    /// <summary>
    /// Casts a ray of length 100 from the HUD camera through the pointer. Any collider hit counts
    /// as a button, which suppresses the jump, or the hardcore dash, for that press.
    /// </summary>
    private bool CheckHitButton()
    {
        Ray ray = game.HudCamera.camera.ScreenPointToRay(Input.mousePosition);
        RaycastHit hitInfo;
        if (Physics.Raycast(ray, out hitInfo, 100.0f))
        {
            return true;
        }
        return false;
    }

}
