/*
 * A purchase confirmation popup for one of three offer kinds: a shop entry, a weekly offer or a
 * time-limited offer. Each public Show stores its own entry and clears the other two static
 * fields, and the shared Show then saves the callback and activates the GUI. InitCommon checks
 * shop, then weekly, then time-limited to choose the layout, currency and price. Buying runs the
 * callback and closes only if the player can afford it; otherwise it opens the not-enough-currency
 * screen, and currency updates keep the price colour current.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ShopConfirmPopup : LordUIScreen
{
	public const string GUIName = "ShopConfirmPopup";
	/// <summary>
	/// These are static so that Show can pass data to the instance before InitCommon runs. After
	/// any Show, at most one of the three entries is non-null.
	/// </summary>
	private static ShopEntry shopEntry;
	private static TimeLimitedOffersEntry timeLimitedOfferEntry;
	private static WeeklyOffersEntry weeklyOfferEntry;
	private static Action onConfirmCallback;
	/// <summary>
	/// These three fields are set in InitCommon and read by RefreshCurrencyState and OnBuyClick.
	/// </summary>
	private CurrencyType currencyType = CurrencyType.HARD_CASH;
	private bool enoughCurrency;
	private int price;

	public LordUITextMeshPro descriptionText;
	public LordUITextMeshPro priceText;
	public Image itemImage;
	public LordUILayout itemLayout;
	public Image characterImage;
	public PlayerInfoBasicUI playerUI;
	public LordUIButton closeButton;
	public LordUIButton buyButton;
	private LordUILayout buyButtonLayout;

	public static void Show(Action callback, ShopEntry shopEntry)
	{
		ShopConfirmPopup.shopEntry = shopEntry;
		timeLimitedOfferEntry = null;
		weeklyOfferEntry = null;
		Show(callback);
	}

	public static void Show(Action callback, TimeLimitedOffersEntry playerOfferEntry)
	{
		shopEntry = null;
		timeLimitedOfferEntry = playerOfferEntry;
		weeklyOfferEntry = null;
		Show(callback);
	}

	public static void Show(Action callback, WeeklyOffersEntry weeklyOfferEntry)
	{
		shopEntry = null;
		timeLimitedOfferEntry = null;
		ShopConfirmPopup.weeklyOfferEntry = weeklyOfferEntry;
		Show(callback);
	}

	private static void Show(Action callback)
	{
		onConfirmCallback = callback;
		LordUIManager.Instance.ActivateGUI(GUIName);
	}

	public void OnDestroy()
	{
		if (GameEventDispatcher.IsReady())
		{
			// This removes the listener added in InitCommon, using the same tag.
			GameEventDispatcher.Instance.RemoveListener("EvnCurrencyValueUpdate", this.OnCurrencyValueChanged, "WeeklyOfferItem");
		}
	}

	protected override void InitCommon()
	{
		GameEventDispatcher.Instance.AddListener("EvnCurrencyValueUpdate", this.OnCurrencyValueChanged, "WeeklyOfferItem");
		closeButton.onClick.AddListener(Close);
		buyButton.onClick.AddListener(OnBuyClick);
		buyButtonLayout = buyButton.GetComponent<LordUILayout>();

		if (shopEntry != null)
		{
			// Shop entries are always priced in hard currency here.
			currencyType = CurrencyType.HARD_CASH;
			price = shopEntry.Price;
			itemLayout.LoadFromLayout("Item");
			buyButtonLayout.LoadFromLayout(CurrencyType.HARD_CASH.ToString());
			descriptionText.SetTags(new object[] { shopEntry.Description });
			priceText.SetTags(new object[] { shopEntry.Price });
			itemImage.sprite = IconFactory.Instance.GetIcon(shopEntry.Icon);
		}
		else if (weeklyOfferEntry != null)
		{
			currencyType = weeklyOfferEntry.CurrencyType;
			price = weeklyOfferEntry.Price;
			buyButtonLayout.LoadFromLayout(weeklyOfferEntry.CurrencyType.ToString());
			// Player rewards use the player layout. Other reward kinds get their icon and name
			// from RewardsViewManager.
			if (weeklyOfferEntry.RewardType == PrizeItemType.PLAYER)
			{
				InitWithPlayer(weeklyOfferEntry.RewardId, weeklyOfferEntry.Price);
			}
			else
			{
				itemLayout.LoadFromLayout("Item");
				priceText.SetTags(new object[] { weeklyOfferEntry.Price });
				PrizeBasicUIData prizeBasicUIData = RewardsViewManager.GetPrizeBasicUIData(weeklyOfferEntry.RewardType, weeklyOfferEntry.RewardId);
				itemImage.sprite = prizeBasicUIData.iconSprite;
				descriptionText.SetTags(new object[] { prizeBasicUIData.name });
			}
		}
		else if (timeLimitedOfferEntry != null)
		{
			currencyType = CurrencyType.HARD_CASH;
			price = timeLimitedOfferEntry.Price;
			buyButtonLayout.LoadFromLayout(CurrencyType.HARD_CASH.ToString());
			InitWithPlayer(timeLimitedOfferEntry.RewardId, timeLimitedOfferEntry.Price);
		}

		// Sets enoughCurrency and the price colour from the currency and price chosen above.
		RefreshCurrencyState();
	}

	private void RefreshCurrencyState()
	{
		// Any currency other than SOFT_CASH, including IN_APP, is checked against hard currency.
		// With a price of 50 and 40 gems, enoughCurrency is false and the price turns red.
		if (currencyType == CurrencyType.SOFT_CASH)
		{
			enoughCurrency = UserDataManager.Instance.UserData.softCurrency >= price;
		}
		else
		{
			enoughCurrency = UserDataManager.Instance.UserData.hardCurrency >= price;
		}

		if (enoughCurrency == true)
		{
			priceText.color = Color.white;
		}
		else
		{
			priceText.color = Color.red;
		}
	}

	private void InitWithPlayer(string id, int price)
	{
		itemLayout.LoadFromLayout("Player");
		PlayerPropertiesEntry player = PlayerPropertiesMasterList.Instance.GetEntryById(id);

		descriptionText.SetTags(new object[] { player.playerName });
		priceText.SetTags(new object[] { price });
		// The card art is fetched by player id, while playerUI gets the whole entry.
		characterImage.sprite = PlayersResourcesManager.Instance.GetCard(id);
		playerUI.SetInfoFromEntry(player);
	}

	private void Close()
	{
		// Because the entries are cleared, a later InitCommon without a fresh Show finds none and
		// sets up no item.
		ShopConfirmPopup.shopEntry = null;
		ShopConfirmPopup.timeLimitedOfferEntry = null;
		ShopConfirmPopup.weeklyOfferEntry = null;
		LordUIManager.Instance.DeactivateGUI(GUIName);
	}

	private void OnBuyClick()
	{
		// When the player cannot afford the item, the popup stays open and the callback does not
		// run.
		if (enoughCurrency == true)
		{
			if (onConfirmCallback != null)
			{
				onConfirmCallback();
			}

			Close();
		}
		else
		{
			if (currencyType == CurrencyType.HARD_CASH)
			{
				// The gems screen takes no amount, while the skullies screen is given the price.
				NotEnoughCurrencyScreen.ShowForGems();
			}
			else
			{
				NotEnoughCurrencyScreen.ShowForSkullies(price);
			}
		}
	}

	private void OnCurrencyValueChanged(object sender, GameEvent e)
	{
		RefreshCurrencyState();
	}

}
