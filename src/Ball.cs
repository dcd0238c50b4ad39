using UnityEngine;

/// <summary>
/// The match ball. It is either held by a player (and follows them), flying free under gravity
/// with ground bounces and rolling friction, flying a shot (gravity plus the Magnus push of
/// BallPredict, so it follows its prediction), or homing on a receiver in a magnetic pass.
/// MatchManager steps it from FixedUpdate through UpdateLogic. A free ball low enough is taken by
/// the first player it reaches, except the one who just kicked it; a ball that goes into a goal
/// raises the goal once (goalNotified), and one that lies in the net raises none.
/// </summary>
public class Ball : MonoBehaviorSingleton<Ball>
{
    public enum Movement
    {
        Idle,
        Owned,
        Free,
        Shoot,
        MagneticPass
    }

    public const float PickUpDistance = 0.9f;
    public const float PickUpMaxHeight = 1.6f;
    public const float GroundFriction = 1.2f;
    public const float GroundBounce = 0.5f;
    public const float NetDepth = 1.5f;

    public float radius = 0.2f;
    public GameObject[] fxObjects;

    [HideInInspector]
    public bool goalNotified;
    /// <summary>
    /// The player whose kick, pass or throw is in flight; it can't take the ball back until
    /// ClearShooter or until someone else has it.
    /// </summary>
    [HideInInspector]
    public PlayerLogic sourcePassPlayer;

    private PlayerLogic playerOwner;
    private PlayerLogic lastPlayerOwner;
    private Team teamOwner;
    private Vector3 velocity;
    private Vector3 acceleration;
    private Movement movementMode = Movement.Idle;
    private float shootTime;
    private float shootEta;
    private PlayerLogic magneticTarget;
    private Vector3 magneticStart;
    private float magneticSpeed;
    private float magneticHeight;
    private Recorder recorder;
    private bool inGoal;

    public Movement MovementMode
    {
        get { return movementMode; }
    }

    public Vector3 Position
    {
        get { return transform.position; }
    }

    public void InitMatch()
    {
        playerOwner = null;
        lastPlayerOwner = null;
        teamOwner = null;
        sourcePassPlayer = null;
        goalNotified = false;
        StopMotion();
        transform.position = new Vector3(0f, radius, 0f);
        ActivateFX(null);
    }

    public float GetScaledRadius()
    {
        return radius;
    }

    #region Owner

    public PlayerLogic GetBallPlayerOwner()
    {
        return playerOwner;
    }

    public PlayerLogic GetLastPlayerOwner()
    {
        return lastPlayerOwner;
    }

    public Team GetTeamOwner()
    {
        return teamOwner;
    }

    public void SetTeamOwner(Team team)
    {
        teamOwner = team;
    }

    /// <summary>
    /// Gives the ball to player (null frees it where it is) and raises EvnBallChangeOwner. The
    /// previous holder becomes the last owner. Setting the same owner again does nothing unless
    /// forceNotify.
    /// </summary>
    public void SetPlayerOwner(PlayerLogic player, bool forceNotify = false)
    {
        if (player == playerOwner && !forceNotify)
        {
            return;
        }
        if (playerOwner != null && playerOwner != player)
        {
            lastPlayerOwner = playerOwner;
        }
        playerOwner = player;
        if (player != null)
        {
            teamOwner = player.GetTeam();
            sourcePassPlayer = null;
            movementMode = Movement.Owned;
            velocity = Vector3.zero;
            magneticTarget = null;
            ActivateFX(null);
            FollowOwner();
        }
        else if (movementMode == Movement.Owned)
        {
            movementMode = Movement.Free;
            acceleration = Vector3.down * BallPredict.Gravity;
        }
        GameEventDispatcher.Instance.Dispatch(this, new EvnBallChangeOwner(player));
    }

    public bool IsLoose()
    {
        return playerOwner == null;
    }

    public bool IsGrounded()
    {
        return transform.position.y <= radius + 0.05f;
    }

    public void ClearShooter()
    {
        sourcePassPlayer = null;
    }

    public void MarkGoalAsNotified()
    {
        goalNotified = true;
    }

    #endregion

    #region Kicks

    /// <summary>
    /// A shot: the ball leaves with velocity and curls by the Magnus push of its spin, reaching
    /// goalPos after eta seconds (when velocity came from BallPredict), then flies on freely.
    /// </summary>
    public void ShootToGoal(PlayerLogic shooter, Vector3 velocity, Vector3 goalPos, float eta, float magnusSpeedNormalized, bool notifyShoot)
    {
        Release(shooter);
        this.velocity = velocity;
        // The spin pushes across the line to the aimed point, as BallPredict reckons it.
        acceleration = BallPredict.GetAcceleration(goalPos - transform.position, magnusSpeedNormalized);
        shootTime = 0f;
        shootEta = eta;
        movementMode = Movement.Shoot;
        if (notifyShoot)
        {
            GameEventDispatcher.Instance.Dispatch(this, new EvnShootToGoal(goalPos, goalPos.z > 0f ? TeamSide.Team1 : TeamSide.Team2, eta));
        }
    }

