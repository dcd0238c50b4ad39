/*
 * Draws 50 Platinum packs and checks each draw's rare, epic and legendary counts against the
 * Platinum master-list entry. Then launches as a returning user, opens a pack with cheat key
 * Alpha1, and presses continue until the screen closes.
 */
using UnityEngine;
using Xunit;

public class BoosterPackTests
{
    [Fact]
    public void PlatinumPacksDrawPlayersWithinTheirRarityLimits()
    {
        TestSupport.FreshStart();
        // Releasing the singleton makes Instance build a fresh one, so no draw state carries over
        // from earlier tests.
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

    /// <summary>
    /// A pack opened on the main menu: its opening clip shows the deck, whose transition brings
    /// the continue button; each press reveals one card, then the summary, then the screen closes.
    /// </summary>
    [Fact]
    public void OpenedPackIsRevealedCardByCardThenClosed()
    {
        StartTests.Launch(StartTests.ReturningUser(), () => LordUIManager.Instance.IsActive("MainMenu"));
        Cheats.EnableCheats();
        EngineHost.PressKey(KeyCode.Alpha1);
        // Two frames let the key press be handled and the screen open before it is looked up.
        EngineHost.RunFrames(2);
        BoosterPackScreen screen = LordUIManager.Instance.GetActiveGUI(BoosterPackScreen.GUIName).GetComponent<BoosterPackScreen>();
        Assert.False(screen.continueButton.gameObject.activeSelf);
        EngineHost.RunFrames(60);
        Assert.True(screen.deckGO.activeSelf);
        Assert.True(screen.continueButton.gameObject.activeSelf);

        // The card count is taken before any press. The 20-press cap keeps the loop finite if the
        // screen never closes.
        int cards = screen.cardsParent.childCount, presses = 0;
        for (; presses < 20 && LordUIManager.Instance.IsActive(BoosterPackScreen.GUIName); presses++)
        {
            screen.continueButton.onClick.Invoke();
            EngineHost.RunFrames(60);
        }
        Assert.False(LordUIManager.Instance.IsActive(BoosterPackScreen.GUIName));
        Assert.Equal(cards + 2, presses);
    }
}

