/*
 * A shop tile for a booster pack. Init loads a layout named after the entry's Reward and shows its
 * price, in red when the player's hard currency is short. A click opens the booster pack details
 * screen in buy mode, and confirming calls the callback given to Init with the entry. A currency
 * update listener recolours the price, and it is removed on destroy only while the dispatcher is
 * still ready.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ShopBoosterPack : MonoBehaviour
{
	public LordUIButton button;
	public LordUITextMeshPro priceText;
	public LordUILayout packLayout;

	private ShopEntry shopEntry;
	private Action<ShopEntry> buttonCallback;

	public void Awake()
	{
		button.onClick.AddListener(OnButtonClick);
		GameEventDispatcher.Instance.AddListener("EvnCurrencyValueUpdate", OnCurrencyValueChanged, "ShopBoosterPack");
	}

	public void OnDestroy()
	{
		if (GameEventDispatcher.IsReady())
		{
			GameEventDispatcher.Instance.RemoveListener("EvnCurrencyValueUpdate", OnCurrencyValueChanged, "ShopBoosterPack");
		}
	}

	public void Init(ShopEntry entry, Action<ShopEntry> buttonCallback)
	{
		shopEntry = entry;
		this.buttonCallback = buttonCallback;

		packLayout.LoadFromLayout(entry.Reward);

		priceText.SetTags(new object[] { entry.Price });
		if (UserDataManager.Instance.UserData.hardCurrency < entry.Price)
		{
			priceText.color = Color.red;
		}
		else
		{
			priceText.color = Color.white;
		}
	}

	public void OnButtonClick()
	{
		BoosterPackType boosterPackType;

		// Maps the Reward string to a pack type. Any string not matched here, including Platinum,
		// ends up as Platinum.
		if (shopEntry.Reward == "Free")
		{
			boosterPackType = BoosterPackType.Free;
		}
		else if (shopEntry.Reward == "Common")
		{
			boosterPackType = BoosterPackType.Common;
		}
		else if (shopEntry.Reward == "Bronze")
		{
			boosterPackType = BoosterPackType.Bronze;
		}
		else if (shopEntry.Reward == "Silver")
		{
			boosterPackType = BoosterPackType.Silver;
		}
		else if (shopEntry.Reward == "Gold")
		{
			boosterPackType = BoosterPackType.Gold;
		}
		else
		{
			boosterPackType = BoosterPackType.Platinum;
		}
			
		// The details screen always gets hard cash as the currency and the entry's price.
		BoosterPackDetailsScreen.ShowWithBuyLayout(boosterPackType, Buy, CurrencyType.HARD_CASH, shopEntry.Price);
	}

	private void Buy()
	{
		// The details screen's static buy hook is cleared before the callback runs.
		BoosterPackDetailsScreen.OnBuyClicked = null;
		if (buttonCallback != null)
		{
			buttonCallback(shopEntry);
		}
	}

	private void OnCurrencyValueChanged(object sender, GameEvent e)
	{
		if (shopEntry != null)
		{
			// Only entries priced in hard currency are recoloured here.
			if (shopEntry.CurrencyType == CurrencyType.HARD_CASH)
			{
				if (UserDataManager.Instance.UserData.hardCurrency < shopEntry.Price)
				{
					priceText.color = Color.red;
				}
				else
				{
					priceText.color = Color.white;
				}
			}
		}
	}

}
