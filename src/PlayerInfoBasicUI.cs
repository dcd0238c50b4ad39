/*
 * Copies a master-list entry onto three UI widgets, and the quality enum's name selects the stars
 * layout state.
 */
using UnityEngine;

/// <summary>
/// A player's name, position and quality stars.
/// </summary>
public class PlayerInfoBasicUI : MonoBehaviour
{
    public LordUITextMeshPro nameText;
    public LordUITextMeshPro positionText;
    public LordUILayout qualityLayout;

    public void SetInfoFromEntry(PlayerPropertiesEntry entry)
    {
        nameText.SetTags(entry.playerName);
        // The type name serves as both lookup key and fallback text.
        positionText.SetTags(LordUILocalization.Instance.GetText("PlayerTypes", entry.playerType.ToString(), entry.playerType.ToString()));
        qualityLayout.LoadFromLayout(entry.playerQuality.ToString());
    }
}
