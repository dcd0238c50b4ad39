/*
 * Chooses which Cinemachine virtual camera drives the game view by giving the selected one a
 * higher priority than all the others, so the CinemachineBrain on the same object cuts or blends
 * to it. Public switch methods first set the chosen camera's Follow and LookAt, or fill the shared
 * target group, and then call SwitchTo, which records cameraMode and rewrites the brain's default
 * blend style. Start must run before any switch, since it caches the brain and builds the camera
 * table indexed by mode. Update keeps the controlled player in the target group and completes a
 * return from close-up that was put off. A few helpers move the replay camera from player input.
 */
using System;
using Cinemachine;
using UnityEngine;

public class GameCamera : MonoBehaviorSingleton<GameCamera>
{
	/// <summary>
	/// None means no transition is pending; WaitToGoToNormal means SwitchToNormal came during a
	/// close-up too early, and Update will make the switch later.
	/// </summary>
	enum GameCameraState
	{
		None,
		WaitToGoToNormal
	}

	/// <summary>
	/// The selected camera gets 11 (12 for the special action camera) and every other camera in the
	/// table gets 10, so the brain's highest-priority rule makes the selected one live.
	/// </summary>
	private const int MostActivePriority = 12;
	private const int ActivePriority = 11;
	private const int BackgroundPriority = 10;
    /// <summary>
    /// Seconds a close-up must stay on screen before SwitchToNormal may leave it.
    /// </summary>
    private const float MinTimeInCloseUp = 1.5f;

	/// <summary>
	/// The mode last passed to SwitchTo; Update, SwitchToNormal, SetToCurrent and CanMoveCtrlPlayer
	/// all read it.
	/// </summary>
	public GameCameraMode cameraMode;
    
    private Camera cam;
    public CinemachineTargetGroup targetGroup;
    public CinemachineVirtualCamera vcamIntro;
    public CinemachineVirtualCamera vcamNormal;
    public CinemachineVirtualCamera vcamSpecialAction;    
	public CinemachineVirtualCamera vcamPenalty1;
	public CinemachineVirtualCamera vcamPenalty2;
	public CinemachineVirtualCamera vcamTop;
    public CinemachineVirtualCamera vcamCloseUp;
    public CinemachineVirtualCamera vcamSprint;
    public CinemachineVirtualCamera vcamReplay;
    public CinemachineVirtualCamera vcamCelebration;
	public CinemachineVirtualCamera vcamInjure;
	public CinemachineVirtualCamera vcamFreeKick;
	public CinemachineVirtualCamera vcamTeam1PenaltyReplay;
	public CinemachineVirtualCamera vcamTeam2PenaltyReplay;

	public CinemachineVirtualCamera vcamReplayTeam1;
	public CinemachineVirtualCamera vcamReplayTeam1Side;
	public CinemachineVirtualCamera vcamReplayTeam1Back;
	public CinemachineVirtualCamera vcamReplayTeam2;
	public CinemachineVirtualCamera vcamReplayTeam2Side;
	public CinemachineVirtualCamera vcamReplayTeam2Back;
	public CinemachineVirtualCamera vcamCupCelebration;
    public CinemachineVirtualCamera vcamKickToTargets;
    public CinemachineVirtualCamera vcamKickBalls;

    CinemachineBrain brain;
    Vector3 camTargetPos;
	/// <summary>
	/// Indexed by (int)GameCameraMode, so a mode's value is its slot.
	/// </summary>
	CinemachineVirtualCamera[] vcams;
	/// <summary>
	/// A copy of the brain's starting default blend; SwitchTo changes only its style and writes it
	/// back, so the blend duration stays as first configured.
	/// </summary>
	CinemachineBlendDefinition defBlend;
	GameCameraState camState;
	/// <summary>
	/// Wall-clock time a close-up began, compared against MinTimeInCloseUp in SwitchToNormal.
	/// </summary>
	DateTime closeUpStartTime;
	/// <summary>
	/// Unscaled seconds counted by Update since a deferred return to normal was requested.
	/// </summary>
	float accumTime;
	/// <summary>
	/// The cut-or-blend choice saved for the deferred return to normal.
	/// </summary>
	bool defImmediate;

    //used for changing cam position
    private const float MinPosY = 10.0f;
    private const float MaxPosY = 50.0f;

    //used for changing cam distance
    private const float MinDistance = 20.0f;
    private const float MaxDistance = 70.0f;
	
	public GameCameraMode GetCameraMode() {
		return cameraMode;
	}
	
	public Camera GetCamera() {
		return cam;
	}
	
