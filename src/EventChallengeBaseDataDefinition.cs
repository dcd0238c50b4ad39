using System;

/// <summary>
/// What every event's data holds (the events catalog's EventData column, Base64 of this JSON):
/// the event that must be won first, the points or goals that complete it, and whether it is the
/// main tier of the events on at the same time.
/// </summary>
[Serializable]
public class EventChallengeBaseDataDefinition
{
    public string requirement;
    public int complete;
    public bool isMainTier;
}
