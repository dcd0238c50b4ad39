using TMPro;

/// <summary>
/// Shown when a match is over: the final score and, after a won cup match, its rewards
/// (ResultRewardsPanel, with their prize dialogs). Continue goes back to the main menu; the back
/// key does nothing while it is open.
/// </summary>
public class ResultScreen : LordUIScreen
{
    public const string GUIName = "ResultScreen";

    public TextMeshProUGUI team1Name;
    public TextMeshProUGUI team2Name;
    public TextMeshProUGUI team1Score;
    public TextMeshProUGUI team2Score;

    public ResultRewardsPanel rewardsPanel;

    protected override void InitCommon()
    {
        team1Name.text = MonoBehaviorSingleton<TeamManager>.Instance.GetTeam1().GetTeamName();
        team2Name.text = MonoBehaviorSingleton<TeamManager>.Instance.GetTeam2().GetTeamName();
        team1Score.text = StartMatchInfo.goalsTeam1.ToString();
        team2Score.text = StartMatchInfo.goalsTeam2.ToString();

        rewardsPanel.ReturnPoolObjects();
        // Only a won cup match leaves a reward (MatchManager.OnMatchOver).
        if (Singleton<MatchRewardsManager>.Instance.lastMatchReward != null)
        {
            rewardsPanel.Init();
            rewardsPanel.Show();
        }
        else
        {
            rewardsPanel.gameObject.SetActive(false);
        }
    }

    public void BackToMainMenu()
    {
        AudioManager.Instance.PlaySound("uiClick");

        GameLogic.Instance.LoadManagerScene();
    }
}
