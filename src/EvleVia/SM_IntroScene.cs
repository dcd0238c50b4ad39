/*
 * Enters the intro state: it hides the player reference, scoreboard, pause and gamepad UI,
 * deactivates the game camera object and sets the fader alpha to 1, then ends immediately.
 */
using UnityEngine;

namespace EvleVia
{
	public class SM_IntroScene : FFActionTask 
	{
		public SM_IntroScene()
		{
			
		}

		public override MatchStateType GetStateType()
		{
			return MatchStateType.IntroScene;
		}

		protected override void OnExecute()
		{
			MonoBehaviorSingleton<MatchManager>.Instance.SetCurrentState(this);
			MonoBehaviorSingleton<PlayerReferenceUI>.Instance.Hide();
			MonoBehaviorSingleton<Scoreboard>.Instance.HideScoreboard();
			MonoBehaviorSingleton<PauseButton>.Instance.Hide();
			MonoBehaviorSingleton<GamepadUI>.Instance.Hide();
				
			MonoBehaviorSingleton<GameCamera>.Instance.gameObject.SetActive(false);
			MonoBehaviorSingleton<CameraFader>.Instance.alpha = 1.0f;

			EndAction(true);
		}
	}
}
