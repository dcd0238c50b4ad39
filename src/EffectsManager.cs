/*
 * A singleton that forwards on and off requests to the ShineEffect on the same object. Turning it
 * on only restarts the cycle from OFF, not while it is already waiting or shining.
 */
using UnityEngine;

public class EffectsManager : MonoBehaviorSingleton<EffectsManager>
{
    private ShineEffect shineEffect;

	protected override void Initialize()
	{
		shineEffect = GetComponent<ShineEffect>();
    }

	public void TurnOnShineEffect()
	{
		if(shineEffect.IsOff())
			shineEffect.SetState(ShineEffect.ShineState.WAITING);
	}

	public void TurnOffShineEffect()
	{
		shineEffect.SetState(ShineEffect.ShineState.OFF);
	}
}
