/*
 * Runs one football match scene: it picks a state-machine graph for the game mode, creates the
 * ball and teams, and turns goals, fouls, penalties, out-of-bounds and time-over into dispatched
 * events. The active state task registers itself through SetCurrentState, and input handlers
 * forward touches and buttons to it while the match is controlled by the player. SetShootToGoal
 * resolves a shot by rolling precision, checking whether the opposing keeper can reach it,
 * retargeting the ball on a save and then triggering the keeper's reaction. The replay methods
 * send each recording or playback command to both teams and the ball, and switch control to Replay
 * during playback. Start must run InitMatch before the first Update starts the graph, because
 * InitMatch also caches the blackboard that later calls write to.
 */
using System.Xml.Serialization;
using EvleVia;
using UnityEngine;
using InControl;
using UnityEngine.PostProcessing;
using Cinemachine;
using Sirenix.OdinInspector;
using NodeCanvas.Framework;
using NodeCanvas.StateMachines;
using RealMotion;

/// <summary>
/// Scene-wide match controller, reached through the MonoBehaviorSingleton base, that the FSM state
/// tasks and input layer call into.
/// </summary>
public class MatchManager : MonoBehaviorSingleton<MatchManager> {
	/// <summary>
	/// When false, Start only logs a warning, so no ball, teams, graph or blackboard are set up.
	/// </summary>
	public bool initMatch = true;
    public float TotalMatchTimeInSecs = 90f;
    public float TotalScoreboardMatchTime = 5400f; // 90 * 60

    public const float CLOSE_TO_OPPONENT_GOAL_TRESHOLD_NORMAL = 0.4f;
    public const float CLOSE_TO_OPPONENT_GOAL_TRESHOLD_TUTORIAL = 0.3f;

    /// <summary>
    /// Written only by SetPreStartMatch, just before it dispatches EvnPreStartMatch.
    /// </summary>
    public TeamSide kickOffteam;

	public FSM classicMatchFSM;
	public FSM classicPenaltiesShootoutFSM;
	public FSM shooterPenaltyChallengeFSM;
	public FSM tutorialMatchFSM;
	public FSM kickToTargetsFSM;
    public FSM kickBallsFSM;

	/// <summary>
	/// The FSMOwner on this GameObject, fetched in AssignFSM; its graph is swapped per game mode
	/// before it is started.
	/// </summary>
	private FSMOwner currentFSM;
	private Ball ball;
	/// <summary>
	/// Null until a state task calls SetCurrentState; Update and CheckBallLocation return early
	/// while it is null, and every input handler calls straight into it.
	/// </summary>
	private FFActionTask currentState;
    /// <summary>
    /// Cached copy of the state's type, refreshed by SetCurrentState and on every player-controlled
    /// Update; most state checks in this class read this field rather than asking the task.
    /// </summary>
    public MatchStateType currentStateType;
    /// <summary>
    /// Latch so EvnOutOfBounds fires once per exit of the ball, not on every frame it stays out;
    /// cleared when the ball is seen inside the field during Playing or Penalty.
    /// </summary>
    private bool oobNotified = false;
    /// <summary>
    /// Player credited by the last SetGoalForTeam or SetPenaltyGoalForTeam call.
    /// </summary>
    private PlayerLogic playerScorer;
    private PlayerLogic goalKeeperTeam1;
    private PlayerLogic goalKeeperTeam2;

    /// <summary>
    /// Fetched once in InitMatch from the FSMOwner; the keys "targetPlayer" and "teamSideInt"
    /// written here are how this class hands values to the graph's states.
    /// </summary>
    private Blackboard blackboard;

    /// <summary>
    /// Idle moves to Recording or Playback; StopRecording and StopPlayback both return to Idle.
    /// </summary>
    enum RecordingState {
        Idle,
        Recording,
        Playback
    }
    
    RecordingState recordingState = RecordingState.Idle;

    /// <summary>
    /// Time scale saved by SetPause(true) and restored by SetPause(false).
    /// </summary>
    float prevTimeScaleValue = 0f;
    /// <summary>
    /// Frame on which SetPause(false) last ran; IsPaused keeps reporting true for the rest of that
    /// frame.
    /// </summary>
    int unpauseFrameNum = 0;
    bool isPaused = false;
    
    /// <summary>
    /// Player or Replay; gates the input handlers, ball logic and out-of-bounds checks, and is
    /// switched by StartPlayback, StopPlayback, StartRecording and InitMatch.
    /// </summary>
    MatchControlledBy matchControlledBy = MatchControlledBy.Player;

    public FFActionTask GetCurrentState()
    {
		return currentState;
	}

    /// <summary>
    /// The state must not be null, since its type is read at once.
    /// </summary>
    public void SetCurrentState(FFActionTask state)
    {
        currentState = state;
        currentStateType = currentState.GetStateType();
	}

    /// <summary>
    /// Asks the task directly instead of reading currentStateType, and returns Unknown while no
    /// state has registered.
    /// </summary>
    public MatchStateType GetMatchStateType()
    {
        if(currentState == null)
        {
			return MatchStateType.Unknown;
		}

        return currentState.GetStateType();
    }

    public PlayerLogic GetPlayerScorer()
    {
        return playerScorer;
    }

    public bool IsPaused()
    {
        // Example: SetPause(false) on frame 100 makes this true for the rest of frame 100 and
        // false from frame 101, so input that arrives on the unpause frame is still treated as
        // paused.
        return isPaused || unpauseFrameNum == Time.frameCount;
    }

    /// <summary>
    /// Read and cleared in OnApplicationFocus, where pending substitutions are applied before the
    /// forced re-kick-off.
    /// </summary>
    [ShowInInspector]
    public bool mustDoSubstitution {
        get; set;
    }

    public bool IsControlledByPlayer()
    {
        return matchControlledBy == MatchControlledBy.Player;
    }

    public bool IsControlledByReplay()
    {
        return matchControlledBy == MatchControlledBy.Replay;
    }

    #region Start & Init

    void Awake() {
        Debug.LogFormat("MatchManager.Awake frm: {0}", Time.frameCount);
        base.Awake();
	}

