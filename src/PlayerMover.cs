/*
 * Moves a player on the XZ plane toward a target point each frame. StartMoveEvade or
 * StartMoveNoEvade sets the target and flags. Update then accelerates toward maxSpeed and counts
 * distanceToTarget down to MinDistanceToReachGoal, where the move stops. In evade mode a sphere
 * cast ahead can switch to a short detour point before the real target is resumed. Each updated
 * frame also sets the Animator's run parameters from the current speed.
 */
using UnityEngine;

/// <summary>
/// Called with the PlayerLogic found ahead when a checked move is about to detour around it.
/// </summary>
public delegate void OnCollideWithOtherPlayer (PlayerLogic enemy);

public class PlayerMover : MonoBehaviour
{
	/// <summary>
	/// Floor for movSpeed while moving, so distanceToTarget keeps shrinking even right after
	/// StopMove zeroed the speed.
	/// </summary>
	private const float MinMoveSpeed = 0.015f;


	//
	//	Debug
	//
	public bool drawDebugLines = false;
	public bool showDebugMsgs = false;
	//
	//	Move
	//
	Vector3 startPoint;
	Vector3 targetPoint;
	Vector3 subTargetPoint; // result of deviantion from collision
	Vector3 curPos;
	Vector3 movDir;

	/// <summary>
	/// Remaining distance to the active target. It is set from the direction vector, then reduced
	/// by speed times dt each frame rather than re-measured.
	/// </summary>
	float distanceToTarget;
	float movSpeed;
	float maxSpeed;
	const float Acceleration = 10.0f;
	const float Friction = 5.0f;
	/// <summary>
	/// Reset by every StartMove: a ball-sized radius when the target is the ball, otherwise 0.
	/// </summary>
	float MinDistanceToReachGoal = 0.1f;
	enum State
	{
		Stopped,
		Moving,
		MovingToSubTarget,
		Wait,
	}
	/// <summary>
	/// Moving heads to targetPoint and MovingToSubTarget heads to the detour subTargetPoint.
	/// Stopped makes Update return at once.
	/// </summary>
	State state;

	PlayerLogic player;

	bool evade = true;
	bool applyFriction;
	bool lookAtTarget;
	OnCollideWithOtherPlayer collideWithOtherPlayerCb;

	void Awake ()
	{
		collideWithOtherPlayerCb = null;
	}

	void Update ()
	{
		if (state == State.Stopped)
		{
			return;
		}
		UpdateMove (Time.deltaTime);
	}

	public bool IsFinished ()
	{
		return (state == State.Stopped);
	}

	public Vector3 Position
	{
		get { return curPos; }
	}

	public Vector3 GetDirection ()
	{
		return movDir;
	}

	public bool HasReachTarget ()
	{
		return (distanceToTarget <= MinDistanceToReachGoal);
	}

	/// <summary>
	/// Starts the move evade.
	/// </summary>
	/// <param name="targetPoint">Target point.</param>
	/// <param name="speed">Speed.</param>
	/// <param name="targetPointIsBall">If set to <c>true</c> the target point is the ball.</param>
	public void StartMoveEvade (Vector3 targetPoint, float speed = 1.0f, bool targetPointIsBall = false,
	                            bool lookAtTarget = true, bool useAccel = true, OnCollideWithOtherPlayer cb = null)
	{
		this.applyFriction = false;
		this.lookAtTarget = lookAtTarget;
		if (!useAccel) {
			movSpeed = maxSpeed;
		}
		evade = true;
		StartMove (targetPoint, speed, targetPointIsBall, cb);
	}

	public void StartMoveNoEvade (Vector3 targetPoint, float speed = 1.0f, bool applyFriction = false, bool targetPointIsBall = false,
	                              bool lookAtTarget = true, bool useAccel = true, OnCollideWithOtherPlayer cb = null)
	{
		this.applyFriction = applyFriction;
		this.lookAtTarget = lookAtTarget;
		// maxSpeed is set before the useAccel check, so a no-accel move starts at the requested
		// speed. StartMove then clamps movSpeed into [MinMoveSpeed, maxSpeed].
		maxSpeed = speed;
		if (!useAccel) {
			movSpeed = maxSpeed;
		}

		evade = false;
		StartMove (targetPoint, speed, targetPointIsBall, cb);
	}

	void StartMove (Vector3 targetP, float speed, bool targetPointIsBall, OnCollideWithOtherPlayer cb)
	{
		if (player == null) {
			player = GetComponent<PlayerLogic> ();
		}
		collideWithOtherPlayerCb = cb;

		if (targetPointIsBall) {
			MinDistanceToReachGoal = Ball.Instance.GetScaledRadius () * Ball.Instance.gameObject.transform.localScale.x * 1.25f;
		} else {
			MinDistanceToReachGoal = 0.0f;
		}

		StartMove (targetP, speed);
	}

