/*
 * Drives the pattern layer of the emblem editor. It builds one button per pattern master-list
 * entry and loads the chosen pattern texture. It recolors that texture with two colors through
 * TextureUtil.ColorizeReplace and moves, scales and rotates the pattern RawImage taken from
 * EmblemCameraRender. Pattern id, colors and scale step live in fields, while position, scale and
 * rotation are read back from the image transform, so getters report whatever the transform
 * currently holds. Reset, Random and LoadPatternFromDef each rewrite colors, pattern and transform
 * together.
 */
using Com.TelviNo.ZyggyRunner;
using UnityEngine;
using UnityEngine.UI;
using LordLibrary.UI;
using ZyggyRunner.UI;
using System.Collections.Generic;
using System;
using Game.PlayerData;
using Game.Data;


public class EmblemPatternEditor: MonoBehaviorSingleton<EmblemPatternEditor>
{
    public GameObject patternButtonPrefab;
    public Transform buttonsParent;
    RawImage imgPattern;
    public Image imgColor1;
    public Image imgColor2;
    public ScrollRect elementsScrollRect;

    /// <summary>
    /// Steps used by ScaleUp and ScaleDown, indexes 0 to 10. Index 5 is 1.0, which is why Reset and
    /// Random pair a localScale of 1 with index 5.
    /// </summary>
    readonly float[] patternScales = new float[]
    {
        0.50f, 0.6f, 0.7f, 0.8f, 0.9f, 1.0f,
        1.1f, 1.2f, 1.3f, 1.4f, 1.5f
    };

    /// <summary>
    /// Id as stored by LoadPattern, after its fallback to "pattern3" for a null or unknown id.
    /// </summary>
    string patternEntryId;
    /// <summary>
    /// Stays null until CreateButtons runs, and Init uses that null as its "not built yet" check.
    /// </summary>
    List<EmblemPartButton> patternButtons;

    Color color1;
    Color color2;

    int currentScaleIdx;

    /// <summary>
    /// Uncolored source texture, kept so every color change can recolorize from it without
    /// reloading from Resources.
    /// </summary>
    Texture2D patternTex;

    EmblemPatternsMasterList emblemPatternsMasterList;

    public string GetPatternEntryId()
    {
        return patternEntryId;
    }

    public Color GetPatternColor1()
    {
        return color1;
    }

    public Color GetPatternColor2()
    {
        return color2;
    }

    void Awake()
    {
        base.Awake();

        // imgPattern is not serialized, so EmblemCameraRender.Instance must already exist when
        // this Awake runs.
        imgPattern = EmblemCameraRender.Instance.imgPattern;

        color1 = Color.blue;
        color2 = Color.green;
        // Index 2 gives a starting scale of 0.7; Reset sets localScale to 1 along with its matching
        // index.
        currentScaleIdx = 2;
    }

    protected override void Initialize()
    {
        base.Initialize();

        emblemPatternsMasterList = MasterList<EmblemPatternsMasterList, EmblemPatternEntry>.Instance;
    }

    /// <summary>
    /// Builds the buttons only on the first call; later calls leave them as they are, and
    /// RefreshButtons is what updates their enabled state.
    /// </summary>
    public void Init()
    {
        if (patternButtons == null)
        {
            CreateButtons();
        }
    }

    /// <summary>
    /// Pushes the stored colors into the swatches, ensures the buttons exist and scrolls the list
    /// to the top, since a normalized position of 1 is the top.
    /// </summary>
    public void Show()
    {
        imgColor1.color = color1;
        imgColor2.color = color2;

        Init();

        elementsScrollRect.verticalNormalizedPosition = 1;
        EmblemEditor.Instance.EnableAllButtons();
    }

    /// <summary>
    /// Creates the buttons in master-list order, each with its icon from Emblems/PatternsIcons and
    /// a click that calls LoadPattern with the entry id.
    /// </summary>
    void CreateButtons()
    {
        List<EmblemPatternEntry> entries = emblemPatternsMasterList.Entries;

        patternButtons = new List<EmblemPartButton>();

        UserData userData = UserDataManager.Instance.UserData;

        for (int i = 0; i < entries.Count; i++)
        {
            Texture2D tex = Resources.Load<Texture2D>(string.Format("Emblems/PatternsIcons/{0}", entries[i].AssetName));

            GameObject go = Instantiate(patternButtonPrefab, Vector3.zero, Quaternion.identity, buttonsParent);
            EmblemPartButton emblemPartButton = go.GetComponent<EmblemPartButton>();

            emblemPartButton.rawImage.texture = tex;

            emblemPartButton.SetEntryId(entries[i].Id);
            emblemPartButton.onClickCallback = LoadPattern;

            SetButtonState(emblemPartButton, entries[i]);

            patternButtons.Add(emblemPartButton);
        }
    }

