/*
 * Drives the shape layer of the emblem editor. It builds one button per shape entry and loads the
 * shape texture together with its matching mask. It tints the shape with a single border color
 * through TextureUtil.ColorizeMultiply and edits position, scale and rotation. imgShape and
 * imgShapeMask come from EmblemCameraRender in Awake, while the move, rotate and getter methods
 * act on EmblemEditor.Instance.imgShape. LoadShapeFromDef also appends the shape's transform and
 * sibling index to EmblemEditor's siblingOrderList.
 */
using Com.TelviNo.ZyggyRunner;
using UnityEngine;
using UnityEngine.UI;
using LordLibrary.UI;
using ZyggyRunner.UI;
using System.Collections.Generic;
using Game.PlayerData;
using Game.Data;

public class EmblemShapeEditor: MonoBehaviorSingleton<EmblemShapeEditor>
{
    RawImage imgShape;
    RawImage imgShapeMask;

    public GameObject shapeButtonPrefab;
    public Transform buttonsParent;
    public Image imgShapeBorderColor;
    public ScrollRect elementsScrollRect;

    /// <summary>
    /// Scale steps 0 to 7 used by ScaleUp and ScaleDown. Index 5 is 1.0, the starting step set in
    /// Awake and Reset.
    /// </summary>
    readonly float[] emblemScales = new float[]
    {
        0.50f, 0.6f, 0.7f, 0.8f, 0.9f, 1.0f,
        1.1f, 1.2f
    };

    string shapeEntryId;
    /// <summary>
    /// Stays null until Show first calls CreateButtons.
    /// </summary>
    List<EmblemPartButton> shapesButtons;

    int currentScaleIdx;

    Color shapeBorderColor;

    /// <summary>
    /// Untinted source texture, kept so each border color change can recolorize from it.
    /// </summary>
    Texture2D shapeTex;
    /// <summary>
    /// Holds the sibling index from the last definition or 0 after Reset; GetSilbingIndex reads the
    /// live transform instead.
    /// </summary>
    int shapeSilbingIndex;

    public string GetShapeEntryId()
    {
        return shapeEntryId;
    }

    public Color GetBorderColor()
    {
        return shapeBorderColor;
    }

    private EmblemShapesMasterList emblemShapeMasterList;

    void Awake()
    {
        base.Awake();

        imgShape = EmblemCameraRender.Instance.imgShape;
        imgShapeMask = EmblemCameraRender.Instance.imgShapeMask;

        shapeBorderColor = Color.black;
        currentScaleIdx = 5;
    }

    protected override void Initialize()
    {
        base.Initialize();

        emblemShapeMasterList = MasterList<EmblemShapesMasterList, EmblemShapeEntry>.Instance;
    }

    /// <summary>
    /// Fills the swatch, builds the buttons on first use, scrolls to the top and re-enables all
    /// EmblemEditor buttons.
    /// </summary>
    public void Show()
    {
        imgShapeBorderColor.color = shapeBorderColor;

        if (shapesButtons == null)
        {
            CreateButtons();
        }

        elementsScrollRect.verticalNormalizedPosition = 1;

        EmblemEditor.Instance.EnableAllButtons();

    }

    /// <summary>
    /// Builds the buttons in master-list order, with icons from Emblems/ShapesIcons; a click passes
    /// the entry id to LoadShape.
    /// </summary>
    void CreateButtons()
    {
        List<EmblemShapeEntry> entries = emblemShapeMasterList.Entries;

        shapesButtons = new List<EmblemPartButton>();

        UserData userData = UserDataManager.Instance.UserData;

        for (int i = 0; i < entries.Count; i++)
        {
            Texture2D tex = Resources.Load<Texture2D>(string.Format("Emblems/ShapesIcons/{0}", entries[i].AssetName));
            GameObject go = Instantiate(shapeButtonPrefab, Vector3.zero, Quaternion.identity, buttonsParent);

            EmblemPartButton emblemPartButton = go.GetComponent<EmblemPartButton>();
            emblemPartButton.rawImage.texture = tex;

            emblemPartButton.SetEntryId(entries[i].Id);
            emblemPartButton.onClickCallback = LoadShape;

            SetButtonState(emblemPartButton, entries[i]);

            shapesButtons.Add(emblemPartButton);
        }
    }

