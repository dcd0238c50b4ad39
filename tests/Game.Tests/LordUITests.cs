/*
 * Checks LordUIManager transitions and back navigation, a popup's button reaching its callback,
 * and localization lookups falling back to a default.
 */
using UnityEngine;
using Xunit;

public class LordUITests
{
    [Fact]
    public void TransitionShowsTheTargetGUIsAndBackReturns()
    {
        EngineHost.Reset();
        Singleton<UserDataManager>.Release();
        Singleton<UserDataManager>.Instance.InitUser(null);
        LordUIManager ui = MonoBehaviorSingleton<LordUIManager>.Instance;
        LordUITransitionManager transitions = new LordUITransitionManager();
        // A new transition manager is put in through reflection so that its CurrentState can be
        // read after back.
        typeof(LordUIManager).GetProperty("TransitionManager").SetValue(ui, transitions);

        Assert.True(ui.ExecuteTransition("mainmenu"));
        Assert.True(ui.IsActive(MainMenuScreen.GUIName));
        Assert.True(ui.ExecuteTransition("shopscreen"));
        Assert.True(ui.IsActive("ShopScreen"));
        // The shop transition shows the top bar along with the shop and hides the main menu.
        Assert.True(ui.IsActive("TopBarScreen"));
        Assert.False(ui.IsActive(MainMenuScreen.GUIName));

        Assert.True(ui.ExecuteTransition("back"));
        Assert.Equal("mainmenu", transitions.CurrentState);
        Assert.False(ui.IsActive("ShopScreen"));
        Assert.True(ui.IsActive(MainMenuScreen.GUIName));
    }

    [Fact]
    public void PopupButtonReachesTheCallbackWithItsResult()
    {
        EngineHost.Reset();
        MsgBoxResult? got = null;
        LordUIMsgBox popup = LordUIMsgBoxManager.Instance.ShowPopup("ConfirmPopup", "Sure?", "Exit", null,
            (p, r) => got = r, null, true);
        Assert.Same(popup, LordUIMsgBoxManager.Instance.CurrentPopup);

        popup.noButton.onClick.Invoke();

        Assert.Equal(MsgBoxResult.No, got);
        // Once answered, the popup is no longer current and its GUI is inactive.
        Assert.Null(LordUIMsgBoxManager.Instance.CurrentPopup);
        Assert.False(MonoBehaviorSingleton<LordUIManager>.Instance.IsActive("ConfirmPopup"));
    }

    [Fact]
    public void MissingLocalizationKeyGivesTheDefault()
    {
        LordUILocalization loc = LordUILocalization.Instance;
        // A key that exists returns its text whatever the default is; a missing key or a missing
        // section returns the default.
        Assert.Equal("Exit Game", loc.GetText("Common", "ExitTitle", "x"));
        Assert.Equal("Fallback", loc.GetText("Common", "NoSuchKey", "Fallback"));
        Assert.Equal("Fallback", loc.GetText("NoSuchSection", "ExitTitle", "Fallback"));
    }
}