    void Start() {
        Debug.LogFormat("MatchManager.Start frm: {0}", Time.frameCount);
        // Uses the mode stored in StartMatchInfo by whatever scene launched the match.
        if (initMatch == true)
        {
            InitMatch(StartMatchInfo.gameModeType);
        }
        else
        {
            Debug.LogWarning("Match is not started because initMatch at MatchManager is false");
        }
	}

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Removes the EvnBallChangeOwner listener added in InitMatch; the IsReady check skips this
        // when the dispatcher is not available.
        if (MonoBehaviorSingleton<GameEventDispatcher>.IsReady())
        {
            MonoBehaviorSingleton<GameEventDispatcher>.Instance.RemoveListener(EvnBallChangeOwner.NAME, OnBallChangeOwner, "MatchManager");
        }
    }

    /// <summary>
    /// Cleared by AssignFSM so the next Update starts the newly assigned graph.
    /// </summary>
    bool fsmStarted = false;

	void Update () {
        if (!fsmStarted )
        {
			// The graph starts on the first Update after InitMatch, not inside InitMatch itself.
			currentFSM.StartBehaviour();
			fsmStarted = true;
		}

        // Without a registered state neither the state checks nor the ball recorder run.
        if (currentState == null)
        {
            return;
        }

        // Only live play refreshes the cached state type and checks for the ball leaving the
        // field; the debug line runs from the ball to Team1's goal.
        if (matchControlledBy == MatchControlledBy.Player)
        {
            currentStateType = currentState.GetStateType();
            CheckBallLocation();
            Debug.DrawLine(Ball.Instance.Position, Field.Instance.GetGoalPos(TeamSide.Team1), Color.red);
        }

        // The recorder advances in both control modes, which is what moves the ball through a
        // replay.
        if (ball != null)
        {
            ball.UpdateRecorder(Time.deltaTime);
        }
    }

    /// <summary>
    /// Ball logic steps only under player control, so during a replay the ball is moved only by its
    /// recorder.
    /// </summary>
    private void FixedUpdate()
    {
        if (matchControlledBy == MatchControlledBy.Player)
        {
            if (ball != null)
            {
                ball.UpdateLogic();
            }
        }
    }

    /// <summary>
    /// Picks the graph from StartMatchInfo.gameModeType; GoalkeeperPenaltyChallenge and any mode
    /// not listed keep whatever graph the FSMOwner already holds.
    /// </summary>
    private void AssignFSM()
    {
        Debug.LogFormat("AssignFSM gameModeType: {0}", StartMatchInfo.gameModeType);
        currentFSM = GetComponent<FSMOwner>();

		switch(StartMatchInfo.gameModeType){
			case MatchModeType.ClassicPenaltiesShootout:
			currentFSM.graph = classicPenaltiesShootoutFSM;
			break;
			case MatchModeType.GoalkeeperPenaltyChallenge:
			break;
			case MatchModeType.ShooterPenaltyChallenge:
			currentFSM.graph = shooterPenaltyChallengeFSM;
			break;
            // Both modes share the classic match graph.
            case MatchModeType.Classic7vs7:
            case MatchModeType.TutorialFinalMatch:
            currentFSM.graph = classicMatchFSM;
            break;
            case MatchModeType.TutorialAction:
			currentFSM.graph = tutorialMatchFSM;
			break;
            case MatchModeType.KickToTargets:
			currentFSM.graph = kickToTargetsFSM;
			break;
            case MatchModeType.KickBalls:
            currentFSM.graph = kickBallsFSM;
            break;
		}
        fsmStarted = false;
    }

    /// <summary>
    /// Only Playing and Penalty states are checked. Example: the ball crosses to OOBLeft, so one
    /// event is dispatched; it stays out for 30 frames with no further events; once it is back
    /// inside during Playing the latch clears. In other states the latch is left as it is.
    /// </summary>
    private void CheckBallLocation()
    {
        if (currentState == null)
        {
            return;
        }
        if ((currentStateType == MatchStateType.Playing || currentStateType == MatchStateType.Penalty))
        {
            FieldLocation ballFieldLocation = Ball.Instance.GetFieldPosition();
            if ((ballFieldLocation == FieldLocation.OOBDown ||
            ballFieldLocation == FieldLocation.OOBUp ||
            ballFieldLocation == FieldLocation.OOBLeft ||
            ballFieldLocation == FieldLocation.OOBRight))
            {
                if (!oobNotified)
                {
                    oobNotified = true;
                    GameEventDispatcher.Instance.Dispatch(this, new EvnOutOfBounds(ballFieldLocation));
                }
            }
            else
            {
                oobNotified = false;
            }
        }
    }

    /// <summary>
    /// Listener for EvnBallChangeOwner. When a keeper takes the ball from an opponent it catches
    /// it, and the opposing keeper's catch flag is cleared; when anyone else or nobody owns the
    /// ball, both keepers' flags are cleared.
    /// </summary>
    public void OnBallChangeOwner(object sender, GameEvent e)
    {
        PlayerLogic plTem1 = Ball.Instance.GetBallPlayerOwner();
        PlayerLogic plTeam2 = null;
        // A keeper who takes the ball from a teammate gets neither CatchBall(true) nor a reset of
        // his own flag; only the opposing keeper is cleared.
        if(plTem1 != null && plTem1.IsGoalKeeper())
        {
            PlayerLogic plLastOwner = Ball.Instance.GetLastPlayerOwner();
            
            // A keeper who gains the ball with no previous owner does not catch it here.
            if (plLastOwner != null && plLastOwner.GetTeam().GetTeamSide() != plTem1.GetTeam().GetTeamSide())
            {
				plTem1.CatchBall(true);
			}
            
            plTeam2 = plTem1.GetOpposingTeam().GetGoalKeeper();
            
            if (plTeam2 != null)
            {
				plTeam2.CatchBall(false);
			}
        }
        else
        {
            // Team lookups are null-checked, so this branch works while either team is missing.
            Team team1 = TeamManager.Instance.GetTeam1();
            if (team1 != null )
            {
				plTeam2 = TeamManager.Instance.GetTeam1().GetGoalKeeper();
                if (plTeam2 != null)
                {
                    plTeam2.CatchBall(false);
                }
			}
            

            Team team2 = TeamManager.Instance.GetTeam2();
            if (team2 != null)
            {
                plTeam2 = TeamManager.Instance.GetTeam2().GetGoalKeeper();
                if (plTeam2 != null)
                {
                    plTeam2.CatchBall(false);
                }
			}
        }

        // Pass tracking receives the new owner and the previous owner, and only when someone now
        // holds the ball.
        if (plTem1 != null)
        {
			MonoBehaviorSingleton<MissionAndChallengeRegister>.Instance.RegisterUninterruptedPasses(plTem1, Ball.Instance.GetLastPlayerOwner());
		}
    }

    #endregion

    #region Match

	/// <summary>
	/// Order matters: resources are unloaded and Field and Scoreboard reset before the ball and
	/// teams are built; the opponent-level override needs the teams created first; AssignFSM runs
	/// before the blackboard is read; the scene-loaded event is dispatched last, once everything is
	/// ready.
	/// </summary>
	public void InitMatch(MatchModeType gmt) {
        Debug.LogFormat("MatchManager.InitMatch frm: {0}", Time.frameCount);
        Singleton<PlayersResourcesManager>.Instance.UnloadAllCards();
        Singleton<PlayersResourcesManager>.Instance.UnloadAllPortraits();

        matchControlledBy = MatchControlledBy.Player;

		MonoBehaviorSingleton<Field>.Instance.Init();
        MonoBehaviorSingleton<Scoreboard>.Instance.Reset();

		ball = CreateBall();
        ball.InitMatch();

        bool injuryEnabled = true;

        // Without a tournament entry the team level is 0.
        int teamLevel = (StartMatchInfo.tournamentTeamsEntry == null ? 0 : StartMatchInfo.tournamentTeamsEntry.TeamLevel);
        // In a match-milestones event challenge the opponent level comes from the event manager
        // and injuries are turned off.
        if(MonoBehaviorSingleton<EventChallengeManager>.Instance.isPlaying && MonoBehaviorSingleton<EventChallengeManager>.Instance.currentOpenedEvent.entry.eventType == FFEventType.EvnMatchMilestonesChallenge)
        {
            teamLevel = MonoBehaviorSingleton<EventChallengeManager>.Instance.OverrideTeamOpponentLevel();
            injuryEnabled = false;
        }

        TeamManager.Instance.InitMatch(StartMatchInfo.team1Def, StartMatchInfo.team2Def, StartMatchInfo.team1CtrlBy, teamLevel, injuryEnabled);

        // Runs after TeamManager.InitMatch because it changes players on the Team2 that call has
        // just built.
        if (MonoBehaviorSingleton<EventChallengeManager>.Instance.isPlaying && gmt == MatchModeType.ShooterPenaltyChallenge)
        {
            MonoBehaviorSingleton<EventChallengeManager>.Instance.OverrideTeamOpponentPayerLevel(TeamManager.Instance.GetTeam2());
        }

        AssignFSM();

        // The blackboard is looked up once and reused by later InitMatch calls on the same
        // component.
        if (blackboard == null)
        {
            blackboard = GetComponent<FSMOwner>().blackboard as Blackboard;
        }
	    FFAnalytics.StartGameMode(gmt);

        // Paired with the RemoveListener call in OnDestroy.
        GameEventDispatcher.Instance.AddListener(EvnBallChangeOwner.NAME, OnBallChangeOwner, "MatchManager");
        GameEventDispatcher.Instance.Dispatch(this, EvnMatchSceneLoaded.notifier);
	}

    /// <summary>
    /// Loads the prefab from Resources by StartMatchInfo.ballId, places the instance at the origin,
    /// also assigns the ball field, and gives its sphere collider to the Stadium.
    /// </summary>
    private Ball CreateBall()
    {
		GameObject prefabBall = Resources.Load(string.Format("{0}", StartMatchInfo.ballId)) as GameObject;
        GameObject goBall = Instantiate(prefabBall);
        // Copies the prefab name so the instance does not carry Unity's "(Clone)" suffix.
        goBall.name = prefabBall.name;

        goBall.transform.position = Vector3.zero;
        ball = goBall.GetComponent<Ball>();
		MonoBehaviorSingleton<Stadium>.Instance.SetBallCollider(ball.GetComponent<SphereCollider>());

		return ball;
	}

    /// <summary>
    /// Returns the camera to normal, applies team1's substitutions and formation from
    /// StartMatchInfo, cancels every action on both teams, then stores the kicking side as an int
    /// under "teamSideInt" for the graph before jumping it to the "KickOff" state. Needs the
    /// blackboard set by InitMatch.
    /// </summary>
    public void ResetToKickOff(TeamSide ts = TeamSide.Team1) {
        MonoBehaviorSingleton<GameCamera>.Instance.SwitchToNormal(true);

        StartMatchInfo.ResetSubstitutions();

        Team team1 = TeamManager.Instance.GetTeam(TeamSide.Team1);
        team1.SubstitutePlayers(StartMatchInfo.playersSubstitution
            , StartMatchInfo.alternatePlayersSubstitution
            , StartMatchInfo.goalKeeperSubstitution);
        team1.ChangeFormationAlignment(StartMatchInfo.alignmentTypeSubstitution);

        team1.ForceCancelAllActions();
        TeamManager.Instance.GetTeam(TeamSide.Team2).ForceCancelAllActions();

        blackboard.SetValue("teamSideInt", (int)ts);

        FSMOwner fsmOwner = GetComponent<FSMOwner>();
        fsmOwner.TriggerState("KickOff");

        HudScreen.ignoreLoadingScreen = true;
    }

    public void SetPreStartMatch(TeamSide ts = TeamSide.Team1)
    {
        kickOffteam = ts;
        GameEventDispatcher.Instance.Dispatch(this, new EvnPreStartMatch());
    }

    public void SetGoalKick(TeamSide ts)
    {
        // The second argument is true when the ball lies on the positive-x half of the field.
        GameEventDispatcher.Instance.Dispatch(this, new EvnGoalKick(ts, (Ball.Instance.Position.x>0)));
    }

    /// <summary>
    /// The scorer falls back from the argument to the ball's last owner and then to its current
    /// owner; only if all three are null is a warning logged.
    /// </summary>
    public void SetGoalForTeam(TeamSide ts, PlayerLogic scorer) 
    {
        Debug.LogFormat("SetGoalForTeam. ts: {0} scorer: {1}", ts, scorer);
        if (scorer == null)
        { 
            scorer = Ball.Instance.GetLastPlayerOwner();
            if (scorer == null)
            {
                scorer = Ball.Instance.GetBallPlayerOwner();
                if (scorer == null)
                {
                    Debug.LogWarningFormat("SetGoalForTeam. scorer is null.");
                }
            }
        }

        // scorer can still be null here when the ball has neither a last owner nor a current
        // owner. In that case the goal is credited as below for an own goal.
        if (scorer == null || ts != scorer.GetTeamSide()) {
			Debug.Log("Autogoal");
			Team team = TeamManager.Instance.GetTeam(ts);
            // Example: ts is Team1 but the last owner is a Team2 defender, so the goal is credited
            // to Team1's first listed player.
            playerScorer = team.GetPlayers()[0];
        } else {
            playerScorer = scorer;
        }
        
        TeamManager.Instance.GetTeam(TeamSide.Team1).ForceCancelAllActions();
        TeamManager.Instance.GetTeam(TeamSide.Team2).ForceCancelAllActions();

        // The scorer is written to the blackboard before EvnGoal is dispatched, so states reacting
        // to the event can read it.
        blackboard.SetValue("targetPlayer", playerScorer);
        GameEventDispatcher.Instance.Dispatch(this, new EvnGoal(ts, playerScorer));
    }

    public void SetPenaltyGoalForTeam(TeamSide ts, PlayerLogic scorer)
    {

        Debug.Log("SetPenaltyGoalForTeam");
        // Same fallback chain as SetGoalForTeam, but there is no own-goal case: the event's team
        // is the scorer's team.
        if (scorer == null)
        {
            scorer = Ball.Instance.GetLastPlayerOwner();
            if (scorer == null)
            {
                scorer = Ball.Instance.GetBallPlayerOwner();
            }
        }

        playerScorer = scorer;
        blackboard.SetValue("targetPlayer", playerScorer);
        GameEventDispatcher.Instance.Dispatch(this, new EvnPenaltyGoal(playerScorer.GetTeamSide(), playerScorer));
    }

    /// <summary>
    /// After the whistle, scoreboard update and cancelled actions, OnMatchOver(false) closes the
    /// match as completed rather than quit.
    /// </summary>
    public void SetTimeOver() 
    {
        AudioManager.Instance.PlaySound(SoundsNames.SND_WHISTLE_LONG);
        MonoBehaviorSingleton<Scoreboard>.Instance.SetTimeOver();

        TeamManager.Instance.GetTeam(TeamSide.Team1).ForceCancelAllActions();
        TeamManager.Instance.GetTeam(TeamSide.Team2).ForceCancelAllActions();
        
        GameEventDispatcher.Instance.Dispatch(this, new EvnTimeOver());
        OnMatchOver(false);
    }

    /// <summary>
    /// quit marks an abandoned match. Input is disabled and the final score copied into
    /// StartMatchInfo in both cases; results, progress and rewards depend on quit and the match
    /// type below.
    /// </summary>
    public void OnMatchOver(bool quit)
    {
        InputManager.Instance.SetInputEnabled(false);
        UserData userData = Singleton<UserDataManager>.Instance.UserData;

        StartMatchInfo.goalsTeam1 = MonoBehaviorSingleton<Scoreboard>.Instance.GetTeam1Score();
        StartMatchInfo.goalsTeam2 = MonoBehaviorSingleton<Scoreboard>.Instance.GetTeam2Score();

        if (MonoBehaviorSingleton<TutorialManager>.Instance.IsActive())
        {
            MonoBehaviorSingleton<TutorialManager>.Instance.UninitTutorial();
        }

        // The tutorial final match ends the gameplay tutorial: the main menu then shows the intro sign.
        if (StartMatchInfo.gameModeType == MatchModeType.TutorialFinalMatch)
        {
            userData.gameplayTutorialDone = true;
            Singleton<UserDataManager>.Instance.Save();
            Singleton<ProgressManager>.Instance.showIntroSign = true;
        }

        // Tournament bookkeeping only applies to tournament matches other than the tutorial final.
        if (StartMatchInfo.tournamentSelected != null &&
        StartMatchInfo.tournamentSelected.MatchType != MatchModeType.TutorialFinalMatch)
        {
            if (!quit)
            {
                MonoBehaviorSingleton<MissionAndChallengeRegister>.Instance.RegisterMatchResult(StartMatchInfo.goalsTeam1, StartMatchInfo.goalsTeam2,
                    TeamManager.Instance.GetTeam2().GetTeamName(), userData.currentTournamentPlayedDifficulty);
                Singleton<ProgressManager>.Instance.OnMatchOver();
            }

            // The cached reward is cleared on every tournament exit, including a quit.
            Singleton<MatchRewardsManager>.Instance.lastMatchReward = null;

            // Example: 2-1 in a single-player match not quit adds rewards; a 1-1 draw, a loss, a
            // quit or a multiplayer match adds none.
            if (!quit
                && !StartMatchInfo.isMultiplayerMatch
                && MonoBehaviorSingleton<Scoreboard>.Instance.GetTeam1Score() > MonoBehaviorSingleton<Scoreboard>.Instance.GetTeam2Score())
            {
                Singleton<RewardsDataManager>.Instance.AddMatchRewards(Singleton<MatchRewardsManager>.Instance.GetMatchReward());
            }
        }
    }

    public void SetPenaltyForTeam(FoulSentence foulSentence = FoulSentence.FoulNoCard, PlayerLogic shooter = null, PlayerLogic sourcePlayer = null) {
        Debug.LogFormat("Penalty for team: {0}", shooter.GetTeamSide());
		GameEventDispatcher.Instance.Dispatch(this, new EvnPenalty(foulSentence, shooter, sourcePlayer));
	}

    public PlayerLogic GetPenaltyShooter()
    {
		// Reads the shared "targetPlayer" key, which goals, injuries and expulsions also write, so
		// it returns whichever player was stored last.
		return blackboard.GetValue<PlayerLogic>("targetPlayer");
	}

    /// <summary>
    /// Resolves a shot: precision may move the aimed point, the goal grid decides whether it is on
    /// target, a reachable keeper may save it and pull the ball toward himself, then the ball is
    /// launched and the keeper told how to react. In KickToTargets and Penalty states the aimed
    /// point is kept exactly.
    /// </summary>
    public void SetShootToGoal(PlayerLogic shooter, Vector3 velocity, Vector3 goalPos, float eta, float forceNorm, float magnusSpeedNormalized = 0f, SpecialAction specialAction = null) {

		PlayerProps shooterProps = shooter.GetProps();
		TeamSide opponentSide = shooter.GetTeamSide() == TeamSide.Team1 ? TeamSide.Team2 : TeamSide.Team1;
        PlayerLogic goalKeeper = TeamManager.Instance.GetGoalKeeperOfTeam(opponentSide);
        
        // Softer shots gain precision and hard ones lose it: forceNorm 0 gives 0.175, 0.7 gives 0
        // and 1 gives -0.075.
        float precBonusLowForce = 0.175f - forceNorm / 4f;
        float precBonusSpecialAction = specialAction == null ? 0f : specialAction.precisionBonus;
        float shootSkillBonusSpecialAction = specialAction == null ? 0f : specialAction.shootSkillBonus;
        float finalGoalShootPrecision = 1;

        Vector3 finalGoalPos;
		MatchStateType matchState = GetMatchStateType();
		if (matchState != MatchStateType.KickToTargets && matchState != MatchStateType.Penalty){
            float distanceToTarget = Vector3.Distance(goalPos, Ball.Instance.Position);
            // Example: precision 0.8, distance malus 0.1, forceNorm 1 and no special action give
            // 0.8 - 0.1 - 0.075 = 0.625, kept within 0 to 1.
            finalGoalShootPrecision = Mathf.Clamp(shooterProps.GetShootPrecision() - MatchActionSolver.GetPrecisionMalusByDistanceToGoal(distanceToTarget) + precBonusLowForce + precBonusSpecialAction, 0, 1);
            Debug.LogFormat("Player shoot prec: {0} malus per distance: {1} precBonusLowForce: {2} precBonusSpecialAct: {3} Total: {4}"
                , shooterProps.GetShootPrecision(), MatchActionSolver.GetPrecisionMalusByDistanceToGoal(distanceToTarget), precBonusLowForce, precBonusSpecialAction, finalGoalShootPrecision);

            float rndPrec = RandomTable.GetRandom();

            // A roll below the precision keeps the aimed point; otherwise the shot is a miss.
            if (rndPrec < finalGoalShootPrecision)
            {
                finalGoalPos = new Vector3(goalPos.x, goalPos.y, goalPos.z);
            }
            else
            {
                // The miss offset grows as precision falls: at 0.625 the ball moves 1.875 sideways
                // in a random direction and 1.875 upward; at precision 0 the offset is 5.
                finalGoalPos = new Vector3(goalPos.x + 5 * (1 - finalGoalShootPrecision) * ((RandomTable.GetRandom() < 0.5f) ? 1 : -1), goalPos.y + 5 * (1 - finalGoalShootPrecision), goalPos.z);
            }
        }
		else
        {
            finalGoalPos = new Vector3(goalPos.x, goalPos.y, goalPos.z);
		}

        GoalCol posCol;
		GoalRow posRow;
        GoalInfo.ClassifyGoalPoint(finalGoalPos, out posCol, out posRow);

        // Only points that fall in one of the three columns and one of the three rows count as on
        // target.
        bool willBeGoal = (posCol == GoalCol.Left || posCol == GoalCol.Middle || posCol == GoalCol.Right) &&
                          (posRow == GoalRow.Top || posRow == GoalRow.Middle || posRow == GoalRow.Bottom);

        // Here we check if the trajectory passes near or trough the GK to set willBeGoal value
        if ( willBeGoal && goalKeeper != null)
        {
			// Only the horizontal gap is compared. Example: a keeper 4.4 away with eta 0.5 needs
			// 8.8 per second, within 11, so the save rules are consulted; with eta 0.3 he would
			// need about 14.7 and the shot stays as classified.
			float distance = Mathf.Abs(finalGoalPos.x - goalKeeper.transform.position.x);
			float distToEta = distance / eta;

			float maxMoveby11 = 11f;

			if(distToEta <= maxMoveby11){
				// In reach but in a state other than Playing, FreeKick or Penalty, willBeGoal
				// stays true.
				if(currentStateType == MatchStateType.Playing || currentStateType == MatchStateType.FreeKick){
                    willBeGoal = !MatchActionSolver.GoalKeeperCanCatchOrBounce(goalKeeper.GetProps(), shooterProps, forceNorm, shootSkillBonusSpecialAction);
                }else if (currentStateType == MatchStateType.Penalty){
                    willBeGoal = !MatchActionSolver.GoalKeeperCanCatchOrBouncePenalty(goalKeeper.GetProps(), shooterProps, posCol, posRow, forceNorm, magnusSpeedNormalized);
				}

				if(!willBeGoal){
					Debug.Log ("willBeGoal is false. Correct position");
                    Ball.Instance.goalNotified = true;

					// On a save the ball is sent to the keeper: height 2.25 for Top, 0.67 for
					// Middle, 0.25 for Bottom, and Left or Right shift x by 2.25, mirrored for a
					// Team2 keeper. Example: a Team1 keeper at x 0 and a Left, Middle shot gives
					// (2.25, 0.67, keeper z).
					if (posRow == GoalRow.Top)
                    {
						if (posCol == GoalCol.Middle)
                        {
							finalGoalPos = new Vector3(goalKeeper.Position.x, 2.25f, goalKeeper.Position.z);
						}
                        else if (posCol == GoalCol.Left)
                        {
							finalGoalPos = new Vector3(goalKeeper.Position.x + 2.25f * (goalKeeper.GetTeamSide() == TeamSide.Team1 ? 1 : -1), 2.25f, goalKeeper.Position.z);
						}
                        else
                        {
							finalGoalPos = new Vector3(goalKeeper.Position.x - 2.25f * (goalKeeper.GetTeamSide() == TeamSide.Team1 ? 1 : -1), 2.25f, goalKeeper.Position.z);
						}
					}
                    else if (posRow == GoalRow.Middle)
                    {
						if (posCol == GoalCol.Middle)
                        {
							finalGoalPos = new Vector3(goalKeeper.Position.x, 0.67f, goalKeeper.Position.z);
						}
                        else if (posCol == GoalCol.Left)
                        {
							finalGoalPos = new Vector3(goalKeeper.Position.x + 2.25f * (goalKeeper.GetTeamSide() == TeamSide.Team1 ? 1 : -1), 0.67f, goalKeeper.Position.z);
						}
                        else
                        {
							finalGoalPos = new Vector3(goalKeeper.Position.x - 2.25f * (goalKeeper.GetTeamSide() == TeamSide.Team1 ? 1 : -1), 0.67f, goalKeeper.Position.z);
						}
					}
                    else
                    {
						if (posCol == GoalCol.Middle)
                        {
							finalGoalPos = new Vector3(goalKeeper.Position.x, 0.25f, goalKeeper.Position.z);
						}
                        else if (posCol == GoalCol.Left)
                        {
							finalGoalPos = new Vector3(goalKeeper.Position.x + 2.25f * (goalKeeper.GetTeamSide() == TeamSide.Team1 ? 1 : -1), 0.25f, goalKeeper.Position.z);
						}
                        else
                        {
							finalGoalPos = new Vector3(goalKeeper.Position.x - 2.25f * (goalKeeper.GetTeamSide() == TeamSide.Team1 ? 1 : -1), 0.25f, goalKeeper.Position.z);
						}
					}
				}
			}else{
				Debug.LogFormat("ShootOnGoal. Ball too far from GK. WillBeGoal: {0} (maxSpd: {1} reqSpd: {2})", willBeGoal, maxMoveby11, distToEta);
			}
		}

        BallPredictInfo ballPredictInfo;
        // When the prediction finds a trajectory to the final point with the shooter's force and
        // spin, its velocity and flight time replace the caller's; otherwise the caller's values
        // are used.
        if (BallPredict.PredictShootVelocity(Ball.Instance.Position, finalGoalPos, shooterProps.GetShootForce(forceNorm), magnusSpeedNormalized, 5f, out ballPredictInfo))
        {
            velocity = ballPredictInfo.velocity;
            eta = ballPredictInfo.time;
        }

        Ball.Instance.ShootToGoal(shooter, velocity, finalGoalPos, eta, magnusSpeedNormalized, true);

		// In Playing the keeper reacts toward the final point, in Penalty and FreeKick toward the
		// originally aimed point; no keeper reaction is started in other states.
		switch(currentStateType){

			case MatchStateType.Playing:
                goalKeeper.StartAction_Reaction(willBeGoal, finalGoalPos, posCol, posRow, eta, null, true);
                break;

            case MatchStateType.Penalty:
                // If Team1 shoots or the CPU controls Team1, the keeper reacts on his own;
                // otherwise the human side's keeper dive is handled by the current penalty state.
                if (shooter.GetTeamSide() == TeamSide.Team1 || TeamManager.Instance.GetTeam1().GetControlledBy() == TeamControlledBy.CPU)
                {
					goalKeeper.StartAction_Reaction(willBeGoal, goalPos, posCol, posRow, eta, null, true);
				}
                else
                {
	                currentState.GoalKeeperFlyToBall(willBeGoal, goalPos, eta);
				}
                break;	

			case MatchStateType.FreeKick:
                goalKeeper.StartAction_Reaction(willBeGoal, goalPos, posCol, posRow, eta, null, true);
                break;	
		}
	}

    /// <summary>
    /// Tutorial variant with no precision roll and no save check: the ball flies to goalPos as
    /// given, and in Playing the keeper reacts as if conceding a top-middle goal.
    /// </summary>
    public void SetShootToGoalTutorial(PlayerLogic shooter, Vector3 velocity, Vector3 goalPos, float eta, float forceNorm, float magnusSpeedNormalized = 0f, SpecialAction specialAction = null) {
        Ball.Instance.ShootToGoal(shooter, velocity, goalPos, eta, magnusSpeedNormalized, true);

		TeamSide opponentSide = shooter.GetTeamSide() == TeamSide.Team1 ? TeamSide.Team2 : TeamSide.Team1;
		PlayerLogic goalKeeper = TeamManager.Instance.GetGoalKeeperOfTeam(opponentSide);

		switch(currentStateType){

		case MatchStateType.Playing:
				goalKeeper.StartAction_Reaction(true, goalPos, GoalCol.Middle, GoalRow.Top, eta, null, true);
				break;
			}

    }

    public void SetThrowIn(TeamSide ts, float zPos, bool isLeftSide = true) {
		GameEventDispatcher.Instance.Dispatch(this, new EvnThrowIn(ts, zPos, isLeftSide));
	}

	/// <summary>
	/// Pausing freezes time by setting the time scale to 0; unpausing restores the saved scale and
	/// records the frame for IsPaused.
	/// </summary>
	public void SetPause(bool enable = true) {
        isPaused = enable;
        if (enable)
        {
            prevTimeScaleValue = Time.timeScale;
            Time.timeScale = 0f;

            GameEventDispatcher.Instance.Dispatch(this, EvnPauseEnter.notifier);
        }
        else
        {
            Time.timeScale = prevTimeScaleValue;
            unpauseFrameNum = UnityEngine.Time.frameCount;
            GameEventDispatcher.Instance.Dispatch(this, EvnPauseExit.notifier);
        }
    }

    #endregion

    #region Controls
    /// <summary>
    /// Under player control a tap means shoot in Penalty, pass in KickOff unless special-kick
    /// action mode is on, and a plain tap in Playing, Goal or Celebration; other states ignore it.
    /// During a Replay state the tap is forwarded as a pass press.
    /// </summary>
    public void OnTapDown(Vector2 screenPos)
    {
        if (matchControlledBy == MatchControlledBy.Player)
        {
            if (currentStateType == MatchStateType.Penalty)
            {
                currentState.OnActionShootDown();
            }
            else if (currentStateType == MatchStateType.KickOff)
            {
                if (!MonoBehaviorSingleton<SpecialKickManager>.Instance.IsInActionMode())
                {
                    OnActionPassDown();
                }
            }
            else if (currentStateType == MatchStateType.Playing ||
                     currentStateType == MatchStateType.Goal ||
                     currentStateType == MatchStateType.Celebration)
            {
                currentState.OnTapDown(screenPos);
            }
        }
        else if(currentStateType == MatchStateType.Replay)
        {
            currentState.OnActionPassDown();
        }
	}

    public void OnDualTap()
    {
        if (matchControlledBy == MatchControlledBy.Player)
        {
            currentState.OnDualTap();
        }
    }

    public void OnSprintKeyDown()
    {
        if (matchControlledBy == MatchControlledBy.Player)
        {
            currentState.OnSprintKeyDown();
        }
    }

    public void OnSprintKeyUp()
    {
        if (matchControlledBy == MatchControlledBy.Player)
        {
            currentState.OnSprintKeyUp();
        }
    }

    /// <summary>
    /// Unlike the other handlers this one is not gated on the control mode, so moves reach the
    /// state during replays too.
    /// </summary>
    public void OnMove(Vector2 deltaPos) {
        currentState.OnMove(deltaPos);
	}

    public void OnSwipe(Vector2 swipeDir, Vector3 wp1, Vector3 wp2)
    {
        if (matchControlledBy == MatchControlledBy.Player)
        {
            currentState.OnSwipe(swipeDir, wp1, wp2);
        }
    }

    // PASS
    public void OnActionPassDown() {
        // Pass-down is also forwarded when the current state is Replay, matching the tap handling
        // above.
        if (matchControlledBy == MatchControlledBy.Player)
        {
			currentState.OnActionPassDown();
        }
        else if(currentStateType == MatchStateType.Replay)
        {
			currentState.OnActionPassDown();
        }
    }
    public void OnActionPassUp()
    {
        if (matchControlledBy == MatchControlledBy.Player)
        {
            currentState.OnActionPassUp();
        }
    }
    // SHOOT
    public void OnActionShootDown() {
        if (matchControlledBy == MatchControlledBy.Player)
        {
			currentState.OnActionShootDown();
		}
	}

    public void OnActionShootUp()
    {
        if (matchControlledBy == MatchControlledBy.Player)
        {
            currentState.OnActionShootUp();
        }
    }

    public void OnActionEnterActionModeDown()
    {
        if (matchControlledBy == MatchControlledBy.Player)
        {
            currentState.OnActionEnterActionModeDown();
        }
    }

    public void OnDribbleDown()
    {
        if (matchControlledBy == MatchControlledBy.Player)
        {
            currentState.OnDribbleDown();
        }
    }

    public void OnTackleDown() {

        if (matchControlledBy == MatchControlledBy.Player)
        {
            currentState.OnTackleDown();
        }
	}

    public void OnCancel() {
        if (matchControlledBy == MatchControlledBy.Player)
        {
            currentState.OnCancel();
        }
	}

    /// <summary>
    /// Only fouls in the middle of the field or inside the fouled player's attacking area lead to a
    /// set piece. Example: a Team2 player fouled in Area1 gives a penalty; a Team1 player fouled in
    /// Area1 dispatches nothing.
    /// </summary>
    public void SetFoul(FoulSentence foulSentence, PlayerLogic playerTarget, PlayerLogic playerSource)
    {
        FieldLocation playerFieldLocation = Field.Instance.GetPlayerFieldLocation(playerTarget.Position);
        if (playerFieldLocation == FieldLocation.Side1 ||
            playerFieldLocation == FieldLocation.Side2)
        {
            GameEventDispatcher.Instance.Dispatch(this, new EvnFreeKick(foulSentence, playerTarget, playerSource));

        }
        else if((playerFieldLocation == FieldLocation.Area1 && playerTarget.GetTeamSide() == TeamSide.Team2) ||
                (playerFieldLocation == FieldLocation.Area2 && playerTarget.GetTeamSide() == TeamSide.Team1))
        {
            GameEventDispatcher.Instance.Dispatch(this, new EvnPenalty(foulSentence, playerTarget, playerSource));
        }
    }

    // injury
	public void SetPlayerInjury(PlayerLogic player, InjuriesEntry entry) {
        // The injured player is stored for the graph before the injury action starts and the event
        // is sent.
        blackboard.SetValue("targetPlayer", player);
        player.StartAction_Injured(entry.index, true);
        GameEventDispatcher.Instance.Dispatch(this, new EvnInjury(player));
    }

	public void ExpulsePlayer(PlayerLogic player){
		// The expelled player is stored for the graph before EvnExpulsion is dispatched.
		blackboard.SetValue("targetPlayer", player);
		GameEventDispatcher.Instance.Dispatch(this, new EvnExpulsion(player));
	}

	public void OnIntroSceneEnd() {
		// Ending the intro is ignored unless the intro state is the current one.
		if(currentStateType == MatchStateType.IntroScene)
        {
			currentState.EndAction(true);
		}
	}

	public bool IsCurrentStatePlaying() {
		return currentStateType == MatchStateType.Playing;
	}

	public bool IsCurrentStatePenalty() {
		return currentStateType == MatchStateType.Penalty;
	}
    public bool IsCurrentStateKickToTargets(){
		return currentStateType == MatchStateType.KickToTargets;
	}
    public bool IsCurrentStateTutorial()
    {
        return currentStateType == MatchStateType.Tutorial;
    }
    #endregion

    #region replay 
    /// <summary>
    /// Any running recording or playback is stopped first, control returns to the player, and both
    /// teams and the ball start recording with the same 600-frame capacity so their timelines line
    /// up.
    /// </summary>
    public void StartRecording() {
        if (recordingState == RecordingState.Recording)
        {
            StopRecording();
        } else if (recordingState == RecordingState.Playback)
        {
            StopPlayback();
        }

        int numFrames = 600;

        matchControlledBy = MatchControlledBy.Player;

        Team team1 = TeamManager.Instance.GetTeam1();
        if (team1 != null) {
            team1.StartRecording(numFrames);
        }
        Team team2 = TeamManager.Instance.GetTeam2();
        if (team2 != null) {
            team2.StartRecording(numFrames);
        }
        Ball.Instance.StartRecording(numFrames);

        recordingState = RecordingState.Recording;
    }

    public void StopRecording() {
        // No-op unless recording; afterwards team1's first player and the ball log their debug
        // info.
        if (recordingState == RecordingState.Recording)
        {
            Team team1 = TeamManager.Instance.GetTeam1();
            if (team1 != null)
            {
                team1.StopRecording();
            }
            Team team2 = TeamManager.Instance.GetTeam2();
            if (team2 != null)
            {
                team2.StopRecording();
            }
            Ball.Instance.StopRecording();
            recordingState = RecordingState.Idle;

            if (team1 != null)
            {
                team1.GetPlayers()[0].ShowDebugInfo();
            }
            Ball.Instance.ShowDebugInfo();
        }
    }

    /// <summary>
    /// Each frame-step method cancels a team's actions before moving its cursor, so running actions
    /// do not fight the recorded poses; missing teams are skipped, the ball is always stepped.
    /// </summary>
    public void FirstFrame()
    {
        Team team1 = TeamManager.Instance.GetTeam1();
        if (team1 != null)
        {
            team1.ForceCancelAllActions();
            team1.FirstFrame();
        }
        Team team2 = TeamManager.Instance.GetTeam2();
        if (team2 != null)
        {
            team2.ForceCancelAllActions();
            team2.FirstFrame();
        }
        Ball.Instance.FirstFrame();
    }

    public void LastFrame()
    {
        Team team1 = TeamManager.Instance.GetTeam1();
        if (team1 != null)
        {
            team1.ForceCancelAllActions();
            team1.LastFrame();
        }
        Team team2 = TeamManager.Instance.GetTeam2();
        if (team2 != null)
        {
            team2.ForceCancelAllActions();
            team2.LastFrame();
        }
        Ball.Instance.LastFrame();
    }

    public void NextFrame()
    {
        Team team1 = TeamManager.Instance.GetTeam1();
        if (team1 != null)
        {
            team1.ForceCancelAllActions();
            team1.NextFrame();
        }
        Team team2 = TeamManager.Instance.GetTeam2();
        if (team2 != null)
        {
            team2.ForceCancelAllActions();
            team2.NextFrame();
        }
        Ball.Instance.NextFrame();
    }

    public void PrevFrame()
    {
        Team team1 = TeamManager.Instance.GetTeam1();
        if (team1 != null)
        {
            team1.ForceCancelAllActions();
            team1.PrevFrame();
        }
        Team team2 = TeamManager.Instance.GetTeam2();
        if (team2 != null)
        {
            team2.ForceCancelAllActions();
            team2.PrevFrame();
        }
        Ball.Instance.PrevFrame();
    }

    /// <summary>
    /// Recording is stopped first. Each team's end callback only cancels that team's actions; the
    /// ball's callback alone dispatches EvnReplayFinished and calls onReplayEnd, so the ball's
    /// recording decides when the replay ends.
    /// </summary>
    public void StartPlayback(RecorderReplayEnd onReplayEnd = null) {
        if(recordingState == RecordingState.Recording)
        {
            StopRecording();
        }

        GameEventDispatcher.Instance.Dispatch(this, EvnStartReplay.notifier);

        Team team1 = TeamManager.Instance.GetTeam1();
        if (team1 != null)
        {
            team1.ForceCancelAllActions();
            team1.StartPlayback(() => {
                team1.ForceCancelAllActions();
            });
        }
        Team team2 = TeamManager.Instance.GetTeam2();
        if (team2 != null)
        {
            team2.ForceCancelAllActions();
            team2.StartPlayback(() => {
                team2.ForceCancelAllActions();
            });
        }
        Ball.Instance.StartPlayback(() => {
            GameEventDispatcher.Instance.Dispatch(this, EvnReplayFinished.notifier);
            if (onReplayEnd != null)
            {
                onReplayEnd();
            }
        });

        // Control switches to Replay only after playback has started on every object, which stops
        // FixedUpdate ball logic and most input.
        matchControlledBy = MatchControlledBy.Replay;
        recordingState = RecordingState.Playback;

        GameEventDispatcher.Instance.Dispatch(this, EvnReplayModeEnter.notifier);
    }

    public void PausePlayback() {
        // Pauses the cursors without leaving Playback, so StopPlayback still works afterwards.
        if (recordingState == RecordingState.Playback)
        {
            Team team1 = TeamManager.Instance.GetTeam1();
            if (team1 != null)
            {
                team1.PausePlayback();
            }
            Team team2 = TeamManager.Instance.GetTeam2();
            if (team2 != null)
            {
                team2.PausePlayback();
            }
            Ball.Instance.PausePlayback();
        }
    }

    public void StopPlayback()
    {
        // Besides stopping playback, this returns control to the player and the recorder to Idle.
        if(recordingState == RecordingState.Playback)
        {
            Team team1 = TeamManager.Instance.GetTeam1();
            if (team1 != null)
            {
                team1.StopPlayback();
            }
            Team team2 = TeamManager.Instance.GetTeam2();
            if (team2 != null)
            {
                team2.StopPlayback();
            }
            Ball.Instance.StopPlayback();

            GameEventDispatcher.Instance.Dispatch(this, EvnStopReplay.notifier);
            
            matchControlledBy = MatchControlledBy.Player;
            recordingState = RecordingState.Idle;
            
        }
    }

    public void MoveCursorToNormalizedTime(float normTime)
    {
        // The same normalized time is handed to both teams and the ball so they stay in sync;
        // ignored outside playback.
        if (recordingState == RecordingState.Playback)
        {
            Team team1 = TeamManager.Instance.GetTeam1();
            if (team1 != null)
            {
                team1.MoveCursorToNormalizedTime(normTime);
            }
            Team team2 = TeamManager.Instance.GetTeam2();
            if (team2 != null)
            {
                team2.MoveCursorToNormalizedTime(normTime);
            }
            Ball.Instance.MoveCursorToNormalizedTime(normTime);
        }
    }

    public float GetPlaybackNormalizedTime()
    {
        // The ball's recording serves as the reference clock for the whole replay.
        return MonoBehaviorSingleton<Ball>.Instance.GetPlaybackNormalizedTime();
    }

    public void SetPlayBackSpeed(float speed)
    {
        // Outside playback the speed change is ignored.
        if (recordingState == RecordingState.Playback)
        {
            Team team1 = TeamManager.Instance.GetTeam1();
            if (team1 != null)
            {
                team1.SetPlayBackSpeed(speed);
            }
            Team team2 = TeamManager.Instance.GetTeam2();
            if (team2 != null)
            {
                team2.SetPlayBackSpeed(speed);
            }
            Ball.Instance.SetPlayBackSpeed(speed);
        }
    }

    #endregion

    /// <summary>
    /// Only focus loss acts. The intro scene, an existing pause, the intro, celebration and
    /// pre-kick-off states and active tutorials are left alone; otherwise the game pauses and the
    /// pause screen opens.
    /// </summary>
    void OnApplicationFocus(bool hasFocus)
    {
        if (!hasFocus)
        {
            if (MonoBehaviorSingleton<MatchIntroScene>.Instance.IsActive())
            {
                return;
            }

            if (isPaused)
            {
                return;
            }

            if (currentStateType == MatchStateType.IntroScene || 
                currentStateType == MatchStateType.Celebration ||
                currentStateType == MatchStateType.PreKickOff ||
                MonoBehaviorSingleton<TutorialManager>.Instance.IsActive())
            {
                return;
            }

            if (StartMatchInfo.gameModeType != MatchModeType.TutorialFinalMatch)
            {
                // Outside the tutorial final, losing focus during a replay or goal sequence skips
                // it: pending substitutions are applied, both teams are cancelled and the graph
                // jumps to "Re Kick Off", so the match resumes at a kick-off.
                if (currentStateType == MatchStateType.Replay || currentStateType == MatchStateType.Goal)
                {
                    MonoBehaviorSingleton<GameCamera>.Instance.SwitchToNormal(true);

                    TeamManager.Instance.GetTeam(TeamSide.Team2).ForceCancelAllActions();

                    Team team1 = TeamManager.Instance.GetTeam(TeamSide.Team1);

                    if (mustDoSubstitution)
                    {
                        team1.SubstitutePlayers(StartMatchInfo.playersSubstitution,
                        StartMatchInfo.alternatePlayersSubstitution,
                        StartMatchInfo.goalKeeperSubstitution);
                        team1.ChangeFormationAlignment(StartMatchInfo.alignmentTypeSubstitution);

                        mustDoSubstitution = false;
                    }
                    team1.ForceCancelAllActions();

                    FSMOwner fsmOwner = GetComponent<FSMOwner>();
                    fsmOwner.TriggerState("Re Kick Off");
                }
            }
            
            SetPause(true);

            LordUIManager.Instance.ExecuteTransition("pausescreen");
        }
    }
}