    /// <summary>
    /// The parameter shadows the field, hence the explicit this below. The entry is looked up again
    /// after the fallback so that pattern3 is what gets loaded.
    /// </summary>
    public void LoadPattern(string patternEntryId)
    {
        if (patternEntryId == null || emblemPatternsMasterList.GetEntryById(patternEntryId) == null)
        {
            patternEntryId = "pattern3";
        }

        this.patternEntryId = patternEntryId;

        EmblemPatternEntry patternEntry = emblemPatternsMasterList.GetEntryById(patternEntryId);

        patternTex = Resources.Load<Texture2D>(string.Format("Emblems/Patterns/{0}", patternEntry.AssetName));
        // Only the displayed texture is replaced; patternTex keeps the original for later
        // recoloring.
        imgPattern.texture = TextureUtil.ColorizeReplace(patternTex, color1, color2);
    }

    /// <summary>
    /// idx 0 edits color1 and any other value edits color2. A null result from the picker leaves
    /// colors, swatches and texture unchanged.
    /// </summary>
    public void OpenColorPicker(int idx)
    {
        ColorSelectorScreen colorGui = LordUIManager.Instance.GetActiveGUI(ColorSelectorScreen.GUIName).GetComponent<ColorSelectorScreen>();
        colorGui.OnShow(idx == 0 ? color1 : color2, delegate (Color? selectedColor)
        {
            if (selectedColor != null)
            {
                if (idx == 0)
                {
                    color1 = selectedColor.Value;
                    imgColor1.color = selectedColor.Value;
                }
                else
                {
                    color2 = selectedColor.Value;
                    imgColor2.color = selectedColor.Value;
                }

                // Both current colors are applied, so the recolor matches whichever slot was just
                // changed.
                imgPattern.texture = TextureUtil.ColorizeReplace(patternTex, color1, color2);
            }
        });
    }

    public void SwitchColors()
    {
        // Swaps the two colors through a temporary, then updates both swatches and recolors once.
        Color aux = color1;
        color1 = color2;
        imgColor1.color = color1;

        color2 = aux;
        imgColor2.color = color2;

        imgPattern.texture = TextureUtil.ColorizeReplace(patternTex, color1, color2);
    }

    #region
    /// <summary>
    /// The bound is checked before the 4-unit step, so from 0 the pattern stops at 128 after 32
    /// presses. The other three moves work the same way toward -128 and +128.
    /// </summary>
    public void MoveUp()
    {
        RectTransform rTransform = (RectTransform)imgPattern.transform;
        if (rTransform.anchoredPosition.y < 128)
        {
            rTransform.anchoredPosition = new Vector2(rTransform.anchoredPosition.x, rTransform.anchoredPosition.y + 4);
        }
    }

    public void MoveDown()
    {
        RectTransform rTransform = (RectTransform)imgPattern.transform;
        if (rTransform.anchoredPosition.y > -128)
        {
            rTransform.anchoredPosition = new Vector2(rTransform.anchoredPosition.x, rTransform.anchoredPosition.y - 4);
        }
    }

    public void MoveRight()
    {
        RectTransform rTransform = (RectTransform)imgPattern.transform;
        if (rTransform.anchoredPosition.x < 128)
        {
            rTransform.anchoredPosition = new Vector2(rTransform.anchoredPosition.x + 4, rTransform.anchoredPosition.y);
        }
    }

    public void MoveLeft()
    {
        RectTransform rTransform = (RectTransform)imgPattern.transform;
        if (rTransform.anchoredPosition.x > -128)
        {
            rTransform.anchoredPosition = new Vector2(rTransform.anchoredPosition.x - 4, rTransform.anchoredPosition.y);
        }
    }

    /// <summary>
    /// Clamps the index, then tells EmblemEditor whether up and down can still be pressed. For
    /// example, from index 9 (1.4) one press gives 10 (1.5) and disables scaling up.
    /// </summary>
    public void ScaleUp()
    {
        if (currentScaleIdx < patternScales.Length - 1)
        {
            currentScaleIdx++;
        }

        EmblemEditor.Instance.SetScaleButtonsState(currentScaleIdx < patternScales.Length - 1, currentScaleIdx > 0);
        imgPattern.transform.localScale = Vector3.one * patternScales[currentScaleIdx];
    }

    public void ScaleDown()
    {
        if (currentScaleIdx > 0)
        {
            currentScaleIdx--;
        }

        EmblemEditor.Instance.SetScaleButtonsState(currentScaleIdx < patternScales.Length - 1, currentScaleIdx > 0);
        imgPattern.transform.localScale = Vector3.one * patternScales[currentScaleIdx];
    }

