/*
 * Shows an emblem label's text on up to four TextMeshPro fields, laid out by LabelType, and styles
 * those fields. SetLabel keeps the full text and cuts it to maxChars. TEXT_MESH_PRO and CURVED
 * write it straight into the first field, and CURVED also asks curveConfig to reshape it for the
 * length. ONE_LINE and TWO_LINES space the letters out in the first field, while
 * INDIVIDUAL_LETTERS puts one letter per field. The colour, outline and font size setters touch
 * every assigned field, and the background colour also retints the RawImage from labelTex.
 */
using UnityEngine;
using UnityEngine.UI;
using CALVORIO;
using CALVORIO.utils;
using DG.Tweening;
using TMPro;

public class EmblemLabel : MonoBehaviour
{
    public enum LabelType
    {
        ONE_LINE,
        TWO_LINES,
        INDIVIDUAL_LETTERS,
        TEXT_MESH_PRO,
        CURVED
    }

    /// <summary>
    /// Filled from this object's RawImage in Start, or on the first SetBackgrundColor call, when
    /// not already set.
    /// </summary>
    [Header("References")] private RawImage image;
    public Texture2D labelTex;
    public LabelType lblType;
    

    private string entryId;

    /// <summary>
    /// Kept only for GetBackgroundColor; what is drawn comes from the outline colour and the tinted
    /// image.
    /// </summary>
    private Color backgroundColor;
    public string GetEntryId() { return entryId; }

    public void SetEntryId(string id) { entryId = id; }

    private string labelText;

    public string GetText()
    {
        return labelText;
    }

    [Header("References")] public TextMeshProUGUI labelText1;
    public TextMeshProUGUI labelText2;
    public TextMeshProUGUI labelText3;
    public TextMeshProUGUI labelText4;
    public EmblemLabelCurveConfig curveConfig;

    /// <summary>
    /// Longer text is cut to this many characters before layout; the hand-laid cases handle up to
    /// four letters.
    /// </summary>
    public int maxChars = 4;

    private void Start()
    {
        if (image == null)
        {
            image = GetComponent<RawImage>();
        }

        if (labelText1 != null)
        {
            labelText1.enabled = true;
        }

        // Fields 2 to 4 are used only by the per-letter layouts, so they are switched off for
        // ONE_LINE and TWO_LINES.
        if (labelText2 != null)
        {
            labelText2.enabled = (lblType != LabelType.ONE_LINE) && (lblType != LabelType.TWO_LINES);
        }

        if (labelText3 != null)
        {
            labelText3.enabled = (lblType != LabelType.ONE_LINE) && (lblType != LabelType.TWO_LINES);
        }

        if (labelText4 != null)
        {
            labelText4.enabled = (lblType != LabelType.ONE_LINE) && (lblType != LabelType.TWO_LINES);
        }
    }

