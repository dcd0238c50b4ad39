/*
 * Drives the time-limited offer slot. Start reads the offer list and the index of the current
 * offer. SetOffer shows a player offer whose countdown runs to the next entry's start date. It
 * hides the slot for an EMPTY offer and does nothing for ball and booster-pack offers. Every 30
 * frames the countdown is refreshed: it turns to the final colour and pulses once two minutes or
 * less remain, and at zero it moves on to the next offer. Buying goes through a confirmation
 * popup, then charges gems and grants the player.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TimeLimitedSection : MonoBehaviour
{
    private const int UPDATE_FRAMES = 30;
    /// <summary>
    /// Two minutes in seconds: 120.
    /// </summary>
    private const int HURRY_UP_TIME = 2 * 60;
    public LordUITextMeshPro offerTimeText;
    public Pulse timePulse;
    public LordUITextMeshPro priceText;
    public LordUIButton buyButton;

    public PlayerLimitedOfferUI playerLimitedOfferUI;

    public Color normalCountdownColor;
    public Color finalCountdownColor;

    private List<TimeLimitedOffersEntry> offerEntries;
    private TimeLimitedOffersEntry offerEntry;

    private int currentOfferIndex;
    private TimeSpan remainingTime;
    private DateTime endDate;
    private int price;
    private LordUITextMeshPro currentTimeText;

    private int prevFrameCount;
    private bool hurryUpActivated;
    private DateTimeManager dateTimeManager;

    private void OnEnable()
    {
        // The listener lives only while the section is enabled, so the price colour follows
        // currency changes only while it is visible.
        MonoBehaviorSingleton<GameEventDispatcher>.Instance.AddListener("EvnCurrencyValueUpdate", OnCurrencyUpdate, "TimeLimitedSection");
    }

    private void OnDisable()
    {
        if (MonoBehaviorSingleton<GameEventDispatcher>.IsAvailable())
        {
            MonoBehaviorSingleton<GameEventDispatcher>.Instance.RemoveListener("EvnCurrencyValueUpdate", OnCurrencyUpdate, "TimeLimitedSection");
        }
    }

    // Use this for initialization
    void Start()
    {
        dateTimeManager = MonoBehaviorSingleton<DateTimeManager>.Instance;
        offerEntries = MasterList<TimeLimitedOffersMasterList, TimeLimitedOffersEntry>.Instance.Entries;
        SetOffer(MasterList<TimeLimitedOffersMasterList, TimeLimitedOffersEntry>.Instance.GetCurrentOfferIndex());
    }

    private void SetOffer(int currentOfferIndex)
    {
        if (offerEntries == null)
        {
            gameObject.SetActive(false);
            return;
        }

        this.currentOfferIndex = currentOfferIndex;
        offerEntry = offerEntries[currentOfferIndex];

        price = offerEntry.Price;

        priceText.SetTags(price);

        switch (offerEntry.RewardType)
        {
            case TimeLimitedRewardType.EMPTY:
                gameObject.SetActive(false);
                break;
            case TimeLimitedRewardType.PLAYER:
                playerLimitedOfferUI.SetPlayerInfo(offerEntry.RewardId);
                currentTimeText = offerTimeText;
                buyButton.onClick.AddListener(OnBuyClick);
                // The offer ends when the next entry in the list starts.
                endDate = offerEntries[currentOfferIndex + 1].StartDate;

                // The colour and pulse are reset here. hurryUpActivated is not reset by SetOffer.
                offerTimeText.color = normalCountdownColor;
                timePulse.EndPulse();

                UpdateTime();
                UpdateBuyButton();
                break;
            case TimeLimitedRewardType.BALL:
                break;
            case TimeLimitedRewardType.BOOSTER_PACK:
                break;
        }
    }

    private void Update()
    {
        if (Time.frameCount - prevFrameCount >= UPDATE_FRAMES)
        {
            prevFrameCount = Time.frameCount;

            // while syncing time--> disable
            if (dateTimeManager.SyncingTime)
                return;

            UpdateTime();
        }
    }

    private void UpdateTime()
    {
        remainingTime = endDate - dateTimeManager.GetLocalDateTime();
        currentTimeText.SetTags(DateUtil.FormatTimeToSmallDHMS((int)remainingTime.TotalSeconds));

        // With 150 seconds left nothing changes. At 119 seconds the colour switches and the pulse
        // starts, and the flag keeps this from repeating on later ticks.
        if ((offerEntry.RewardType != TimeLimitedRewardType.EMPTY) && !hurryUpActivated && remainingTime.TotalSeconds <= HURRY_UP_TIME)
        {
            hurryUpActivated = true;
            offerTimeText.color = finalCountdownColor;
            timePulse.StartPulse();
        }

        if (remainingTime.TotalSeconds <= 0)
        {
            // Once the countdown reaches zero, SetOffer runs again with the next entry, which
            // resets the text, colour and end date.
            SetOffer(currentOfferIndex + 1);
        }
    }

    private void UpdateBuyButton()
    {
        // The price shows white when the player's gems cover it, and red otherwise.
        if (Singleton<UserDataManager>.Instance.UserData.hardCurrency >= price)
        {
            priceText.color = Color.white;
        }
        else
        {
            priceText.color = Color.red;
        }
    }

    private void OnBuyClick()
    {
        ShopConfirmPopup.Show(GivePlayer, offerEntry);
    }

    private void GivePlayer()
    {
        if (offerEntry.RewardType == TimeLimitedRewardType.PLAYER)
        {
            var playerEntry = MasterList<PlayerPropertiesMasterList, PlayerPropertiesEntry>.Instance.GetEntryById(offerEntry.RewardId);

            if (playerEntry != null)
            {
                var userData = Singleton<UserDataManager>.Instance.UserData;

                // Gems are deducted before the player is added. No balance check is made here; the
                // red price colour is the only signal shown in this method.
                Singleton<UserDataManager>.Instance.ChangeHardCurrency(-price);

                PlayerDataProps playerDataProps = null;
                // An owned player's existing data is passed to AddPlayer. Otherwise new data is
                // built from the entry's id and appearance.
                if (userData.HasPlayer(playerEntry.Id))
                {
                    playerDataProps = userData.GetPlayerData(playerEntry.Id);
                }
                else
                {
                    playerDataProps = new PlayerDataProps(playerEntry.Id, playerEntry.appearanceId);
                }
                userData.AddPlayer(playerDataProps);

                PlayerRewardPopup.Show(playerDataProps, RewardType.GENERIC);
                FFAnalytics.StoreTransactionLimitedOffer(playerDataProps.playerId, CurrencyType.HARD_CASH, Singleton<UserDataManager>.Instance.UserData.hardCurrency, TimeLimitedRewardType.PLAYER.ToString());
            }
        }

        // The save runs whether or not a player was granted.
        Singleton<UserDataManager>.Instance.Save(true);
    }

    private void OnCurrencyUpdate(object sender, GameEvent e)
    {
        UpdateBuyButton();
    }
}
