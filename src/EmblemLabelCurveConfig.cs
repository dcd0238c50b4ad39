/*
 * Sets a curved label's curve scale and anchored position by its character count, using the
 * curveConfigArray slot at that count, or the position recorded in Start with scale 1 once the
 * count reaches the array's length.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using TextMeshPro = TMPro.TextMeshProUGUI;

public  class EmblemLabelCurveConfig : MonoBehaviour
{
    public WarpTextMeshPro warpText;
    public RectTransform rectTransform;

    private LabelCurveConfig defaultCurve;

    public LabelCurveConfig[] curveConfigArray = new LabelCurveConfig[13];

    private void Start()
    {
        defaultCurve.anchoredPosition = rectTransform.anchoredPosition;
        defaultCurve.curveScale = 1;
    }

    public void ApplyCurve(int charsAmount)
    {
        LabelCurveConfig config = defaultCurve;
        // Example: 5 characters use curveConfigArray[5]; with 13 slots, 13 or more use the
        // default.
        if (charsAmount < curveConfigArray.Length)
        {
            config = curveConfigArray[charsAmount];
        }

        warpText.CurveScale = config.curveScale;
        rectTransform.anchoredPosition = config.anchoredPosition;
    }
}
