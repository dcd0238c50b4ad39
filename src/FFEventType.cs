/// <summary>
/// Kind of an event challenge, as the events catalog's EventType column numbers it. The name also
/// picks the event's texts ("NextMilestoneValue_" + name).
/// </summary>
public enum FFEventType
{
    EvnPenaltiesChallenge,
    EvnMatchChallenge,
    EvnPenaltiesMilestonesChallenge,
    EvnMatchMilestonesChallenge,
    EvnKickToTargetsMilestonesChallenge
}
