/*
 * Tutorial state-machine action that switches TutorialManager to running-on-match and registers
 * itself as MatchManager's current Playing state. On its first execution only, it also gives the
 * ball to the blackboard's team, shows PlayerReferenceUI and resets both teams. It then ends
 * successfully within the same call.
 */
using UnityEngine;
using NodeCanvas.Framework;

namespace EvleVia
{
    public class SM_TutorialActions : FFActionTask
    {
        TeamSide teamSide;
        bool matchStarted = false;

        public override MatchStateType GetStateType() { 
			return MatchStateType.Playing; 
		}

		protected override string OnInit() {
            // The blackboard stores the side as an int under teamSideInt, and it is cast straight
            // to TeamSide.
            teamSide = (TeamSide)blackboard.GetValue<int>("teamSideInt");
			return null;
		}

		protected override void OnExecute() 
        {
           	MonoBehaviorSingleton<TutorialManager>.Instance.SetState(TutorialManagerStates.RUNNING_ON_MATCH);
            MonoBehaviorSingleton<MatchManager>.Instance.SetCurrentState(this);

			// matchStarted lives on this task instance, so when the task runs again only the state
			// registration is repeated.
			if(!matchStarted)
			{
                matchStarted = true;

                MonoBehaviorSingleton<Ball>.Instance.SetTeamOwner(MonoBehaviorSingleton<TeamManager>.Instance.GetTeam(teamSide));

                MonoBehaviorSingleton<PlayerReferenceUI>.Instance.Show();

                //Reset both teams so that the presetted dynamic intercepts are updated.
                if (MonoBehaviorSingleton<TeamManager>.Instance.GetTeam1() != null)
                {
                    MonoBehaviorSingleton<TeamManager>.Instance.GetTeam1().Reset();
                }
                if (MonoBehaviorSingleton<TeamManager>.Instance.GetTeam2() != null)
                {
                    MonoBehaviorSingleton<TeamManager>.Instance.GetTeam2().Reset();
                }
			}


			EndAction (true);
		}
    }
}
