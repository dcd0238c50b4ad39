/*
 * Loads the "injuries" master list and serves injury entries, either by weighted random pick or by
 * index. On init each entry gets a running total of the chances up to and including it. The random
 * pick compares one roll in [0, 1] against those totals.
 */
using UnityEngine;

public class InjuriesMasterList : MasterList<InjuriesMasterList, InjuriesEntry>
{

    public InjuriesMasterList() : base("injuries") { }

    protected override void OnInit()
    {
        PopulateChanceAccum();
    }

    private void PopulateChanceAccum()
    {
        float chanceAccum = 0;
        // Example: chances 0.2, 0.5 and 0.3 give chanceAccum 0.2, 0.7 and 1.0.
        for (int i = 0; i < entries.Count; i++)
        {
            chanceAccum += entries[i].chance;
            entries[i].chanceAccum = chanceAccum;
        }
    }

    public InjuriesEntry GetRandomInjury()
    {
        float randomChance = UnityEngine.Random.Range(0f, 1f);
        for (int i = 0; i < entries.Count; i++)
        {
            // The first entry whose running total exceeds the roll wins, so a roll of 0.5 against
            // totals 0.2, 0.7 and 1.0 picks the second entry.
            if (randomChance < entries[i].chanceAccum)
            {
                return entries[i];
            }
        }
        // Reached when the roll is not below the last running total; any entry is then picked with
        // equal odds.
        return entries[UnityEngine.Random.Range(0, entries.Count)];
    }

    public InjuriesEntry GetInjuriesEntryBy(int index)
    {
        if (index >= entries.Count || index < 0)
        {
            throw new System.IndexOutOfRangeException("[InjuriesMasterList] index is out bounds ");
        }
        return entries[index];

    }

    public int GetDurationByPlayerQuality(int injuryType,PlayerQuality playerQuality)
    {
        // injuryType counts from 1, so type 1 reads entries[0].
        InjuriesEntry injury = entries[injuryType-1];
        int idDuration = 0;
        if (playerQuality == PlayerQuality.COMMON)
        {
            idDuration = injury.durationCommon;
        }
        else if (playerQuality == PlayerQuality.RARE)
        {
            idDuration = injury.durationRare;
        }
        else if (playerQuality == PlayerQuality.EPIC)
        {
            idDuration =injury.durationEpic;
        }
        else if (playerQuality == PlayerQuality.LEGENDARY)
        {
            idDuration =injury.durationLegendary;
        }
        // Stays 0 for any quality other than the four handled above.
        return idDuration;
    }

}
