/*
 * Shows the player's current pack offer: five pooled reward rows, a countdown, the daily gift,
 * worth and price texts, and a buy button. Start hides the section when there is no current offer
 * or no matching pack entry. Otherwise it computes the offer's end time from the saved start time
 * and the entry's duration in days. The pooled rows are returned on disable and refilled on
 * enable, and the countdown text is refreshed every 30 frames. A successful purchase grants the
 * rewards, records the pack, saves the user data and hides the section.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StarterPackSection : MonoBehaviour
{
    /// <summary>
    /// Refreshing every 30 frames instead of every frame limits how often the time text is rebuilt.
    /// </summary>
    private const int FRAMES_TO_UPDATE = 30;
    public Transform itemsListParent;
    public GameObject packListItemPrefab;
    public LordUITextMeshPro titleText;
    public LordUITextMeshPro timeLeftText;
    public GameObject endingOfferTextGO;
    public LordUITextMeshPro dailyGiftText;
    public LordUITextMeshPro worthText;
    public LordUITextMeshPro priceText;
    public LordUIButton buyButton;
    Pool itemsPool;
    List<PackOfferItem> items = new List<PackOfferItem>();
    PacksOffersEntry packEntry;
    UserData userData;
    /// <summary>
    /// Set to false once the offer has expired, which stops all further countdown updates in
    /// Update.
    /// </summary>
    private bool updateTime = true;
    private TimeSpan remainingTime;
    private DateTime endTime;

    private int prevFrame;
    private DateTimeManager dateTimeManager;

    private void Start()
    {
        buyButton.onClick.AddListener(OnBuyButtonClick);

        userData = Singleton<UserDataManager>.Instance.UserData;
        dateTimeManager = MonoBehaviorSingleton<DateTimeManager>.Instance;
        // Deactivating here also triggers OnDisable, which finds no rows to return at this point.
        if (userData.currentPackOffer == PackPurchaseType.NONE)
        {
            gameObject.SetActive(false);
            return;
        }

        packEntry = MasterList<PacksOffersMasterList, PacksOffersEntry>.Instance.GetEntryByPackType(userData.currentPackOffer);
        if (packEntry == null)
        {
            gameObject.SetActive(false);
            return;
        }

        // The stored start value is used as DateTime ticks.
        DateTime startTime = new DateTime(userData.currentPackOfferStartTime);
        endTime = startTime.AddDays(packEntry.offerDuration);

        itemsPool = MonoBehaviorSingleton<PoolManager>.Instance.GetPool(packListItemPrefab.name);

        AddPackItems();

        UpdateTimeVars();
        dailyGiftText.SetTags(packEntry.dailyGiftGems, packEntry.dailyGiftDuration);
        worthText.SetTags(packEntry.worth);
        priceText.SetTags(packEntry.price);
        titleText.SetTags(LordUILocalization.Instance.GetText("PackOfferNames", packEntry.packOfferType.ToString(), packEntry.packOfferType.ToString()));
    }

    private void AddPackItems()
    {
        // Rows are added in a fixed order: booster pack, gems, skullies, player and ball.
        AddItem().InitWithPack(packEntry.boosterPack);
        AddItem().InitWithGems(packEntry.gems.ToString());
        AddItem().InitWithSkullies(packEntry.skullies.ToString());
        AddItem().InitWithPlayer(packEntry.playerId);
        AddItem().InitWithBall(packEntry.ballId);
    }

    private void OnEnable()
    {
        // Start fills the rows on the first enable; later enables refill what OnDisable returned.
        if (packEntry == null || items.Count > 0) return;
        AddPackItems();
    }

    PackOfferItem AddItem()
    {
        var item = itemsPool.Retrieve().GetComponent<PackOfferItem>();
        items.Add(item);

        item.transform.SetParent(itemsListParent);
        item.transform.localScale = Vector3.one;

        return item;
    }

    private void OnDisable()
    {
        // Each row is returned through its PoolGameObject component, so the list is empty again
        // for the next OnEnable.
        for (int i = 0; i < items.Count; i++)
        {
            items[i].GetComponent<PoolGameObject>().Return();
        }
        items.Clear();
    }


    private void OnBuyButtonClick()
    {
        Singleton<ShopManager>.Instance.Buy(packEntry, OnShoOfferpItemBought);
    }

    public void OnShoOfferpItemBought(bool res, PacksOffersEntry entry)
    {
        if (res)
        {
            FFAnalytics.StoreTransactionInApp(entry.Id, CurrencyType.IN_APP, Singleton<UserDataManager>.Instance.UserData.hardCurrency, entry.packOfferType.ToString());

            Singleton<RewardsDataManager>.Instance.AddStarterPackReward(entry);

            // A daily gift is added only when the pack grants a positive number of gems.
            if (packEntry.dailyGiftGems > 0)
            {
                userData.packsDailyGifts.Add(new PackDailyGift(packEntry.dailyGiftDuration, packEntry.dailyGiftGems));
            }

            userData.AddPackAcquired(packEntry.packOfferType);

            PackOfferRewardPopup.Show(packEntry);
            gameObject.SetActive(false);
            // User data is saved after all reward and acquisition changes, so they are kept
            // together.
            Singleton<UserDataManager>.Instance.Save(true);
        }
    }

    private void UpdateTimeVars()
    {
        remainingTime = endTime - dateTimeManager.GetLocalDateTime();

        // At zero or negative time left, the countdown is replaced by the ending text and updates
        // stop. With time left, updates are switched back on.
        if (remainingTime.TotalSeconds <= 0)
        {
            timeLeftText.gameObject.SetActive(false);
            endingOfferTextGO.SetActive(true);
            updateTime = false;
        }
        else
        {
            updateTime = true;
            timeLeftText.SetTags(DateUtil.FormatTimeToSmallDHMS((int)remainingTime.TotalSeconds));
        }
    }

    private void Update()
    {
        if (!updateTime) return;

        // prevFrame starts at 0, so the first refresh happens once Time.frameCount reaches 30.
        if (Time.frameCount - prevFrame >= FRAMES_TO_UPDATE)
        {
            prevFrame = Time.frameCount;

            // while syncing time--> disable
            if (dateTimeManager.SyncingTime)
                return;

            UpdateTimeVars();
        }
    }
}
