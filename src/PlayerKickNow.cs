/*
 * Dispatches the kick-now event when its animator state exits, but only while the match is
 * playing, in a penalty, or kicking to targets.
 */
using UnityEngine;

public class PlayerKickNow : StateMachineBehaviour
{
	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		switch (MonoBehaviorSingleton<MatchManager>.Instance.GetMatchStateType())
		{
			case MatchStateType.Playing:
			case MatchStateType.Penalty:
			case MatchStateType.KickToTargets:

				MonoBehaviorSingleton<GameEventDispatcher>.Instance.Dispatch(this, EvnKickNow.notifier);
				break;
		}
	}
}