	void Start() 
	{
        cam = GetComponent<Camera>();
        brain = GetComponent<CinemachineBrain>();

        // The array length is the numeric value of GameCameraMax, the number of modes declared
        // before it.
        vcams = new CinemachineVirtualCamera[(int)GameCameraMode.GameCameraMax];
        vcams[(int)GameCameraMode.Intro] = vcamIntro;
        vcams[(int)GameCameraMode.Top] = vcamTop;
        vcams[(int)GameCameraMode.Normal] = vcamNormal;
        vcams[(int)GameCameraMode.SpecialAction] = vcamSpecialAction;
		vcams[(int)GameCameraMode.PenaltyTeam1] = vcamPenalty1;
		vcams[(int)GameCameraMode.PenaltyTeam2] = vcamPenalty2;
        vcams[(int)GameCameraMode.CloseUp] = vcamCloseUp;
		vcams[(int)GameCameraMode.Sprint] = vcamSprint;
		vcams[(int)GameCameraMode.Replay] = vcamReplay;
		vcams[(int)GameCameraMode.Celebration] = vcamCelebration;
		vcams[(int)GameCameraMode.Injure] = vcamInjure;
		vcams[(int)GameCameraMode.FreeKick] = vcamFreeKick;
		vcams[(int)GameCameraMode.Team1PenaltyReplay] = vcamTeam1PenaltyReplay;
		vcams[(int)GameCameraMode.Team2PenaltyReplay] = vcamTeam2PenaltyReplay;
		vcams[(int)GameCameraMode.ReplayTeam1] = vcamReplayTeam1;
		vcams[(int)GameCameraMode.ReplayTeam1Side] = vcamReplayTeam1Side;
		vcams[(int)GameCameraMode.ReplayTeam1Back] = vcamReplayTeam1Back;
		vcams[(int)GameCameraMode.ReplayTeam2] = vcamReplayTeam2;
		vcams[(int)GameCameraMode.ReplayTeam2Side] = vcamReplayTeam2Side;
		vcams[(int)GameCameraMode.ReplayTeam2Back] = vcamReplayTeam2Back;
		vcams[(int)GameCameraMode.CupCelebration] = vcamCupCelebration;
		vcams[(int)GameCameraMode.KickToTargets] = vcamKickToTargets;
        vcams[(int)GameCameraMode.KickBalls] = vcamKickBalls;

		// Taken after the brain is cached; SwitchTo needs both the brain and this copy.
		defBlend = brain.m_DefaultBlend;

		SetTargetGroup();
		
		camState = GameCameraState.None;
	}
	
	void OnDestroy()
	{
		base.OnDestroy();
	}

	void Update()
	{
        // In these two modes target-group slot 1 is re-pointed every frame, so a change of
        // controlled player is followed without a new switch call.
        if ((cameraMode == GameCameraMode.Normal) || (cameraMode == GameCameraMode.SpecialAction))
        {
            RefreshTargetGroup();
        }

		// Example: SwitchToNormal arrives 0.5 s into a close-up, so accumTime restarts at 0 and
		// the switch happens once more than 1.5 further unscaled seconds have passed, about 2 s
		// after the close-up began.
		if(camState == GameCameraState.WaitToGoToNormal)
		{
			accumTime += UnityEngine.Time.unscaledDeltaTime;
			
			if(accumTime > MinTimeInCloseUp)
			{
				camState = GameCameraState.None;
                SwitchTo(GameCameraMode.Normal, defImmediate, ActivePriority);
			}
		}
	}

    public Vector3 GetPosition()
    {
        return gameObject.transform.position;
    }
	
	/// <summary>
	/// Sets the brain's default blend, then gives camMode's camera activePriority and every other
	/// camera BackgroundPriority; the brain makes the actual transition on its own update.
	/// </summary>
	void SwitchTo(GameCameraMode camMode, bool immediate = false, int activePriority =  ActivePriority)
	{
		if(brain == null)
		{
			Debug.Log("GameCamera.SwitchTo called without Start being called first");
		}
		// Moving to a different mode cancels a pending deferred return to normal; selecting the
		// same mode again keeps it.
		if(camMode != cameraMode)
		{
			camState = GameCameraState.None;
		}
		cameraMode = camMode;
		
		// The style is written to the brain before the priorities change, so the transition they
		// trigger uses it.
		if(immediate == true)
		{
			defBlend.m_Style = CinemachineBlendDefinition.Style.Cut;
		}
		else
		{
			defBlend.m_Style = CinemachineBlendDefinition.Style.EaseInOut;
		}
		
		brain.m_DefaultBlend = defBlend;
		
		for(int i = 0; i < vcams.Length; i++)
		{
            if(i == (int)camMode)
            {
				vcams[i].Priority = activePriority;
            }
            else
            {
                vcams[i].Priority = BackgroundPriority;
            }
		}
	}

