/*
 * Handles the screen shown when the player cannot afford a purchase. ShowForSkullies and
 * ShowForGems store the currency and price in static fields and then open the screen, so
 * InitCommon can read them. For a skullies shortfall, it works out how many gems would cover the
 * gap and offers a gem-for-skullies trade if the player has enough gems; otherwise it shows a
 * plain "not enough" message. The buttons then either open the shop at the matching section or
 * complete the trade.
 */
using UnityEngine;
using UnityEngine.UI;

public class NotEnoughCurrencyScreen : LordUIScreen
{
    public const string GUIName = "NotEnoughCurrency";

    /// <summary>
    /// Static so the show methods can set them before the screen instance exists; InitCommon reads
    /// them when the screen is built.
    /// </summary>
    static CurrencyType currencyType;
    static int price;

    public GameObject noEnoughPopup;
    public GameObject buySkulliesPopup;

    public LordUIButton closeButton;
    public LordUIButton goToShopButton;

    public LordUITextMeshPro titleText;
    public LordUITextMeshPro descText;

    public LordUIButton okButton;
    public LordUIButton cancelButton;

    public LordUITextMeshPro skulliesAmountText;
    public LordUITextMeshPro gemsAmountText;

	/// <summary>
	/// Filled by CalculateSkulliesToBuy and read later by InitBuySkulliesPopup and OnOKClicked.
	/// </summary>
	int buySkulliesGemsReq;
	int buySkulliesSkulliesToBuy;

	UserData userData;

    public static void ShowForSkullies(int price)
    {
        currencyType = CurrencyType.SOFT_CASH;
        NotEnoughCurrencyScreen.price = price;
        // Activation comes after the static fields are set, because InitCommon reads them while
        // the screen is built.
        MonoBehaviorSingleton<LordUIManager>.Instance.ActivateGUI(GUIName);
    }

    /// <summary>
    /// Leaves price as it was, since only the skullies path uses it.
    /// </summary>
    public static void ShowForGems()
    {
        currencyType = CurrencyType.HARD_CASH;
        MonoBehaviorSingleton<LordUIManager>.Instance.ActivateGUI(GUIName);
    }

    protected override void InitCommon()
    {
        base.InitCommon();

        userData = Singleton<UserDataManager>.Instance.UserData;

		closeButton.onClick.AddListener(OnCloseClicked);

		goToShopButton.onClick.AddListener(GoToShop);

        okButton.onClick.AddListener(OnOKClicked);
        cancelButton.onClick.AddListener(OnCloseClicked);

		// Only a skullies shortfall can be covered by a gem trade; a gem shortfall always gets the
		// plain message.
		if (currencyType == CurrencyType.SOFT_CASH)
        {
			CalculateSkulliesToBuy();

			// The check is strict, so a player whose gems exactly equal the requirement gets the
			// plain message instead of the trade.
			if (userData.hardCurrency > buySkulliesGemsReq)
            {
				InitBuySkulliesPopup();
			}
            else
            {
				InitNoEnoughPopup();
			}
		}
        else
        {
			InitNoEnoughPopup();
		}
    }

	/// <summary>
	/// Rounds the skullies shortfall up to whole gems using the GemsToSkullies rate, then grants
	/// the full value of those gems. Example: price 250, 100 skullies owned, rate 40: the gap of
	/// 150 gives 3.75, rounded up to 4 gems, which buys 160 skullies.
	/// </summary>
	private void CalculateSkulliesToBuy()
	{
		int neededGems = price - userData.softCurrency;
		int nGemsToSkullies = System.Convert.ToInt32(MasterList<GameConstantsMasterList, GameConstantsEntry>.Instance.
			GetEntryById("GemsToSkullies").Value);
		float dividation = (float)neededGems / (float)nGemsToSkullies;
		buySkulliesGemsReq = (int)(Mathf.Ceil(dividation));
		buySkulliesSkulliesToBuy = buySkulliesGemsReq * nGemsToSkullies;
	}

	void InitNoEnoughPopup()
    {
        noEnoughPopup.SetActive(true);
        buySkulliesPopup.SetActive(false);

        var locSys = LordUILocalization.Instance;

        var title = string.Empty;
        var desc = string.Empty;

        // Picks the title and text for the currency that is short; the third argument is the text
        // returned when no localized entry is found.
        if (currencyType == CurrencyType.HARD_CASH)
        {
            title = locSys.GetText("ShopScreen", "Gems", "BAD TEXT");
            desc = locSys.GetText("Currencies", "Gems", "BAD TEXT");
        }
        else if (currencyType == CurrencyType.SOFT_CASH)
        {
            title = locSys.GetText("ShopScreen", "Skullies", "BAD TEXT");
            desc = locSys.GetText("Currencies", "Skullies", "BAD TEXT");
        }

        titleText.SetTags(title);
        descText.SetTags(desc);
    }

	void InitBuySkulliesPopup()
	{
		noEnoughPopup.SetActive(false);
		buySkulliesPopup.SetActive(true);
		skulliesAmountText.SetTags(buySkulliesSkulliesToBuy);
		gemsAmountText.SetTags(buySkulliesGemsReq);
	}

	public void OnCloseClicked()
    {
        MonoBehaviorSingleton<LordUIManager>.Instance.DeactivateGUI(GUIName);
    }

    /// <summary>
    /// Closes this screen first, then sets the shop section before the shop is shown or scrolled,
    /// so the shop opens on Gems or Skullies to match the shortfall.
    /// </summary>
    public void GoToShop()
    {
		LordUIManager lordUIManager = MonoBehaviorSingleton<LordUIManager>.Instance;
		lordUIManager.DeactivateGUI(GUIName);

		if (currencyType == CurrencyType.HARD_CASH)
        {
			Singleton<ShopScreenMoveToSection>.Instance.openOnSection = ShopScreenSection.Gems;
		}
        else if (currencyType == CurrencyType.SOFT_CASH)
        {
			Singleton<ShopScreenMoveToSection>.Instance.openOnSection = ShopScreenSection.Skullies;
		}

		LordUI shopScreen = lordUIManager.GetActiveGUI(ShopScreen.GUIName);
		
        // If the shop is already open, this closes any purchase confirmation on top of it and
        // scrolls to the chosen section, rather than starting a new transition.
        if (shopScreen != null)
        {
			if (lordUIManager.IsActive("ShopConfirmPopup"))
            {
				lordUIManager.DeactivateGUI("ShopConfirmPopup");
			}

			shopScreen.GetComponent<ShopScreen>().ForceScroll();
		}
        else
        {
			lordUIManager.ExecuteTransition("shopscreen");
		}
    }

	/// <summary>
	/// Completes the trade: it takes the rounded-up gem cost, grants the matching skullies as a
	/// reward, plays the flying-skullies effect and purchase sound, and closes the screen.
	/// </summary>
	void OnOKClicked()
	{
		Singleton<UserDataManager>.Instance.ChangeHardCurrency(-buySkulliesGemsReq);
		Singleton<RewardsDataManager>.Instance.AddReward(PrizeItemType.SKULLIES, buySkulliesSkulliesToBuy,
            RewardType.GENERIC);
        MonoBehaviorSingleton<GameEventDispatcher>.Instance.Dispatch(this,
            new EvnShowFlyingObjects(FlyingObjectTypes.SKULLIES));

        MonoBehaviorSingleton<AudioManager>.Instance.PlaySound(SoundsNames.SND_PURCHASE);

        OnCloseClicked();
	}
}
