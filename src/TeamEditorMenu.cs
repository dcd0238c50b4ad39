/*
 * Main menu of the team editor. Awake wires its three buttons: listing teams, creating a new team,
 * or opening the team whose id is typed in the input field. Each route hands control to
 * TeamEditorManager's screens.
 */
using UnityEngine;
using UnityEngine.UI;

public class TeamEditorMenu : MonoBehaviorSingleton<TeamEditorMenu> 
{
    public Button listTeamsButton;
    public Button newTeamButton;
    public InputField teamIdInput;
    public Button editTeamButton;
	
    void Awake()
    {
        base.Awake();

        listTeamsButton.onClick.AddListener(OnListTeams);
        editTeamButton.onClick.AddListener(OnEditTeamButton);
        newTeamButton.onClick.AddListener(OnNewTeamButton);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    void OnListTeams()
    {
        Hide();
        MonoBehaviorSingleton<TeamEditorManager>.Instance.listScreen.Show();
    }

    void OnNewTeamButton()
    {
        // The new team is stored in currentTeam before the editor screen is shown.
        MonoBehaviorSingleton<TeamEditorManager>.Instance.CreateNewTeam();
        MonoBehaviorSingleton<TeamEditorManager>.Instance.ShowEditorScreen();
    }

    void OnEditTeamButton()
    {
        TeamMasterList teamML = MasterList<TeamMasterList, TeamEntry>.Instance;
        // On an unknown id, the input field's text is replaced by a message. On a match, the
        // team's data becomes the shared currentTeam before the editor opens.
        TeamEntry teamEntry = teamML.GetEntryById(teamIdInput.text);
        if (teamEntry == null)
        {
            string id = teamIdInput.text;
            teamIdInput.text = "No team with id: " + id;
        } else {
            TeamEditorManager.currentTeam = teamML.GetTeamData(teamEntry.Id);

            MonoBehaviorSingleton<TeamEditorManager>.Instance.ShowEditorScreen();
        }
    }
}