    /// <summary>
    /// Slot 0 holds the ball at weight 1 and slot 1 the controlled player at weight 0.1, so the
    /// group's framing is pulled mostly toward the ball. m_Targets must already hold at least two
    /// entries. If no controlled player exists, slot 1 keeps whatever it held before.
    /// </summary>
    void SetTargetGroup()
    {
		targetGroup.m_Targets[0].target = Ball.Instance.transform;
		targetGroup.m_Targets[0].weight = 1.0f;
		targetGroup.m_Targets[0].radius = 1.0f;
		
		if (TeamManager.IsAvailable() && (TeamManager.Instance.GetControlledPlayer() != null))
		{
			targetGroup.m_Targets[1].target = TeamManager.Instance.GetControlledPlayer().transform;
			targetGroup.m_Targets[1].weight = 0.1f;
			targetGroup.m_Targets[1].radius = 1.0f;
		}
    }

    /// <summary>
    /// Only slot 1's transform is replaced; its weight and radius stay as the last writer left
    /// them.
    /// </summary>
    void RefreshTargetGroup()
    {
        if (TeamManager.IsAvailable())
        {
            var controlledPlayer = TeamManager.Instance.GetControlledPlayer();
            if (controlledPlayer != null)
                targetGroup.m_Targets[1].target = controlledPlayer.transform;
        }
    }

	public void SwitchToTop(bool immediate = false)
	{
		SwitchTo(GameCameraMode.Top, immediate);
	}
    public void SwitchToIntro(bool immediate = false)
    {
        SwitchTo(GameCameraMode.Intro, immediate);
    }
	/// <summary>
	/// Follows the reference point and aims at the goal transform passed in.
	/// </summary>
	public void SwitchToKickToTargets(Transform refPoint, Transform goal, bool immediate = false)
	{
		vcamKickToTargets.Follow = refPoint;
		vcamKickToTargets.LookAt = goal; 
		SwitchTo(GameCameraMode.KickToTargets, immediate);
	}
    public void SwitchToKickBalls(Transform refPoint, bool immediate = false)
    {
        vcamKickBalls.Follow = refPoint;
        vcamKickBalls.LookAt = refPoint;
        SwitchTo(GameCameraMode.KickBalls, immediate);
    }
	/// <summary>
	/// Follows the kicker and looks at the Team2 goal. The follow offset's x is scaled from the
	/// ball's x, so the view shifts sideways with the kick spot: ball x 9 gives an offset x of
	/// 6.03, and y and z are kept.
	/// </summary>
	public void SwitchToFreeKick(PlayerLogic kicker, bool immediate = false)
	{
		vcamFreeKick.Follow = kicker.transform;
		vcamFreeKick.LookAt = Field.Instance.GetGoalTransform(TeamSide.Team2);
		var body = vcamFreeKick.GetCinemachineComponent<CinemachineTransposer>();
		body.m_FollowOffset = new Vector3(Ball.Instance.Position.x * 0.67f, body.m_FollowOffset.y, body.m_FollowOffset.z);
		SwitchTo(GameCameraMode.FreeKick, immediate);
	}
	public void SwitchToFreeKickForCPU(Vector3 avgPos)
	{
	}
	public void SwitchToPenaltyForTeam1(bool immediate = false)
	{
		SwitchTo(GameCameraMode.PenaltyTeam2, immediate);
	}
	
	public void SwitchToPenaltyForTeam2(bool immediate = false)
	{
		SwitchTo(GameCameraMode.PenaltyTeam1, immediate);
	}
	
	/// <summary>
	/// Shooter and keeper both get weight 1 so they are framed equally; the ball leaves slot 0
	/// until SetTargetGroup runs again in SwitchToNormal.
	/// </summary>
	public void SwitchToTeam1PenaltyReplay(PlayerLogic shooter, PlayerLogic gk, bool immediate = false)
	{
		targetGroup.m_Targets[0].target = shooter.transform;
		targetGroup.m_Targets[0].weight = 1.0f;
		targetGroup.m_Targets[0].radius = 1.0f;
		
		targetGroup.m_Targets[1].target = gk.transform;
		targetGroup.m_Targets[1].weight = 1.0f;
		targetGroup.m_Targets[1].radius = 1.0f;
		
		SwitchTo(GameCameraMode.Team1PenaltyReplay, immediate);
	}
	
