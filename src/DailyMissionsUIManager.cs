/*
 * Drives the daily missions panel: a 24-hour countdown from missionAssignTimestamp, a paid refresh
 * of the mission set, and a global mission-point bar out of 100 that is collected for a gold
 * booster pack. Update refreshes the countdown about once a second. When ProgressManager raises
 * missionPointChange, icons fly from the completed mission row to the bar, and each landing
 * advances the bar one step until the last shows the stored total. When the countdown runs out or
 * a purchase is confirmed, MissionManager writes new missions and the list reloads.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DailyMissionsUIManager : MonoBehaviorSingleton<DailyMissionsUIManager>
{
    public Transform missionItemsParent;
    public LordUITextMeshPro timeText;
    public LordUITextMeshPro newMissionsCost;
    public Image globalProgressBar;
    public LordUITextMeshPro globalProgressBarText;

    public LordUILayout rewardLayout;

    /// <summary>
    /// Seconds since the last countdown refresh.
    /// </summary>
    private float accumTime;
    // global mission bar
    private int flyingItemsAmount;
    /// <summary>
    /// Icons landed so far in the current flight, compared against flyingItemsAmount.
    /// </summary>
    private int flyingItemsDone;
    private int increaseMissionPoints;
    /// <summary>
    /// Bar value when the flight started; intermediate steps count up from here.
    /// </summary>
    private int incrementMissionPointsFrom;

    private ProgressManager progressManager;
    private DateTimeManager dateTimeManager;

    private void Start()
    {
        dateTimeManager = MonoBehaviorSingleton<DateTimeManager>.Instance;
        progressManager = Singleton<ProgressManager>.Instance;

        UpdateTimer();
        MonoBehaviorSingleton<MissionManager>.Instance.LoadDailyMissionsFromUserData(missionItemsParent);
        accumTime = 0f;
        // The cost is kept as text and parsed again on purchase, so this constant must be a plain
        // integer string.
        newMissionsCost.text = MasterList<GameConstantsMasterList, GameConstantsEntry>.Instance.GetEntryById("MoreMissionsCost").Value;
        UpdateGlobalProgress();
    }


    // Update is called once per frame
    void Update()
    {
        accumTime += Time.deltaTime;
        // While time is syncing, accumTime keeps growing, so the refresh runs on the first frame
        // after the sync ends.
        if (accumTime > 1f && !dateTimeManager.SyncingTime )
        {
            accumTime = 0f;
            UpdateTimer();
        }

        // With cheats on, the A key fills the global bar to 100.
        if (Cheats.IsCheatsOn() && Input.GetKeyDown(KeyCode.A))
        {
            Singleton<UserDataManager>.Instance.UserData.missionGlobalProgress = 100;
            UpdateGlobalProgress();
        }


        if (progressManager.missionPointChange)
        {
            // The flag is consumed at once, so each change starts only one flight.
            progressManager.missionPointChange = false;
            incrementMissionPointsFrom = progressManager.PreviousMissionPoints;

            flyingItemsDone = 0;
            increaseMissionPoints = progressManager.NewMissionPoints - progressManager.PreviousMissionPoints;
            // The icon count is capped. A gain of 30 from 40 sends 12 icons, and a gain of 0 or
            // less still sends 1. In that example, the intermediate landings show 41 to 51 and the
            // twelfth shows the stored total.
            flyingItemsAmount = Mathf.Clamp(increaseMissionPoints, 1, 12);
            MonoBehaviorSingleton<UIFlyingObjectsManager>.Instance.SetInitialPosition(MonoBehaviorSingleton<MissionManager>.Instance.GetCompletedMissionItemScreenPos());
            MonoBehaviorSingleton<UIFlyingObjectsManager>.Instance.ShowFlyingObject(FlyingObjectTypes.MISSION_POINT, flyingItemsAmount, globalProgressBar.transform.position, UpdateAnimation);
        }
    }


    private void UpdateAnimation()
    {
        MonoBehaviorSingleton<AudioManager>.Instance.PlaySound("addCurrency");
        flyingItemsDone++;
        if (flyingItemsDone == flyingItemsAmount)
        {
            UpdateGlobalProgress();
            MonoBehaviorSingleton<MissionsButtonUI>.Instance.Refresh();
        }
        else if ( globalProgressBar != null )
        {
            // Each step shows the start value plus landed icons over 100, so the bar moves one
            // point per icon whatever the real gain.
            globalProgressBar.fillAmount = (incrementMissionPointsFrom + flyingItemsDone) / 100.0f;
            globalProgressBarText.text = string.Format("{0} / {1}", incrementMissionPointsFrom + flyingItemsDone, 100);
        }
    }

    private void UpdateTimer()
    {
        // Seconds left is 86400 minus the whole seconds since assignment, converted from ticks.
        // For example, a set assigned 23 hours ago gives 86400 − 82800 = 3600, shown as a one-hour
        // countdown.
        long timeLeft = 24 * 60 * 60 - ((dateTimeManager.GetLocalDateTime().Ticks - Singleton<UserDataManager>.Instance.UserData.missionAssignTimestamp) / TimeSpan.TicksPerSecond);
        if (timeLeft > 0)
        {
            timeText.text = string.Format(LordUILocalization.Instance.GetText("Missions", "NewDailyMissionsOn", "{0}"), DateUtil.FormatTimeHMSCountdown((int)timeLeft));
        }
        else
        {
            // At zero or below, the text is blanked and a new set of missions is written and
            // loaded.
            timeText.text = string.Empty;
            MonoBehaviorSingleton<MissionManager>.Instance.GetNewMissionsFromCatalogAndWriteThemToUserData();
            MonoBehaviorSingleton<MissionManager>.Instance.LoadDailyMissionsFromUserData(missionItemsParent);
        }
    }


    public void UpdateGlobalProgress()
    {
        if (globalProgressBar != null)
        {
            globalProgressBar.fillAmount = Singleton<UserDataManager>.Instance.UserData.missionGlobalProgress / 100.0f;
            globalProgressBarText.text = string.Format("{0} / {1}", Singleton<UserDataManager>.Instance.UserData.missionGlobalProgress, 100);
        }

        // Only exactly 100 shows the Collect layout; any other value shows FillingBar.
        if (Singleton<UserDataManager>.Instance.UserData.missionGlobalProgress == 100)
        {
            rewardLayout.LoadFromLayout("Collect");
        }
        else
        {
            rewardLayout.LoadFromLayout("FillingBar");
        }
    }

    // by UI Callback
    public void GetMoreMissionsNow()
    {
        string title = LordUILocalization.Instance.GetText("Missions", "GetMoreMissions", "GET MORE MISSIONS NOW");
        string desc = LordUILocalization.Instance.GetText("Missions", "GetMoreMissionsPopupDesc", "Confirm get more missions now");

        LordUIMsgBox msg = LordUIMsgBoxManager.Instance.ShowPopup("ConfirmBuyItemPopup", desc, title, null,
            new LordUIMsgBox.OnMsgBoxCloseHandler(this.GetMoreMissionsNowConfirm));

        ConfirmBuyItemPopup confirmBuyItemPopup = msg.GetComponent<ConfirmBuyItemPopup>();
        confirmBuyItemPopup.buttonText.text = newMissionsCost.text;

        // The price turns red when hard currency is short, but the popup still opens; the check is
        // repeated on confirmation.
        int cost = Convert.ToInt32(newMissionsCost.text);
        if (Singleton<UserDataManager>.Instance.UserData.hardCurrency < cost)
        {
            confirmBuyItemPopup.buttonText.color = Color.red;
        }
        else
        {
            confirmBuyItemPopup.buttonText.color = Color.white;
        }
    }

    private void GetMoreMissionsNowConfirm(LordUIMsgBox popup, MsgBoxResult result)
    {
        // Any result other than BTN_YES does nothing.
        if (result == MsgBoxResult.BTN_YES)
        {
            int cost = Convert.ToInt32(newMissionsCost.text);
            if (Singleton<UserDataManager>.Instance.UserData.hardCurrency < cost)
            {
                NotEnoughCurrencyScreen.ShowForGems();
            }
            else
            {
                MonoBehaviorSingleton<AudioManager>.Instance.PlaySound(SoundsNames.SND_PURCHASE);
                Singleton<UserDataManager>.Instance.ChangeHardCurrency(-cost);

                MonoBehaviorSingleton<MissionManager>.Instance.GetNewMissionsFromCatalogAndWriteThemToUserData();
                MonoBehaviorSingleton<MissionManager>.Instance.LoadDailyMissionsFromUserData(missionItemsParent);
                // UpdateTimer runs right away so the countdown text reflects the new assignment
                // immediately.
                UpdateTimer();
            }
        }
    }

    // by UI callback
    public void ClaimGlobalRewardDown()
    {
        MonoBehaviorSingleton<AudioManager>.Instance.PlaySound("uiClick");
        Singleton<RewardsDataManager>.Instance.AddBoosterPack(BoosterPackType.Gold, false);
        Singleton<RewardsViewManager>.Instance.ShowBoosterPackPrizeScreen();
        // The bar restarts at 0 after the pack is granted and its prize screen shown.
        Singleton<UserDataManager>.Instance.UserData.missionGlobalProgress = 0;
        UpdateGlobalProgress();
        MonoBehaviorSingleton<MissionsButtonUI>.Instance.Refresh();
    }


}