    /// <summary>
    /// Null or unknown ids fall back to "shape3". The mask path appends "mask" to the asset name,
    /// so an AssetName of abc loads Emblems/ShapesMasks/abcmask, and the mask is not tinted.
    /// </summary>
    public void LoadShape(string shapeEntryId)
    {
        if (shapeEntryId == null || emblemShapeMasterList.GetEntryById(shapeEntryId) == null)
        {
            shapeEntryId = "shape3";
        }

        this.shapeEntryId = shapeEntryId;

        EmblemShapeEntry shapeEntry = emblemShapeMasterList.GetEntryById(shapeEntryId);

        shapeTex = Resources.Load<Texture2D>(string.Format("Emblems/Shapes/{0}", shapeEntry.AssetName));
        imgShapeMask.texture = Resources.Load<Texture2D>(string.Format("Emblems/ShapesMasks/{0}mask", shapeEntry.AssetName));
        imgShape.texture = TextureUtil.ColorizeMultiply(shapeTex, shapeBorderColor);
    }

    /// <summary>
    /// Opens the picker with the current border color. A null result changes nothing; otherwise the
    /// swatch and the tinted texture follow the new color.
    /// </summary>
    public void OpenColorPicker()
    {
        ColorSelectorScreen colorGui = LordUIManager.Instance.GetActiveGUI(ColorSelectorScreen.GUIName).GetComponent<ColorSelectorScreen>();
        colorGui.OnShow(shapeBorderColor, delegate (Color? selectedColor)
        {
            if (selectedColor != null)
            {
                shapeBorderColor = selectedColor.Value;
                imgShapeBorderColor.color = shapeBorderColor;
                imgShape.texture = TextureUtil.ColorizeMultiply(shapeTex, shapeBorderColor);
            }
        });
    }

    /// <summary>
    /// Clamps the index, updates the editor's scale buttons, then applies the step. For example,
    /// from index 6 (1.1) one press gives 7 (1.2) and disables scaling up.
    /// </summary>
    public void ScaleUp()
    {
        if (currentScaleIdx < emblemScales.Length - 1)
        {
            currentScaleIdx++;
        }

        EmblemEditor.Instance.SetScaleButtonsState(currentScaleIdx < emblemScales.Length - 1, currentScaleIdx > 0);

        SetShapeScale(emblemScales[currentScaleIdx]);
    }

    public void ScaleDown()
    {
        if (currentScaleIdx > 0)
        {
            currentScaleIdx--;
        }

        EmblemEditor.Instance.SetScaleButtonsState(currentScaleIdx < emblemScales.Length - 1, currentScaleIdx > 0);

        SetShapeScale(emblemScales[currentScaleIdx]);
    }

    /// <summary>
    /// Uniform scale on all three axes, so GetScale can read x alone.
    /// </summary>
    public void SetShapeScale(float scl)
    {
        imgShape.transform.localScale = new Vector3(scl, scl, scl);
    }

    /// <summary>
    /// Checks the bound before stepping 4 units, so from 0 the shape stops at 128 after 32 presses;
    /// the other directions mirror this.
    /// </summary>
    public void MoveUp()
    {
        RectTransform rTransform = (RectTransform)EmblemEditor.Instance.imgShape.transform;
        if (rTransform.anchoredPosition.y < 128)
        {
            rTransform.anchoredPosition = new Vector2(rTransform.anchoredPosition.x, rTransform.anchoredPosition.y + 4);
        }
    }

    public void MoveDown()
    {
        RectTransform rTransform = (RectTransform)EmblemEditor.Instance.imgShape.transform;
        if (rTransform.anchoredPosition.y > -128)
        {
            rTransform.anchoredPosition = new Vector2(rTransform.anchoredPosition.x, rTransform.anchoredPosition.y - 4);
        }
    }

    public void MoveRight()
    {
        RectTransform rTransform = (RectTransform)EmblemEditor.Instance.imgShape.transform;
        if (rTransform.anchoredPosition.x < 128)
        {
            rTransform.anchoredPosition = new Vector2(rTransform.anchoredPosition.x + 4, rTransform.anchoredPosition.y);
        }
    }

    public void MoveLeft()
    {
        RectTransform rTransform = (RectTransform)EmblemEditor.Instance.imgShape.transform;
        if (rTransform.anchoredPosition.x > -128)
        {
            rTransform.anchoredPosition = new Vector2(rTransform.anchoredPosition.x - 4, rTransform.anchoredPosition.y);
        }
    }

    /// <summary>
    /// Adds 45 degrees about z per call; eight calls return to the starting angle.
    /// </summary>
    public void Rotate()
    {
        RectTransform rTransform = (RectTransform)EmblemEditor.Instance.imgShape.transform;
        rTransform.Rotate(Vector3.forward, 45);
    }