	void StartMove (Vector3 target, float speed = 1.0f)
	{
		startPoint = new Vector3 (player.Position.x, 0.0f, player.Position.z);
		targetPoint = new Vector3 (target.x, 0.0f, target.z);
		maxSpeed = speed;
		// Carried-over speed is kept, so a new move continues at the previous speed. After
		// StopMove it starts from 0.015 and accelerates.
		movSpeed = Mathf.Clamp (movSpeed, MinMoveSpeed, maxSpeed);

		curPos = new Vector3 (startPoint.x, 0.0f, startPoint.z);

		// For a non-ball target the threshold is 0, so this never fires. Even a zero-length move
		// enters Moving and stops on the next update, when 0 <= 0.
		if (Vector3.Distance (curPos, targetPoint) < MinDistanceToReachGoal)
		{
			TargetPointReached ();
		}
		else
		{
			//
			//	Move state
			//
			state = State.Moving;
			movDir = targetPoint - startPoint;
			distanceToTarget = movDir.magnitude;
			movDir.Normalize ();
		}
	}

	public void ChangeMaxSpeed (float speed)
	{
		maxSpeed = speed;
		movSpeed = Mathf.Clamp (movSpeed, MinMoveSpeed, maxSpeed);
	}

	public void DecSpeed (float decFactor)
	{
		movSpeed *= decFactor;
	}

	public float GetCurrentSpeed ()
	{
		return movSpeed;
	}

	public void SetCurrentSpeed (float spd)
	{
		movSpeed = spd;
	}

	/// <summary>
	/// Updates the target point.
	/// </summary>
	/// <param name="targetPoint">Target point.</param>
	/// <param name="moveEvading">If set to <c>true</c> move evading.</param>
	public void UpdateTargetPoint (Vector3 targetPoint, bool moveEvading)
	{
		this.targetPoint = new Vector3 (targetPoint.x, 0.0f, targetPoint.z);
		evade = moveEvading;

		// In MovingToSubTarget only targetPoint changes; the detour finishes first, and then
		// StartMove heads to the new point.
		if (state == State.Moving)
		{
			// The direction uses the flattened target minus the flattened player position, so it
			// stays on the XZ plane.
			movDir = this.targetPoint - new Vector3 (player.Position.x, 0.0f, player.Position.z);
			distanceToTarget = movDir.magnitude;
			movDir.Normalize ();
		}
	}
	/// <summary>
	/// Sets the evade.
	/// </summary>
	/// <param name="evadeValue">If set to <c>true</c> evade value.</param>
	public void SetEvade (bool evadeValue)
	{
		evade = evadeValue;
	}

	/// <summary>
	/// Gets the distance from targets starting position.
	/// </summary>
	/// <returns>The distance.</returns>
	public float GetDistance()
	{
		return Vector3.Distance (player.Position, startPoint);
	}

	/// <summary>
	/// Starts the move deviation.
	/// </summary>
	/// <param name="rotateAngle">Rotate angle.</param>
	/// <param name="advanceDistance">Advance distance.</param>
	void StartMoveDeviation (float rotateAngle, float advanceDistance)
	{
		// rotate dir by rotateAngle over xz plane

		Vector3 rotMovDir = movDir.RotateXZ (rotateAngle);

		// The detour point lies advanceDistance from the player's position along movDir turned by
		// rotateAngle on the XZ plane.
		subTargetPoint = player.Position + rotMovDir.normalized * advanceDistance;
		// If the detour point is already within the reach threshold, the real target is restarted
		// at once instead.
		if ((subTargetPoint - curPos).magnitude < MinDistanceToReachGoal)
		{
			SubTargetPointReached ();
		}
		else
		{
			state = State.MovingToSubTarget;
			movDir = subTargetPoint - player.Position;

			distanceToTarget = movDir.magnitude;
			movDir.Normalize ();
		}
	}

	/// <summary>
	/// Stops the move.
	/// </summary>
	public void StopMove ()
	{
		movSpeed = 0.0f;
		state = State.Stopped;
	}

