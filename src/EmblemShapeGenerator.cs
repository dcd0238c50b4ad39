using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Draws the shape layer of an emblem from a definition onto the generator's shape image, with no
/// buttons or colour swatches.
/// </summary>
public class EmblemShapeGenerator : MonoBehaviorSingleton<EmblemShapeGenerator>
{
    public RawImage imgShapeMask;

    Color shapeBorderColor;
    Texture2D shapeTex;
    int shapeSilbingIndex;

    EmblemShapesMasterList emblemShapeMasterList;

    protected override void Initialize()
    {
        emblemShapeMasterList = MasterList<EmblemShapesMasterList, EmblemShapeEntry>.Instance;
    }

    RawImage ImgShape
    {
        get { return MonoBehaviorSingleton<EmblemGenerator>.Instance.imgShape; }
    }

    /// <summary>
    /// An id that is null or unknown falls back to "shape3", as in the editor.
    /// </summary>
    public void LoadShape(string shapeEntryId)
    {
        if (shapeEntryId == null || emblemShapeMasterList.GetEntryById(shapeEntryId) == null)
        {
            shapeEntryId = "shape3";
        }

        EmblemShapeEntry shapeEntry = emblemShapeMasterList.GetEntryById(shapeEntryId);

        shapeTex = Resources.Load<Texture2D>(string.Format("Emblems/Shapes/{0}", shapeEntry.AssetName));
        imgShapeMask.texture = Resources.Load<Texture2D>(string.Format("Emblems/ShapesMasks/{0}mask", shapeEntry.AssetName));
        ImgShape.texture = TextureUtil.ColorizeMultiply(shapeTex, shapeBorderColor);
    }

    public void Reset()
    {
        shapeBorderColor = Color.black;
        shapeSilbingIndex = 0;

        LoadShape("shape3");

        RectTransform t = (RectTransform)ImgShape.transform;
        t.anchoredPosition = Vector2.zero;
        t.localScale = Vector3.one;
        t.localRotation = Quaternion.identity;
    }

    public void LoadShapeFromDef(EmblemDataDefinition ed)
    {
        shapeBorderColor = ColorEx.ConvertFromInt(ed.shapeColor);
        shapeSilbingIndex = ed.shapeSilbingIndex;

        LoadShape(ed.shapeEntryId);

        RectTransform t = (RectTransform)ImgShape.transform;
        t.anchoredPosition = new Vector2(ed.shapePosX, ed.shapePosY);
        t.localScale = new Vector3(ed.shapeScale, ed.shapeScale, ed.shapeScale);
        t.localRotation = Quaternion.Euler(0, 0, ed.shapeRotation);
    }

    /// <summary>
    /// Applied once every part exists, since each index is set against the other layers.
    /// </summary>
    public void LoadSilbingIndex()
    {
        ImgShape.transform.SetSiblingIndex(shapeSilbingIndex);
    }
}
