using UnityEngine;

/// <summary>
/// Player levels. Each quality covers a range of absolute levels; a player's quality level is its
/// absolute level minus qualityLevelDiff of its quality, so every quality starts at level 1.
/// </summary>
public class PlayerLevelProgressMasterList : MasterList<PlayerLevelProgressMasterList, PlayerLevelProgressEntry>
{
    public int[] qualityLevelDiff;
    int[] baseAbsLevel;
    int[] maxAbsLevel;

    public PlayerLevelProgressMasterList() : base("playerLevelProgress") { }

    protected override void OnInit()
    {
        SetMaximumLevels();
    }

    /// <summary>
    /// Finds the first and last absolute level of every quality.
    /// </summary>
    public void SetMaximumLevels()
    {
        int count = (int)PlayerQuality.TOTAL_AMOUNT;
        baseAbsLevel = new int[count];
        maxAbsLevel = new int[count];
        qualityLevelDiff = new int[count];
        for (int q = 0; q < count; q++)
        {
            baseAbsLevel[q] = int.MaxValue;
            for (int i = 0; i < entries.Count; i++)
            {
                if (entries[i].HasQuality((PlayerQuality)q))
                {
                    baseAbsLevel[q] = Mathf.Min(baseAbsLevel[q], entries[i].absLevel);
                    maxAbsLevel[q] = Mathf.Max(maxAbsLevel[q], entries[i].absLevel);
                }
            }
            if (baseAbsLevel[q] == int.MaxValue)
            {
                baseAbsLevel[q] = 1;
                maxAbsLevel[q] = 1;
            }
            qualityLevelDiff[q] = baseAbsLevel[q] - 1;
        }
    }

    PlayerLevelProgressEntry GetLevelEntry(int absLevel)
    {
        return GetEntryById(absLevel.ToString());
    }

    public int GetBaseAbsLevelForQuality(PlayerQuality quality)
    {
        if (baseAbsLevel == null) SetMaximumLevels();
        return baseAbsLevel[(int)quality];
    }

    public int GetMaxAbsLevelForQuality(PlayerQuality quality)
    {
        if (maxAbsLevel == null) SetMaximumLevels();
        return maxAbsLevel[(int)quality];
    }

    /// <summary>
    /// The highest quality level, counted from 1, that a player of this quality can reach.
    /// </summary>
    public int GetMaxQualityLevelForQuality(PlayerQuality quality)
    {
        return GetMaxAbsLevelForQuality(quality) - qualityLevelDiff[(int)quality];
    }

    public int GetBaseAbsXPForLevel(PlayerQuality quality, int absLevel)
    {
        PlayerLevelProgressEntry entry = GetLevelEntry(absLevel);
        return entry == null ? 0 : entry.baseAbsXP;
    }

    public int GetRequiredAbsXPForLevel(PlayerQuality quality, int absLevel)
    {
        PlayerLevelProgressEntry entry = GetLevelEntry(absLevel);
        return entry == null ? 0 : entry.requiredAbsXP;
    }

    /// <summary>
    /// The most XP a player of this quality can hold: the requirement of its last level.
    /// </summary>
    public int GetMaxAbsXPByQuality(PlayerQuality quality)
    {
        return GetRequiredAbsXPForLevel(quality, GetMaxAbsLevelForQuality(quality));
    }

    /// <summary>
    /// Keeps absXP inside the XP span of absLevel.
    /// </summary>
    public int CapAbsXPByAbsLevel(PlayerQuality quality, int absLevel, int absXP)
    {
        return Mathf.Clamp(absXP, GetBaseAbsXPForLevel(quality, absLevel), GetRequiredAbsXPForLevel(quality, absLevel));
    }

    /// <summary>
    /// Keeps absXP between the first XP and the most XP a player of this quality can hold.
    /// </summary>
    public int CapAbsXPByQuality(PlayerQuality quality, int absXP)
    {
        int minXP = GetBaseAbsXPForLevel(quality, GetBaseAbsLevelForQuality(quality));
        return Mathf.Clamp(absXP, minXP, GetMaxAbsXPByQuality(quality));
    }

    /// <summary>
    /// The level of this quality whose XP span holds absXP; XP past the last span gives the last
    /// level.
    /// </summary>
    public int GetAbsLevelFromAbsXP(PlayerQuality quality, int absXP)
    {
        int maxLevel = GetMaxAbsLevelForQuality(quality);
        for (int level = GetBaseAbsLevelForQuality(quality); level < maxLevel; level++)
        {
            if (absXP < GetRequiredAbsXPForLevel(quality, level))
            {
                return level;
            }
        }
        return maxLevel;
    }
}
