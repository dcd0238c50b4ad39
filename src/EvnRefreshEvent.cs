/*
 * Game event that sets its name to NAME and carries an EventsEntry reference exactly as passed.
 */
using UnityEngine;

public class EvnRefreshEvent : GameEvent
{
    public const string NAME = "EvnRefreshEvent";

    public EventsEntry entry;
    
    public EvnRefreshEvent(EventsEntry entry)
    {

        name = NAME;

        this.entry = entry;
    }
}
