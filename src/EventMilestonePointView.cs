/*
 * Displays one milestone marker on a progress bar: a reward icon, an optional amount, a
 * final-milestone badge and a check once the reward is claimed. Awake caches the reward's
 * loop-scale effect and its starting scale, which the start and stop animation calls toggle and
 * restore.
 */
using UnityEngine;
using UnityEngine.UI;

public class EventMilestonePointView : MonoBehaviour {
    public GameObject finalMilestoneObj;    
    public GameObject checkIconObj;
    public GameObject milestoneIcon;
    public Image rewardImage;
    public LordUITextMeshPro txtAmount;

    LoopScaleEffect scaleEffectReward;
    Vector3 originalScaleReward;

    void Awake() {
        scaleEffectReward = rewardImage.gameObject.GetComponent<LoopScaleEffect>();
        scaleEffectReward.enabled = false;
        originalScaleReward = rewardImage.gameObject.transform.localScale;
    }

    /// <summary>
    /// Blank state with no icon, amount, check or final badge.
    /// </summary>
    public void Initialize() {
        rewardImage.sprite = null;
        rewardImage.gameObject.SetActive(false);
        txtAmount.gameObject.SetActive(false);
        checkIconObj.SetActive(false);
        finalMilestoneObj.SetActive(false);
    }

    /// <summary>
    /// The amount text is set only for GEMS and SKULLIES, where rewardId holds the amount shown.
    /// </summary>
    public void Initialize(PrizeItemType prizeItemType, string rewardId, bool isLastMilestone) {
		rewardImage.sprite = RewardsViewManager.Instance.GetRewardIcon(prizeItemType, rewardId);
		rewardImage.preserveAspect = true;
		rewardImage.gameObject.SetActive(true);

		if(prizeItemType == PrizeItemType.GEMS || prizeItemType == PrizeItemType.SKULLIES) {
			txtAmount.text = rewardId;
			txtAmount.gameObject.SetActive(true);
		}

		checkIconObj.SetActive(false);
        finalMilestoneObj.SetActive(isLastMilestone);
    }

    /// <summary>
    /// Replaces the reward icon with the check mark once the reward is claimed.
    /// </summary>
    public void ShowCheck() {
        rewardImage.gameObject.SetActive(false);
        checkIconObj.SetActive(true);
    }

    public void StartScaleAnimation() {
        scaleEffectReward.enabled = true;
        scaleEffectReward.ScaleUp();
    }

    public void StopScaleAnimation() {
        scaleEffectReward.enabled = false;
        gameObject.transform.localScale = originalScaleReward;
    }

    void OnDestroy() {
        scaleEffectReward = null;
    }
}
