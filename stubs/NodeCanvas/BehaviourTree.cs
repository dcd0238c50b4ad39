// Stands in for NodeCanvas's behaviour trees (NodeCanvas.BehaviourTrees): BehaviourTree and BehaviourTreeOwner.
// The tree is read from its graph data (Resources/Graphs/<name>.json):
//   { "variables": { ... }, "root": node }   where a node is one of
//   { "selector": [nodes] }   the first child that does not fail decides
//   { "sequence": [nodes] }   the children in order while they succeed
//   { "condition": "Namespace.ConditionTaskType", "invert": false }
//   { "action": "Namespace.ActionTaskType" }   Running while the action runs
// Other keys of a condition or action node set the task's public fields of those names
// (e.g. { "action": "NodeCanvas.Tasks.Actions.ExecuteFunction_Multiplatform", "function": "PlayerLogic.StartAction_RunToBall" }).
// Each Tick evaluates the tree once from the root; a running action left out of a tick is interrupted.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using NodeCanvas.Framework;
using UnityEngine;

namespace NodeCanvas.BehaviourTrees
{
    public class BehaviourTree : Graph
    {
        abstract class Node
        {
            public abstract RunStatus Tick(BehaviourTree bt);
        }

        class Composite : Node
        {
            public bool isSelector;
            public Node[] children;

            public override RunStatus Tick(BehaviourTree bt)
            {
                foreach (var c in children)
                {
                    var s = c.Tick(bt);
                    if (isSelector ? s != RunStatus.Failure : s != RunStatus.Success) return s;
                }
                return isSelector ? RunStatus.Failure : RunStatus.Success;
            }
        }

        class ConditionNode : Node
        {
            public ConditionTask task;
            public override RunStatus Tick(BehaviourTree bt) =>
                task == null || task.CheckCondition(bt.agent, bt.blackboard) ? RunStatus.Success : RunStatus.Failure;
        }

        class ActionNode : Node
        {
            public ActionTask task;
            public override RunStatus Tick(BehaviourTree bt)
            {
                if (task == null) return RunStatus.Success;
                bt.m_Ticked.Add(task);
                var s = task.Execute(bt.agent, bt.blackboard);
                return s == RunStatus.Resting ? RunStatus.Failure : s;
            }
        }

        Node m_Root;
        readonly HashSet<ActionTask> m_Ticked = new HashSet<ActionTask>();
        readonly List<ActionTask> m_Actions = new List<ActionTask>();

        Node Build(JObject n)
        {
            if (n["selector"] is JArray sel) return new Composite { isSelector = true, children = sel.Cast<JObject>().Select(Build).ToArray() };
            if (n["sequence"] is JArray seq) return new Composite { isSelector = false, children = seq.Cast<JObject>().Select(Build).ToArray() };
            if (n["condition"] != null)
            {
                var c = SetFields(GraphData.NewTask<ConditionTask>(n["condition"]), n);
                if (c != null && (bool?)n["invert"] == true) c.invert = true;
                return new ConditionNode { task = c };
            }
            var a = SetFields(GraphData.NewTask<ActionTask>(n["action"]), n);
            if (a != null) m_Actions.Add(a);
            return new ActionNode { task = a };
        }

        static T SetFields<T>(T task, JObject n) where T : Task
        {
            if (task != null)
                foreach (var p in n.Properties())
                    if (task.GetType().GetField(p.Name) is System.Reflection.FieldInfo f) f.SetValue(task, p.Value.ToObject(f.FieldType));
            return task;
        }

        protected override void OnGraphStarted()
        {
            if (m_Root == null && Data != null && Data["root"] is JObject root) m_Root = Build(root);
        }

        protected override void OnGraphUpdate()
        {
            if (m_Root == null) return;
            m_Ticked.Clear();
            m_Root.Tick(this);
            foreach (var a in m_Actions)
                if (a.isRunning && !m_Ticked.Contains(a)) a.EndAction(null);
        }

        protected override void OnGraphStoped()
        {
            foreach (var a in m_Actions)
                if (a.isRunning) a.EndAction(null);
        }
    }

    public class BehaviourTreeOwner : GraphOwner<BehaviourTree>
    {
        // Whether the tree runs on its own each frame; the game sets it false and ticks the tree by hand.
        public bool repeat = true;

        protected override void Update()
        {
            if (repeat) base.Update();
        }

        // Evaluates the tree once, starting it on first use.
        public void Tick()
        {
            if (graph == null) return;
            if (!graph.isRunning) StartBehaviour();
            graph.UpdateGraph();
        }
    }
}
