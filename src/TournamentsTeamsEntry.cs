/*
 * Reads one tournament match row: currency ranges stay as read, chance columns are whole per cent
 * turned into fractions, and the Has helpers tell from those fields which rewards a row offers.
 */
using System.Collections;

/// <summary>
/// One match of a tournament at one difficulty: the rival and what winning may pay. Its Id is
/// "&lt;tournament&gt;-&lt;team&gt;-&lt;difficulty from 1&gt;". Chances are per cent in the row.
/// </summary>
public class TournamentsTeamsEntry : MasterListEntry
{
    public string TournamentId;
    public string TeamId;
    public int Difficulty;
    public int TeamLevel;
    public int EnergyDrinkRequired;
    public int MinSoft;
    public int MaxSoft;
    public int MinHard;
    public int MaxHard;
    public string PlayerIdReward;
    public float PlayerChance;
    public string BallReward;
    public float BallChance;
    public float CommonPackChance;
    public float BronzePackChance;
    public float SilverPackChance;
    public float GoldPackChance;
    public PrizeItemType OneTimeReward;
    public string OneTimeRewardAmountOrId;

    protected override void OnInitFromJson(Hashtable ht)
    {
        TournamentId = MiniJSONUtils.GetString(ht, "TournamentId", string.Empty);
        TeamId = MiniJSONUtils.GetString(ht, "TeamId", string.Empty);
        // Difficulty defaults to 1, the lowest of the 1-based scale; the other numbers default to
        // 0.
        Difficulty = MiniJSONUtils.GetInt32(ht, "Difficulty", 1);
        TeamLevel = MiniJSONUtils.GetInt32(ht, "TeamLevel", 0);
        EnergyDrinkRequired = MiniJSONUtils.GetInt32(ht, "EnergyDrinkRequired", 0);
        MinSoft = MiniJSONUtils.GetInt32(ht, "MinSoft", 0);
        MaxSoft = MiniJSONUtils.GetInt32(ht, "MaxSoft", 0);
        MinHard = MiniJSONUtils.GetInt32(ht, "MinHard", 0);
        MaxHard = MiniJSONUtils.GetInt32(ht, "MaxHard", 0);
        PlayerIdReward = MiniJSONUtils.GetString(ht, "PlayerIdReward", string.Empty);
        // Whole per cent becomes a fraction: a column of 25 stores 0.25, and 100 stores 1.
        PlayerChance = MiniJSONUtils.GetInt32(ht, "PlayerChance", 0) / 100f;
        BallReward = MiniJSONUtils.GetString(ht, "BallReward", string.Empty);
        BallChance = MiniJSONUtils.GetInt32(ht, "BallChance", 0) / 100f;
        CommonPackChance = MiniJSONUtils.GetInt32(ht, "CommonPackChance", 0) / 100f;
        BronzePackChance = MiniJSONUtils.GetInt32(ht, "BronzePackChance", 0) / 100f;
        SilverPackChance = MiniJSONUtils.GetInt32(ht, "SilverPackChance", 0) / 100f;
        GoldPackChance = MiniJSONUtils.GetInt32(ht, "GoldPackChance", 0) / 100f;
        // A missing column gives PrizeItemType.NONE.
        OneTimeReward = (PrizeItemType)MiniJSONUtils.GetInt32(ht, "OneTimeReward", (int)PrizeItemType.NONE);
        OneTimeRewardAmountOrId = MiniJSONUtils.GetString(ht, "OneTimeRewardAmountOrId", string.Empty);
    }

    public bool HasSoftCurrencyReward()
    {
        // Only the upper bound counts: MinSoft 10 with MaxSoft 0 means no soft reward.
        return MaxSoft > 0;
    }

    public bool HasHardCurrencyReward()
    {
        return MaxHard > 0;
    }

    public bool HasPlayerReward()
    {
        // Both an id and a positive chance are needed; a chance column of 0 turns the reward off
        // even when the id is set.
        return !string.IsNullOrEmpty(PlayerIdReward) && PlayerChance > 0f;
    }

    public bool HasBallReward()
    {
        return !string.IsNullOrEmpty(BallReward) && BallChance > 0f;
    }

    public bool HasPackReward()
    {
        // True when the pack chances sum above zero: for example 10 and 5 per cent give 15.
        return GetBoosterTotalProbs() > 0f;
    }

    /// <summary>
    /// The chance, in per cent, that a win pays a booster pack of any kind.
    /// </summary>
    public float GetBoosterTotalProbs()
    {
        // Sums the four fractions and scales back to per cent: columns of 10, 0, 0 and 5 store 0.1
        // and 0.05, giving about 15.
        return (CommonPackChance + BronzePackChance + SilverPackChance + GoldPackChance) * 100f;
    }
}
