// Stands in for NodeCanvas's Blackboard and BBParameter (NodeCanvas.Framework): named variables on a
// GameObject, read and written by name by the game and by the tasks of its graphs.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace NodeCanvas.Framework
{
    public interface IBlackboard
    {
        T GetValue<T>(string varName);
        void SetValue(string varName, object value);
    }

    public class Blackboard : MonoBehaviour, IBlackboard
    {
        // A list of variables (not a dictionary) so that Instantiate gives a copied blackboard its own variables.
        class Variable
        {
            public string name;
            public object value;
        }

        List<Variable> m_Variables = new List<Variable>();

        Variable Find(string varName) => m_Variables.Find(v => v.name == varName);

        internal bool HasVariable(string varName) => Find(varName) != null;

        public T GetValue<T>(string varName)
        {
            var variable = Find(varName);
            object value = variable?.value;
            if (variable == null)
            {
                Debug.LogError(string.Format("No Variable of name '{0}' exists on Blackboard '{1}'", varName, name));
                return default(T);
            }
            if (value == null) return default(T);
            if (value is T t) return t;
            if (typeof(T).IsEnum) return (T)Enum.ToObject(typeof(T), value);
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(typeof(T)))
                return (T)Convert.ChangeType(value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
            Debug.LogError(string.Format("Variable '{0}' on Blackboard '{1}' is not a {2}", varName, name, typeof(T).Name));
            return default(T);
        }

        // As NodeCanvas does, setting a variable the blackboard does not have yet adds it.
        public void SetValue(string varName, object value)
        {
            var variable = Find(varName);
            if (variable == null) m_Variables.Add(new Variable { name = varName, value = value });
            else variable.value = value;
        }
    }

    public abstract class BBParameter
    {
        public string name;
        public IBlackboard bb { get; set; }
    }

    // A task parameter: bound to the blackboard variable of its name if it has one, else holding its own value.
    public class BBParameter<T> : BBParameter
    {
        T m_Value;

        public T value
        {
            get => bb != null && !string.IsNullOrEmpty(name) ? bb.GetValue<T>(name) : m_Value;
            set { if (bb != null && !string.IsNullOrEmpty(name)) bb.SetValue(name, value); else m_Value = value; }
        }
    }
}
