/*
 * Lists the contents of a pack offer as five pooled PackOfferItem rows and hands over to the
 * booster pack prize screen when closed. Show stores the entry in a static field before activating
 * the GUI, and InitCommon reads it from there, so Show must be the entry point. Rows come from a
 * pool named after the prefab and are tracked in items so that OnDisable can return them all.
 */
using UnityEngine;
using System.Collections.Generic;

public class PackOfferRewardPopup : LordUIScreen 
{
	public const string GUIName = "PackOfferRewardsPopup";

	public LordUITextMeshPro packTypeText;
	public LordUITextMeshPro dailyGiftText;
	public Transform itemsParent;
	public LordUIButton openBoosterPackButton;
	public GameObject packListItemPrefab;

	private Pool itemsPool;
	private static PacksOffersEntry packsOfferEntry;
	private List<PackOfferItem> items = new List<PackOfferItem>();

	public static void Show(PacksOffersEntry packsOfferEntry)
	{
		PackOfferRewardPopup.packsOfferEntry = packsOfferEntry;
		LordUIManager.Instance.ActivateGUI(GUIName);
	}

	protected override void InitCommon()
	{
		openBoosterPackButton.onClick.AddListener(OnOpenBoosterClick);

		itemsPool = PoolManager.Instance.GetPool(packListItemPrefab.name);
		// Each AddItem parents its row as the last child, so the rows appear in this order: pack,
		// gems, skullies, player, ball.
		AddItem().InitWithPack(packsOfferEntry.boosterPack);
		AddItem().InitWithGems(packsOfferEntry.gems.ToString());
		AddItem().InitWithSkullies(packsOfferEntry.skullies.ToString());
		AddItem().InitWithPlayer(packsOfferEntry.playerId);
		AddItem().InitWithBall(packsOfferEntry.ballId);

		dailyGiftText.SetTags(new object[] { packsOfferEntry.dailyGiftGems, packsOfferEntry.dailyGiftDuration });
		packTypeText.SetTags(new object[] { LordUILocalization.Instance.GetText("PackOfferNames", packsOfferEntry.packOfferType.ToString(), packsOfferEntry.packOfferType.ToString()) });
	}

	private PackOfferItem AddItem()
	{
		PackOfferItem item = itemsPool.Retrieve().GetComponent<PackOfferItem>();
		items.Add(item);

		item.transform.SetParent(itemsParent);
		// Scale is reset after reparenting so that the row is not shrunk or stretched by the
		// parent's scale.
		item.transform.localScale = Vector3.one;

		return item;
	}

	private void ReturnPoolObject()
	{
		for (int i = 0; i < items.Count; i++)
		{
			items[i].GetComponent<PoolGameObject>().Return();
		}
		items.Clear();
	}

	private void OnOpenBoosterClick()
	{
		LordUIManager.Instance.DeactivateGUI(GUIName);
	}

	private void OnDisable()
	{
		// This runs on any deactivation, not only the open button, so every close returns the rows
		// and opens the prize screen.
		ReturnPoolObject();
		RewardsViewManager.Instance.ShowBoosterPackPrizeScreen();
	}
}
