/// <summary>
/// Popup confirming a purchase; its button shows the price (in red when the user cannot pay it).
/// </summary>
public class ConfirmBuyItemPopup : LordUIMsgBox
{
    public LordUITextMeshPro buttonText;
}
