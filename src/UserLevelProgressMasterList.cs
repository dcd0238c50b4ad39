/// <summary>
/// User levels in order: entry i is level i + 1.
/// </summary>
public class UserLevelProgressMasterList : MasterList<UserLevelProgressMasterList, UserLevelProgressEntry>
{
    public UserLevelProgressMasterList() : base("userLevelProgress") { }

    protected override void OnInit()
    {
        CalculateRequiredAbsXP();
    }

    /// <summary>
    /// Running totals of the relative XP: 100 and 150 give 100 and 250.
    /// </summary>
    public void CalculateRequiredAbsXP()
    {
        int total = 0;
        for (int i = 0; i < entries.Count; i++)
        {
            total += entries[i].RequiredRelativeXP;
            entries[i].RequiredAbsXP = total;
        }
    }

    /// <summary>
    /// The XP gained since the start of userLevel.
    /// </summary>
    public float GetRelativeXP(int userLevel, int absUserXP)
    {
        int levelStart = userLevel >= 2 ? entries[userLevel - 2].RequiredAbsXP : 0;
        return absUserXP - levelStart;
    }
}