    /// <summary>
    /// A free kick of the ball with the given velocity; thrownByHand starts it at hand height.
    /// </summary>
    public void PassWithVelocity(PlayerLogic player, Vector3 velocity, bool thrownByHand = false)
    {
        Release(player);
        if (thrownByHand)
        {
            transform.position = new Vector3(transform.position.x, Mathf.Max(transform.position.y, PlayerLogic.PLAYER_HEIGHT), transform.position.z);
        }
        this.velocity = velocity;
        acceleration = Vector3.down * BallPredict.Gravity;
        movementMode = Movement.Free;
    }

    /// <summary>
    /// A pass that homes on target at speed, over an arc whose top is height above the ground;
    /// the target gets the ball when it arrives.
    /// </summary>
    public void MagneticPass(PlayerLogic player, PlayerLogic target, float speed, float height)
    {
        Release(player);
        magneticTarget = target;
        magneticStart = transform.position;
        magneticSpeed = speed;
        magneticHeight = height;
        movementMode = Movement.MagneticPass;
    }

    /// <summary>
    /// The ball comes off player (a keeper's parry) with velocity.
    /// </summary>
    public void BounceWithVelocity(PlayerLogic player, Vector3 velocity)
    {
        Release(player);
        this.velocity = velocity;
        acceleration = Vector3.down * BallPredict.Gravity;
        movementMode = Movement.Free;
    }

    private void Release(PlayerLogic kicker)
    {
        if (playerOwner != null)
        {
            SetPlayerOwner(null);
        }
        sourcePassPlayer = kicker;
        magneticTarget = null;
    }

    #endregion

    #region Position

    public void SetPosition(Vector3 pos)
    {
        transform.position = new Vector3(pos.x, Mathf.Max(pos.y, radius), pos.z);
    }

    public void TelePort(Vector3 pos)
    {
        if (playerOwner != null)
        {
            SetPlayerOwner(null);
        }
        StopMotion();
        movementMode = Movement.Free;
        acceleration = Vector3.down * BallPredict.Gravity;
        transform.position = pos;
    }

    /// <summary>
    /// Stops the ball on the centre spot.
    /// </summary>
    public void ResetFieldLocation()
    {
        StopMotion();
        transform.position = new Vector3(0f, radius, 0f);
    }

    public FieldLocation GetFieldPosition()
    {
        Vector3 pos = transform.position;
        // A ball in the net has not left the pitch.
        if (Field.Instance.IsPositionInGoal(pos))
        {
            return pos.z > 0f ? FieldLocation.Area1 : FieldLocation.Area2;
        }
        return Field.Instance.GetPlayerFieldLocation(pos);
    }

    public BallInfo GetBallInfo()
    {
        BallInfo info;
        info.Position = transform.position;
        info.velocity = velocity;
        return info;
    }

    private void StopMotion()
    {
        velocity = Vector3.zero;
        acceleration = Vector3.zero;
        magneticTarget = null;
        movementMode = Movement.Idle;
    }

    #endregion

    #region Update

    public void UpdateLogic()
    {
        float dt = Time.fixedDeltaTime;
        Vector3 prevPos = transform.position;
        switch (movementMode)
        {
            case Movement.Owned:
                FollowOwner();
                return;
            case Movement.Shoot:
                Integrate(dt);
                shootTime += dt;
                if (shootTime >= shootEta)
                {
                    // Past the aimed point the spin no longer pulls.
                    movementMode = Movement.Free;
                    acceleration = Vector3.down * BallPredict.Gravity;
                }
                break;
            case Movement.Free:
                Integrate(dt);
                break;
            case Movement.MagneticPass:
                UpdateMagneticPass(dt);
                break;
            case Movement.Idle:
                break;
            default:
                return;
        }

        CheckGoal();
        if (movementMode == Movement.Free || movementMode == Movement.MagneticPass || movementMode == Movement.Idle)
        {
            CheckPickUp(prevPos, transform.position);
        }
    }

    public void UpdateRecorder(float deltaTime)
    {
        if (recorder != null)
        {
            recorder.Update(deltaTime);
        }
    }

    private void FollowOwner()
    {
        if (playerOwner == null)
        {
            return;
        }
        Transform t = playerOwner.transform;
        if (playerOwner.IsGoalKeeper())
        {
            transform.position = t.position + t.forward * 0.4f + Vector3.up * 1.2f;
        }
        else
        {
            transform.position = t.position + t.forward * 0.6f + Vector3.up * radius;
        }
    }

