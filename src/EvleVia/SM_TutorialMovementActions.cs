using UnityEngine;
using NodeCanvas.Framework;

namespace EvleVia
{
    public class SM_TutorialMovementActions : SM_TutorialMatchActions
    {
		/// <summary>
		/// Movement lessons never allow switching to another player.
		/// </summary>
		protected override void SetActionsAllowed()
		{
			base.SetActionsAllowed ();

			canMove = MonoBehaviorSingleton<TutorialManager>.Instance.AllowMove();
			canPass = MonoBehaviorSingleton<TutorialManager>.Instance.AllowPass();
			canShoot = MonoBehaviorSingleton<TutorialManager>.Instance.AllowShoot();
			canSelectPlayer = false;
			actionModeEnabled = false;
		}
    }
}
