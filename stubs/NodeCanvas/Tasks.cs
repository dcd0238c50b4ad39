// Stands in for NodeCanvas's tasks (NodeCanvas.Framework): Task, ActionTask and ConditionTask run as NodeCanvas
// runs them: OnInit once on first use, OnExecute when an action starts, OnUpdate each frame while it runs,
// EndAction(success) ends it (OnStop), OnCheck answers a condition.
using UnityEngine;

namespace NodeCanvas.Framework
{
    public abstract class Task
    {
        bool m_Initialized;
        bool m_InitFailed;

        public Component agent { get; private set; }
        public IBlackboard blackboard { get; private set; }
        public string name => GetType().Name;

        protected virtual string OnInit() => null;

        // Binds the task to its agent and blackboard; OnInit runs the first time. False if OnInit reported an error.
        internal bool Set(Component agent, IBlackboard blackboard)
        {
            this.agent = agent;
            this.blackboard = blackboard;
            if (!m_Initialized)
            {
                m_Initialized = true;
                string error = OnInit();
                if (error != null)
                {
                    m_InitFailed = true;
                    Debug.LogError(string.Format("Task '{0}' OnInit error: {1}", name, error));
                }
            }
            return !m_InitFailed;
        }
    }

    public abstract class ActionTask : Task
    {
        public bool isRunning { get; private set; }
        public float elapsedTime { get; private set; }
        internal RunStatus status { get; private set; } = RunStatus.Resting;

        protected virtual void OnExecute() { }
        protected virtual void OnUpdate() { }
        protected virtual void OnStop() { }

        // Starts the action (OnExecute) if it is not running, else runs one update. Returns Running,
        // Success or Failure.
        internal RunStatus Execute(Component agent, IBlackboard blackboard)
        {
            if (isRunning)
            {
                elapsedTime += Time.deltaTime;
                OnUpdate();
                return status;
            }
            if (!Set(agent, blackboard))
            {
                status = RunStatus.Failure;
                return status;
            }
            isRunning = true;
            elapsedTime = 0f;
            status = RunStatus.Running;
            OnExecute();
            return status;
        }

        public void EndAction() => EndAction(true);

        public void EndAction(bool success) => EndAction((bool?)success);

        // success null: the action is interrupted from outside (state left, graph stopped).
        public void EndAction(bool? success)
        {
            if (!isRunning) return;
            isRunning = false;
            status = success == null ? RunStatus.Resting : (success.Value ? RunStatus.Success : RunStatus.Failure);
            OnStop();
        }
    }

    public abstract class ConditionTask : Task
    {
        public bool invert;

        protected virtual bool OnCheck() => true;

        internal bool CheckCondition(Component agent, IBlackboard blackboard)
        {
            if (!Set(agent, blackboard)) return false;
            return invert ? !OnCheck() : OnCheck();
        }
    }
}

namespace NodeCanvas.Framework
{
    // Where an action stands (the game's src/NodeCanvas/Status.cs holds NodeCanvas's public Status enum,
    // which this library cannot see).
    internal enum RunStatus { Resting, Running, Success, Failure }
}
