using UnityEngine;

/// <summary>
/// Rolls the reward of a won tournament match from its TournamentsTeamsEntry: currencies between
/// the entry's bounds, and the player, ball and pack each by their chance; the one-time reward
/// only the first time. The last roll is kept for the results screen.
/// </summary>
public class MatchRewardsManager : Singleton<MatchRewardsManager>
{
    public MatchReward lastMatchReward;

    public MatchReward GetMatchReward()
    {
        MatchReward reward = new MatchReward();
        TournamentsTeamsEntry entry = StartMatchInfo.tournamentTeamsEntry;
        if (entry != null)
        {
            if (entry.HasSoftCurrencyReward())
            {
                reward.softCashAmount = Random.Range(entry.MinSoft, entry.MaxSoft + 1);
            }
            if (entry.HasHardCurrencyReward())
            {
                reward.hardCashAmount = Random.Range(entry.MinHard, entry.MaxHard + 1);
            }
            if (entry.HasPlayerReward() && RandomTable.GetRandom() < entry.PlayerChance)
            {
                reward.playerId = entry.PlayerIdReward;
            }
            if (entry.HasBallReward() && RandomTable.GetRandom() < entry.BallChance)
            {
                reward.ballId = entry.BallReward;
            }
            if (entry.HasPackReward())
            {
                // One roll over the four packs, each taking its own share of [0, 1).
                float roll = RandomTable.GetRandom();
                if ((roll -= entry.CommonPackChance) < 0f)
                {
                    reward.boosterPackType = BoosterPackType.Common;
                }
                else if ((roll -= entry.BronzePackChance) < 0f)
                {
                    reward.boosterPackType = BoosterPackType.Bronze;
                }
                else if ((roll -= entry.SilverPackChance) < 0f)
                {
                    reward.boosterPackType = BoosterPackType.Silver;
                }
                else if ((roll -= entry.GoldPackChance) < 0f)
                {
                    reward.boosterPackType = BoosterPackType.Gold;
                }
            }
            if (entry.OneTimeReward != PrizeItemType.NONE && !Singleton<UserDataManager>.Instance.WasOneTimeRewardClaimed(entry.Id))
            {
                reward.oneTimeRewardType = entry.OneTimeReward;
                reward.oneTimeRewardAmountOrId = entry.OneTimeRewardAmountOrId;
                Singleton<UserDataManager>.Instance.UserData.oneTimeRewardsClaimed.Add(entry.Id);
            }
        }
        lastMatchReward = reward;
        return reward;
    }
}
