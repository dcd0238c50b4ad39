/*
 * Shows one booster pack's details, with a bottom area that depends on how the screen was reached:
 * a buy layout for a pack not owned, or a timed layout for a pack sitting in a slot. The static
 * Show methods store the pack, slot, currency and price in static fields before activating the
 * screen, and InitCommon reads them to pick the BUY, FREE, WAITING or LOCKED layout and to work
 * out a gem price. The button handlers spend currency, start a slot's unlock timer, mark slots
 * ready to open and dispatch slot events, then close. During the booster pack tutorial the close
 * button is locked and an arrow points at the next button.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// booster pack details screen
/// </summary>
public class BoosterPackDetailsScreen : BoosterPackDetailsBase
{
    public const string GUIName = "BoosterPackDetailsScreen";
    public delegate void OnBuyCallback();

    #region value
    /// <summary>
    /// These are static so the Show methods can set them before the screen is activated; a slot
    /// index of -1 means the pack is not owned and the buy layout is used.
    /// </summary>
    private static int detailsSlotIndex;
    private static BoosterPackType detailsPackType;
    private static CurrencyType currencyType;
    /// <summary>
    /// Holds the price in the chosen currency on the buy path, or the gem price to open now on the
    /// slot path; InitCommon, UpdateOpenCost and UpdatePrice each overwrite it.
    /// </summary>
    private static int price;

    /// <summary>
    /// reference to an optional callback function to be invoked on buy if not null.
    /// </summary>
    public static OnBuyCallback OnBuyClicked;
    #endregion

    #region References
    public LordUITextMeshPro startUnlockTimeText;
    public LordUITextMeshPro remainingTimeText;
    public LordUITextMeshPro openNowPriceText;
    public LordUITextMeshPro buyPriceText;

    public LordUIButton startUnlockButton;
    public LordUIButton openNowButton;
    public LordUIButton openFreeButton;
    public LordUIButton buyButton;
    public LordUIButton closeButton;
    public LordUIButton infoButton;

    public LordUILayout bottomAreaLayout;
    public LordUILayout buyButtonLayout;
    #endregion

    /// <summary>
    /// Holds a reference to the current UserData.  Updated in the Init() method.
    /// </summary>
    UserData userData;
    UserDataManager userDataManager;

    /// <summary>
    /// Gem cost for a full day of waiting, read from game constants; zero means it has not been
    /// loaded yet, which UpdateOpenCost checks.
    /// </summary>
    int openBoosterPackCostInGems;

    /// <summary>
    /// Set only on the buy path, and BuyPack relies on it instead of checking the balance again.
    /// </summary>
    bool hasEnoughCurrency;

    /// <summary>
    /// A slot index of -1 marks the pack as not owned; the callback runs from BuyPack only when the
    /// player can afford the price.
    /// </summary>
    public static void ShowWithBuyLayout(BoosterPackType type, OnBuyCallback buyCallback, CurrencyType currencyType, int price)
    {
        detailsSlotIndex = -1;
        detailsPackType = type;
        OnBuyClicked = buyCallback;
        BoosterPackDetailsScreen.currencyType = currencyType;
        BoosterPackDetailsScreen.price = price;
        MonoBehaviorSingleton<LordUIManager>.Instance
              .ActivateGUI(GUIName);
    }

    /// <summary>
    /// Clears any buy callback left from an earlier buy display; price is not set here because
    /// InitCommon computes it for slotted packs.
    /// </summary>
    public static BoosterPackDetailsScreen ShowWithTimedLayout(BoosterPackType type, int slotIndex)
    {
        detailsSlotIndex = slotIndex;
        detailsPackType = type;
        OnBuyClicked = null;
        currencyType = CurrencyType.HARD_CASH;
        return MonoBehaviorSingleton<LordUIManager>.Instance
                       .ActivateGUI(GUIName)
                       .GetComponent<BoosterPackDetailsScreen>();
    }

    void Start()
    {
        startUnlockButton.onClick.AddListener(StartUnlock);
        openNowButton.onClick.AddListener(OpenNow);
        openFreeButton.onClick.AddListener(OpenPack);
        buyButton.onClick.AddListener(BuyPack);
        closeButton.onClick.AddListener(Close);
        infoButton.onClick.AddListener(DropRateInfo);
        // In the booster pack tutorial closing is disabled, and an arrow points at Start Unlock
        // while the tutorial waits on the details, or at Open Now while it waits for the opening.
        if (MonoBehaviorSingleton<TutorialManager>.Instance.IsActive() &&
            MonoBehaviorSingleton<TutorialManager>.Instance.GetTutorialType() == TutorialType.UI_BOOSTER_PACK)
        {
            closeButton.interactable = false;
            TutorialBoosterPack bpTut = ((TutorialBoosterPack)MonoBehaviorSingleton<TutorialManager>.Instance.GetCurrentStep());
            if (bpTut.CurrentStep == TutorialBoosterPack.Step.WAITING_PACK_DETAILS)
            {
                openNowButton.interactable = false;
                MonoBehaviorSingleton<TutorialBlockerScreen>.Instance.ShowArrow(
                    lordUI.Panels[0].transform,
                    startUnlockButton.transform.position,
                    new Vector3(-100, -300, 0),
                    90
                );
            }
            else if (bpTut.CurrentStep == TutorialBoosterPack.Step.WAITING_OPENING)
            {
                MonoBehaviorSingleton<TutorialBlockerScreen>.Instance.ShowArrow(
                    lordUI.Panels[0].transform,
                    openNowButton.transform.position,
                    new Vector3(75, -300, 0),
                    90
                );

            }
        }
    }

    protected override void InitCommon()
    {
        userDataManager = Singleton<UserDataManager>.Instance;
        userData = userDataManager.UserData;

        SetBasicPackInfo(detailsPackType);

        if (detailsSlotIndex == -1)
        {
            // boosterpack not owned yet - show buy layout
            hasEnoughCurrency = false;
            if (currencyType == CurrencyType.HARD_CASH)
            {
                hasEnoughCurrency = userData.hardCurrency >= price;
            }
            else
            {
                hasEnoughCurrency = userData.softCurrency >= price;
            }

            buyButtonLayout.LoadFromLayout(currencyType.ToString());
            buyPriceText.SetTags(price);
            // Red price text shows the player cannot afford the pack, but the buy button still
            // works and BuyPack sends them to the not-enough-currency screen.
            buyPriceText.color = !hasEnoughCurrency ? Color.red : Color.white;
            bottomAreaLayout.LoadFromLayout("BUY");
        }
        else
        {
            // slotActive holds the slot whose countdown is running, or -1 when no countdown is
            // running.
            if (userData.slotActive == -1)
            {
                // no time consuming wait, flip it open for free
                price = MasterList<BoosterPacksMasterList, BoosterPacksEntry>
                            .Instance.GetOpenCostByType(detailsPackType);
                bottomAreaLayout.LoadFromLayout("FREE");

                // The master-list unlock time multiplied by 3600 gives seconds.
                var unlockSeconds = MasterList<BoosterPacksMasterList,
                                        BoosterPacksEntry>
                                    .Instance
                                    .GetUnlockTimeByType(detailsPackType)
                                     * 3600;
                openBoosterPackCostInGems = Convert.ToInt32(MasterList<
                                                                   GameConstantsMasterList,
                                                                   GameConstantsEntry
                                                                   >
                                                               .Instance
                                                               .GetEntryById("OpenBoosterPackCostInGems").Value);
                // Gems scale with the full wait as a share of a day, with a floor of 1. An 8 hour
                // unlock (28800 s) at 24 gems a day gives 28800 * 24 / 86400 = 8 gems, while 1
                // hour at 10 a day gives 0.41, which is clamped to 1.
                price = (int)Mathf.Clamp((unlockSeconds * openBoosterPackCostInGems) / 86400f, 1f, float.MaxValue);
                openNowPriceText.SetTags(price);
                openNowPriceText.color = userData.hardCurrency >= price ? Color.white : Color.red;
                startUnlockTimeText.SetTags(StringUtil.IntToHMS(unlockSeconds));
            }
            else if (userData.slotActive == detailsSlotIndex)
            {
                // waiting
                bottomAreaLayout.LoadFromLayout("WAITING");
            }
            else
            {
                // a waiting is ongoing, so we open this one this one
                bottomAreaLayout.LoadFromLayout("LOCKED");

                // The price here follows the time left on the slot that is counting down, not this
                // pack's full wait.
                UpdateOpenCost();
            }
        }
    }

    private void StartUnlock()
    {
        // The Initial pack does not get an active slot with a timer, but the unlock event is still
        // dispatched and the screen still closes.
        if (detailsPackType != BoosterPackType.Initial)
        {
            var nextWaitFinish = System.DateTime.Now.Ticks
                                 + (MasterList<BoosterPacksMasterList,
                                     BoosterPacksEntry>
                                   .Instance
                                   .GetUnlockTimeByType(detailsPackType)
                                    * 3600 * TimeSpan.TicksPerSecond);
            userData.SetBoosterPackSlotActive(
                detailsSlotIndex,
                MonoBehaviorSingleton<DateTimeManager>.Instance.GetLocalDateTime().Ticks,
                nextWaitFinish);
        }

        MonoBehaviorSingleton<GameEventDispatcher>
            .Instance.Dispatch(this, new EvnBoosterPackSlotUnlock(detailsSlotIndex));
        Close();
    }

    /// <summary>
    /// Computes the open-now gem price from the time left on the active slot's countdown, and
    /// fetches userData itself if it has not been cached yet.
    /// </summary>
    void UpdateOpenCost()
    {
        if (userData == null)
        {
            userData = Singleton<UserDataManager>.Instance.UserData;
        }

        if (userData.slotActive == -1)
        {
            return;
        }

        // The unlock length comes from the active slot's pack type, not from detailsPackType.
        BoosterPackType type = userData.boosterPackSlots[userData.slotActive];
        var unlockTick = MasterList<BoosterPacksMasterList,
                             BoosterPacksEntry>
                         .Instance
                         .GetUnlockTimeByType(type)
                          * 3600;
        // Integer division turns the ticks since the countdown started into whole seconds.
        var elapsedTicks =
            (MonoBehaviorSingleton<DateTimeManager>
                 .Instance.GetLocalDateTime().Ticks - userData.slotActiveStartTime)
            / TimeSpan.TicksPerSecond;

        // The clamp at zero stops an overdue timer from giving negative time. The price still has
        // a floor of 1 gem: 2 hours left at 24 gems a day gives 7200 * 24 / 86400 = 2.
        var remainingSec = Mathf.Clamp(unlockTick - elapsedTicks, 0, float.MaxValue);

        if (openBoosterPackCostInGems == 0)
        {

            openBoosterPackCostInGems = Convert.ToInt32(MasterList<
                                                               GameConstantsMasterList,
                                                               GameConstantsEntry
                                                               >
                                                           .Instance
                                                           .GetEntryById("OpenBoosterPackCostInGems").Value);
        }
        price = (int)Mathf.Clamp((remainingSec * openBoosterPackCostInGems) / 86400f, 1f, float.MaxValue);
        Debug.LogFormat("BoosterPackDetailsScreen.UpdateOpenCost price: {0}", price);
        openNowPriceText.SetTags(price);
        openNowPriceText.color = userData.hardCurrency >= price ? Color.white : Color.red;
    }

    /// <summary>
    /// Checks the balance against the price worked out for the current layout; gems are taken
    /// before the pack is opened.
    /// </summary>
    private void OpenNow()
    {
        if (userData.hardCurrency >= price)
        {
            userDataManager.ChangeHardCurrency(-price);
            OpenPack();
        }
        else
        {
            NotEnoughCurrencyScreen.ShowForGems();
        }
    }

    /// <summary>
    /// Also wired to the free-open button, which opens without charging. With no countdown running
    /// the shown slot is opened; otherwise the active slot is opened instead of detailsSlotIndex,
    /// matching the price UpdateOpenCost worked out for that countdown.
    /// </summary>
    private void OpenPack()
    {
        int slot = -1;
        if (userData.slotActive == -1)
        {
            slot = detailsSlotIndex;
            userData.AddSlotReadyToOpen(detailsSlotIndex);
        }
        else
        {
            slot = userData.slotActive;
            userData.AddSlotReadyToOpen(slot);
        }

        // The active-slot state is reset whichever slot was opened.
        userData.ResetBoosterPackSlotActive();
        MonoBehaviorSingleton<GameEventDispatcher>
            .Instance.Dispatch(this, new EvnBoosterPackSlotOpen(slot));

        Close();
    }

    /// <summary>
    /// The screen closes in every case, including after the not-enough-currency screen is shown;
    /// with no callback, an affordable buy only closes.
    /// </summary>
    private void BuyPack()
    {
        if (hasEnoughCurrency)
        {
            if (OnBuyClicked != null)
            {
                OnBuyClicked();
            }
        }
        else
        {
            if (currencyType == CurrencyType.SOFT_CASH)
            {
                // Only the soft currency screen is given the price.
                NotEnoughCurrencyScreen.ShowForSkullies(price);
            }
            else
            {
                NotEnoughCurrencyScreen.ShowForGems();
            }
        }
        Close();
    }

    private void DropRateInfo()
    {
        LordUIMsgBoxManager.Instance
                    .ShowPopup(
                        "DropRateItemPopup"
                        , null
                        , null
                        , null
                        , null
                        , null
                        , true
                    );
    }

    /// <summary>
    /// During the booster pack tutorial the arrow is hidden, and closing at the details step
    /// advances the tutorial; StartUnlock ends here, so that is how the tutorial moves on while the
    /// close button is locked.
    /// </summary>
    private void Close()
    {
        if (MonoBehaviorSingleton<TutorialManager>.Instance.IsActive() &&
           MonoBehaviorSingleton<TutorialManager>.Instance.GetTutorialType() ==
           TutorialType.UI_BOOSTER_PACK)
        {
            MonoBehaviorSingleton<TutorialBlockerScreen>.Instance.HideArrow();
            var bpTut = ((TutorialBoosterPack)MonoBehaviorSingleton<TutorialManager>
                                            .Instance.GetCurrentStep());
            if (bpTut.CurrentStep == TutorialBoosterPack.Step.WAITING_PACK_DETAILS)
            {
                MonoBehaviorSingleton<TutorialManager>.Instance.OnUIAction();
            }
        }

        MonoBehaviorSingleton<LordUIManager>.Instance.DeactivateGUI(GUIName);
    }

    /// <summary>
    /// Called when waiting has finished
    /// </summary>
    public void OnWaitFinished()
    {
        bottomAreaLayout.LoadFromLayout("OPEN");
    }

    /// <summary>
    /// Called by the MainScreen/BoardSlots when booster pack slot updates its
    /// countdown text
    /// </summary>
    public void UpdateRemainingTime(int totalSeconds)
    {
        string hms = StringUtil.IntToHMS(totalSeconds);
        remainingTimeText.SetTags(hms);
    }

    /// <summary>
    /// The color check uses the cached userData, so InitCommon must have run before this is called.
    /// </summary>
    public void UpdatePrice(int val)
    {
        price = val;
        openNowPriceText.SetTags(price);
        openNowPriceText.color = userData.hardCurrency >= price ? Color.white : Color.red;
    }
}