	public void SwitchToTeam2PenaltyReplay(PlayerLogic shooter, PlayerLogic gk, bool immediate = false)
	{
		targetGroup.m_Targets[0].target = shooter.transform;
		targetGroup.m_Targets[0].weight = 1.0f;
		targetGroup.m_Targets[0].radius = 1.0f;
		
		targetGroup.m_Targets[1].target = gk.transform;
		targetGroup.m_Targets[1].weight = 1.0f;
		targetGroup.m_Targets[1].radius = 1.0f;
		
		SwitchTo(GameCameraMode.Team2PenaltyReplay, immediate);
	}
	
	public void SwitchToNormal(bool immediate = false, float time = 1.0f)
	{
        // The target group is rebuilt around the ball and the controlled player, undoing replay
        // and close-up overrides, and the normal camera is aimed at it even when the switch itself
        // is put off.
        SetTargetGroup();
		vcamNormal.Follow = targetGroup.transform;
		vcamNormal.LookAt = targetGroup.transform;

        // Leaving a close-up is delayed until it has lasted MinTimeInCloseUp. Elapsed time here is
        // wall-clock, while the delay Update waits is counted in unscaled frame time.
        if(cameraMode == GameCameraMode.CloseUp)
        {
            if ((DateTime.Now - closeUpStartTime).TotalSeconds > MinTimeInCloseUp)
            {
                SwitchTo(GameCameraMode.Normal, immediate);
            }
            else
            {
                defImmediate = immediate;
                camState = GameCameraState.WaitToGoToNormal;
                accumTime = 0;
            }
        }
        else
        {
			SwitchTo(GameCameraMode.Normal, immediate);
        }
	}

    /// <summary>
    /// Only slot 1 of the target group is changed, to the given player; the ball stays in slot 0
    /// and the weights stay as they were.
    /// </summary>
    public void SwitchToCloseUp(PlayerLogic targetPlayer, bool immediate = false)
    {
        closeUpStartTime = DateTime.Now;
       
        targetGroup.m_Targets[1].target = targetPlayer.transform;
        SwitchTo(GameCameraMode.CloseUp, immediate);
    }
	
	public void SwitchToInjure(PlayerLogic targetPlayer, bool immediate = false)
	{
		closeUpStartTime = DateTime.Now;
		
		vcamInjure.Follow = targetPlayer.transform;
		vcamInjure.LookAt = targetPlayer.transform;
		SwitchTo(GameCameraMode.Injure, immediate);
	}
	
	public void SwitchToReplay(bool immediate = false)
	{
		vcamReplay.Follow = Ball.Instance.transform;
		vcamReplay.LookAt = Ball.Instance.transform;
		SwitchTo(GameCameraMode.Replay, immediate);
	}

	/// <summary>
	/// The ball goes in slot 0 and the keeper in slot 1, both at weight 1; each replay camera below
	/// follows this group but looks at the ball.
	/// </summary>
	void SetTargetGroupForReplay(PlayerLogic gk, PlayerLogic shooter)
	{
		targetGroup.m_Targets[0].target = Ball.Instance.transform;
		targetGroup.m_Targets[0].weight = 1.0f;
		targetGroup.m_Targets[0].radius = 1.0f;
		
		targetGroup.m_Targets[1].target = gk.transform;
		targetGroup.m_Targets[1].weight = 1.0f;
		targetGroup.m_Targets[1].radius = 1.0f;
	}
	
	public void SwitchToReplayTeam1(PlayerLogic gk, PlayerLogic shooter, bool immediate = false)
	{
		SetTargetGroupForReplay(gk, shooter);
		vcamReplayTeam1.Follow = targetGroup.transform;
		vcamReplayTeam1.LookAt = Ball.Instance.transform;
		SwitchTo(GameCameraMode.ReplayTeam1, immediate);
	}
	
	public void SwitchToReplayTeam1Side(PlayerLogic gk, PlayerLogic shooter, bool immediate = false)
	{
		SetTargetGroupForReplay(gk, shooter);
		vcamReplayTeam1Side.Follow = targetGroup.transform;
		vcamReplayTeam1Side.LookAt = Ball.Instance.transform;
		SwitchTo(GameCameraMode.ReplayTeam1Side, immediate);
	}
	
	public void SwitchToReplayTeam1Back(PlayerLogic gk, PlayerLogic shooter, bool immediate = false)
	{
		SetTargetGroupForReplay(gk, shooter);
		vcamReplayTeam1Back.Follow = targetGroup.transform;
		vcamReplayTeam1Back.LookAt = Ball.Instance.transform;
		SwitchTo(GameCameraMode.ReplayTeam1Back, immediate);
	}
	
