/// <summary>
/// Where a LordUICamera's panel sorts relative to its canvas.
/// </summary>
public enum LordUIPanelSortOrder
{
    Plus1
}
