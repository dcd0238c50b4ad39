using System;

/// <summary>
/// Buys shop items. Items priced in skullies or gems are paid from the user's currency (refused,
/// with the not-enough-currency screen, when it is short); items and pack offers for real money
/// go through the store and are given only when the store reports them paid.
/// </summary>
public class ShopManager : Singleton<ShopManager>
{
    public void Buy(ShopEntry entry, Action<bool, ShopEntry> callback)
    {
        if (entry.CurrencyType == CurrencyType.IN_APP)
        {
            MonoBehaviorSingleton<BeLordIAPPurchaser>.Instance.BuyProductID(entry.Id, delegate(bool paid)
            {
                MonoBehaviorSingleton<DateTimeManager>.Instance.SetPause(false);
                if (paid)
                {
                    GiveReward(entry);
                    if (entry.ShopCategory == ShopCategory.GEMS)
                        Singleton<UserDataManager>.Instance.UserData.boughtHardCurrency = true;
                    Singleton<UserDataManager>.Instance.Save(true);
                }
                if (callback != null)
                    callback(paid, entry);
            });
            return;
        }

        UserDataManager userDataManager = Singleton<UserDataManager>.Instance;
        if (entry.CurrencyType == CurrencyType.HARD_CASH)
        {
            if (userDataManager.UserData.hardCurrency < entry.Price)
            {
                NotEnoughCurrencyScreen.ShowForGems();
                if (callback != null)
                    callback(false, entry);
                return;
            }
            userDataManager.ChangeHardCurrency(-entry.Price);
        }
        else
        {
            if (userDataManager.UserData.softCurrency < entry.Price)
            {
                NotEnoughCurrencyScreen.ShowForSkullies(entry.Price);
                if (callback != null)
                    callback(false, entry);
                return;
            }
            userDataManager.ChangeSoftCurrency(-entry.Price);
        }

        GiveReward(entry);
        userDataManager.Save(true);
        if (callback != null)
            callback(true, entry);
    }

    public void Buy(PacksOffersEntry entry, Action<bool, PacksOffersEntry> callback)
    {
        MonoBehaviorSingleton<BeLordIAPPurchaser>.Instance.BuyProductID(entry.Id, delegate(bool paid)
        {
            if (callback != null)
                callback(paid, entry);
        });
    }

    /// <summary>
    /// Coins and gems give the amount in Reward; a booster pack (Reward names its type) is opened
    /// at once and shown; a timed offer gives the player whose id is in Reward.
    /// </summary>
    void GiveReward(ShopEntry entry)
    {
        switch (entry.ShopCategory)
        {
            case ShopCategory.COINS:
                Singleton<UserDataManager>.Instance.ChangeSoftCurrency(Convert.ToInt32(entry.Reward));
                break;
            case ShopCategory.GEMS:
                Singleton<UserDataManager>.Instance.ChangeHardCurrency(Convert.ToInt32(entry.Reward));
                break;
            case ShopCategory.BOOSTER_PACK:
                Singleton<RewardsDataManager>.Instance.AddBoosterPack((BoosterPackType)Enum.Parse(typeof(BoosterPackType), entry.Reward));
                Singleton<RewardsViewManager>.Instance.ShowBoosterPackPrizeScreen();
                break;
            case ShopCategory.TIMED:
                Singleton<RewardsDataManager>.Instance.AddReward(PrizeItemType.PLAYER, entry.Reward);
                break;
        }
        MonoBehaviorSingleton<GameEventDispatcher>.Instance.Dispatch(this, new EvnShowFlyingObjects(FlyingObjectTypes.UNSPECIFIED));
    }
}
