using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Delivers each dispatched event to the listeners added under its name, in the order they were
/// added. listenerName only labels a listener for logs.
/// </summary>
public class GameEventDispatcher : MonoBehaviorSingleton<GameEventDispatcher>
{
    class Listener
    {
        public OnGameEvent callback;
        public string listenerName;
    }

    readonly Dictionary<string, List<Listener>> listeners = new Dictionary<string, List<Listener>>();

    public void AddListener(string eventName, OnGameEvent callback, string listenerName = null)
    {
        List<Listener> list;
        if (!listeners.TryGetValue(eventName, out list))
        {
            list = new List<Listener>();
            listeners[eventName] = list;
        }
        list.Add(new Listener { callback = callback, listenerName = listenerName });
    }

    public void RemoveListener(string eventName, OnGameEvent callback, string listenerName = null)
    {
        List<Listener> list;
        if (!listeners.TryGetValue(eventName, out list))
            return;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].callback == callback)
            {
                list.RemoveAt(i);
                return;
            }
        }
    }

    /// <summary>
    /// Listeners added or removed while the event is delivered take effect from the next dispatch.
    /// </summary>
    public void Dispatch(object sender, GameEvent e)
    {
        List<Listener> list;
        if (e == null || !listeners.TryGetValue(e.name, out list))
            return;
        Listener[] copy = list.ToArray();
        for (int i = 0; i < copy.Length; i++)
        {
            copy[i].callback(sender, e);
        }
    }
}
