using NodeCanvas.Framework;
using UnityEngine;

namespace EvleVia
{
    /// <summary>
    /// Base of the match states run by the match FSM: a state names its MatchStateType and MatchManager
    /// forwards the player's input to the current state through these handlers. A state only overrides
    /// the input it reacts to; the rest is ignored.
    /// </summary>
    public class FFActionTask : ActionTask
    {
        public virtual MatchStateType GetStateType()
        {
            return MatchStateType.Unknown;
        }

        public virtual void OnMove(Vector2 deltaPos)
        {
        }

        public virtual void OnSwipe(Vector2 swipeDir, Vector3 wp1, Vector3 wp2)
        {
        }

        public virtual void OnTapDown(Vector2 screenPos)
        {
        }

        public virtual void OnDualTap()
        {
        }

        public virtual void OnSprintKeyDown()
        {
        }

        public virtual void OnSprintKeyUp()
        {
        }

        public virtual void OnActionPassDown()
        {
        }

        public virtual void OnActionPassUp()
        {
        }

        public virtual void OnActionShootDown()
        {
        }

        public virtual void OnActionShootUp()
        {
        }

        public virtual void OnActionEnterActionModeDown()
        {
        }

        public virtual void OnDribbleDown()
        {
        }

        public virtual void OnTackleDown()
        {
        }

        public virtual void OnTackleUp()
        {
        }

        public virtual void OnCancel()
        {
        }

        public virtual void GoalKeeperFlyToBall(bool willBeGoal, Vector3 goalPos, float eta)
        {
        }
    }
}
