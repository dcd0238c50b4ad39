/*
 * Tweens one transform's position, and its rotation unless a look-at target is given, from a start
 * pose to an end pose over a set time in unscaled seconds, after an optional delay, then calls a
 * callback. Init starts a tween; Update moves it through Wait and Running back to Idle; IsFinished
 * reports Idle. Only one tween exists at a time, and starting another first snaps the current one
 * to its end pose.
 */
using UnityEngine;

public delegate void InterpolationFinished();
	
public class PosAndRotInterpolator : MonoBehaviorSingleton<PosAndRotInterpolator>
{
	enum State
	{
		Idle,
		Wait,
		Running
	}
	
	Vector3 startPos;
	Vector3 endPos;
	Quaternion startQ;
	Quaternion endQ;
	float accumTime;
	private Transform objT;
	private Transform lookAtT;
	private float initialDelay;
	private InterpolationFinished cb;
	State state;
	float interpTime;
	
	void Awake()
	{
		base.Awake();
		state = State.Idle;
	}
	
	void Update()	
	{
		if(state == State.Wait)
		{
			accumTime += UnityEngine.Time.unscaledDeltaTime;
			
			if(accumTime >= initialDelay)
			{
				state = State.Running;
				accumTime = 0;
			}
		}
		else if(state == State.Running)
		{
			// accumTime is a 0-to-1 fraction. Each frame adds deltaTime / interpTime, so with
			// interpTime 2 it reaches 1 after 2 unscaled seconds. Lerp and Slerp clamp any
			// overshoot to the end pose.
			accumTime += (UnityEngine.Time.unscaledDeltaTime/interpTime);

			objT.position = Vector3.Lerp(startPos, endPos, accumTime);
			
			if(lookAtT != null)
			{
				objT.LookAt(lookAtT);
			}
			else
			{
				objT.rotation = Quaternion.Slerp(startQ, endQ, accumTime);
			}
			
			// The callback runs after state is set to Idle, so calling Init from inside it starts
			// a fresh tween without snapping this one.
			if(accumTime >= 1.0f)
			{
				state = State.Idle;
				
				if(cb != null)
				{
					cb();
				}
			}
		}
	}

	public void Init(Transform t, float time, Vector3 startPos, Vector3 endPos, Vector3 startRot, Vector3 endRot, float initialDelay = 0, Transform lookAt = null,
		InterpolationFinished cb = null)
	{
		this.interpTime = time;

		Init(t, time, startPos, endPos, Quaternion.Euler(startRot), Quaternion.Euler(endRot), initialDelay, lookAt, cb);
	}
	
	public void Init(Transform t, float time, Vector3 startPos, Vector3 endPos, Quaternion startQ, Quaternion endQ, float initialDelay = 0, Transform lookAt = null,
		InterpolationFinished cb = null)
	{
		this.interpTime = time;
		
		if(state != State.Idle)
		{
			// The interrupted tween is finished at its own stored end position and rotation.
			objT.position = this.endPos;
			
			if(lookAtT != null)
			{
				objT.LookAt(lookAtT);
			}
			else
			{
				objT.rotation = this.endQ;
			}
			
			state = State.Idle;
		}

		objT = t;
		lookAtT = lookAt;
		this.startPos = startPos;
		this.endPos = endPos;
		this.startQ = startQ;
		this.endQ = endQ;		
		this.cb = cb;
		this.initialDelay = initialDelay;
		
		accumTime = 0;
		// The object is placed at the start pose right away, even while the delay is still
		// counting.
		objT.position = startPos;
		
		if(lookAtT != null)
		{
			objT.LookAt(lookAtT);
		}
		else
		{
			objT.rotation = startQ;
		}
		
		if(initialDelay > 0.0f)
		{
			state = State.Wait;
		}
		else
		{
			state = State.Running;
		}
	}
	
	public bool IsFinished()
	{
		return state == State.Idle;
	}

	/// <summary>
	/// Position is always Lerp(startPos, endPos, fraction), so moving the end shifts the current
	/// position at once by the fraction already done times the change.
	/// </summary>
	public void UpdateEndPos(Vector3 endPos)
	{
		this.endPos = endPos;
	}
	
}