	public void SwitchToReplayTeam2(PlayerLogic gk, PlayerLogic shooter, bool immediate = false)
	{
		SetTargetGroupForReplay(gk, shooter);
		vcamReplayTeam2.Follow = targetGroup.transform;
		vcamReplayTeam2.LookAt = Ball.Instance.transform;
		SwitchTo(GameCameraMode.ReplayTeam2, immediate);
	}
	
	public void SwitchToReplayTeam2Side(PlayerLogic gk, PlayerLogic shooter, bool immediate = false)
	{
		SetTargetGroupForReplay(gk, shooter);
		vcamReplayTeam2Side.Follow = targetGroup.transform;
		vcamReplayTeam2Side.LookAt = Ball.Instance.transform;
		SwitchTo(GameCameraMode.ReplayTeam2Side, immediate);
	}
	
	public void SwitchToReplayTeam2Back(PlayerLogic gk, PlayerLogic shooter, bool immediate = false)
	{
		SetTargetGroupForReplay(gk, shooter);
		vcamReplayTeam2Back.Follow = targetGroup.transform;
		vcamReplayTeam2Back.LookAt = Ball.Instance.transform;
		SwitchTo(GameCameraMode.ReplayTeam2Back, immediate);
	}
	
	public void SwitchToCelebration(PlayerLogic scorer, bool immediate = false)
	{
		vcamCelebration.Follow = scorer.transform;
		vcamCelebration.LookAt = scorer.transform;
		SwitchTo(GameCameraMode.Celebration, immediate);
	}

	public void SwitchToSpecialActionCam(PlayerLogic targetPlayer, bool immediate = false)
	{
        vcamSpecialAction.Follow = targetPlayer.transform;
		vcamSpecialAction.LookAt = targetPlayer.transform;
        // Priority 12 rather than 11 ranks this camera above any camera given the normal active
        // priority.
        SwitchTo(GameCameraMode.SpecialAction, immediate, MostActivePriority);
	}
	
	public void SwitchToCupCelebration(bool immediate = false)
	{
		vcamCupCelebration.Follow = targetGroup.transform;
		vcamCupCelebration.LookAt = targetGroup.transform;
		SwitchTo(GameCameraMode.CupCelebration, immediate);
	}

    /// <summary>
    /// Reapplies the current mode's priorities with the default eased blend, which also sets the
    /// brain's default blend style to EaseInOut.
    /// </summary>
    public void SetToCurrent()
    {
        SwitchTo(cameraMode);
    }

    /// <summary>
    /// True only for Normal, CloseUp and Replay.
    /// </summary>
    public bool CanMoveCtrlPlayer()
    {
        return cameraMode == GameCameraMode.Normal || cameraMode == GameCameraMode.CloseUp || cameraMode == GameCameraMode.Replay;
    }

    public void ChangeCamPosAndRot(float dx, float dy)
    {
        //Change rotation on Y axis
        float radius = dx * Time.deltaTime * MaxPosY;
        // This camera's offset from the ball is passed through RotateVector with an amount of dx *
        // deltaTime * MaxPosY and added back to the ball's position, giving the new horizontal
        // position.
        Vector3 delta = transform.position - Ball.Instance.transform.position;
        Vector3 yAxisRotPos = Ball.Instance.transform.position + delta.RotateVector(radius);

        //Change pos on Y axis
        float yPos = Mathf.Clamp(transform.position.y + dy * Time.deltaTime * MinPosY, MinPosY, MaxPosY);
        // Height is this camera's y plus dy * deltaTime * MinPosY, clamped to 10–50: y 49.9, dy 1
        // and dt 0.02 give 50.1, clamped to 50. Only the replay camera is moved.
        vcamReplay.transform.position = new Vector3(yAxisRotPos.x, yPos, yAxisRotPos.z);
    }

    public void ChangeCamDistance(float deltaDistance)
    {
        float cameraDistance = Vector3.Distance(vcamReplay.transform.position, Ball.Instance.Position);
        // The step is all-or-nothing: it is applied only if the replay camera's current distance
        // to the ball plus deltaDistance stays within 20–70. At 65, a delta of 10 (giving 75) is
        // rejected outright, not clamped.
        if (MinDistance <= cameraDistance + deltaDistance && cameraDistance + deltaDistance <= MaxDistance)
        {
            // The replay camera moves against this camera's forward vector, so a positive delta
            // moves it back along the view direction.
            vcamReplay.transform.position = vcamReplay.transform.position - transform.forward * deltaDistance;
        }
    }

    public Transform GetCelebrationCamTransform()
    {
        return vcamCelebration.transform;
    }
}
