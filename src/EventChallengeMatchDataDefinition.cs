using System;

/// <summary>
/// A match event: the user's team (empty for the user's own) against a rival team.
/// </summary>
[Serializable]
public class EventChallengeMatchDataDefinition : EventChallengeBaseDataDefinition
{
    public string teamUser;
    public string teamRival;
}