	Animator playerAnimator;
	void UpdateMove (float dt)
	{
		// A zero delta, as when time is paused, leaves position and Animator parameters untouched.
		if (dt <= 0.0f)
		{
			return;
		}

		if (state == State.Stopped)
		{
			return;
		}

		// Example: distanceToTarget 3, movSpeed 6 and dt 0.02 leave 2.88; the leg ends once this
		// drops to MinDistanceToReachGoal.
		distanceToTarget -= dt * movSpeed;

		if (distanceToTarget <= MinDistanceToReachGoal)
		{
			if (state == State.Moving)
			{
				TargetPointReached ();
			}
			else if (state == State.MovingToSubTarget)
			{
				SubTargetPointReached ();
			}
		}
		else
		{
			Vector3 movSpd;
			if (state == State.Moving)
			{
				if (applyFriction) {
					// With friction, speed first drops by 5*dt and then gains 10*dt, a net +5*dt.
					// For dt 0.02 that adds 0.1 instead of 0.2, capped at maxSpeed.
					movSpeed = Mathf.Clamp (movSpeed - (Friction * dt), MinMoveSpeed, maxSpeed);
				}
				movSpeed = Mathf.Clamp (movSpeed + (Acceleration * dt), MinMoveSpeed, maxSpeed);
				movSpd = new Vector3 (movDir.x * movSpeed * dt, curPos.y, movDir.z * movSpeed * dt);

				if (evade) {
					// Evade moves go through the sphere cast, which may start a detour instead of
					// stepping.
					CheckCollisionAndMove (movSpd);
				} else {
					curPos += movSpd;
					//
					//	Make sure we didn't exceed the field
					//
					curPos = Field.Instance.ClampPositionToBeInsideField (curPos, 0.0f);
					if (lookAtTarget) {
						transform.LookAt (curPos + movDir * 2.0f);
					}
					transform.position = curPos;
				}
			}
			else if (state == State.MovingToSubTarget)
			{
				movSpeed *= (applyFriction) ? Friction : 1.0f;
				movSpeed = Mathf.Clamp (movSpeed + (Acceleration * dt), MinMoveSpeed, maxSpeed);
				movSpd = new Vector3 (movDir.x * movSpeed * dt, curPos.y, movDir.z * movSpeed * dt);

				CheckCollisionAndMove (movSpd);
			}
		}

		if (playerAnimator == null) {
			playerAnimator = player.GetAnimator ();
		}

		// runBTParam goes from 0 to 2 as speed nears maxSpeed. speedMultiplier goes from 1 to 2 as
		// speed nears 8, so speed 4 gives 1.5. Lerp clamps both.
		playerAnimator.SetFloat ("runBTParam", Mathf.Lerp (0f, 2f, GetCurrentSpeed () / maxSpeed));
		playerAnimator.SetFloat ("speedMultiplier", Mathf.Lerp (1f, 2f, GetCurrentSpeed () / 8f));
	}

	private void CheckCollisionAndMove (Vector3 dstDeltaPos)
	{
		// check for players in the way
		RaycastHit hit;
		// Casts a 0.3-radius sphere from 1.5 units up, 1 unit along the step direction. It hits
		// colliders on layers 12 and 13 only, triggers included.
		if (Physics.SphereCast (new Vector3 (curPos.x, 1.5f, curPos.z), 0.3f,
		    dstDeltaPos.normalized,out hit, 1.0f, (1 << 12) | (1 << 13),
		    QueryTriggerInteraction.Collide))
		{
			PlayerLogic enemy = hit.transform.gameObject.GetComponent<PlayerLogic> ();
			PlayerAction action = enemy.GetCurrentAction ();

			// If the enemy is falling down, attempting a steal or dribbling don't evade
			if (action == null ||
			    (action.GetActionType () != PlayerActionType.FallDown &&
			     action.GetActionType () != PlayerActionType.AttemptSteal &&
			     action.GetActionType () != PlayerActionType.Dribble)) {
				// The callback fires before the detour starts, each time a player blocks the path.
				if (collideWithOtherPlayerCb != null) {
					collideWithOtherPlayerCb.Invoke (enemy);
				}
				Vector3 dirToEnemy = (enemy.Position - player.Position).normalized;
				float a = Vector3.Angle (player.transform.forward, dirToEnemy);
				float rotateAngle = -45.0f * Mathf.Sign (a);

				// Starts a 1-unit detour. This frame's step is dropped, so the player does not
				// advance this frame.
				StartMoveDeviation (rotateAngle, 1.0f);
				return;
			}
		}

		// move ahead w/o collision
		curPos += dstDeltaPos;
		if (lookAtTarget) {
			transform.LookAt (curPos + movDir * 2.0f);
		}
		transform.position = curPos;
	}

	public void DrawDebugLines ()
	{
		Vector3 dbgDir = new Vector3 (0.1f * movSpeed * movDir.x, curPos.y, 0.1f * movSpeed * movDir.z);
		Debug.DrawLine (curPos, curPos + dbgDir, Color.magenta);
	}

	/// <summary>
	/// Restarting from the player's current position also resets startPoint, so GetDistance
	/// afterwards measures from the detour's end.
	/// </summary>
	void SubTargetPointReached ()
	{
		// The real target is resumed at the current speed, keeping the existing maxSpeed.
		StartMove (targetPoint, maxSpeed);
	}

	void TargetPointReached ()
	{
		curPos = targetPoint;
		state = State.Stopped;
	}
}
