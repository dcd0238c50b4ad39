/// <summary>
/// A screen that may open with a loading panel over it: the panel shown by ActivateLoadingScreen
/// stays up until the next scene load ends (EvnSceneLoaded).
/// </summary>
public class ScreenWithLoading : LordUIScreen
{
    private string loadingScreenName;

    public void ActivateLoadingScreen(string guiName)
    {
        loadingScreenName = guiName;
        MonoBehaviorSingleton<LordUIManager>.Instance.ActivateGUI(guiName);
        MonoBehaviorSingleton<GameEventDispatcher>.Instance.AddListener(EvnSceneLoaded.NAME, OnSceneLoaded, guiKey);
    }

    void OnSceneLoaded(object sender, GameEvent e)
    {
        MonoBehaviorSingleton<GameEventDispatcher>.Instance.RemoveListener(EvnSceneLoaded.NAME, OnSceneLoaded, guiKey);
        MonoBehaviorSingleton<LordUIManager>.Instance.DeactivateGUI(loadingScreenName);
    }
}
