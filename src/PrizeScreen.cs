/*
 * Opens by name through LordUIManager and fills itself for one prize, taking the icon and
 * description from RewardsViewManager and the title from the Rewards localization table, keyed by
 * the reward type.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one prize: its icon, description and amount (and the day, for daily rewards). Closing it
/// lets the top bar counters show the gain and dispatches EvnPrizeScreenClose.
/// </summary>
public class PrizeScreen : LordUIScreen
{
    public const string GUIName = "PrizeScreen";

    public Image prizeImage;
    public LordUITextMeshPro titleText;
    public LordUITextMeshPro descriptionText;
    public LordUITextMeshPro dayText;
    public Button closeButton;

    public static void Show(RewardType rewardType, PrizeItemType prizeItemType, string id, int amount, int day = 0)
    {
        LordUI gui = MonoBehaviorSingleton<LordUIManager>.Instance.ActivateGUI(GUIName);
        // When the GUI cannot be activated or lacks this component, nothing is filled and no error
        // is raised.
        PrizeScreen screen = gui == null ? null : gui.GetComponent<PrizeScreen>();
        if (screen != null)
            screen.SetPrize(rewardType, prizeItemType, id, amount, day);
    }

    protected override void OnAwake()
    {
        if (closeButton != null)
            closeButton.onClick.AddListener(Close);
    }

    void SetPrize(RewardType rewardType, PrizeItemType prizeItemType, string id, int amount, int day)
    {
        RewardsViewManager rewardsViewManager = Singleton<RewardsViewManager>.Instance;
        // Counted prizes are looked up by amount, others by item id: amount 50 gives "50", and
        // amount 0 gives the id.
        string amountOrId = amount > 0 ? amount.ToString() : id;
        prizeImage.sprite = rewardsViewManager.GetRewardIcon(prizeItemType, amountOrId);
        titleText.SetTags(LordUILocalization.Instance.GetText("Rewards", rewardType.ToString(), rewardType.ToString()));
        descriptionText.SetTags(rewardsViewManager.GetPrizeDescription(prizeItemType, amountOrId));
        // Day 0, the default, hides the day line, though the line is still given the value.
        dayText.gameObject.SetActive(day > 0);
        dayText.SetTags(day);
    }

    public override void Close()
    {
        // The screen closes before the two events go out, so their listeners run after base.Close.
        base.Close();
        MonoBehaviorSingleton<GameEventDispatcher>.Instance.Dispatch(this, new EvnShowFlyingObjects(FlyingObjectTypes.UNSPECIFIED));
        MonoBehaviorSingleton<GameEventDispatcher>.Instance.Dispatch(this, EvnPrizeScreenClose.notifier);
    }
}
