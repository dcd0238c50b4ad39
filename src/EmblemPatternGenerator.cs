/*
 * Renders a saved emblem's pattern layer on its own RawImage without editing UI.
 * LoadPatternFromDef sets both colors and applies a "pattern3" fallback for null or unknown ids.
 * It then loads and recolors the texture and applies the definition's position, scale and
 * rotation. Reset restores the editor's blue, green and pattern3 defaults.
 */
using UnityEngine;
using UnityEngine.UI;
using Com.TelviNo.ZyggyRunner;
using LordLibrary.UI;

public class EmblemPatternGenerator : MonoBehaviorSingleton<EmblemPatternGenerator>
{    
    public RawImage imgPattern;

    Color color1;
    Color color2;

    Texture2D patternTex;

    EmblemPatternsMasterList emblemPatternsMasterList;

    protected override void Initialize()
    {
        emblemPatternsMasterList = MasterList<EmblemPatternsMasterList, EmblemPatternEntry>.Instance;
    }

    /// <summary>
    /// Expects an id that exists in the master list; both colors must already be set because they
    /// are used for recoloring.
    /// </summary>
    public void LoadPattern(string patterEntryId)
    {
        EmblemPatternEntry patternEntry = emblemPatternsMasterList.GetEntryById(patterEntryId);

        // The texture path is built from the entry AssetName, as the editor builds it.
        patternTex = Resources.Load<Texture2D>(string.Format("Emblems/Patterns/{0}", patternEntry.AssetName));
        imgPattern.texture = TextureUtil.ColorizeReplace(patternTex, color1, color2);
    }

    public void Reset()
    {
        color1 = Color.blue;
        color2 = Color.green;

        LoadPattern("pattern3");

        RectTransform t = (RectTransform)imgPattern.transform;

        t.anchoredPosition = Vector2.zero;
        t.localScale = Vector3.one;
        t.localRotation = Quaternion.identity;
    }

    public void LoadPatternFromDef(EmblemDataDefinition ed)
    {
        color1 = ColorEx.ConvertFromInt(ed.patternColor1);
        color2 = ColorEx.ConvertFromInt(ed.patternColor2);

        if (ed.patternEntryId == null || emblemPatternsMasterList.GetEntryById(ed.patternEntryId) == null)
        {
            // The fallback is written back into the definition object, so the caller's ed holds
            // pattern3 afterwards.
            ed.patternEntryId = "pattern3";
        }

        LoadPattern(ed.patternEntryId);

        RectTransform t = (RectTransform)imgPattern.transform;

        t.anchoredPosition = new Vector2(ed.patternPosX, ed.patternPosY);
        t.localScale = new Vector3(ed.patternScale, ed.patternScale, ed.patternScale);
        t.localRotation = Quaternion.Euler(0, 0, ed.patternRotation);
    }
}
