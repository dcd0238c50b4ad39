/*
 * Initialize wires the four buttons to SelectAlignment. SetTeamData must come before any click,
 * because each pick is written into the team data it stores. Clicks then move the selector image
 * onto the chosen button.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The kit editor's emblem position buttons: left, centre, right or no emblem. A pick is written
/// into the team data being edited and reported through the callback, which re-renders the shirt.
/// </summary>
public class EmblemLocSelector : MonoBehaviorSingleton<EmblemLocSelector>
{
    public Button leftButton;
    public Button centerButton;
    public Button rightButton;
    public Button noneButton;
    public Image selector;

    private TeamData teamData;
    private Action onLocationChange;

    protected override void Initialize()
    {
        leftButton.onClick.AddListener(() => SelectAlignment(EmblemAlignment.Left));
        centerButton.onClick.AddListener(() => SelectAlignment(EmblemAlignment.Center));
        rightButton.onClick.AddListener(() => SelectAlignment(EmblemAlignment.Right));
        noneButton.onClick.AddListener(() => SelectAlignment(EmblemAlignment.None));
    }

    public void SetTeamData(TeamData teamData, Action onLocationChange)
    {
        this.teamData = teamData;
        this.onLocationChange = onLocationChange;

        // Only places the selector and does not call back, so setting the data does not re-render
        // the shirt.
        MoveSelector(teamData.emblemAlignment);
    }

    void SelectAlignment(EmblemAlignment alignment)
    {
        // Written before the callback, so a callback that reads the team data sees the new
        // alignment.
        teamData.emblemAlignment = alignment;
        MoveSelector(alignment);

        if (onLocationChange != null)
            onLocationChange();
    }

    void MoveSelector(EmblemAlignment alignment)
    {
        Button button;
        switch (alignment)
        {
            case EmblemAlignment.Left: button = leftButton; break;
            case EmblemAlignment.Right: button = rightButton; break;
            case EmblemAlignment.Center: button = centerButton; break;
            // None, and any value outside the three positions, puts the selector on the no-emblem
            // button.
            default: button = noneButton; break;
        }

        // World position is copied, so the selector lines up with the button whatever their
        // parents are.
        selector.transform.position = button.transform.position;
    }
}