    /// <summary>
    /// Exact step for constant acceleration, then the ground: bounce, then roll with friction.
    /// </summary>
    private void Integrate(float dt)
    {
        Vector3 pos = transform.position + velocity * dt + acceleration * (dt * dt / 2f);
        velocity += acceleration * dt;

        if (pos.y < radius)
        {
            pos.y = radius;
            if (velocity.y < 0f)
            {
                velocity.y = -velocity.y * GroundBounce;
                if (velocity.y < 1f)
                {
                    velocity.y = 0f;
                }
            }
            if (movementMode == Movement.Shoot)
            {
                movementMode = Movement.Free;
                acceleration = Vector3.down * BallPredict.Gravity;
            }
        }
        if (pos.y <= radius + 0.001f && Mathf.Abs(velocity.y) < 0.001f)
        {
            float f = Mathf.Exp(-GroundFriction * dt);
            velocity.x *= f;
            velocity.z *= f;
            if (new Vector2(velocity.x, velocity.z).magnitude < 0.05f)
            {
                velocity = Vector3.zero;
            }
        }

        // The net holds a ball that went in: the back, the sides and the roof stop it.
        if (IsInGoalOrEntering(transform.position, pos))
        {
            float halfGw = Field.Instance.GetGoalWidth() / 2f - radius;
            float back = Field.Instance.GetLength() / 2f + NetDepth;
            float roof = Field.Instance.GetGoalHeight() - radius;
            if (Mathf.Abs(pos.z) > back)
            {
                pos.z = Mathf.Sign(pos.z) * back;
                velocity.z = 0f;
            }
            if (Mathf.Abs(pos.x) > halfGw)
            {
                pos.x = Mathf.Sign(pos.x) * halfGw;
                velocity.x = 0f;
            }
            if (pos.y > roof)
            {
                pos.y = roof;
                velocity.y = Mathf.Min(velocity.y, 0f);
            }
        }
        transform.position = pos;
    }

    /// <summary>
    /// True when from is in a goal, or the step from-to crosses a goal line between the posts and
    /// under the bar.
    /// </summary>
    private bool IsInGoalOrEntering(Vector3 from, Vector3 to)
    {
        Field field = Field.Instance;
        if (field.IsPositionInGoal(from))
        {
            return true;
        }
        float halfL = field.GetLength() / 2f;
        if (Mathf.Abs(from.z) > halfL || Mathf.Abs(to.z) <= halfL)
        {
            return false;
        }
        float t = (halfL - Mathf.Abs(from.z)) / (Mathf.Abs(to.z) - Mathf.Abs(from.z));
        Vector3 cross = Vector3.Lerp(from, to, t);
        return Mathf.Abs(cross.x) < field.GetGoalWidth() / 2f && cross.y < field.GetGoalHeight();
    }

    private void UpdateMagneticPass(float dt)
    {
        if (magneticTarget == null)
        {
            movementMode = Movement.Free;
            acceleration = Vector3.down * BallPredict.Gravity;
            return;
        }
        Vector3 pos = transform.position;
        Vector3 target = magneticTarget.Position;
        Vector3 toTarget = new Vector3(target.x - pos.x, 0f, target.z - pos.z);
        float step = magneticSpeed * dt;
        Vector3 newPos;
        if (toTarget.magnitude <= step)
        {
            newPos = new Vector3(target.x, radius, target.z);
        }
        else
        {
            newPos = pos + toTarget.normalized * step;
            float total = Vector3Ex.DistanceXZ(magneticStart, target);
            float done = Vector3Ex.DistanceXZ(magneticStart, newPos);
            float f = total > 0f ? Mathf.Clamp01(done / total) : 1f;
            newPos.y = radius + 4f * magneticHeight * f * (1f - f);
        }
        velocity = (newPos - pos) / dt;
        transform.position = newPos;
        if (Vector3Ex.DistanceXZ(newPos, target) < PickUpDistance)
        {
            PlayerLogic receiver = magneticTarget;
            magneticTarget = null;
            SetPlayerOwner(receiver);
        }
    }

    private void CheckGoal()
    {
        bool wasInGoal = inGoal;
        inGoal = Field.Instance.IsPositionInGoal(transform.position);
        if (goalNotified || !inGoal || wasInGoal)
        {
            return;
        }
        // The goal at +z is Team1's, so a ball in it scores for Team2.
        TeamSide scoringSide = transform.position.z > 0f ? TeamSide.Team2 : TeamSide.Team1;
        if (!MonoBehaviorSingleton<MatchManager>.IsAvailable())
        {
            return;
        }
        MatchManager mm = MonoBehaviorSingleton<MatchManager>.Instance;
        MatchStateType st = mm.GetMatchStateType();
        if (st == MatchStateType.Penalty)
        {
            goalNotified = true;
            mm.SetPenaltyGoalForTeam(scoringSide, null);
        }
        else if (st == MatchStateType.Playing || st == MatchStateType.FreeKick)
        {
            goalNotified = true;
            mm.SetGoalForTeam(scoringSide, null);
        }
    }

