using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One step row in the panel's list; keeps its own copy of the step values for refilling the form.
/// </summary>
public class MilestoneEditorData : MonoBehaviour
{
    #region UI
    [HideInInspector]
    public string playerId;
    [HideInInspector]
    public string goalkeeperId;
    [HideInInspector]
    public int locationId;
    [HideInInspector]
    public int rewardId;
    [HideInInspector]
    public string rewardAmount;
    [HideInInspector]
    public int complete;

    public Text txtPlayer;
    public Text txtGoalkeeper;
    public Text txtLocation;
    public Text txtReward;
    public Text txtRewardAmount;
    public Text txtComplete;
    public Button btnMilestone;

    Action<MilestoneEditorData> callback;
    [HideInInspector]
    public int milestoneId;

    Image bg;
    #endregion

    #region Public methods
    /// <summary>
    /// Values are stored before Refresh so EditMilestone reads what the row shows.
    /// </summary>
    public void Initialize(int milestoneId, Action<MilestoneEditorData> callback, string playerId, string goalkeeperId, int locationId, int rewardId, string rewardAmount, int complete)
    {
        this.playerId = playerId;
        this.goalkeeperId = goalkeeperId;
        this.locationId = locationId;
        this.rewardId = rewardId;
        this.rewardAmount = rewardAmount;
        this.complete = complete;

        Refresh(playerId, goalkeeperId, locationId, rewardId, rewardAmount, complete);

        this.callback = callback;
        this.milestoneId = milestoneId;

        bg = GetComponent<Image>();
        // Odd and even rows get different colours.
        bg.color = milestoneId % 2 != 0 ? Color.cyan : Color.gray;
        // Calling this more than once on one row would add another listener, so a click would fire
        // the callback more than once.
        btnMilestone.onClick.AddListener(Edit);
    }

    /// <summary>
    /// Updates only the labels, not the stored fields.
    /// </summary>
    public void Refresh(string playerId, string goalkeeperId, int locationId, int rewardId, string rewardAmount, int complete)
    {
        // An index with no enum value gives null and shows an empty name.
        string locationType = Enum.GetName(typeof(LocationType), locationId);
        string rewardType = Enum.GetName(typeof(PrizeItemType), rewardId);

        txtPlayer.text = "Player: " + playerId;
        txtGoalkeeper.text = "Goalkeeper: " + goalkeeperId;
        txtLocation.text = "Location: " + locationType;
        txtReward.text = "Reward: " + rewardType;
        txtRewardAmount.text = "Reward Amount: " + rewardAmount;
        txtComplete.text = "Goals: " + complete;
    }
    #endregion

    #region Private methods
    void Edit()
    {
        callback(this);
    }
    #endregion
}
