// Stands in for NodeCanvas's Graph and GraphOwner (NodeCanvas.Framework). A graph is data: the graph object's
// name picks the file Resources/Graphs/<name>.json, loaded the first time the graph starts. The owner
// component runs its graph over the frames with its agent and blackboard.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace NodeCanvas.Framework
{
    public abstract class Graph : ScriptableObject
    {
        static readonly Dictionary<string, JObject> s_Data = new Dictionary<string, JObject>();

        public Component agent { get; private set; }
        public IBlackboard blackboard { get; private set; }
        public bool isRunning { get; private set; }

        // The graph's data, from Resources/Graphs/<name>.json; null if there is none.
        internal JObject Data
        {
            get
            {
                if (!s_Data.TryGetValue(name, out JObject data))
                {
                    var asset = Resources.Load<TextAsset>("Graphs/" + name);
                    if (asset == null) Debug.LogError(string.Format("Graph '{0}': no Resources/Graphs/{0}.json", name));
                    else data = JObject.Parse(asset.text);
                    s_Data[name] = data;
                }
                return data;
            }
        }

        internal void StartGraph(Component agent, IBlackboard blackboard)
        {
            if (isRunning) Stop();
            this.agent = agent;
            this.blackboard = blackboard;
            var data = Data;
            if (data == null) return;
            // The graph's variables with their starting values, for those the blackboard does not hold yet.
            if (data["variables"] is JObject vars && blackboard is Blackboard bb)
                foreach (var p in vars.Properties())
                    if (!bb.HasVariable(p.Name)) bb.SetValue(p.Name, GraphData.ToValue(p.Value));
            isRunning = true;
            OnGraphStarted();
        }

        internal void UpdateGraph()
        {
            if (isRunning) OnGraphUpdate();
        }

        internal void Stop()
        {
            if (!isRunning) return;
            isRunning = false;
            OnGraphStoped();
        }

        protected abstract void OnGraphStarted();
        protected abstract void OnGraphUpdate();
        protected abstract void OnGraphStoped();
    }

    // Turns graph data into tasks and values.
    internal static class GraphData
    {
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        internal static Type FindType(string typeName)
        {
            if (s_Types.TryGetValue(typeName, out Type t)) return t;
            t = AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => a.GetType(typeName, false))
                .FirstOrDefault(x => x != null);
            if (t == null) Debug.LogWarning(string.Format("Graph data names task type '{0}', which does not exist: its node does nothing", typeName));
            s_Types[typeName] = t;
            return t;
        }

        internal static T NewTask<T>(JToken typeName) where T : Task
        {
            if (typeName == null || typeName.Type == JTokenType.Null) return null;
            var t = FindType((string)typeName);
            return t == null ? null : (T)Activator.CreateInstance(t);
        }

        // A JSON value as a blackboard value: numbers are floats (or ints when written without a point),
        // [r, g, b, a] is a Color.
        internal static object ToValue(JToken v)
        {
            switch (v.Type)
            {
                case JTokenType.Integer: return (int)v;
                case JTokenType.Float: return (float)v;
                case JTokenType.Boolean: return (bool)v;
                case JTokenType.String: return (string)v;
                case JTokenType.Array:
                    var a = v.Select(x => (float)x).ToArray();
                    return new Color(a[0], a[1], a[2], a.Length > 3 ? a[3] : 1f);
                default: return null;
            }
        }
    }

    public abstract class GraphOwner : MonoBehaviour
    {
        IBlackboard m_Blackboard;
        bool m_Started;

        public abstract Graph graphBase { get; }

        // The owner's Blackboard component, as NodeCanvas adds one with the owner.
        public IBlackboard blackboard
        {
            get
            {
                if (m_Blackboard == null)
                    m_Blackboard = GetComponent<Blackboard>() ?? gameObject.AddComponent<Blackboard>();
                return m_Blackboard;
            }
            set => m_Blackboard = value;
        }

        public void StartBehaviour()
        {
            m_Started = true;
            if (graphBase != null) graphBase.StartGraph(this, blackboard);
        }

        public void StopBehaviour()
        {
            m_Started = false;
            if (graphBase != null) graphBase.Stop();
        }

        protected virtual void Update()
        {
            if (m_Started && graphBase != null) graphBase.UpdateGraph();
        }

        protected virtual void OnDestroy()
        {
            if (graphBase != null) graphBase.Stop();
        }
    }

    public abstract class GraphOwner<T> : GraphOwner where T : Graph
    {
        T m_Graph;

        // As NodeCanvas does, each owner runs its own instance of the graph it is given, so owners given the
        // same graph asset keep their own states. Swapping the graph stops the instance that ran.
        public T graph
        {
            get => m_Graph;
            set
            {
                if (m_Graph == value) return;
                if (m_Graph != null) m_Graph.Stop();
                m_Graph = value == null ? null : (T)ScriptableObject.CreateInstance(value.GetType());
                if (m_Graph != null) m_Graph.name = value.name;
            }
        }

        public override Graph graphBase => m_Graph;

        // An owner made from a prefab that names a graph asset runs its own instance of it, not the prefab's.
        protected virtual void Awake()
        {
            var asset = m_Graph;
            m_Graph = null;
            graph = asset;
        }
    }
}
