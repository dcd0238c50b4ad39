/*
 * Writes each analytics event to the Unity console and sends it nowhere else. Each public method
 * passes a fixed event name and its arguments, in order, to Send, which formats them as a single
 * log line; nothing is stored or queued.
 */
using UnityEngine;

/// <summary>
/// The game's analytics events. Analytics leave the game, so each event is only written to the
/// log.
/// </summary>
public static class FFAnalytics
{
    static void Send(string eventName, params object[] values)
    {
        // Values are joined with ", ". For example, StoreTransactionHardCash(50, "Pack") logs
        // "[FFAnalytics] StoreTransactionHardCash 50, Pack", and enum values print their names. An
        // event with no values ends in a trailing space.
        Debug.LogFormat("[FFAnalytics] {0} {1}", eventName, string.Join(", ", values));
    }

    public static void StoreOpened()
    {
        Send("StoreOpened");
    }

    public static void StoreTransactionSoftCash(string item, CurrencyType currencyType, long hardCurrency, string category)
    {
        Send("StoreTransactionSoftCash", item, currencyType, hardCurrency, category);
    }

    public static void StoreTransactionHardCash(int price, string item)
    {
        Send("StoreTransactionHardCash", price, item);
    }

    public static void StoreTransactionInApp(string item, CurrencyType currencyType, long hardCurrency, string category)
    {
        Send("StoreTransactionInApp", item, currencyType, hardCurrency, category);
    }

    public static void StoreTransactionLimitedOffer(string item, CurrencyType currencyType, long hardCurrency, string category)
    {
        Send("StoreTransactionLimitedOffer", item, currencyType, hardCurrency, category);
    }

    public static void StoreTransactionWeeklyOffer(string item, CurrencyType currencyType, long hardCurrency, string category)
    {
        Send("StoreTransactionWeeklyOffer", item, currencyType, hardCurrency, category);
    }

    public static void FirstBuyWithHardHurrencyBought(ShopCategory category, string reward)
    {
        Send("FirstBuyWithHardCurrencyBought", category, reward);
    }

    public static void StartGameMode(MatchModeType matchModeType)
    {
        Send("StartGameMode", matchModeType);
    }

    public static void TutorialCompleted()
    {
        Send("TutorialCompleted");
    }
}
