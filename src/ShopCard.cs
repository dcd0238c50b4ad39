/*
 * A shop tile selling a player. Init picks the price layout and value by currency type, then fills
 * the BasicPortrait on the same object from the player entry whose id is the entry's Reward. A
 * click passes the entry to the callback given to Init, if there is one.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ShopCard : MonoBehaviour
{
	public LordUIButton button;
	public LordUITextMeshPro priceText;
	public LordUILayout priceLayout;
	public LordUITextMeshPro levelText;

	private ShopEntry shopEntry;
	private Action <ShopEntry>buttonCallback;

	public void Awake()
    {
        button.onClick.AddListener(OnButtonClick);
    }

	public void Init (ShopEntry entry, Action<ShopEntry> buttonCallback)
	{
		shopEntry = entry;
		this.buttonCallback = buttonCallback;

		// In-app entries show PriceInApp instead of Price. Any other currency type leaves the
		// price layout and text unchanged.
		switch (entry.CurrencyType)
		{
			case CurrencyType.SOFT_CASH:
				priceLayout.LoadFromLayout("coins");
				priceText.SetTags(new object[] { entry.Price });
				break;
			case CurrencyType.HARD_CASH:
				priceLayout.LoadFromLayout("gems");
				priceText.SetTags(new object[] { entry.Price });
				break;
			case CurrencyType.IN_APP:
				priceLayout.LoadFromLayout("inapps");
				priceText.SetTags(new object[] { entry.PriceInApp });
				break;
		}

		BasicPortrait basicPlayer = GetComponent<BasicPortrait>();
		PlayerPropertiesEntry player = PlayerPropertiesMasterList.Instance.GetEntryById(entry.Reward);

		basicPlayer.Init(new PlayerDataProps(player.Id, player.appearanceId));
		// The level text is always set to 0.
		levelText.SetTags(new object[] { 0 });
    }

    public void OnButtonClick()
	{
		if (buttonCallback != null)
		{
			buttonCallback(shopEntry);
		}
	}
}
