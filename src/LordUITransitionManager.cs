using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The UI states and the named transitions between them, read from Resources
/// "LordUI/transitions": { "initial": state, "global": {name: state}, "states": { state:
/// { "guis": [...], "transitions": {name: state} } } }. Global transitions can be taken from every
/// state. A "back" transition whose target is empty returns to the previous state.
/// </summary>
public class LordUITransitionManager
{
    public const string BACK = "back";
    const string DATA_PATH = "LordUI/transitions";

    readonly Dictionary<string, List<string>> stateGUIs = new Dictionary<string, List<string>>();
    readonly Dictionary<string, Dictionary<string, string>> stateTransitions = new Dictionary<string, Dictionary<string, string>>();
    readonly Dictionary<string, string> globalTransitions = new Dictionary<string, string>();
    readonly List<string> history = new List<string>();

    public string CurrentState { get; private set; }

    public LordUITransitionManager()
    {
        CurrentState = string.Empty;
        TextAsset data = Resources.Load<TextAsset>(DATA_PATH);
        Hashtable root = data != null ? MiniJSONParser.jsonDecode(data.text) as Hashtable : null;
        if (root == null)
        {
            Debug.LogError("LordUITransitionManager. Cannot read " + DATA_PATH);
            return;
        }
        CurrentState = MiniJSONUtils.GetString(root, "initial", string.Empty);
        ReadTransitions(root["global"] as Hashtable, globalTransitions);
        Hashtable states = root["states"] as Hashtable;
        if (states == null)
            return;
        foreach (DictionaryEntry de in states)
        {
            string state = (string)de.Key;
            Hashtable def = de.Value as Hashtable;
            List<string> guis = new List<string>();
            ArrayList guiList = def != null ? def["guis"] as ArrayList : null;
            if (guiList != null)
            {
                foreach (object g in guiList)
                    guis.Add((string)g);
            }
            stateGUIs[state] = guis;
            Dictionary<string, string> transitions = new Dictionary<string, string>();
            ReadTransitions(def != null ? def["transitions"] as Hashtable : null, transitions);
            stateTransitions[state] = transitions;
        }
    }

    static void ReadTransitions(Hashtable table, Dictionary<string, string> into)
    {
        if (table == null)
            return;
        foreach (DictionaryEntry de in table)
            into[(string)de.Key] = de.Value as string ?? string.Empty;
    }

    public bool HasTransition(string state, string transitionName)
    {
        Dictionary<string, string> transitions;
        if (state != null && stateTransitions.TryGetValue(state, out transitions) && transitions.ContainsKey(transitionName))
            return true;
        return transitionName != BACK && globalTransitions.ContainsKey(transitionName);
    }

    /// <summary>
    /// The state before the current one, or null when there is none.
    /// </summary>
    public string GetLastStateName()
    {
        return history.Count > 0 ? history[history.Count - 1] : null;
    }

    public List<string> GetStateGUIs(string state)
    {
        List<string> guis;
        return state != null && stateGUIs.TryGetValue(state, out guis) ? guis : new List<string>();
    }

    /// <summary>
    /// The state that the transition leads to from the current state, or null when it cannot be
    /// taken.
    /// </summary>
    public string GetTargetState(string transitionName)
    {
        if (!HasTransition(CurrentState, transitionName))
            return null;
        Dictionary<string, string> transitions;
        string target = null;
        if (stateTransitions.TryGetValue(CurrentState, out transitions))
            transitions.TryGetValue(transitionName, out target);
        if (target == null)
            globalTransitions.TryGetValue(transitionName, out target);
        if (transitionName == BACK && string.IsNullOrEmpty(target))
            target = GetLastStateName();
        return string.IsNullOrEmpty(target) ? null : target;
    }

    /// <summary>
    /// Makes target the current state. Going back removes the left state from the history;
    /// otherwise the left state is remembered.
    /// </summary>
    public void SetState(string target, bool goingBack)
    {
        if (goingBack)
        {
            if (history.Count > 0)
                history.RemoveAt(history.Count - 1);
        }
        else if (!string.IsNullOrEmpty(CurrentState) && CurrentState != target)
        {
            history.Add(CurrentState);
        }
        CurrentState = target;
    }
}
