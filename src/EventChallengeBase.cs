using UnityEngine;

/// <summary>
/// One event of the events catalog as it is played: its catalog entry, its data (decoded from the
/// entry's Base64 EventData) and the result of its last play.
/// </summary>
public abstract class EventChallengeBase
{
    public EventsEntry entry;
    public string eventId;

    protected EventChallengeBaseDataDefinition dataDefinition;
    protected EventChallengeResult eventResult = new EventChallengeResult();

    protected EventChallengeBase(EventsEntry entry)
    {
        this.entry = entry;
        eventId = entry.Id;
    }

    protected static T ReadData<T>(EventsEntry entry) where T : EventChallengeBaseDataDefinition, new()
    {
        if (string.IsNullOrEmpty(entry.eventData))
            return new T();
        return JsonUtility.FromJson<T>(entry.eventData.DecodeFrom64());
    }

    public EventChallengeBaseDataDefinition GetDataBaseDefinition()
    {
        return dataDefinition;
    }

    public T GetDataDefinition<T>() where T : EventChallengeBaseDataDefinition
    {
        return dataDefinition as T;
    }

    public EventChallengeResult GetEventResult()
    {
        return eventResult;
    }

    public T GetEventResult<T>() where T : EventChallengeResult
    {
        return eventResult as T;
    }
}
