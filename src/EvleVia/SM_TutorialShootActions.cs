using UnityEngine;
using NodeCanvas.Framework;

namespace EvleVia
{
    public class SM_TutorialShootActions : SM_TutorialMatchActions
    {
		/// <summary>
		/// canShoot is read again in OnUpdate so the lesson can allow the shot partway through.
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

		protected override void OnUpdate() 
		{
			base.OnUpdate ();

			canShoot = MonoBehaviorSingleton<TutorialManager>.Instance.AllowShoot();
		}
    }
}
