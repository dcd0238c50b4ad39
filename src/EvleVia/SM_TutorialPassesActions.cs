using UnityEngine;
using NodeCanvas.Framework;

namespace EvleVia
{
    public class SM_TutorialPassesActions : SM_TutorialMatchActions
    {
		protected override void SetActionsAllowed()
		{
			base.SetActionsAllowed ();

			canMove = MonoBehaviorSingleton<TutorialManager>.Instance.AllowMove();
			canPass = MonoBehaviorSingleton<TutorialManager>.Instance.AllowPass();
			canShoot = MonoBehaviorSingleton<TutorialManager>.Instance.AllowShoot();
			canSelectPlayer = false;
			actionModeEnabled = false;
		}

		/// <summary>
		/// Re-reads the pass permission after the base update, so it changes while the step is
		/// running.
		/// </summary>
		protected override void OnUpdate() 
		{
			base.OnUpdate ();

			canPass = MonoBehaviorSingleton<TutorialManager>.Instance.AllowPass();
		}
    }
}
