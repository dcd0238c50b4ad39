using System;

/// <summary>
/// A penalty event: the user's shooter against a goalkeeper; complete is the goals to score.
/// </summary>
[Serializable]
public class EventChallengePenaltyDataDefinition : EventChallengeBaseDataDefinition
{
    public string playerId;
    public string goalkeeperId;
}
