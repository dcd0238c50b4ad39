public class BoosterPacksMasterList : MasterList<BoosterPacksMasterList, BoosterPacksEntry>
{
    public BoosterPacksMasterList() : base("boosterPacks") { }

    /// <summary>
    /// The first row of this pack type, or null.
    /// </summary>
    public BoosterPacksEntry GetEntryByType(BoosterPackType packType)
    {
        for (int i = 0; i < entries.Count; i++)
        {
            if (entries[i].packType == packType)
            {
                return entries[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Hours the pack takes to open; 0 for a pack type the list lacks.
    /// </summary>
    public int GetUnlockTimeByType(BoosterPackType packType)
    {
        BoosterPacksEntry entry = GetEntryByType(packType);
        return entry == null ? 0 : entry.unlockTime;
    }

    /// <summary>
    /// Gems it costs to open the pack at once; 0 for a pack type the list lacks.
    /// </summary>
    public int GetOpenCostByType(BoosterPackType packType)
    {
        BoosterPacksEntry entry = GetEntryByType(packType);
        return entry == null ? 0 : entry.instantOpenCost;
    }

    public int GetMinAbsPlayerXPByType(BoosterPackType packType, PlayerQuality quality)
    {
        BoosterPacksEntry entry = GetEntryByType(packType);
        int xp;
        return entry != null && entry.minAbsXP.TryGetValue(quality, out xp) ? xp : 0;
    }

    public int GetMaxAbsPlayerXPByType(BoosterPackType packType, PlayerQuality quality)
    {
        BoosterPacksEntry entry = GetEntryByType(packType);
        int xp;
        return entry != null && entry.maxAbsXP.TryGetValue(quality, out xp) ? xp : 0;
    }
}
