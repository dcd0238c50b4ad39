// Stands in for NodeCanvas's reflected tasks (NodeCanvas.Tasks.Actions.ExecuteFunction_Multiplatform and
// NodeCanvas.Tasks.Conditions.CheckFunction_Multiplatform): a graph calls a public method of a component on its
// agent's GameObject, named "ComponentType.Method"; optional parameters take their defaults.
using System.Linq;
using System.Reflection;
using NodeCanvas.Framework;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
    // Calls the method and ends at once: with the method's result if it answers a bool, else with success.
    public class ExecuteFunction_Multiplatform : ActionTask
    {
        public string function;

        protected override void OnExecute()
        {
            EndAction(!(ReflectedCall.Invoke(agent, function) is bool ok) || ok);
        }
    }
}

namespace NodeCanvas.Tasks.Conditions
{
    // True when the method answers true.
    public class CheckFunction_Multiplatform : ConditionTask
    {
        public string function;

        protected override bool OnCheck()
        {
            return ReflectedCall.Invoke(agent, function) is bool ok && ok;
        }
    }
}

namespace NodeCanvas.Framework
{
    internal static class ReflectedCall
    {
        internal static object Invoke(Component agent, string function)
        {
            int dot = function.LastIndexOf('.');
            Component target = agent.GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == function.Substring(0, dot));
            MethodInfo method = target?.GetType().GetMethods().FirstOrDefault(m => m.Name == function.Substring(dot + 1) && m.GetParameters().All(p => p.IsOptional));
            if (method == null)
            {
                Debug.LogError(string.Format("Graph task: no {0} on {1}", function, agent.name));
                return null;
            }
            return method.Invoke(target, method.GetParameters().Select(p => p.DefaultValue).ToArray());
        }
    }
}
