/*
 * On leaving its animator state, dispatches the tackle-now event through GameEventDispatcher, but
 * only while the match is Playing.
 */
using UnityEngine;

public class PlayerTackleNow : StateMachineBehaviour
{
	override public void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		var ms = MonoBehaviorSingleton<MatchManager>.Instance.GetMatchStateType ();
		// only send event when in match
		if (ms == MatchStateType.Playing) {
			MonoBehaviorSingleton<GameEventDispatcher>.Instance.Dispatch(this, EvnTackleNow.notifier);
		}
	}
}
