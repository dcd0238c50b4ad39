using System.Collections;
using telvenia.util;

/// <summary>
/// One absolute player level: the XP at which it starts (BaseAbsXP) and the XP that reaches the
/// next one (RequiredAbsXP), and the range of qualities (as PlayerQuality values) that have it.
/// </summary>
public class PlayerLevelProgressEntry : MasterListEntry
{
    public int absLevel;
    public int baseAbsXP;
    public int requiredAbsXP;
    public int minQuality;
    public int maxQuality;

    protected override void OnInitFromJson(Hashtable ht)
    {
        absLevel = StringUtils.GetNumbers(Id);
        baseAbsXP = MiniJSONUtils.GetInt32(ht, "BaseAbsXP", 0);
        requiredAbsXP = MiniJSONUtils.GetInt32(ht, "RequiredAbsXP", 0);
        minQuality = MiniJSONUtils.GetInt32(ht, "MinQuality", 0);
        maxQuality = MiniJSONUtils.GetInt32(ht, "MaxQuality", 0);
    }

    public bool HasQuality(PlayerQuality quality)
    {
        return minQuality <= (int)quality && (int)quality <= maxQuality;
    }
}
