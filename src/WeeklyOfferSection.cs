/*
 * Shows the current weekly offers as pooled rows with prices and icons, and a countdown to the end
 * of the week. Each row recolours its price from the matching currency balance on currency events.
 * A click goes to a booster-pack details screen or a confirmation popup and then back to the
 * section. The first entry of the current offers supplies the week's start and end dates, and rows
 * are built from the entries after it. A limited offer, once bought, is stored in PlayerPrefs
 * under a key made of its id and the week's start date, so it stays hidden for that week.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WeeklyOfferItem : MonoBehaviour
{
    /// <summary>
    /// itemIndex is the row's position in WeeklyOfferSection.items, so the section can hide the
    /// bought row.
    /// </summary>
    public delegate void BuyCallback(WeeklyOffersEntry entry, int itemIndex);

    public LordUITextMeshPro nameText;
    public LordUITextMeshPro priceText;
    public Image iconImage;
    public LordUIButton buyButton;
    public LordUILayout priceLayout;
    public LordUILayout iconLayout;
    public LordUILayout starsLayout;

    private WeeklyOffersEntry entry;
    private int itemIndex;

    public BuyCallback OnBuyCallback;

    public void Awake()
    {
        // Registered once per instance; pooled reuse only calls Init again, so no second listener
        // is added.
        MonoBehaviorSingleton<GameEventDispatcher>.Instance.AddListener("EvnCurrencyValueUpdate", OnCurrencyValueChanged, "WeeklyOfferItem");
    }

    public void OnDestroy()
    {
        if (MonoBehaviorSingleton<GameEventDispatcher>.IsReady())
        {
            MonoBehaviorSingleton<GameEventDispatcher>.Instance.RemoveListener("EvnCurrencyValueUpdate", OnCurrencyValueChanged, "WeeklyOfferItem");
        }
    }

    void Start()
    {
        buyButton.onClick.AddListener(OnBuyClicked);
    }

    private void OnCurrencyValueChanged(object sender, GameEvent e)
    {
        CheckCurrencyAmount();
    }

    private void CheckCurrencyAmount()
    {
        // A row that has not yet been initialised has no entry and is left unchanged.
        if (entry == null)
            return;

        bool hasAmount = false;
        // Only HARD_CASH is checked against gems; every other currency type is checked against
        // soft currency.
        if (entry.CurrencyType == CurrencyType.HARD_CASH)
        {
            hasAmount = Singleton<UserDataManager>.Instance.UserData.hardCurrency >= entry.Price;
        }
        else
        {
            hasAmount = Singleton<UserDataManager>.Instance.UserData.softCurrency >= entry.Price;
        }
        if (hasAmount)
        {
            priceText.color = Color.white;
        }
        else
        {
            priceText.color = Color.red;
        }
    }

    public void Init(WeeklyOffersEntry entry, BuyCallback buyCallback, int itemIndex)
    {
        this.entry = entry;
        this.itemIndex = itemIndex;

        OnBuyCallback = buyCallback;

        // Called in Init so a reused row shows the right colour at once, before any currency event
        // arrives.
        CheckCurrencyAmount();

        priceText.SetTags(entry.Price);
        // The currency type's enum name is used as the layout name.
        priceLayout.LoadFromLayout(entry.CurrencyType.ToString());

        var prizeData = RewardsViewManager.GetPrizeBasicUIData(entry.RewardType, entry.RewardId);

        iconImage.sprite = prizeData.iconSprite;

        switch (entry.RewardType)
        {
            case PrizeItemType.BOOSTER_PACK_COMMON:
            case PrizeItemType.BOOSTER_PACK_FREE:
            case PrizeItemType.BOOSTER_PACK_BRONZE:
            case PrizeItemType.BOOSTER_PACK_SILVER:
            case PrizeItemType.BOOSTER_PACK_GOLD:
            case PrizeItemType.BOOSTER_PACK_PLATINUM:
            case PrizeItemType.BALL:
                iconLayout.LoadFromLayout("Other");
                // Booster packs and balls use the "Other" layout at 0.8 scale. Players use the
                // "Player" layout at 1.1 scale with stars set from their quality. Everything else
                // uses "Other" at 1.0.
                iconImage.transform.localScale = new Vector3(0.8f, 0.8f, 1);
                break;
            case PrizeItemType.PLAYER:
                iconLayout.LoadFromLayout("Player");
                starsLayout.LoadFromLayout(prizeData.playerQuality.ToString());
                iconImage.transform.localScale = new Vector3(1.1f, 1.1f, 1);
                break;
            case PrizeItemType.SKULLIES:
            case PrizeItemType.GEMS:
            default:
                iconLayout.LoadFromLayout("Other");
                iconImage.transform.localScale = new Vector3(1f, 1f, 1);
                break;
        }

        nameText.SetTags(prizeData.name);
    }

    private void OnBuyClicked()
    {
        switch (entry.RewardType)
        {
            case PrizeItemType.BOOSTER_PACK_COMMON:
            case PrizeItemType.BOOSTER_PACK_FREE:
            case PrizeItemType.BOOSTER_PACK_BRONZE:
            case PrizeItemType.BOOSTER_PACK_SILVER:
            case PrizeItemType.BOOSTER_PACK_GOLD:
            case PrizeItemType.BOOSTER_PACK_PLATINUM:
                // Booster packs open their details screen with a buy layout, showing the price and
                // currency. Both paths end in OnConfirmBuy.
                BoosterPackDetailsScreen.ShowWithBuyLayout(RewardsDataManager.ConvertPrizeItemTypeToBoosterPackType(entry.RewardType), OnConfirmBuy, entry.CurrencyType, entry.Price);
                break;
            default:
                ShopConfirmPopup.Show(OnConfirmBuy, entry);
                break;
        }
    }

    private void OnConfirmBuy()
    {
        if (OnBuyCallback != null)
            OnBuyCallback(entry, itemIndex);
    }
}


public class WeeklyOfferSection : MonoBehaviour
{
    /// <summary>
    /// The countdown text is refreshed every 30 frames.
    /// </summary>
    private const int FRAMES_TO_UPDATE = 30;
    public Transform itemsParent;
    public GameObject prefab;
    public LordUIGridLayoutGroupAutoCellSizer autoCellSizer;

    public LordUITextMeshPro timeLeftText;

    /// <summary>
    /// Frame on which Start finished, so the grid cell size can be updated two frames later.
    /// </summary>
    private int startFrameCount;
    private bool autoSizerInitialized;

    private DateTime endDateTime;
    private TimeSpan remainingTime;
    List<PoolGameObject> items = new List<PoolGameObject>();
    List<WeeklyOffersEntry> elementsList;

    private int prevFrameCount;
    private DateTimeManager dateTimeManager;

    void Start()
    {
        elementsList = MasterList<WeeklyOffersMasterList, WeeklyOffersEntry>.Instance.GetCurrentOffers();

        // With no current offers the section hides before anything reads elementsList[0].
        if (elementsList.Count == 0)
        {
            gameObject.SetActive(false);
            return;
        }

        endDateTime = elementsList[0].EndDate;

        Pool pool = MonoBehaviorSingleton<PoolManager>.Instance.GetPool(prefab.name);
        WeeklyOfferItem item;
        int index = 0;
        // Stays true only if every listed offer is limited and already bought this week.
        bool expired = true;

        // The loop starts at 1 because entry 0 only provides the week's dates.
        for (int i = 1; i < elementsList.Count; i++)
        {
            if (!elementsList[i].Unlimited)
            {
                //Id + Weekly Offer initialDate
                string key = elementsList[i].Id + "_" + elementsList[0].StartDate.ToString();
                if (PlayerPrefs.GetInt(key, 0) == 1)
                    continue;
            }

            expired = false;

            var poolObj = pool.Retrieve();
            poolObj.transform.SetParent(itemsParent);
            poolObj.transform.localScale = Vector3.one;

            item = poolObj.GetComponent<WeeklyOfferItem>();
            // index counts only the rows actually created, so it matches each row's position in
            // items even when bought offers are skipped.
            item.Init(elementsList[i], OnBuyItem, index);

            index++;
            items.Add(poolObj);
        }

        if (expired)
        {
            gameObject.SetActive(false);
            return;
        }

        endDateTime = elementsList[0].EndDate;
        startFrameCount = Time.frameCount;
        dateTimeManager = MonoBehaviorSingleton<DateTimeManager>.Instance;
    }

    private void Update()
    {
        // The cell size is applied once, at least two frames after Start, rather than during
        // Start.
        if (!autoSizerInitialized && Time.frameCount - startFrameCount >= 2)
        {
            autoCellSizer.UpdateCellSize();
            autoSizerInitialized = true;
        }

        // prevFrameCount starts at 0, so the first time text appears once Time.frameCount reaches
        // 30, not on the first frame.
        if (Time.frameCount - prevFrameCount >= FRAMES_TO_UPDATE)
        {
            prevFrameCount = Time.frameCount;

            // while syncing time--> disable
            if (dateTimeManager.SyncingTime)
                return;

            UpdateTimeVars();
        }
    }

    private void UpdateTimeVars()
    {
        remainingTime = endDateTime - dateTimeManager.GetLocalDateTime();
        string timeText;

        if (remainingTime.TotalSeconds > 0)
        {
            timeText = string.Format(LordUILocalization.Instance.GetText("PackOffer", "OfferEndTime", "{0}"), DateUtil.FormatTimeToSmallDHMS((int)remainingTime.TotalSeconds));
        }
        else
        {
            // After the end date the localised text shows "00:00" instead of a negative time.
            timeText = string.Format(LordUILocalization.Instance.GetText("PackOffer", "OfferEndTime", "{0}"), string.Format("00:00"));
        }

        timeLeftText.SetTags(timeText);
    }

    public void ReturnItems()
    {
        for (int i = 0; i < items.Count; i++)
            items[i].Return();

        items.Clear();
    }

    private void OnBuyItem(WeeklyOffersEntry offerEntry, int itemIndex)
    {
        // An unlimited offer stays on sale and the section stays visible. For a limited one, the
        // row is hidden and the loop checks whether any row is still active.
        bool activeItems = offerEntry.Unlimited;
        if (!offerEntry.Unlimited)
        {
            //Id + Weekly Offer initialDate
            string key = offerEntry.Id + "_" + elementsList[0].StartDate.ToString();
            // The purchase flag is written before the currency is charged and the reward is
            // granted.
            PlayerPrefs.SetInt(key, 1);
            items[itemIndex].gameObject.SetActive(false);
            for (int i = 0; i < items.Count; i++)
            {
                activeItems = activeItems || items[i].gameObject.activeInHierarchy;
            }
        }

        if (offerEntry.CurrencyType == CurrencyType.HARD_CASH)
        {
            // Gem offers are charged in hard currency, and every other currency type in soft
            // currency.
            Singleton<UserDataManager>.Instance.ChangeHardCurrency(-offerEntry.Price);
        }
        else
        {
            Singleton<UserDataManager>.Instance.ChangeSoftCurrency(-offerEntry.Price);
        }

        Singleton<RewardsDataManager>.Instance.AddReward(offerEntry.RewardType, offerEntry.RewardId, offerEntry.Amount);
        Singleton<RewardsViewManager>.Instance.ShowPrizeScreen(RewardType.DIALOG_REWARD, offerEntry.RewardType, offerEntry.RewardId, offerEntry.Amount, 0);
        Singleton<UserDataManager>.Instance.Save(true);
        // Analytics uses the reward id when there is one, and otherwise the reward type's name.
        string id = !string.IsNullOrEmpty(offerEntry.RewardId) ? offerEntry.RewardId : offerEntry.RewardType.ToString();
        FFAnalytics.StoreTransactionWeeklyOffer(id, offerEntry.CurrencyType, Singleton<UserDataManager>.Instance.UserData.hardCurrency, offerEntry.RewardType.ToString());
        // When the last limited row has been bought, the whole section is hidden.
        if(!activeItems)
            gameObject.SetActive(false);
    }

}
