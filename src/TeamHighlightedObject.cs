using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The team panel in the team management tutorial: highlights chosen portraits of its list and
/// shows the drag gesture from one portrait to another.
/// </summary>
public class TeamHighlightedObject : HighlightedObject
{
    IList<PlayerPortraitElement> portraits;
    readonly List<HighlightedObject> highlightedPortraits = new List<HighlightedObject>();

    public int DragFrom { get; private set; }
    public int DragTo { get; private set; }
    public bool ShowingDragGesture { get; private set; }

    public void SetPortraitList(IList<PlayerPortraitElement> portraitList)
    {
        portraits = portraitList;
    }

    /// <summary>
    /// Highlights the portraits at the given indices of the list; the others go back.
    /// </summary>
    public void HighlightPortraits(int[] indices)
    {
        RestorePortraits();
        if (portraits == null)
            return;
        foreach (int i in indices)
        {
            if (i < 0 || i >= portraits.Count || portraits[i] == null)
                continue;
            HighlightedObject h = portraits[i].gameObject.GetComponent<HighlightedObject>();
            if (h == null)
                h = portraits[i].gameObject.AddComponent<HighlightedObject>();
            h.Highlight();
            highlightedPortraits.Add(h);
        }
    }

    public void ShowDragGesture(int fromIndex, int toIndex)
    {
        DragFrom = fromIndex;
        DragTo = toIndex;
        ShowingDragGesture = true;
    }

    public void HideDragGesture()
    {
        ShowingDragGesture = false;
    }

    public override void Restore()
    {
        RestorePortraits();
        HideDragGesture();
        base.Restore();
    }

    void RestorePortraits()
    {
        foreach (HighlightedObject h in highlightedPortraits)
        {
            if (h != null)
                h.Restore();
        }
        highlightedPortraits.Clear();
    }
}
