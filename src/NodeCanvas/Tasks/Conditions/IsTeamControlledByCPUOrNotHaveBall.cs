/*
 * Condition that is true when the current player is not locked and either its team is
 * CPU-controlled or it is not the player the team manager reports as controlled.
 */
using NodeCanvas.Framework;

namespace NodeCanvas.Tasks.Conditions
{
    public class IsTeamControlledByCPUOrNotHaveBall : ConditionTask
    {
        private Team team;
        private PlayerLogic currentPlayer;

        protected override string OnInit()
        {
            team = blackboard.GetValue<Team>("team");
            currentPlayer = blackboard.GetValue<PlayerLogic>("currentPlayer");
            return null;
        }

        protected override bool OnCheck()
        {
            bool teamControlledByCpu = team.GetControlledBy() == TeamControlledBy.CPU;
            bool differentFromControlledPlayer = currentPlayer != MonoBehaviorSingleton<TeamManager>.Instance.GetControlledPlayer();
            bool areLocked = currentPlayer.IsLocked();

            // A locked player always yields false, even on a CPU team.
            return (teamControlledByCpu|| differentFromControlledPlayer) && !areLocked;
        }
    }
}
