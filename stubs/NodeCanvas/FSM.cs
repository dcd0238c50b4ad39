// Stands in for NodeCanvas's state machines (NodeCanvas.StateMachines): FSM and FSMOwner. The FSM is read from
// its graph data (Resources/Graphs/<name>.json):
//   { "variables": { "name": value, ... },            blackboard variables with their starting values
//     "start": "State name",
//     "states": [ { "name": "...", "task": "Namespace.ActionTaskType" (or absent),
//                   "set": { "variable": value, ... },  written to the blackboard on entering the state
//                   "transitions": [ { "to": "...", and one of
//                        "on": "success" | "failure" | "finished"     the state's action ended so
//                        "condition": "Namespace.ConditionTaskType" (+ "invert": true)   checked each frame
//                        "event": "name"                              FSMOwner.SendEvent(name) } ] } ] }
// A state enters by starting its action; its transitions are checked as soon as it is entered and then each
// frame, in their order; a state without action is finished at once.
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using NodeCanvas.Framework;
using UnityEngine;

namespace NodeCanvas.StateMachines
{
    public class FSM : Graph
    {
        class Transition
        {
            public string to;
            public string on;
            public ConditionTask condition;
            public string eventName;
        }

        class State
        {
            public string name;
            public ActionTask action;
            public JObject set;
            public readonly List<Transition> transitions = new List<Transition>();
            public RunStatus status;
        }

        Dictionary<string, State> m_States;
        string m_Start;
        State m_Current;
        readonly HashSet<string> m_Events = new HashSet<string>();

        public string currentStateName => m_Current?.name;

        void Build()
        {
            m_States = new Dictionary<string, State>();
            var data = Data;
            if (data == null) return;
            m_Start = (string)data["start"];
            foreach (JObject s in data["states"])
            {
                var state = new State
                {
                    name = (string)s["name"],
                    action = GraphData.NewTask<ActionTask>(s["task"]),
                    set = s["set"] as JObject,
                };
                if (s["transitions"] is JArray ts)
                    foreach (JObject t in ts)
                    {
                        var tr = new Transition
                        {
                            to = (string)t["to"],
                            on = (string)t["on"],
                            condition = GraphData.NewTask<ConditionTask>(t["condition"]),
                            eventName = (string)t["event"],
                        };
                        if (tr.condition != null && (bool?)t["invert"] == true) tr.condition.invert = true;
                        state.transitions.Add(tr);
                    }
                m_States[state.name] = state;
            }
        }

        protected override void OnGraphStarted()
        {
            if (m_States == null) Build();
            m_Current = null;
            m_Events.Clear();
            if (m_Start != null) Enter(m_Start);
        }

        protected override void OnGraphUpdate()
        {
            if (m_Current == null) return;
            var state = m_Current;
            // An action ended from outside its update (by an event it heard) has its result already.
            if (state.status == RunStatus.Running && state.action != null)
                state.status = state.action.isRunning || state.action.status == RunStatus.Resting ? state.action.Execute(agent, blackboard) : state.action.status;
            if (m_Current == state) CheckTransitions();
            m_Events.Clear();
        }

        protected override void OnGraphStoped()
        {
            Exit();
            m_Current = null;
        }

        // Enters a state by name, leaving the current one (MatchManager's "KickOff", "Re Kick Off").
        public void TriggerState(string stateName)
        {
            if (!isRunning) return;
            if (m_States == null || !m_States.ContainsKey(stateName))
            {
                Debug.LogError(string.Format("FSM '{0}' has no state '{1}'", name, stateName));
                return;
            }
            Enter(stateName);
        }

        internal void SendEvent(string eventName)
        {
            if (!isRunning) return;
            m_Events.Add(eventName);
            CheckTransitions();
        }

        void Exit()
        {
            if (m_Current != null && m_Current.action != null && m_Current.action.isRunning)
                m_Current.action.EndAction(null);
        }

        void Enter(string stateName)
        {
            // A chain of states that end at once runs within the frame; the guard stops a loop of them.
            for (int hops = 0; hops < 32 && stateName != null; hops++)
            {
                if (!m_States.TryGetValue(stateName, out State state))
                {
                    Debug.LogError(string.Format("FSM '{0}' has no state '{1}'", name, stateName));
                    return;
                }
                Exit();
                m_Current = state;
                if (state.set != null && blackboard != null)
                    foreach (var p in state.set.Properties())
                        blackboard.SetValue(p.Name, GraphData.ToValue(p.Value));
                state.status = state.action != null ? state.action.Execute(agent, blackboard) : RunStatus.Success;
                if (m_Current != state || !isRunning) return;
                stateName = NextState(state);
            }
        }

        void CheckTransitions()
        {
            if (m_Current == null) return;
            string next = NextState(m_Current);
            if (next != null) Enter(next);
        }

        string NextState(State state)
        {
            foreach (var t in state.transitions)
            {
                bool go;
                if (t.on != null)
                    go = t.on == "finished" ? state.status == RunStatus.Success || state.status == RunStatus.Failure
                       : t.on == "success" ? state.status == RunStatus.Success
                       : t.on == "failure" && state.status == RunStatus.Failure;
                else if (t.eventName != null)
                    go = m_Events.Contains(t.eventName);
                else if (t.condition != null)
                    go = t.condition.CheckCondition(agent, blackboard);
                else
                    go = false;
                if (go) return t.to;
            }
            return null;
        }
    }

    public class FSMOwner : GraphOwner<FSM>
    {
        public void TriggerState(string stateName)
        {
            if (graph != null) graph.TriggerState(stateName);
        }

        public void SendEvent(string eventName)
        {
            if (graph != null) graph.SendEvent(eventName);
        }
    }
}
