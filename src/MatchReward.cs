/// <summary>
/// What a won match pays: currencies, and possibly a player, a ball, a booster pack and the
/// match's one-time reward. Empty ids, BoosterPackType.Free and PrizeItemType.NONE mean none.
/// </summary>
public class MatchReward
{
    public int softCashAmount;
    public int hardCashAmount;
    public string playerId;
    public string ballId;
    public BoosterPackType boosterPackType = BoosterPackType.Free;
    public PrizeItemType oneTimeRewardType = PrizeItemType.NONE;
    public string oneTimeRewardAmountOrId;
}
