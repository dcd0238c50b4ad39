/*
 * Action that succeeds only when the special kick manager is not in action mode and the tutorial
 * type is not DEFENSE, and fails otherwise.
 */
using NodeCanvas.Framework;
using UnityEngine;

namespace EvleVia
{
    public class PSM_OppNotInActionMode : ActionTask
    {
        private TutorialManager tm;
        protected override string OnInit()
        {
            tm = MonoBehaviorSingleton<TutorialManager>.Instance;
            return null;
        }

        protected override void OnExecute()
        {
            EndAction(!MonoBehaviorSingleton<SpecialKickManager>.Instance.IsInActionMode() && tm.GetTutorialType() != TutorialType.DEFENSE);
        }
    }
}
