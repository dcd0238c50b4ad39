using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One reward of an event card: its icon and description. Hidden when the reward is NONE.
/// </summary>
public class EventReward : MonoBehaviour
{
    public Image icon;
    public LordUITextMeshPro txtAmount;

    public void SetReward(PrizeItemType rewardType, string rewardId, string amount)
    {
        gameObject.SetActive(rewardType != PrizeItemType.NONE);
        if (rewardType == PrizeItemType.NONE)
            return;
        icon.sprite = RewardsViewManager.Instance.GetRewardIcon(rewardType, rewardId);
        txtAmount.text = RewardsViewManager.Instance.GetPrizeDescription(rewardType, amount);
    }
}
