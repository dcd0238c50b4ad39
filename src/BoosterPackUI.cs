/*
 * Opens the "DropRateItemPopup" popup through the message box manager.
 */
using UnityEngine;

public class BoosterPackUI : MonoBehaviour
{
    public void ShowDropRateInfo()
    {
        LordUIMsgBoxManager.Instance.ShowPopup("DropRateItemPopup");
    }
}