    public void SetLabel(string lbl)
    {
        
        // The untruncated text is stored, so GetText can return more characters than are shown.
        labelText = lbl;
        // Null or empty text blanks every assigned field and skips layout.
        if (string.IsNullOrEmpty(lbl))
        {
            if (labelText1 != null)
            {
                labelText1.text = string.Empty;
            }

            if (labelText2 != null)
            {
                labelText2.text = string.Empty;
            }

            if (labelText3 != null)
            {
                labelText3.text = string.Empty;
            }

            if (labelText4 != null)
            {
                labelText4.text = string.Empty;
            }

            return;
        }


        // Example: "ABCDEF" with maxChars 4 becomes "ABCD".
        if (lbl.Length > maxChars)
        {
            lbl = lbl.Substring(0, maxChars);
        }
        
        if (lblType == LabelType.TEXT_MESH_PRO || lblType == LabelType.CURVED)
        {
            labelText1.text = lbl;

            if (lblType == LabelType.CURVED)
            {
                curveConfig.ApplyCurve(lbl.Length);
            }
        }
        else
        {
            // These branches write fields 2 to 4 without null checks, so per-letter labels need
            // all four assigned. Fields that a shorter text does not use are blanked, so letters
            // from an earlier, longer text do not linger.
            switch (lbl.Length)
            {
                case 1:

                    if (lblType == LabelType.ONE_LINE || lblType == LabelType.TWO_LINES)
                    {
                        labelText1.text = string.Format("{0}", lbl[0]);
                    }
                    else
                    {
                        // A single letter goes in the second field, and the others are left empty.
                        labelText1.text = string.Empty;
                        labelText2.text = string.Format("{0}", lbl[0]);
                        labelText3.text = string.Empty;
                        labelText4.text = string.Empty;
                    }

                    break;

                case 2:

                    // ONE_LINE and TWO_LINES put spaces between letters, e.g. "AB" shows as "A B";
                    // TWO_LINES breaks the line only at four letters.
                    if (lblType == LabelType.ONE_LINE || lblType == LabelType.TWO_LINES)
                    {
                        labelText1.text = string.Format("{0} {1}", lbl[0], lbl[1]);
                    }
                    else
                    {
                        labelText1.text = string.Empty;
                        labelText2.text = string.Format("{0}", lbl[0]);
                        labelText3.text = string.Format("{0}", lbl[1]);
                        labelText4.text = string.Empty;
                    }

                    break;

                case 3:

                    if (lblType == LabelType.ONE_LINE || lblType == LabelType.TWO_LINES)
                    {
                        labelText1.text = string.Format("{0} {1} {2}", lbl[0], lbl[1], lbl[2]);
                    }
                    else
                    {
                        labelText1.text = string.Format("{0}", lbl[0]);
                        labelText2.text = string.Format("{0}", lbl[1]);
                        labelText3.text = string.Format("{0}", lbl[2]);
                        labelText4.text = string.Empty;
                    }

                    break;

                case 4:

                    if (lblType == LabelType.TWO_LINES)
                    {
                        // Example: "ABCD" shows as "A B" over "C D" here, and as "A B C D" for
                        // ONE_LINE.
                        labelText1.text = string.Format("{0} {1}\n{2} {3}", lbl[0], lbl[1], lbl[2], lbl[3]);
                    }
                    else if (lblType == LabelType.ONE_LINE)
                    {
                        labelText1.text = string.Format("{0} {1} {2} {3}", lbl[0], lbl[1], lbl[2], lbl[3]);
                    }
                    else // individual
                    {
                        labelText1.text = string.Format("{0}", lbl[0]);
                        labelText2.text = string.Format("{0}", lbl[1]);
                        labelText3.text = string.Format("{0}", lbl[2]);
                        labelText4.text = string.Format("{0}", lbl[3]);
                    }

                    break;

                default:

                    // Reached only when maxChars exceeds four; ONE_LINE shows the text without
                    // spaces and other types keep their previous field text.
                    if (lblType == LabelType.ONE_LINE)
                    {
                        labelText1.text = string.Format("{0}", lbl);
                    }

                    break;
            }
        }
    }

    public void SetLabelColor(Color col)
    {
        if (labelText1 != null)
        {
            labelText1.color = col;
        }

        if (labelText2 != null)
        {
            labelText2.color = col;
        }

        if (labelText3 != null)
        {
            labelText3.color = col;
        }

        if (labelText4 != null)
        {
            labelText4.color = col;
        }
    }

    public Color GetLabelColor()
    {
        if (labelText1 != null)
        {
            return labelText1.color;
        }

        // Black is returned when no first field is assigned.
        return Color.black;
    }

    public void SetBackgrundColor(Color col)
    {
        backgroundColor = col;

        if (labelText1 != null)
        {
            // The background colour is applied as the outline colour on each field's font
            // material.
            labelText1.fontMaterial.SetColor(ShaderUtilities.ID_OutlineColor, col);
        }

        if (labelText2 != null)
        {
            labelText2.fontMaterial.SetColor(ShaderUtilities.ID_OutlineColor, col);
        }

        if (labelText3 != null)
        {
            labelText3.fontMaterial.SetColor(ShaderUtilities.ID_OutlineColor, col);
        }

        if (labelText4 != null)
        {
            labelText4.fontMaterial.SetColor(ShaderUtilities.ID_OutlineColor, col);
        }

        // Start may not have run yet, so the RawImage is looked up here as well.
        if ((image == null))
            image = GetComponent<RawImage>();
        if (image != null)
            image.texture = TextureUtil.ColorizeMultiply(labelTex, col);
    }

    public Color GetBackgroundColor()
    {
        return backgroundColor;
    }

    public void SetFontSize(int fontSize)
    {
        if (labelText1 != null)
        {
            labelText1.fontSize = fontSize;
        }

        if (labelText2 != null)
        {
            labelText2.fontSize = fontSize;
        }

        if (labelText3 != null)
        {
            labelText3.fontSize = fontSize;
        }

        if (labelText4 != null)
        {
            labelText4.fontSize = fontSize;
        }
    }

    public float GetFontScale()
    {
        if (labelText1 != null)
        {
            // Returns the first field's font size, or 28 when that field is absent.
            return labelText1.fontSize;
        }

        return 28.0f;
    }
}
