/*
 * Sizes one album category section: Init puts the localized category name on both the text and its
 * shadow, and RefreshSize grows the section and its content area to fit the grid rows under the
 * title.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlbumSection : MonoBehaviour
{
    public LordUITextMeshPro text;
    public LordUITextMeshPro textShadow;

    public RectTransform titleBarRectTransform;
    public RectTransform contentTransform;
    public float minHeight = 70f;

    private RectTransform rectTransform;
    private GridLayoutGroup gridLayoutGroup;

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        gridLayoutGroup = GetComponent<GridLayoutGroup>();
    }

    public void Init(string categoryId)
    {
        var categoryName = LordUILocalization.Instance.GetText("AlbumScreen", categoryId, "Missing");
        text.SetTags(categoryName);
        textShadow.SetTags(categoryName);
    }

    public void RefreshSize()
    {
        int constraintCount = gridLayoutGroup.constraintCount;

        int childCount = transform.childCount - 1; // Sub one for the title
        if (childCount <= 0)
            return;

        // Rows are rounded up, so 7 items at 3 per row gives 7 / 3 = 2, plus 1 for the remainder,
        // for 3 rows.
        int rowCount = childCount / constraintCount;
        if (rowCount == 0 || childCount % constraintCount > 0)
            rowCount++;

        var size = rectTransform.sizeDelta;
        // The height covers the rows, the grid's bottom padding and minHeight for the title bar.
        size.y = rowCount * gridLayoutGroup.cellSize.y + gridLayoutGroup.padding.bottom + minHeight;

        rectTransform.sizeDelta = size;
        contentTransform.sizeDelta = size;
    }
}
