/*
 * Fades the screen in over half the blackboard "targetTime", timing itself with unscaled time
 * instead of waiting for the callback; a targetTime of 2 gives a 1 s fade, after which alpha is
 * forced to 0 and the task ends.
 */
using UnityEngine;

namespace EvleVia
{
	public class SM_FadeIn : FFActionTask 
	{
		float accumTime = 0;
		float targetTime;
		
		public SM_FadeIn()
		{
			
		}

		protected override void OnExecute()
		{
			targetTime = blackboard.GetValue<float>("targetTime");
			MonoBehaviorSingleton<TransitionManager>.Instance.StartTransition(TransitionType.FaderFadeIn, targetTime/2.0f, OnFadeInEnd);
			
			accumTime = 0f;

		}

		protected override void OnUpdate()
		{
			accumTime += Time.unscaledDeltaTime;
			if(accumTime > targetTime/2.0f)
			{
				// float.MinValue keeps the running sum far below the threshold, so a later update
				// cannot end the task again.
				accumTime = float.MinValue;
				MonoBehaviorSingleton<CameraFader>.Instance.alpha = 0f;
				EndAction(true);
			}
		}

		void OnFadeInEnd()
		{

		}
	}
}
