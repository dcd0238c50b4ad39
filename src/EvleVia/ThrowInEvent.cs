using NodeCanvas.Framework;

namespace EvleVia
{
    /// <summary>
    /// A one-shot condition: each throw-in given (EvnThrowIn) lets exactly one check succeed, and the
    /// event is written to the blackboard's throwIn for the throw-in state.
    /// </summary>
    public class ThrowInEvent : ConditionTask
    {
        private EvnThrowIn throwIn;

        protected override string OnInit()
        {
            MonoBehaviorSingleton<GameEventDispatcher>.Instance.AddListener(EvnThrowIn.NAME, OnThrowIn, "ThrowInEvent");
            return null;
        }

        protected override bool OnCheck()
        {
            if (throwIn != null)
            {
                blackboard.SetValue("throwIn", throwIn);
                throwIn = null;
                return true;
            }
            return false;
        }

        private void OnThrowIn(object sender, GameEvent e)
        {
            throwIn = (EvnThrowIn)e;
        }
    }
}
