using System.Collections.Generic;

/// <summary>
/// A penalty event's result, with each shot taken so far.
/// </summary>
public class EventChallengePenaltyResult : EventChallengeResult
{
    public List<PenaltyShootResult> penaltiesShootResult = new List<PenaltyShootResult>();
}
