/*
 * Defense tutorial phase: moving, passing and shooting follow TutorialManager's permissions,
 * player selection is always allowed so the pass button can switch players, and action mode is
 * off.
 */
using UnityEngine;
using NodeCanvas.Framework;

namespace EvleVia
{
    public class SM_TutorialDefenseActions : SM_TutorialMatchActions
    {
		protected override void SetActionsAllowed()
		{
			base.SetActionsAllowed ();
			
			canMove = MonoBehaviorSingleton<TutorialManager>.Instance.AllowMove();
			canPass = MonoBehaviorSingleton<TutorialManager>.Instance.AllowPass();
			canShoot = MonoBehaviorSingleton<TutorialManager>.Instance.AllowShoot();
			canSelectPlayer = true;
			actionModeEnabled = false;
		}
    }
}