    /// <summary>
    /// The first player whose feet the ball passed within reach of, this step, takes it.
    /// </summary>
    private void CheckPickUp(Vector3 from, Vector3 to)
    {
        if (playerOwner != null || to.y > PickUpMaxHeight || !MonoBehaviorSingleton<TeamManager>.IsAvailable())
        {
            return;
        }
        if (MonoBehaviorSingleton<MatchManager>.IsAvailable())
        {
            MatchStateType st = MonoBehaviorSingleton<MatchManager>.Instance.GetMatchStateType();
            if (st != MatchStateType.Playing && st != MatchStateType.Tutorial)
            {
                return;
            }
        }
        PlayerLogic best = null;
        float bestDist = PickUpDistance;
        TeamManager tm = MonoBehaviorSingleton<TeamManager>.Instance;
        for (int t = 0; t < 2; t++)
        {
            Team team = t == 0 ? tm.GetTeam1() : tm.GetTeam2();
            if (team == null)
            {
                continue;
            }
            PlayerLogic[] players = team.GetPlayers();
            int count = players == null ? 0 : players.Length;
            for (int i = 0; i <= count; i++)
            {
                PlayerLogic p = i < count ? players[i] : team.GetGoalKeeper();
                if (p == null || p == sourcePassPlayer || !p.IsPlayingInField())
                {
                    continue;
                }
                float d = DistanceToSegmentXZ(p.Position, from, to);
                if (d < bestDist)
                {
                    bestDist = d;
                    best = p;
                }
            }
        }
        if (best != null)
        {
            SetPlayerOwner(best);
        }
    }

    private static float DistanceToSegmentXZ(Vector3 p, Vector3 a, Vector3 b)
    {
        Vector2 p2 = new Vector2(p.x, p.z), a2 = new Vector2(a.x, a.z), b2 = new Vector2(b.x, b.z);
        Vector2 ab = b2 - a2;
        float len2 = ab.sqrMagnitude;
        float t = len2 > 0f ? Mathf.Clamp01(Vector2.Dot(p2 - a2, ab) / len2) : 0f;
        return Vector2.Distance(p2, a2 + ab * t);
    }

    #endregion

    #region FX

    /// <summary>
    /// Shows the special-kick effect fx (null hides them all); fxObjects is indexed by BallFX.
    /// </summary>
    public void ActivateFX(BallFX? fx)
    {
        if (fxObjects == null)
        {
            return;
        }
        for (int i = 0; i < fxObjects.Length; i++)
        {
            if (fxObjects[i] != null)
            {
                fxObjects[i].SetActive(fx.HasValue && (int)fx.Value == i);
            }
        }
    }

    #endregion

    #region Recording

    public void StartRecording(int frameCount)
    {
        if (recorder == null)
        {
            recorder = new Recorder();
        }
        recorder.StartRecording(transform, null, frameCount);
    }

    public void StopRecording()
    {
        if (recorder != null)
        {
            recorder.StopRecording();
        }
    }

    public void ShowDebugInfo()
    {
        if (recorder != null)
        {
            recorder.ShowDebugInfo();
        }
    }

    public void FirstFrame()
    {
        if (recorder != null)
        {
            recorder.FirstFrame();
        }
    }

    public void LastFrame()
    {
        if (recorder != null)
        {
            recorder.LastFrame();
        }
    }

    public void NextFrame()
    {
        if (recorder != null)
        {
            recorder.NextFrame();
        }
    }

    public void PrevFrame()
    {
        if (recorder != null)
        {
            recorder.PrevFrame();
        }
    }

    public void StartPlayback(RecorderReplayEnd replayEnd = null)
    {
        if (recorder != null)
        {
            recorder.StartPlayback(replayEnd);
        }
    }

    public void PausePlayback()
    {
        if (recorder != null)
        {
            recorder.PausePlayback();
        }
    }

    public void StopPlayback()
    {
        if (recorder != null)
        {
            recorder.StopPlayback();
        }
    }

    public float GetPlaybackNormalizedTime()
    {
        return recorder != null ? recorder.GetPlaybackNormalizedTime() : 0f;
    }

    public void MoveCursorToNormalizedTime(float normTime)
    {
        if (recorder != null)
        {
            recorder.MoveCursorToNormalizedTime(normTime);
        }
    }

    public void SetPlayBackSpeed(float speed)
    {
        if (recorder != null)
        {
            recorder.SetPlayBackSpeed(speed);
        }
    }

    #endregion
}
