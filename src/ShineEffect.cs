/*
 * Cycles between 1 s of WAITING and 1.2 s of SHINING on unscaled time. During SHINING it sweeps
 * the global shader float "ShinePosition" from 0.5 to 0.7. OFF freezes the cycle and leaves the
 * global at its last value.
 */
using UnityEngine;
using UnityEngine.UI;
using telvenia.math;

[RequireComponent(typeof(Image))]
public class ShineEffect : MonoBehaviour 
{

	public enum ShineState{OFF, WAITING, SHINING}
	
	const float SHINE_TIME = 1.2f;
	const float WAIT_TIME = 1f;
	const float SHINE_POS_MIN = 0.5f;
	const float SHINE_POS_MAX = 0.7f;
	const string SHINE_VAR = "ShinePosition";


	CounterTimer timer;
	ShineState currentState = ShineState.WAITING;


	float shinePosition;

    private void Start()
	{
		timer = new CounterTimer();
		
		// Starts waiting; the timer must exist before SetState, which is why it is created first.
		SetState(ShineState.WAITING);
    }

    public void SetState(ShineState newState)
	{
		switch(newState)
		{
			case ShineState.WAITING:
				timer.Reset(WAIT_TIME);
				// Only the local value resets here. The shader global keeps its last value until
				// the next SHINING frame.
				shinePosition = 0;
				break;
			case ShineState.SHINING:
				timer.Reset(SHINE_TIME);
				break;
		}

		// OFF and SHINING leave shinePosition untouched, and OFF does not touch the timer either.
		currentState = newState;
    }

    public bool IsOff()
    {
    	return currentState == ShineState.OFF;
    }

    private void Update()
	{
		switch(currentState)
		{
			case ShineState.OFF:break;
			case ShineState.WAITING:
				timer.Update(Time.unscaledDeltaTime);
				if(timer.Finished)
					SetState(ShineState.SHINING);
				break;
			case ShineState.SHINING:
				timer.Update(Time.unscaledDeltaTime);
				// A normalized time of 0.5 gives 0.6.
				shinePosition = Mathf.Lerp(SHINE_POS_MIN, SHINE_POS_MAX, timer.NormalizedTime);
				Shader.SetGlobalFloat(SHINE_VAR, shinePosition);
				if(timer.Finished)
					SetState(ShineState.WAITING);
				break;
		}
    }

}
