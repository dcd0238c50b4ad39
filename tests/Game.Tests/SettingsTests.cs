using GameServerStandIn;
using UnityEngine;
using Xunit;

public class SettingsTests
{
    [Fact]
    public void GiftCodeTypedInTheSettingsGiftConsoleIsRedeemedOnceAndAnEmptyOneIsAnswered()
    {
        ServerState state = new ServerState();
        state.GiftCodes["GEMS50"] = "{\"content\": [{\"type\": 2, \"id\": \"\", \"amount\": 50}]}";
        using (StandInServer server = new StandInServer(TestSupport.FreePort(), state))
        {
            server.Start();
            TestSupport.FreshStart();
            Singleton<CommandsManager>.Release();
            PlayerPrefs.SetString(GameServer.BaseURLKey, server.BaseURL);
            Singleton<UserDataManager>.Instance.InitUser(null);
            UserData user = Singleton<UserDataManager>.Instance.UserData;
            int gems = user.hardCurrency;
            LordUIManager ui = MonoBehaviorSingleton<LordUIManager>.Instance;
            SettingsScreen settings = ui.ActivateGUI(SettingsScreen.GUIName).GetComponent<SettingsScreen>();

            GiftConsolePopUp console = Redeem(settings, "");
            Assert.Equal("Type a gift code", console.TextField.text);

            Redeem(settings, "GEMS50");
            Assert.Equal(gems + 50, user.hardCurrency);
            Assert.False(ui.IsActive("GiftConsolePopUp"));
            Assert.True(ui.IsActive(PrizeScreen.GUIName));

            console = Redeem(settings, "GEMS50");
            Assert.Equal("This code is not valid", console.TextField.text);
            Assert.Equal(gems + 50, user.hardCurrency);
        }
    }

    /// <summary>
    /// Opens the gift console from the settings, types the code and presses redeem, then waits for
    /// the server's answer.
    /// </summary>
    static GiftConsolePopUp Redeem(SettingsScreen settings, string code)
    {
        settings.giftsButton.onClick.Invoke();
        GiftConsolePopUp console = (GiftConsolePopUp)LordUIMsgBoxManager.Instance.CurrentPopup;
        // Clearing TextField first lets the wait below tell a new server message from an old one.
        console.TextField.text = "";
        console.codeInput.text = code;
        console.transform.Find("redeemButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        // The loop ends when the console closes, as a paid code closes it, or when a message
        // appears, and gives up after 1000 frames. The console is returned either way, so callers
        // can read its text.
        for (int i = 0; i < 1000 && console.isActiveAndEnabled && console.TextField.text == ""; i++)
            EngineHost.RunFrame();
        return console;
    }
}
