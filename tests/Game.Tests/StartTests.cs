using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void ReturningUserReachesTheMainMenuFromStarterScene()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "start-test-" + Guid.NewGuid().ToString("N")));

        // A first launch makes and saves the new user with its roster; once both tutorials are done,
        // the next launch is a returning user's.
        Launch(null, () => Singleton<GameLoader>.Instance.Finished);
        Assert.True(UserDataManager.Instance.isANewUser);
        UserDataManager.Instance.UserData.gameplayTutorialDone = true;
        UserDataManager.Instance.UserData.uiTutorialDone = true;
        UserDataManager.Instance.Save(true);

        Launch(PlayerPrefs.GetString(UserDataManager.USER_DATA_KEY), () => LordUIManager.Instance.IsActive("MainMenu"));
        Assert.False(UserDataManager.Instance.isANewUser);
        Assert.True(LordUIManager.Instance.IsActive("MainMenu"));
    }

    /// <summary>
    /// Starts the game from StarterScene, with the saved user if any (Reset empties PlayerPrefs), and
    /// runs frames until done (at most 600).
    /// </summary>
    static void Launch(string savedUser, Func<bool> done)
    {
        EngineHost.Reset();
        if (savedUser != null)
            PlayerPrefs.SetString(UserDataManager.USER_DATA_KEY, savedUser);
        Singleton<GameLoader>.Release();
        Singleton<UserDataManager>.Release();
        Singleton<LocalStorage>.Release();
        Scenes.Register();
        EngineHost.LoadScene("StarterScene");
        // The loader waits for the server's answers (or their failure), which arrive in real time.
        for (int i = 0; i < 600 && !done(); i++)
        {
            EngineHost.RunFrame();
            Thread.Sleep(2);
        }
    }
}
