using UnityEngine;

/// <summary>
/// Whether the cheat tools are on; EnableCheats (the cheat console prize) keeps them on across runs.
/// </summary>
public static class Cheats
{
    const string CHEATS_KEY = "CHEATS_ENABLED";

    public static bool IsCheatsOn()
    {
        return PlayerPrefs.GetInt(CHEATS_KEY, 0) == 1;
    }

    public static void EnableCheats()
    {
        PlayerPrefs.SetInt(CHEATS_KEY, 1);
        PlayerPrefs.Save();
    }
}
