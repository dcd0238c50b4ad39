using Xunit;

public class BoosterPackTests
{
    [Fact]
    public void PlatinumPacksDrawPlayersWithinTheirRarityLimits()
    {
        TestSupport.FreshStart();
        Singleton<BoosterPackProbability>.Release();
        BoosterPacksEntry platinum = MasterList<BoosterPacksMasterList, BoosterPacksEntry>.Instance.GetEntryByType(BoosterPackType.Platinum);

        for (int i = 0; i < 50; i++)
        {
            BoosterPackContent content = Singleton<BoosterPackProbability>.Instance.GetDroppables(BoosterPackType.Platinum, 0);
            Assert.InRange(content.totalRare, 1, platinum.maxRare);
            Assert.InRange(content.totalEpic, platinum.minEpic, platinum.maxEpic);
            Assert.InRange(content.totalLegendary, 0, platinum.maxLegendary);
            Assert.True(content.GetTotalPlayers() < platinum.cardCount);
        }
    }
}
