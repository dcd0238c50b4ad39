using UnityEngine;

namespace EvleVia
{
    /// <summary>
    /// A throw-in (the blackboard's throwIn): the team's field player nearest to the event's point
    /// on the side line takes the ball there and throws it to his nearest teammate (PA_ThrowIn),
    /// and play goes on.
    /// </summary>
    public class MS_ThrowIn : FFActionTask
    {
        protected override void OnExecute()
        {
            MonoBehaviorSingleton<MatchManager>.Instance.SetCurrentState(this);

            EvnThrowIn throwIn = blackboard.GetValue<EvnThrowIn>("throwIn");
            Team team = MonoBehaviorSingleton<TeamManager>.Instance.GetTeam(throwIn.GetTeamSide());
            float halfWidth = MonoBehaviorSingleton<Field>.Instance.GetWidth() / 2f;
            Vector3 linePos = new Vector3(throwIn.IsLeftSide() ? halfWidth : -halfWidth, 0f, throwIn.GetZPos());

            PlayerLogic thrower = PlayerLogicHelper.GetClosestPlayer(team, linePos, false);
            PlayerLogic receiver = PlayerLogicHelper.GetClosestPlayer(thrower, team);
            thrower.SetPosition(linePos);
            thrower.FaceAt(receiver);
            MonoBehaviorSingleton<Ball>.Instance.SetPlayerOwner(thrower);
            thrower.StartAction_ThrowIn();
            ((PA_ThrowIn)thrower.GetCurrentAction()).ThrowTo(receiver);

            EndAction();
        }
    }
}
