using UnityEngine;

/// <summary>
/// Asks for a store rating; the "do not remind me" option can be hidden.
/// </summary>
public class RateUsPopup : LordUIMsgBox
{
    public GameObject doNotRemindMeButton;

    public void SetDoNotRemindMeVisibility(bool visible)
    {
        doNotRemindMeButton.SetActive(visible);
    }
}
