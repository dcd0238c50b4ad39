/*
 * Turns mouse, touch, keyboard and gamepad input into MatchManager commands each frame, and
 * samples axis and sprint state that other code reads through the public getters. Update reads the
 * axes first. UpdatePlayerInput then sorts left-button gestures: a release near the press point is
 * a tap, and a fast long drag is a swipe resolved by raycasts in SwipeAction. Holding the button
 * past the tap radius streams camera-relative move directions through OnMoveDir while
 * DrawGestureLine traces the recent samples. The press point, latest point, sample queue and
 * sampling timer carry state between frames, and cheat keys are handled afterwards in
 * UpdateDebugInput.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class InputManager : MonoBehaviorSingleton<InputManager>
{
    public LineRenderer gestureLine;
    public bool drawGestureLine = true;
    /// <summary>
    /// Upper bound on stored gesture samples; the eleventh enqueue drops the oldest, so the drawn
    /// line covers at most the last ten samples.
    /// </summary>
    const int QUEUE_SIZE = 10;
    /// <summary>
    /// Seconds of held-button time between gesture samples; Start also uses it as the line width
    /// multiplier.
    /// </summary>
    const float SAMPLE_FREQ = .02f;
    const float FLOAT_MIN_DIFF = 0.01f;
    /// <summary>
    /// Screen-pixel radius: a release within it counts as a tap, and held samples are taken only
    /// beyond it.
    /// </summary>
    const float TAP_THRESHOLD_DISTANCE = 20;
    /// <summary>
    /// Compared against milliseconds elapsed since the press; a long drag released later than this
    /// is not sent as a swipe.
    /// </summary>
    const float DOUBLE_TAP_TIME = 250; // near milliseconds
    Queue<Vector2> dirQueue;
    Vector2 movDir;
    Vector2 firstMouseDownPos;
    Vector2 lastMouseDownPos;
    float accumTime;
    DateTime startTimeTap;
    PlayerLogic controlledPlayer;
    MatchManager mm;
    float gamepadLeftRightValue;
    float gamepadUpDownValue;
    bool sprintKeyDown;
    /// <summary>
    /// Set true by touch-drag movement and false by axis movement, so it tracks which of the two
    /// moved the player last.
    /// </summary>
    public bool showVirtualGamePad;
    /// <summary>
    /// Toggled by SetInputEnabled; when false, Update skips everything, including axis sampling.
    /// </summary>
    private bool inputEnabled = true;

    public Vector2 GetTapDownPos()
    {
        return firstMouseDownPos;
    }

    public bool GetSprintKeyDown()
    {
        return sprintKeyDown;
    }

    /// <summary>
    /// Pixel distance between the press point and the latest pointer position; after a release both
    /// hold the release point, so it reads zero until the next drag.
    /// </summary>
    public float GetMoveDeltaPos()
    {
        return Vector2.Distance(firstMouseDownPos, lastMouseDownPos);
    }

    /// <summary>
    /// Caches MatchManager in mm, which Update and the cheat handler use, so they rely on Start
    /// having run first.
    /// </summary>
    void Start()
    {
        dirQueue = new Queue<Vector2>();
        gestureLine.widthMultiplier = SAMPLE_FREQ;
        // Initial count only; DrawGestureLine resizes it to the queue length each time it draws.
        gestureLine.positionCount = QUEUE_SIZE;
        accumTime = 0;
        mm = MatchManager.Instance;
    }

    void Update()
    {
        // Returning here leaves the gamepad values and sprint flag at their last sampled values,
        // so IsLeftDown and the other getters keep reporting them while input is off.
        if (!this.inputEnabled)
            return;

        // Joystick and keyboard axes are summed, so both sources act together; for example 0.6
        // from the stick plus 1 from a key gives 1.6.
        gamepadLeftRightValue = Input.GetAxis("Horizontal") + Input.GetAxis("HorizontalKeyb");
        gamepadUpDownValue = Input.GetAxis("Vertical") + Input.GetAxis("VerticalKeyb");
        sprintKeyDown = (Input.GetButton("SprintKeyb") || Input.GetAxis("Sprint") > 0.1f);

        UpdatePlayerInput();
        // Runs after player input and is not stopped by the pause check inside UpdatePlayerInput.
        UpdateDebugInput();
    }

    void UpdateDebugInput()
    {
        // The letter keys form one else-if chain and the digit keys another, so at most one key of
        // each group fires per frame.
        if (Cheats.IsCheatsOn())
        {
            if (Input.GetKeyDown(KeyCode.Q))
            {
                mm.SetTimeOver();
            }
            else if (Input.GetKeyDown(KeyCode.R))
            {
                MatchManager.Instance.ResetToKickOff(TeamSide.Team1);
            }
            else if (Input.GetKeyDown(KeyCode.Z))
            {
                TeamManager.Instance.GetTeam1().GetTeamActionManager().AddPoints(1);
            }
            else if (Input.GetKeyDown(KeyCode.X))
            {
                TeamManager.Instance.GetTeam2().GetTeamActionManager().AddPoints(1);
            }

            if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                Ball.Instance.TelePort(new Vector3(0, 1, -25));
            }
            else if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                Ball.Instance.TelePort(new Vector3(0, 1, 23));
            }
            else if (Input.GetKeyDown(KeyCode.Alpha3))
            {
                TeamManager.Instance.GetTeam1().GetTeamActionManager().FillUp();
            }
            else if (Input.GetKeyDown(KeyCode.Alpha4))
            {
                TeamManager.Instance.GetTeam2().GetTeamActionManager().FillUp();
            }
            else if (Input.GetKeyDown(KeyCode.Alpha5))
            {
                // Alpha5 and Alpha6 make the same call with the random player from each team in
                // swapped argument order.
                MatchManager.Instance.SetPenaltyForTeam(FoulSentence.FoulNoCard, PlayerLogicHelper.GetRandomPlayer(TeamManager.Instance.GetTeam1(), null), PlayerLogicHelper.GetRandomPlayer(TeamManager.Instance.GetTeam2(), null));
            }
            else if (Input.GetKeyDown(KeyCode.Alpha6))
            {
                MatchManager.Instance.SetPenaltyForTeam(FoulSentence.FoulNoCard, PlayerLogicHelper.GetRandomPlayer(TeamManager.Instance.GetTeam2(), null), PlayerLogicHelper.GetRandomPlayer(TeamManager.Instance.GetTeam1(), null));
            }
            else if (Input.GetKeyDown(KeyCode.Alpha7))
            {
                PlayerLogic playerWithPossession = Ball.Instance.GetBallPlayerOwner();
                PlayerLogic otherPlayer = PlayerLogicHelper.GetClosestOpponentTeamPlayer(playerWithPossession, 100f, false);
                // Injures the current ball owner with the knee contusion entry, then registers a
                // no-card foul between that owner and the closest opponent found within 100 units.
                MatchManager.Instance.SetPlayerInjury(playerWithPossession, MasterList<InjuriesMasterList, InjuriesEntry>.Instance.GetInjuriesEntryBy(InjuryName.KneeContusion));
                MatchManager.Instance.SetFoul(FoulSentence.FoulNoCard, playerWithPossession, otherPlayer);
            }
            else if (Input.GetKeyDown(KeyCode.Alpha8))
            {
                PlayerLogic playerCloseToBall = PlayerLogicHelper.GetClosestPlayer(TeamManager.Instance.GetTeam1(), Ball.Instance.Position, false, float.MaxValue);
                PlayerLogic otherPlayer = Ball.Instance.GetBallPlayerOwner();
                // Stuns the team-one player closest to the ball for 3, then records a yellow-card
                // foul with the ball owner as the other player.
                playerCloseToBall.StartAction_Stunned(3, true);
                MatchManager.Instance.SetFoul(FoulSentence.FoulYellowCard, playerCloseToBall, otherPlayer);
            }
            else if (Input.GetKeyDown(KeyCode.Alpha9))
            {
                Team team = TeamManager.Instance.GetTeam2();
                foreach (PlayerLogic player in team.GetPlayers())
                {
                    player.gameObject.SetActive(false);
                }
            }
        }
    }

    void UpdatePlayerInput()
    {
        // While paused nothing below runs, including gesture tracking, so a press made during a
        // pause is never recorded.
        if (MatchManager.Instance.IsPaused())
        {
            return;
        }

        controlledPlayer = TeamManager.Instance.GetControlledPlayer();
        // The right mouse button sends the same dual-tap command that multi-touch sends below.
        if (Input.GetMouseButtonDown(1))
        {
            // only works for PC!
            MatchManager.Instance.OnDualTap();
        }
        if (Input.GetMouseButtonDown(0) && (!IsMouseOverUI()))
        {
            // On the intro scene a press both cancels it and continues into the normal tap
            // handling below.
            if (MonoBehaviorSingleton<MatchIntroScene>.Instance.IsActive())
            {
                Debug.Log("MatchManager.Instance.OnCancel");
                MatchManager.Instance.OnCancel();
            }

            // With two or more touches the press is treated as a dual tap and the press point is
            // left unchanged.
            if (Input.touchCount > 1)
            {
                Debug.Log("MatchManager.Instance.OnDualTap");
                MatchManager.Instance.OnDualTap();
            }
            else
            {
                firstMouseDownPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                // Zeroed so the previous gesture's end point is not reused; the held-button block
                // below overwrites it in the same frame.
                lastMouseDownPos = Vector2.zero;
                startTimeTap = DateTime.Now;

                // In these modes the press itself starts the shot, before any tap or swipe is
                // classified on release.
                if (MonoBehaviorSingleton<SpecialKickManager>.Instance.IsInActionMode()
                    || MatchManager.Instance.IsCurrentStatePenalty()
                    || MatchManager.Instance.IsCurrentStateKickToTargets())
                {
                    Debug.Log("MatchManager.Instance.OnActionShootDown");
                    MatchManager.Instance.OnActionShootDown();
                }
            }
        }
        else if (Input.GetMouseButtonUp(0) && (!IsMouseOverUI()))
        {
            lastMouseDownPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            // Release ends the gesture: the sample trail is discarded and the line hidden even
            // when no swipe is sent.
            dirQueue.Clear();
            gestureLine.enabled = false;
            float dist = Vector2.Distance(firstMouseDownPos, lastMouseDownPos);
            // Example: a press at (100,100) and release at (110,110) are about 14 px apart, below
            // 20, so it is a tap at the press point.
            if (dist < TAP_THRESHOLD_DISTANCE)
            {
                MatchManager.Instance.OnTapDown(firstMouseDownPos);
            }
            else
            {
                // A drag of 20 px or more becomes a swipe only if released under 250 ms after the
                // press; slower drags send nothing here, their movement having been streamed while
                // held.
                if ((DateTime.Now - startTimeTap).TotalMilliseconds < DOUBLE_TAP_TIME)
                {
                    SwipeAction();
                }
            }

            firstMouseDownPos = lastMouseDownPos;
        }

        if (Input.GetMouseButton(0) && (!IsMouseOverUI()))
        {
            lastMouseDownPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            // The timer is reset only when a sample is taken, so time spent inside the tap radius
            // carries over and the first sample beyond it is taken at once.
            accumTime += Time.deltaTime;
            if (accumTime >= SAMPLE_FREQ)
            {
                // The Vector2 points convert to Vector3 with zero z, so this is the plain screen
                // distance.
                if (Vector3.Distance(firstMouseDownPos, lastMouseDownPos) > TAP_THRESHOLD_DISTANCE)
                {
                    accumTime = 0;
                    dirQueue.Enqueue(lastMouseDownPos);
                    if (dirQueue.Count > QUEUE_SIZE)
                    {
                        dirQueue.Dequeue();
                    }

                    // Smooth effect
                    if (drawGestureLine)
                    {
                        DrawGestureLine();
                    }

                    // Samples are still queued and drawn when the camera forbids moving, but no
                    // move command is sent.
                    if (GameCamera.Instance.CanMoveCtrlPlayer())
                    {
                        OnMoveDir();
                    }
                }
            }
        }

        if ((controlledPlayer != null)
            && GameCamera.Instance.CanMoveCtrlPlayer())
        {
            // 0.1 acts as a dead zone; either axis beyond it sends a move.
            if ((Mathf.Abs(gamepadLeftRightValue) > .1f) || (Mathf.Abs(gamepadUpDownValue) > .1f))
            {
                float angle = GameCamera.Instance.transform.rotation.eulerAngles.y;
                // Rotating by 180 minus the camera yaw makes the stick direction relative to the
                // current view.
                Vector3 resV =
                    Vector3Ex.RotateVector(new Vector3(gamepadLeftRightValue, 0, gamepadUpDownValue), 180 - angle);

                showVirtualGamePad = false;
                mm.OnMove(new Vector2(resV.x, resV.z));
            }
        }

        // If press and release are both seen in one frame, only the press is reported.
        if ((Input.GetButtonDown("Pass") || GamePad.GetButtonDownPass()))
        {
            MatchManager.Instance.OnActionPassDown();
        }
        else if (Input.GetButtonUp("Pass") || GamePad.GetButtonUpPass())
        {
            MatchManager.Instance.OnActionPassUp();
        }


        if (Input.GetKeyDown(KeyCode.A) || GamePad.GetButtonDownTackle())
        {
            PlayerLogic playerBall = Ball.Instance.GetBallPlayerOwner();
            // With the ball held by a player-controlled team the tackle input becomes a dribble;
            // otherwise, including when nobody owns the ball, it tackles.
            if (playerBall != null && (playerBall.GetTeam().GetControlledBy() == ControlledBy.Player))
            {
                // Action while controlling a player
                MatchManager.Instance.OnDribbleDown();
            }
            else
            {
                MatchManager.Instance.OnTackleDown();
            }
        }

        // Shift sends sprint events here, while sprintKeyDown is sampled separately from the
        // sprint button and axis.
        if (Input.GetKeyDown(KeyCode.LeftShift))
        {
            MatchManager.Instance.OnSprintKeyDown();
        }

        if (Input.GetKeyUp(KeyCode.LeftShift))
        {
            MatchManager.Instance.OnSprintKeyUp();
        }

        if (Input.GetButtonDown("Shoot") || GamePad.GetButtonDownShoot())
        {
            MatchManager.Instance.OnActionShootDown();
        }
        else if (Input.GetButtonUp("Shoot") || GamePad.GetButtonUpShoot())
        {
            MatchManager.Instance.OnActionShootUp();
        }

        if (Input.GetButtonDown("Dribble") || GamePad.GetButtonDownDribble())
        {
            MatchManager.Instance.OnDribbleDown();
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            MatchManager.Instance.OnCancel();
        }
    }

    void DrawGestureLine()
    {
        // A single point cannot form a line, so the renderer stays hidden until two samples exist.
        if (dirQueue.Count >= 2)
        {
            Queue<Vector2>.Enumerator e = dirQueue.GetEnumerator();
            int index = 0;
            gestureLine.positionCount = dirQueue.Count;
            while (e.MoveNext())
            {
                // Each screen sample is placed 5 units in front of the main camera.
                Vector3 v = Camera.main.ScreenToWorldPoint(new Vector3(e.Current.x, e.Current.y, 5));
                gestureLine.SetPosition(index, v);
                index++;
            }

            gestureLine.enabled = true;
        }
        else
        {
            gestureLine.enabled = false;
        }
    }

    void OnMoveDir()
    {
        // Press minus current points opposite to the drag; dragging from (200,200) to (300,200)
        // gives (-100,0), normalized to (-1,0).
        movDir = firstMouseDownPos - lastMouseDownPos;
        movDir.Normalize();
        float angle = GameCamera.Instance.transform.rotation.eulerAngles.y;
        Vector3 resV =
            Vector3Ex.RotateVector(new Vector3(movDir.x, 0, movDir.y), 180 - angle);
        showVirtualGamePad = true;
        MatchManager.Instance.OnMove(new Vector2(resV.x, resV.z));
    }

    void SwipeAction()
    {
        Camera cam = Camera.main;
        if (cam != null)
        {
            // Points on the far clip plane give a ray direction from the camera through each
            // screen point.
            Vector3 firstV = cam.ScreenToWorldPoint(new Vector3(firstMouseDownPos.x, firstMouseDownPos.y, cam.farClipPlane));
            Vector3 firstD = firstV - cam.transform.position;
            Vector3 lastV = cam.ScreenToWorldPoint(new Vector3(lastMouseDownPos.x, lastMouseDownPos.y, cam.farClipPlane));
            Vector3 lastD = lastV - cam.transform.position;
            RaycastHit hit;
            // Raycasts only against layer 8 within 1000 units; the swipe is sent only if both the
            // start and end rays hit.
            if (Physics.Raycast(cam.transform.position, firstD, out hit, 1000, (1 << 8)))
            {
                firstV = hit.point;
                if (Physics.Raycast(cam.transform.position, lastD, out hit, 1000, (1 << 8)))
                {
                    lastV = hit.point;
                    Vector2 deltaV = lastMouseDownPos - firstMouseDownPos;
                    MatchManager.Instance.OnSwipe(deltaV, firstV, lastV);
                }
            }
        }
    }

    public bool IsMouseOverUI()
    {
        // Screen y grows upward, so the top tenth counts as UI: on a 1000-pixel-high screen, any y
        // above 900.
        if (Input.mousePosition.y > Screen.height * 0.9f)
            return true;

        return VirtualButtons.Instance.IsOverButtonArea();
    }

    public Vector2 GetScreenPositionFromWorldPosition(Vector3 worldPosition)
    {
        return Camera.main.WorldToScreenPoint(worldPosition);
    }

    public Vector3 GetFieldPositionBelowMouse()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, (1 << 8)))
        {
            Vector3 hitPoint = hit.point;
            return new Vector3(hitPoint.x, 0.1f, hit.point.z);
        }

        // A vector of float.MaxValue components signals that the ray hit nothing.
        return new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
    }

    public bool IsLeftDown() => gamepadLeftRightValue < -0.1f;

    public bool IsRightDown() => gamepadLeftRightValue > 0.1f;

    /// <summary>
    /// A summed vertical value below -0.1 reports up and above 0.1 reports down.
    /// </summary>
    public bool IsUpDown() => gamepadUpDownValue < -0.1f;

    public bool IsDownDown() => gamepadUpDownValue > 0.1f;

    public void SetInputEnabled(bool value)
    {
        this.inputEnabled = value;
    }
}
