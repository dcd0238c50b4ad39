using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sizes the cells of the GridLayoutGroup on the same object so that columns fill its width,
/// keeping the cells' aspect.
/// </summary>
public class LordUIGridLayoutGroupAutoCellSizer : MonoBehaviour
{
    public int columns = 1;

    public void UpdateCellSize()
    {
        GridLayoutGroup grid = GetComponent<GridLayoutGroup>();
        RectTransform rt = transform as RectTransform;
        if (grid == null || rt == null || columns <= 0)
            return;
        float width = (rt.rect.width - grid.padding.left - grid.padding.right - grid.spacing.x * (columns - 1)) / columns;
        if (width <= 0)
            return;
        Vector2 cell = grid.cellSize;
        float aspect = cell.x > 0 ? cell.y / cell.x : 1;
        grid.cellSize = new Vector2(width, width * aspect);
    }
}
