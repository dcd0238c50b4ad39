/// <summary>
/// Shared holder for the shop section to scroll to when the screen opens.
/// </summary>
public class ShopScreenMoveToSection : Singleton<ShopScreenMoveToSection>
{
    public ShopScreenSection openOnSection;
}
