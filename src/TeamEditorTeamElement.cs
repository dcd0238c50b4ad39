using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One team row of the team editor's list; clicking it opens that team in the editor.
/// </summary>
public class TeamEditorTeamElement : MonoBehaviour
{
    public Text idText;
    public Button button;

    private string teamId;

    public void Init(TeamEntry team)
    {
        teamId = team.Id;
        idText.text = team.Id;
        button.onClick.AddListener(OnClick);
    }

    void OnClick()
    {
        TeamEditorManager.currentTeam = MasterList<TeamMasterList, TeamEntry>.Instance.GetTeamData(teamId);
        MonoBehaviorSingleton<TeamEditorListScreen>.Instance.Hide();
        MonoBehaviorSingleton<TeamEditorManager>.Instance.ShowEditorScreen();
    }
}
