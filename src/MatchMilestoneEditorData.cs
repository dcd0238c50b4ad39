/*
 * Shows one match milestone as a row in an editor list. Initialize stores the teams, location,
 * reward, reward amount and goal count in the hidden fields and shows them through Refresh. It
 * also tints the row and wires its button so a click hands this row to the given callback. Refresh
 * only rewrites the texts and leaves the stored fields unchanged. It turns the location and reward
 * ids into LocationType and PrizeItemType names.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MatchMilestoneEditorData : MonoBehaviour
{
    #region UI
    [HideInInspector]
    public string teamA;
    [HideInInspector]
    public string teamB;
    [HideInInspector]
    public int locationId;
    [HideInInspector]
    public int rewardId;
    [HideInInspector]
    public string rewardAmount;
    [HideInInspector]
    public int complete;

    public Text txtTeamA;
    public Text txtTeamB;
    public Text txtLocation;
    public Text txtReward;
    public Text txtRewardAmount;
    public Text txtComplete;
    public Button btnMilestone;

    Action<MatchMilestoneEditorData> callback;
    [HideInInspector]
    public int milestoneId;

    Image bg;
    #endregion

    #region Public methods
    public void Initialize(int milestoneId, Action<MatchMilestoneEditorData> callback, string teamA, string teamB, int locationId, int rewardId, string rewardAmount, int complete)
    {
        this.teamA = teamA;
        this.teamB = teamB;
        this.locationId = locationId;
        this.rewardId = rewardId;
        this.rewardAmount = rewardAmount;
        this.complete = complete;

        Refresh(teamA, teamB, locationId, rewardId, rewardAmount, complete);

        this.callback = callback;
        this.milestoneId = milestoneId;

        bg = GetComponent<Image>();
        // Odd ids show cyan and even ids gray, so id 3 is cyan and id 4 gray; this needs an Image
        // on the same object.
        bg.color = milestoneId % 2 != 0 ? Color.cyan : Color.gray;
        btnMilestone.onClick.AddListener(Edit);
    }

    public void Refresh(string teamA, string teamB, int locationId, int rewardId, string rewardAmount, int complete)
    {
        // Enum.GetName gives null for an id with no named value, so the label then reads just
        // "Location: ".
        string locationType = Enum.GetName(typeof(LocationType), locationId);
        string rewardType = Enum.GetName(typeof(PrizeItemType), rewardId);

        txtTeamA.text = "TeamA: " + teamA;
        txtTeamB.text = "TeamB: " + teamB;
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