    public void Center()
    {
        EmblemEditor.Instance.imgShape.transform.localPosition = Vector3.zero;
    }

    public float GetPosX()
    {
        RectTransform rTransform = (RectTransform)EmblemEditor.Instance.imgShape.transform;
        return rTransform.anchoredPosition.x;
    }

    public float GetPosY()
    {
        RectTransform rTransform = (RectTransform)EmblemEditor.Instance.imgShape.transform;
        return rTransform.anchoredPosition.y;
    }

    public float GetScale()
    {
        return EmblemEditor.Instance.imgShape.transform.localScale.x;
    }

    public float GetRotation()
    {
        // eulerAngles reports z in the 0 to 360 range.
        return EmblemEditor.Instance.imgShape.transform.localRotation.eulerAngles.z;
    }

    /// <summary>
    /// Reads the live position among the transform's siblings.
    /// </summary>
    public int GetSilbingIndex()
    {
        RectTransform t = (RectTransform)EmblemEditor.Instance.imgShape.transform;
        return t.GetSiblingIndex();
    }

    #region Rand/Reset Shape
    /// <summary>
    /// Restores black, shape3, sibling index 0 and scale step 5, which matches the localScale of 1
    /// set below.
    /// </summary>
    public void Reset()
    {
        shapeBorderColor = Color.black;
        imgShapeBorderColor.color = shapeBorderColor;
        shapeSilbingIndex = 0;
        currentScaleIdx = 5;

        LoadShape("shape3");

        RectTransform t = (RectTransform)EmblemEditor.Instance.imgShape.transform;
        t.anchoredPosition = Vector2.zero;
        t.localScale = Vector3.one;
        t.localRotation = Quaternion.identity;
    }

    /// <summary>
    /// Each call appends another entry to EmblemEditor.siblingOrderList, and nothing in this method
    /// clears that list.
    /// </summary>
    public void LoadShapeFromDef(EmblemDataDefinition ed)
    {
        shapeBorderColor = ColorEx.ConvertFromInt(ed.shapeColor);
        imgShapeBorderColor.color = shapeBorderColor;
        shapeSilbingIndex = ed.shapeSilbingIndex;

        LoadShape(ed.shapeEntryId);

        RectTransform t = (RectTransform)EmblemEditor.Instance.imgShape.transform;
        t.anchoredPosition = new Vector2(ed.shapePosX, ed.shapePosY);
        t.localScale = new Vector3(ed.shapeScale, ed.shapeScale, ed.shapeScale);
        t.localRotation = Quaternion.Euler(0, 0, ed.shapeRotation);

        TransformSiblingOrder siblingOrder;
        siblingOrder.transform = (RectTransform)EmblemEditor.Instance.imgShape.transform;
        siblingOrder.siblingIndex = shapeSilbingIndex;
        EmblemEditor.Instance.siblingOrderList.Add(siblingOrder);
    }

    /// <summary>
    /// Random color from the palette and a uniformly chosen shape. Range with int bounds excludes
    /// Count, and the list needs at least one entry.
    /// </summary>
    public void Random()
    {
        shapeBorderColor = ColorPaletteManager.Instance.GetColorRandom();
        imgShapeBorderColor.color = shapeBorderColor;

        List<EmblemShapeEntry> entries = emblemShapeMasterList.Entries;

        int idx = UnityEngine.Random.Range(0, entries.Count);
        LoadShape(entries[idx].Id);

        RectTransform t = (RectTransform)EmblemEditor.Instance.imgShape.transform;
        t.anchoredPosition = Vector2.zero;
        t.localScale = Vector3.one;
        t.localRotation = Quaternion.identity;
    }
    #endregion

    /// <summary>
    /// Enables the button only if the user owns the shape's Index; with no UserData the button is
    /// left as it is.
    /// </summary>
    void SetButtonState(EmblemPartButton button, EmblemPartEntry entry)
    {
        UserData userData = UserDataManager.Instance.UserData;

        if (userData != null)
        {
            button.SetButtonEnabled(userData.shapeEmblems.Has(entry.Index));
        }
    }

    /// <summary>
    /// Requires the buttons to exist already, and maps each one back to its entry through its
    /// stored id.
    /// </summary>
    public void RefreshButtons()
    {
        EmblemShapeEntry entry = null;
        for (int i = 0; i < shapesButtons.Count; i++)
        {
            entry = emblemShapeMasterList.GetEntryById(shapesButtons[i].EntryId);
            SetButtonState(shapesButtons[i], entry);
        }
    }
}
