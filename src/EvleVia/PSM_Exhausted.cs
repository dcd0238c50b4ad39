/*
 * Behavior-tree action that fails when the current player is locked; otherwise it starts the
 * player's exhausted action with arguments 2 and true and succeeds at once.
 */
using NodeCanvas.Framework;
using UnityEngine;

namespace EvleVia
{
    public class PSM_Exhausted : ActionTask
    {
        private PlayerLogic currentPlayer;

        protected override string OnInit()
        {
            currentPlayer = blackboard.GetValue<PlayerLogic>("currentPlayer");
            return null;
        }

        protected override void OnExecute()
        {
            if (currentPlayer.IsLocked())
            {
                EndAction(false);
                return;
            }

            currentPlayer.StartAction_Exhausted(2, true);
            EndAction(true);            
        }
    }
}
