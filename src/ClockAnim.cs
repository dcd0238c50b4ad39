/*
 * Animates a two-needle clock on unscaled time, so it keeps moving while timeScale is 0. needle2
 * spins steadily, while needle1 alternates between waiting and a quarter-turn sweep.
 */
using UnityEngine;

public class ClockAnim : MonoBehaviour
{
	private enum State
	{
		Waiting,
		Rotating
	}

	public Transform needle1;

	public Transform needle2;

	public float needle1Waiting = 1f;

	public float needle1RotatingTime = 0.5f;

	public float needle2Speed = 10f;

	private State state;

	private float accumTime;

	private float startAngle;

	private void Start()
	{
		state = State.Waiting;
		startAngle = 0f;
	}

	private void Update()
	{
		// A negative z angle turns the needle clockwise; with needle2Speed 10 it moves 10 degrees
		// per real second.
		needle2.Rotate(new Vector3(0f, 0f, Time.unscaledDeltaTime * (0f - needle2Speed)));
		switch (state)
		{
		case State.Waiting:
			// accumTime is a 0..1 fraction of the phase; with needle1Waiting 1 it passes 1 after
			// one real second.
			accumTime += Time.unscaledDeltaTime / needle1Waiting;
			if (accumTime > 1f)
			{
				accumTime = 0f;
				state = State.Rotating;
			}
			break;
		case State.Rotating:
			accumTime += Time.unscaledDeltaTime / needle1RotatingTime;
			needle1.localRotation = Quaternion.Euler(new Vector3(0f, 0f, Mathf.Lerp(startAngle, startAngle + 90f, accumTime) * -1f));
			if (accumTime > 1f)
			{
				accumTime = 0f;
				startAngle += 90f;
				// Snaps to the exact multiple of 90 degrees, so overshoot past accumTime 1 does
				// not build up over many turns.
				needle1.localRotation = Quaternion.Euler(new Vector3(0f, 0f, startAngle * -1f));
				state = State.Waiting;
			}
			break;
		}
	}
}
