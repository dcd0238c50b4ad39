using System.Collections;

/// <summary>
/// One user level: the XP it takes from the start of the level to the next (RequiredRelativeXP)
/// and, once the list computes it, the total XP that reaches the next level (RequiredAbsXP).
/// </summary>
public class UserLevelProgressEntry : MasterListEntry
{
    public int RequiredRelativeXP;
    public int RequiredAbsXP;

    protected override void OnInitFromJson(Hashtable ht)
    {
        RequiredRelativeXP = MiniJSONUtils.GetInt32(ht, "RequiredRelativeXP", 0);
    }
}
