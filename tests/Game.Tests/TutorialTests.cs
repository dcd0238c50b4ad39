using System;
using System.IO;
using Xunit;

public class TutorialTests
{
    [Fact]
    public void BoosterPackTutorialIsWalkedThroughTheStartCommandsAndMarksItselfDone()
    {
        string savedUser = StartTests.ReturningUser().Replace("\"uiTutorialDone\":true", "\"uiTutorialDone\":false");
        StartTests.Release(savedUser);
        // Dialog 2 gives the pack (its prize screen), the pack is unlocked from its details, then
        // opened from its slot, its cards shown and the pack screen closed, and dialog 9 read.
        string skip = "click DialogPopupSimple/SkipTextButton\nframes 60\n";
        Console.SetIn(new StringReader("frames 300\n" + skip + skip + "click PrizeScreen/closeButton\nframes 30\n" + skip + skip
            + "click boosterPackSlotPrefab/openButton#0\nframes 30\nclick BoosterPackDetailsScreen/startUnlockButton\nframes 30\n"
            + skip + skip + skip + "click boosterPackSlotPrefab/openButton#0\nframes 30\nclick BoosterPackScreen/skipButton\nframes 30\n"
            + "click BoosterPackScreen/continueButton\nframes 60\n" + skip));

        Program.Main();

        Assert.True(UserDataManager.Instance.UserData.uiTutorialDone);
        Assert.Empty(UserDataManager.Instance.UserData.boosterPackSlots);
        Assert.Equal(TutorialType.UI_TEAM_MANAGEMENT, TutorialManager.Instance.GetTutorialType());
        Assert.False(LordUIManager.Instance.IsActive("EventsScreen"));
    }
}
