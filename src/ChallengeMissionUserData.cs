using System;

/// <summary>
/// The user's state of one mission or challenge: progress toward missionComplete, and whether its
/// reward was cleared and claimed. missionParam3 is -1 when the catalog gives none.
/// </summary>
[Serializable]
public class ChallengeMissionUserData
{
    public string missionId;
    public MissionType missionType;
    public int missionProgress;
    public int missionComplete;
    public string missionParam2;
    public int missionParam3 = -1;
    public bool missionCleared;
    public bool missionClaimed;
}
