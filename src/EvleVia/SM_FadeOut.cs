/*
 * Fades the screen out over half the blackboard "targetTime" and ends when the transition reports
 * completion; if the fader is already faded out, it ends at once.
 */
using UnityEngine;

namespace EvleVia
{
	public class SM_FadeOut : FFActionTask 
	{
		public SM_FadeOut()
		{
			
		}

		protected override void OnExecute()
		{
			if(MonoBehaviorSingleton<CameraFader>.Instance.IsFadeOut() == false)
			{
				float targetTime = blackboard.GetValue<float>("targetTime");
				MonoBehaviorSingleton<TransitionManager>.Instance.StartTransition(TransitionType.FaderFadeOut, targetTime/2.0f, OnFadeOutEnd);
			}
			else
			{
				OnFadeOutEnd();
			}

		}

		void OnFadeOutEnd()
		{
			EndAction();
		}		
	}
}
