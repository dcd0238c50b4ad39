using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands out the icon sprites of rewards, items, packs, cups and emblems by name, from the Icons
/// folder of Resources. Each icon is loaded once and kept.
/// </summary>
public class IconFactory : MonoBehaviorSingleton<IconFactory>
{
    const string ICONS_PATH = "Icons/";

    Dictionary<string, Sprite> icons = new Dictionary<string, Sprite>();

    /// <summary>
    /// Null for an empty name or an icon that does not exist.
    /// </summary>
    public Sprite GetIcon(string iconName)
    {
        if (string.IsNullOrEmpty(iconName))
            return null;

        Sprite icon;
        if (!icons.TryGetValue(iconName, out icon))
        {
            icon = Resources.Load<Sprite>(ICONS_PATH + iconName);
            icons[iconName] = icon;
        }

        return icon;
    }
}
