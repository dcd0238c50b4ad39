/*
 * Drives the top bar: XP level bar, transitions, a click blocker, the XP boost button and a
 * settings arrow. When ProgressManager flags an XP change, Update clears the flag and launches
 * flying XP objects. Each callback adds a slice of fill and steps the XP text. The fill-end
 * callback then handles a level-up by dispatching EvnUserLevelUp and opening LevelUpPopup.
 */
using UnityEngine;

public class TopBarScreen : LordUIScreen
{
    public RectTransform panel;
    public UserLevelUI xpLevelBar;
    public TopBarCounter skulliesCounter;
    public TopBarCounter gemsCounter;
    public TopBarCounter xpBoostCounter;
    public LordUITransitionPro transition;
    public GameObject blocker;
    public GameObject emblemArea;
    public LordUIButton xpBoostButton;
    public GameObject teamSettingsArrow;

    UserData userData;
    ProgressManager progressManager;
    private bool justExecuteTransition;

    public static string GUIName = "TopBarScreen";

    private int flyingItemsAmount;
    private int flyingItemsDone;
    private float flyingItemFillValue;
    private float previousXpValue;
    private float newXPValue;
    private float increaseXPValue;
    private void Awake()
    {
        userData = Singleton<UserDataManager>.Instance.UserData;
        progressManager = Singleton<ProgressManager>.Instance;
        xpLevelBar.onFillAnimationEnd = OnXPBarFillEnd;
        xpBoostButton.onClick.AddListener(OnXPBoostClick);
        ToggleBlocker(false);
    }

    private void OnEnable()
    {
        // While an XP change is pending, the bar is left at its old values so Update can animate
        // the change.
        if (!progressManager.userXpChange)
        {
            xpLevelBar.SetValues(userData.GetXpPercentage(), userData.userLevel);
        }
        justExecuteTransition = false;
        transition.TransitionEndEvent += OnTransitionEnd;
    }

    private void OnDisable()
    {
        transition.TransitionEndEvent -= OnTransitionEnd;
    }

    private void OnTransitionEnd(LordUIOnTransitionEndEvent evt)
    {
        if (justExecuteTransition)
        {
            transition.gameObject.SetActive(false);
        }
    }

    private void Update()
    {
        if (progressManager.userXpChange)
        {
            // Clearing the flag first makes each change launch one animation only.
            progressManager.userXpChange = false;
            previousXpValue = xpLevelBar.PreviousXPValue;
            newXPValue = userData.GetRelativeXP();
            flyingItemsDone = 0;
            flyingItemsAmount = 12;
            if (progressManager.UserJustLevelUp)
            {
                // On a level-up the text counts toward the XP needed for the level just left, and
                // 12 items are used.
                increaseXPValue = userData.GetReqRelativeXPForPreviousLevelUp();
            }
            else
            {
                increaseXPValue = newXPValue;
                // The item count follows the new XP percentage, not the gain. For example, 0.5
                // gives Lerp 6.5, cast to 6.
                flyingItemsAmount = (int)Mathf.Lerp(1, 12, progressManager.NewUserXpPercentage);
            }

            MonoBehaviorSingleton<UIFlyingObjectsManager>.Instance.ShowFlyingObject(FlyingObjectTypes.XP_LEVEL, flyingItemsAmount, xpLevelBar.XPBar.transform.position, UpdateXPBarAnimation);
        }
    }

    private void UpdateXPBarAnimation()
    {
        MonoBehaviorSingleton<AudioManager>.Instance.PlaySound("addCurrency");
        // The first callback fixes the end state and the per-item fill. On a level-up it fills
        // from the previous percentage up to full: 0.4 over 12 items gives 0.05 each. Otherwise it
        // fills up to the new percentage: 0.4 to 0.7 over 6 items is also 0.05.
        if (flyingItemsDone == 0)
        {
            xpLevelBar.SetEndFillData(progressManager.NewUserXpPercentage, progressManager.UserJustLevelUp, userData.userLevel);
            if (progressManager.UserJustLevelUp)
            {
                flyingItemFillValue = (1f - progressManager.PreviousUserXpPercentage) / flyingItemsAmount;
            }
            else
            {
                flyingItemFillValue = (progressManager.NewUserXpPercentage - progressManager.PreviousUserXpPercentage) / flyingItemsAmount;
            }
        }
        // The factor is taken before the increment, so the first item shows previousXpValue. The
        // last item writes the exact target below.
        xpLevelBar.SetTextValue(Mathf.Lerp(previousXpValue, increaseXPValue, (float)flyingItemsDone / flyingItemsAmount));
        flyingItemsDone++;
        xpLevelBar.IncreaseFillAmount(flyingItemFillValue);
        if (flyingItemsDone == flyingItemsAmount)
        {
            xpLevelBar.SetTextValue(increaseXPValue);
            xpLevelBar.FinishIncreasing();
        }
    }

    public void ShowWithTransition()
    {
        transition.gameObject.SetActive(true);
        transition.Reset();
        transition.StartIntroTransition();
        // OnTransitionEnd deactivates the transition object only when this flag is set, and
        // OnEnable clears it.
        justExecuteTransition = true;
    }

    public void Hide()
    {
        transition.gameObject.SetActive(true);
        transition.SetIntroInitialFrame();
        transition.StopTransition();
    }
    public void ToggleBlocker(bool value)
    {
        blocker.SetActive(value);
    }

    private void OnXPBarFillEnd()
    {
        // Outside a level-up the text is already final, so nothing else is needed.
        if(!progressManager.UserJustLevelUp)
        {
            return;
        }
        progressManager.UserJustLevelUp = false;
        // newXPValue is the relative XP in the new level, replacing the previous level's target
        // shown during the fill.
        xpLevelBar.SetTextValue(newXPValue);
        MonoBehaviorSingleton<GameEventDispatcher>.Instance.Dispatch(this, EvnUserLevelUp.notifier);
        MonoBehaviorSingleton<LordUIManager>.Instance.ActivateGUI("LevelUpPopup", null);
    }

    private void OnXPBoostClick()
    {
        MonoBehaviorSingleton<LordUIManager>.Instance.ActivateGUI("XPBoostPopup", null);
    }

    public void EnableSettingsArrow()
    {
        teamSettingsArrow.SetActive(true);
    }

    public void DisableSettingsArrow()
    {
        teamSettingsArrow.SetActive(false);
    }

    public void ResetLevelInfo()
    {
        // Only resets the bar when cheats are on.
        if (Cheats.IsCheatsOn())
        {
            xpLevelBar.SetValues(userData.GetXpPercentage(), userData.userLevel);
        }
    }
}
