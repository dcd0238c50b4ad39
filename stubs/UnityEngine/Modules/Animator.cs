// Stands in for UnityEngine.Animator, AnimatorStateInfo, AnimatorControllerParameter and
// StateMachineBehaviour (Unity engine animation module). No clips play: the Animator keeps its
// parameters, and its current state is the one last played (Play/CrossFade) or triggered (a trigger
// enters the state of the same name). normalizedTime grows one unit per second (times speed) from
// then on; a triggered state is left after one unit, back to the default state.
// Stand-in extra: Animator.RegisterStateBehaviour(state, behaviour) attaches a StateMachineBehaviour
// to a state name (what an animator controller asset does in Unity), to get OnStateEnter/OnStateExit;
// Animator.RegisterAnimationEvent(state, time, function) stands in for a clip's animation event: the
// function is sent to the animator's object as the state's normalizedTime passes that time ("" is the
// default state).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    public class AnimatorControllerParameter
    {
        public string name { get; set; }
        public AnimatorControllerParameterType type { get; set; }
        public float defaultFloat { get; set; }
        public int defaultInt { get; set; }
        public bool defaultBool { get; set; }
        public int nameHash => Animator.StringToHash(name);
    }

    public struct AnimatorStateInfo
    {
        internal string m_Name;
        public float normalizedTime { get; internal set; }
        public float length => 1f;
        public int shortNameHash => Animator.StringToHash(m_Name);
        public bool IsName(string name) => name == m_Name;
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        static readonly Dictionary<string, List<StateMachineBehaviour>> s_StateBehaviours = new Dictionary<string, List<StateMachineBehaviour>>();
        static readonly List<(string state, float time, string function)> s_Events = new List<(string, float, string)>();

        readonly Dictionary<string, AnimatorControllerParameter> m_Params = new Dictionary<string, AnimatorControllerParameter>();
        readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();
        string m_State = "";
        bool m_StateFromTrigger;
        float m_Time;

        public float speed { get; set; } = 1f;
        public bool isInitialized => true;

        public static void RegisterStateBehaviour(string stateName, StateMachineBehaviour behaviour)
        {
            if (!s_StateBehaviours.TryGetValue(stateName, out var list)) s_StateBehaviours[stateName] = list = new List<StateMachineBehaviour>();
            list.Add(behaviour);
        }

        public static void RegisterAnimationEvent(string stateName, float normalizedTime, string functionName)
        {
            if (!s_Events.Contains((stateName, normalizedTime, functionName))) s_Events.Add((stateName, normalizedTime, functionName));
        }

        public static int StringToHash(string name) => name == null ? 0 : name.Aggregate(17, (h, ch) => unchecked(h * 31 + ch));

        // ---- parameters ----
        public AnimatorControllerParameter[] parameters => m_Params.Values.ToArray();
        public int parameterCount => m_Params.Count;
        public AnimatorControllerParameter GetParameter(int index) => parameters[index];

        void Set(string name, AnimatorControllerParameterType type, object value)
        {
            if (!m_Params.ContainsKey(name)) m_Params[name] = new AnimatorControllerParameter { name = name, type = type };
            m_Values[name] = value;
        }
        T Get<T>(string name) => m_Values.TryGetValue(name, out var v) && v is T t ? t : default;

        public void SetFloat(string name, float value) => Set(name, AnimatorControllerParameterType.Float, value);
        public float GetFloat(string name) => Get<float>(name);
        public void SetInteger(string name, int value) => Set(name, AnimatorControllerParameterType.Int, value);
        public int GetInteger(string name) => Get<int>(name);
        public void SetBool(string name, bool value) => Set(name, AnimatorControllerParameterType.Bool, value);
        public bool GetBool(string name) => Get<bool>(name);

        public void SetTrigger(string name)
        {
            Set(name, AnimatorControllerParameterType.Trigger, true);
            Enter(name, true);
            m_Values[name] = false;   // consumed by the transition it started
        }
        public void ResetTrigger(string name) => Set(name, AnimatorControllerParameterType.Trigger, false);

        // ---- states ----
        public void Play(string stateName) => Play(stateName, -1, 0f);
        public void Play(string stateName, int layer) => Play(stateName, layer, 0f);
        public void Play(string stateName, int layer, float normalizedTime)
        {
            Enter(stateName, false);
            m_Time = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
        }
        public void CrossFade(string stateName, float normalizedTransitionDuration) => Play(stateName);
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer) => Play(stateName, layer);
        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration) => Play(stateName);

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { m_Name = m_State, normalizedTime = m_Time };

        void Enter(string state, bool fromTrigger)
        {
            Exit();
            m_State = state;
            m_StateFromTrigger = fromTrigger;
            m_Time = 0f;
            foreach (var b in Behaviours(state)) b.OnStateEnter(this, GetCurrentAnimatorStateInfo(0), 0);
        }

        void Exit()
        {
            var info = GetCurrentAnimatorStateInfo(0);
            string state = m_State;
            m_State = "";
            m_StateFromTrigger = false;
            foreach (var b in Behaviours(state)) b.OnStateExit(this, info, 0);
        }

        static List<StateMachineBehaviour> Behaviours(string state) =>
            state != null && s_StateBehaviours.TryGetValue(state, out var list) ? list.ToList() : new List<StateMachineBehaviour>();

        // Back to the initial state with every parameter at its default.
        public void Rebind()
        {
            foreach (var p in m_Params.Values)
                m_Values[p.name] = p.type == AnimatorControllerParameterType.Float ? (object)p.defaultFloat
                                 : p.type == AnimatorControllerParameterType.Int ? p.defaultInt
                                 : p.type == AnimatorControllerParameterType.Bool ? p.defaultBool : (object)false;
            m_State = "";
            m_StateFromTrigger = false;
            m_Time = 0f;
        }

        // ---- IK (nothing to pose) ----
        public void SetLookAtPosition(Vector3 lookAtPosition) { }
        public void SetLookAtWeight(float weight) { }

        // ---- time ----
        public void Update(float deltaTime)
        {
            float before = m_Time;
            m_Time += deltaTime * speed;
            foreach (var e in s_Events.ToArray())
                if (e.state == m_State && before < e.time && m_Time >= e.time)
                    gameObject.SendMessage(e.function, SendMessageOptions.DontRequireReceiver);
            if (m_State.Length > 0)
                foreach (var b in Behaviours(m_State)) b.OnStateUpdate(this, GetCurrentAnimatorStateInfo(0), 0);
            if (m_StateFromTrigger && m_Time >= 1f) Enter("", false);
        }

        // Called by the stand-in's frame loop each frame while enabled and active.
        void Update() => Update(Time.deltaTime);
    }
}
