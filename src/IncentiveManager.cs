/// <summary>
/// An incentive to buy shown at start: while a pack offer is on for the user, the shop opens on
/// its booster packs.
/// </summary>
public class IncentiveManager : MonoBehaviorSingleton<IncentiveManager>
{
    public void ActivateIncentive()
    {
        if (Singleton<UserDataManager>.Instance.UserData.currentPackOffer == PackOfferType.NONE)
            return;
        Singleton<ShopScreenMoveToSection>.Instance.openOnSection = ShopScreenSection.Boosters;
        MonoBehaviorSingleton<LordUIManager>.Instance.ExecuteTransition("shopscreen");
    }
}
