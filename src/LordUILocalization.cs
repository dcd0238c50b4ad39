using System.Collections;
using UnityEngine;

/// <summary>
/// Texts by section and key, read from Resources "LordUI/localization" (section -> key -> text).
/// GetText gives the default text when the section or key is absent.
/// </summary>
public class LordUILocalization : MonoBehaviorSingleton<LordUILocalization>
{
    const string DATA_PATH = "LordUI/localization";

    Hashtable sections;

    protected override void Initialize()
    {
        Load();
    }

    public void Load()
    {
        TextAsset data = Resources.Load<TextAsset>(DATA_PATH);
        sections = data != null ? MiniJSONParser.jsonDecode(data.text) as Hashtable : null;
        if (sections == null)
        {
            Debug.LogWarning("LordUILocalization. Cannot read " + DATA_PATH);
            sections = new Hashtable();
        }
    }

    public string GetText(string section, string key, string defaultText = null)
    {
        if (sections == null)
            Load();
        Hashtable texts = section != null ? sections[section] as Hashtable : null;
        string text = texts != null && key != null ? texts[key] as string : null;
        return text ?? defaultText ?? key;
    }
}
