/*
 * Fills the shop's booster-pack, gems and coins containers with pooled rows built from the shop
 * master list. On its first Update it can scroll to a section chosen through the
 * ShopScreenMoveToSection singleton. Each row reports clicks to OnShopItemClick, which buys
 * through ShopManager and sends analytics. OnShopItemBought then handles the result. When the
 * screen is about to hide, the rows go back to their pools, together with the weekly offer rows.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopScreen : LordUIScreen
{
    public GameObject shopItemPrefab;
    public GameObject shopBoosterPackPrefab;
    public Transform boosterPacksCategoryContainer;
    public Transform gemsCategoryContainer;
    public Transform coinsCategoryContainer;

    public LordUITextMeshPro starterPackOldPriceText;
    public LordUITextMeshPro starterPackPriceText;

    public ScrollRect scrollRect;
    public Transform scrollTransf;

    public WeeklyOfferSection weeklyOfferSection;

    public static string GUIName = "ShopScreen";
    Pool shopItemPool;
    Pool shopBoosterPackPool;

    /// <summary>
    /// Holds every row retrieved in InitCommon, so ReturnItems can send each one back to its pool.
    /// </summary>
    List<PoolGameObject> items = new List<PoolGameObject>();

    /// <summary>
    /// Target y for the scroll animation, computed once per firstUpdate.
    /// </summary>
    private float scrollToPos;
    private float accumTime;

    /// <summary>
    /// Set by InitCommon and ForceScroll; the next Update recomputes the scroll target and restarts
    /// the timer.
    /// </summary>
    private bool firstUpdate;


    protected override void OnShowTransitionsEnd(bool refresh)
    {
        FFAnalytics.StoreOpened();
    }

    protected override void InitCommon()
    {
        base.InitCommon();

        // Pools are fetched once and cached across later inits of this screen.
        if (shopItemPool == null)
            shopItemPool = MonoBehaviorSingleton<PoolManager>.Instance.GetPool(shopItemPrefab.name);
        if (shopBoosterPackPool == null)
            shopBoosterPackPool = MonoBehaviorSingleton<PoolManager>.Instance.GetPool(shopBoosterPackPrefab.name);
        
        PoolGameObject p;
        List<ShopEntry> entries = MasterList<ShopMasterList, ShopEntry>.Instance.Entries;
        
        for (int i = 0; i < entries.Count; i++)
        {
            p = null;
            ShopEntry e = entries[i];

            switch (e.ShopCategory)
            {
                // TIMED entries get no row here, as does any category the switch does not list.
                case ShopCategory.TIMED:
                    break;
                case ShopCategory.BOOSTER_PACK:
                    p = shopBoosterPackPool.Retrieve();
                    p.transform.SetParent(boosterPacksCategoryContainer);
                    p.GetComponent<ShopBoosterPack>().Init(e, OnShopItemClick);
                    // Scale is reset after reparenting because SetParent keeps world scale by
                    // default, which can leave a pooled object scaled by its new parent.
                    p.transform.localScale = Vector3.one;
                    items.Add(p);
                    break;

                case ShopCategory.GEMS:
                    p = shopItemPool.Retrieve();
                    p.transform.SetParent(gemsCategoryContainer);
                    p.GetComponent<ShopItem>().Init(e, OnShopItemClick);
                    p.transform.localScale = Vector3.one;
                    items.Add(p);
                    break;
                case ShopCategory.COINS:
                    p = shopItemPool.Retrieve();
                    p.transform.SetParent(coinsCategoryContainer);
                    p.GetComponent<ShopItem>().Init(e, OnShopItemClick);
                    p.transform.localScale = Vector3.one;
                    items.Add(p);
                    break;
            }
        }

        firstUpdate = true;
    }


    private void Update()
    {
        if (firstUpdate)
        {
            accumTime = 0;
            RectTransform targetTransf = null;
            // Boosters, Gems and Skullies map to the booster, gems and coins containers. Any other
            // value leaves the target null, which gives a scroll position of 0.
            if (Singleton<ShopScreenMoveToSection>.Instance.openOnSection == ShopScreenSection.Boosters)
            {
                targetTransf = boosterPacksCategoryContainer.transform as RectTransform;
            }
            else if (Singleton<ShopScreenMoveToSection>.Instance.openOnSection == ShopScreenSection.Gems)
            {
                targetTransf = gemsCategoryContainer.transform as RectTransform;
            }
            else if (Singleton<ShopScreenMoveToSection>.Instance.openOnSection == ShopScreenSection.Skullies)
            {
                targetTransf = coinsCategoryContainer.transform as RectTransform;
            }

            // For a container whose anchored y is -500, the target becomes 500 - 40 = 460.
            scrollToPos = targetTransf == null ? 0 : (targetTransf.anchoredPosition.y * -1) - 40;
            firstUpdate = false;
        }

        // The animation runs only while a section is requested. It is cleared below, so it plays
        // once per request.
        if (Singleton<ShopScreenMoveToSection>.Instance.openOnSection != ShopScreenSection.None)
        {
            accumTime += Time.deltaTime;
            // Mathf.Lerp clamps its factor to 0..1, so the content moves from y = -78 to the
            // target over about one second.
            scrollTransf.localPosition = new Vector3(0, Mathf.Lerp(-78, scrollToPos, accumTime), 0);

            // Past one second the final position is set exactly, and StopMovement removes leftover
            // scroll inertia.
            if (accumTime > 1)
            {
                scrollTransf.localPosition = new Vector3(0, scrollToPos, 0);
                scrollRect.StopMovement();
                Singleton<ShopScreenMoveToSection>.Instance.openOnSection = ShopScreenSection.None;
            }
        }
    }

    public void OnShopItemClick(ShopEntry entry)
    {
        switch (entry.ShopCategory)
        {
            case ShopCategory.COINS:
                Singleton<ShopManager>.Instance.Buy(entry, OnShopItemBought);
                try
                {
                    // The analytics call is wrapped so that an exception from it cannot stop the
                    // click handling after Buy has already been requested.
                    FFAnalytics.StoreTransactionSoftCash(entry.Name, entry.CurrencyType, Singleton<UserDataManager>.Instance.UserData.hardCurrency, entry.ShopCategory.ToString());
                }
                catch (System.Exception)
                {
                    Debug.LogFormat("StoreTransactionSoftCash. Cannot convert value: {0} to single", entry.Reward);
                }
                break;

            case ShopCategory.GEMS:
                // The DateTimeManager pause is set only for gem purchases, before Buy is called.
                MonoBehaviorSingleton<DateTimeManager>.Instance.SetPause(true);
                Singleton<ShopManager>.Instance.Buy(entry, OnShopItemBought);
                break;

            case ShopCategory.BOOSTER_PACK:
                Singleton<ShopManager>.Instance.Buy(entry, OnShopItemBought);
                FFAnalytics.StoreTransactionInApp(entry.Name, entry.CurrencyType, Singleton<UserDataManager>.Instance.UserData.hardCurrency, entry.ShopCategory.ToString());
                break;
        }
    }

    public void OnShopItemBought(bool res, ShopEntry entry)
    {
        if (res)
        {
            // This fires once: after the player has bought hard currency, the first successful
            // purchase paid in hard currency is reported, and the two flags are flipped so it is
            // not reported again.
            if (entry.CurrencyType == CurrencyType.HARD_CASH && Singleton<UserDataManager>.Instance.UserData.boughtHardCurrency && !Singleton<UserDataManager>.Instance.UserData.firstItemBoughtWithHardCurrency)
            {
                FFAnalytics.FirstBuyWithHardHurrencyBought(entry.ShopCategory, entry.Reward);
                Singleton<UserDataManager>.Instance.UserData.boughtHardCurrency = false;
                Singleton<UserDataManager>.Instance.UserData.firstItemBoughtWithHardCurrency = true;
            }

            if (entry.ShopCategory == ShopCategory.GEMS)
            {
                FFAnalytics.StoreTransactionHardCash(entry.Price, entry.Name);
            }
        }
    }

    protected override void OnAboutToBeHidden()
    {
        ReturnItems();
    }
    
    private void ReturnItems()
    {
        // With no rows to return, the method exits before weeklyOfferSection.ReturnItems is
        // reached.
        if (items.Count == 0) return;

        for (int i = 0; i < items.Count; i++)
            items[i].Return();

        items.Clear();

        weeklyOfferSection.ReturnItems();
    }
    public void ForceScroll()
    {
        firstUpdate = true;
    }

}
