/*
 * Condition that is true when the blackboard team is controlled by the CPU, read afresh on each
 * check.
 */
using NodeCanvas.Framework;

namespace NodeCanvas.Tasks.Conditions
{
    public class IsTeamControlledByCPU : ConditionTask
    {
        private Team team;

        protected override string OnInit()
        {
            team = blackboard.GetValue<Team>("team");
            return null;
        }

        protected override bool OnCheck()
        {
            return team.GetControlledBy() == TeamControlledBy.CPU;
        }
    }
}
