/*
 * A match loading screen. If a CameraFader exists, it sets the fader's alpha to 0. It then picks a
 * random tip, shows the icon at its native sprite size when one is found, and shows the localized
 * text when the lookup returns one; otherwise each part is hidden.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

public class MatchLoadingScreen : LordUIScreen
{
    public static string GUIName = "MatchLoadingScreen";
    public Image tipIcon;
    public LordUITextMeshPro tipText;

    protected override void InitCommon()
    {
        if (MonoBehaviorSingleton<CameraFader>.IsAvailable())
        {
            MonoBehaviorSingleton<CameraFader>.Instance.SetAlpha(0.0f);
        }

        // setting up tip
        List<TipsEntry> tipEntries = MasterList<TipsMasterList, TipsEntry>.Instance.Entries;

        // The integer Random.Range excludes its upper bound, so the index is 0 to Count-1; the tip
        // list needs at least one entry.
        int tipIdx = Random.Range(0, tipEntries.Count);
        TipsEntry tip = tipEntries[tipIdx];
        Sprite tipSprite = MonoBehaviorSingleton<IconFactory>.Instance.GetIcon(tip.icon);

        if (tipSprite != null)
        {
            tipIcon.sprite = tipSprite;
            tipIcon.rectTransform.sizeDelta = new Vector2(tipSprite.rect.width, tipSprite.rect.height);
            tipIcon.gameObject.SetActive(true);
        }

        else
        {
            tipIcon.gameObject.SetActive(false);
        }

        // A null fallback means a missing translation hides the label instead of showing the raw
        // id.
        string localizedTipText = LordUILocalization.Instance.GetText("Tips", tip.textId, null);

        if (localizedTipText != null)
        {
            tipText.SetTags(localizedTipText);
            tipText.gameObject.SetActive(true);
        }

        else
        {
            tipText.gameObject.SetActive(false);
        }
    }
}