    /// <summary>
    /// Adds 45 degrees about z on each call, so eight presses return to the starting angle.
    /// </summary>
    public void Rotate()
    {
        RectTransform rTransform = (RectTransform)imgPattern.transform;
        rTransform.Rotate(Vector3.forward, 45);
    }

    public void Center()
    {
        imgPattern.transform.localPosition = Vector3.zero;
    }
    #endregion

    public float GetPosX()
    {
        RectTransform rTransform = (RectTransform)imgPattern.transform;

        return rTransform.anchoredPosition.x;
    }

    public float GetPosY()
    {
        RectTransform rTransform = (RectTransform)imgPattern.transform;
        return rTransform.anchoredPosition.y;
    }

    public float GetScale()
    {
        return imgPattern.transform.localScale.x;
    }

    /// <summary>
    /// eulerAngles reports z in the 0 to 360 range, so a rotation set as -45 reads back as 315.
    /// </summary>
    public float GetRotation()
    {
        return imgPattern.transform.localRotation.eulerAngles.z;
    }

    #region Rand/Reset Pattern
    /// <summary>
    /// Restores the same defaults as Awake, except the scale step is 5 here to match the localScale
    /// of 1 set below.
    /// </summary>
    public void Reset()
    {
        color1 = Color.blue;
        color2 = Color.green;
        imgColor1.color = color1;
        imgColor2.color = color2;
        currentScaleIdx = 5;

        LoadPattern("pattern3");

        RectTransform t = (RectTransform)imgPattern.transform;
        t.anchoredPosition = Vector2.zero;
        t.localScale = Vector3.one;
        t.localRotation = Quaternion.identity;
    }

    /// <summary>
    /// Colors are set before LoadPattern because LoadPattern recolors with them. The swatches are
    /// updated only while the PATTERN section is the current one.
    /// </summary>
    public void LoadPatternFromDef(EmblemDataDefinition ed)
    {
        color1 = ColorEx.ConvertFromInt(ed.patternColor1);
        color2 = ColorEx.ConvertFromInt(ed.patternColor2);
       
        if (EmblemEditor.Instance.CurrentSection == EmblemSections.PATTERN)
        {
            imgColor1.color = color1;
            imgColor2.color = color2;
        }

        LoadPattern(ed.patternEntryId);

        RectTransform t = (RectTransform)imgPattern.transform;
        t.anchoredPosition = new Vector2(ed.patternPosX, ed.patternPosY);
        t.localScale = new Vector3(ed.patternScale, ed.patternScale, ed.patternScale);
        // Picks the nearest scale step while the transform keeps the exact value. For 0.93 the gap
        // is 0.03 at index 4 (0.9) and 0.07 at index 5, so the index becomes 4. Ties keep the
        // lower index because the comparison is strict.
        currentScaleIdx = 0;
        for (int i = 1; i < patternScales.Length; i++)
        {
            if (Mathf.Abs(patternScales[i] - ed.patternScale) < Mathf.Abs(patternScales[currentScaleIdx] - ed.patternScale))
            {
                currentScaleIdx = i;
            }
        }
        t.localRotation = Quaternion.Euler(0, 0, ed.patternRotation);

    }

    /// <summary>
    /// Range with int bounds excludes the upper bound, so any entry can be picked, and the list
    /// needs at least one entry.
    /// </summary>
    public void Random()
    {
        color1 = ColorPaletteManager.Instance.GetColorRandom();
        color2 = ColorPaletteManager.Instance.GetColorRandom();
        imgColor1.color = color1;
        imgColor2.color = color2;

        List<EmblemPatternEntry> entries = emblemPatternsMasterList.Entries;

        int idx = UnityEngine.Random.Range(0, entries.Count);
        LoadPattern(entries[idx].Id);
        currentScaleIdx = 5;

        RectTransform t = (RectTransform)imgPattern.transform;
        t.anchoredPosition = Vector2.zero;
        t.localScale = Vector3.one;
        t.localRotation = Quaternion.identity;
    }
    #endregion

    /// <summary>
    /// Enables the button only if the user owns the pattern's Index. With no UserData the button's
    /// state is left untouched.
    /// </summary>
    void SetButtonState(EmblemPartButton button, EmblemPartEntry entry)
    {
        UserData userData = UserDataManager.Instance.UserData;

        if (userData != null)
        {
            button.SetButtonEnabled(userData.patternEmblems.Has(entry.Index));
        }
    }

    /// <summary>
    /// Requires CreateButtons to have run, and maps each button back to its entry through the id it
    /// stored.
    /// </summary>
    public void RefreshButtons()
    {
        EmblemPatternEntry entry = null;
        for (int i = 0; i < patternButtons.Count; i++)
        {
            entry = emblemPatternsMasterList.GetEntryById(patternButtons[i].EntryId);
            SetButtonState(patternButtons[i], entry);
        }
    }
}
