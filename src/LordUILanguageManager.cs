/*
 * Stores the chosen language in PlayerPrefs as its enum name. GetCurrentLanguageIndex maps that
 * saved name back to a position in languageConfigurationArray, and ChangeLanguage saves a new name
 * and then reloads the localization texts.
 */
using System;
using UnityEngine;

/// <summary>
/// The languages the game offers and the chosen one (kept in PlayerPrefs "LordUILanguage").
/// </summary>
public class LordUILanguageManager : MonoBehaviorSingleton<LordUILanguageManager>
{
    const string LANGUAGE_KEY = "LordUILanguage";

    [Serializable]
    public class LanguageConfiguration
    {
        public SystemLanguage language;
    }

    public LanguageConfiguration[] languageConfigurationArray = new LanguageConfiguration[]
    {
        new LanguageConfiguration { language = SystemLanguage.English }
    };

    public int GetCurrentLanguageIndex()
    {
        // With nothing saved, element 0 counts as current, so the array must hold at least one
        // entry.
        string current = PlayerPrefs.GetString(LANGUAGE_KEY, languageConfigurationArray[0].language.ToString());
        for (int i = 0; i < languageConfigurationArray.Length; i++)
        {
            if (languageConfigurationArray[i].language.ToString() == current)
                return i;
        }
        // A saved name that matches no entry, for example an unlisted language passed to
        // ChangeLanguage, also falls back to index 0.
        return 0;
    }

    public void ChangeLanguage(SystemLanguage language)
    {
        PlayerPrefs.SetString(LANGUAGE_KEY, language.ToString());
        PlayerPrefs.Save();
        MonoBehaviorSingleton<LordUILocalization>.Instance.Load();
    }
}
