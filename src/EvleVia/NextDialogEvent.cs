/*
 * NodeCanvas condition that latches the EvnNextTutorialDialog event: OnInit subscribes through
 * GameEventDispatcher, the handler raises a flag, and OnCheck reports that flag once.
 */
using UnityEngine;
using NodeCanvas.Framework;

namespace EvleVia
{
    public class NextDialogEvent : ConditionTask
    {
        private bool signal = false;

        protected override string OnInit()
        {
            MonoBehaviorSingleton<GameEventDispatcher>.Instance.AddListener("EvnNextTutorialDialog", OnNextDialog, "NextDialogEvent");
            return null;
        }

        protected override bool OnCheck()
        {
            if (signal)
            {
                // Clearing the flag here means each event satisfies one check, and several events
                // between two checks still yield a single true.
                signal = false;
                return true;
            }
            return false;
        }

        private void OnNextDialog(object sender, GameEvent e)
        {
            signal = true;
        }
    }
}
