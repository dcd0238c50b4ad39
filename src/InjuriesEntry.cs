/*
 * Master-list entry for an injury type: the index is derived from the entry's Id, each player
 * quality has its own duration with 24 passed as default, and the chance is read in thousandths.
 */
using System.Collections;
using telvenia.util;

public class InjuriesEntry : MasterListEntry
{
    public int index;           //index in the master list (prob accum)
    public int durationCommon;
    public int durationRare;
    public int durationEpic;
    public int durationLegendary;
    public float chance;
    public float chanceAccum;

    protected override void OnInitFromJson(Hashtable ht)
    {
        index = StringUtils.GetNumbers(Id);
        durationCommon = MiniJSONUtils.GetInt32(ht, "DurationCommon", 24);
        durationRare = MiniJSONUtils.GetInt32(ht, "DurationRare", 24);
        durationEpic = MiniJSONUtils.GetInt32(ht, "DurationEpic", 24);
        durationLegendary = MiniJSONUtils.GetInt32(ht, "DurationLegendary", 24);
        // A Chance of 100, which is also the default passed, becomes 0.1. chanceAccum starts at 0
        // and is not computed here.
        chance = ((float)MiniJSONUtils.GetInt32(ht, "Chance", 100)) / 1000f;
        chanceAccum = 0f;
    }
}
