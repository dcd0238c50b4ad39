/*
 * Drives the team management screen. On setup it wires formation toggles to the line-up manager,
 * advances a waiting team tutorial, and shows the reserve area, background and cannot-substitute
 * notice as the parameters require. When the screen is about to hide, it closes the line-up
 * manager. If the match info screen is open, it also refreshes that screen's team data and
 * portraits so edits made here appear there.
 */
using UnityEngine;
using UnityEngine.UI;

public class TeamScreen : LordUIScreen
{
    public static string GUIName = "TeamScreen";

    public LineUpAndReserveManager lineUpManager;

    public GameObject teamPanelGO;
    public GameObject reserveAreaGO;
    public GameObject formationSetsGO;
    public GameObject cannotSubstituteGO;
    public GameObject background;
    public Button closeButton;

    protected override void InitCommon()
    {
        lineUpManager.Init();
        // Passing true also wires toggles on inactive objects.
        foreach (FormationToggle formationToggle in GetComponentsInChildren<FormationToggle>(true))
        {
            formationToggle.OnFormationSelected = lineUpManager.OnFormationSelected;
        }
        if (MonoBehaviorSingleton<TutorialManager>.Instance.IsActive() &&
            MonoBehaviorSingleton<TutorialManager>.Instance.GetTutorialType() == TutorialType.UI_TEAM_MANAGEMENT)
        {
            // The cast assumes the current step belongs to the team management tutorial whenever
            // that tutorial type is active.
            TutorialTeamManagement tutorial =
                (TutorialTeamManagement) MonoBehaviorSingleton<TutorialManager>.Instance.GetCurrentStep();
            if (tutorial.CurrentStep == TutorialTeamManagement.Step.WAITING_TEAM_SCREEN)
            {
                MonoBehaviorSingleton<TutorialManager>.Instance.OnUIAction();
            }
        }
        closeButton.onClick.AddListener(OnCloseClicked);

        // Without parameters, or with parameters of another type, the reserve area is shown.
        bool showReserveArea = true;
        if (lordUIScreenParameters != null && lordUIScreenParameters is TeamScreenParams)
        {
            var screenParams = (TeamScreenParams)lordUIScreenParameters;
            showReserveArea = screenParams.showReserveArea;
        }

        reserveAreaGO.SetActive(showReserveArea);
        background.SetActive(!showReserveArea);

        formationSetsGO.SetActive(false);

        if (GameConstants.SubstitutionsOnCup) {
            cannotSubstituteGO.SetActive(false);
        }
        else {
            // The notice appears only when cup substitutions are off, the reserve area is shown
            // and the user is in a tournament.
            cannotSubstituteGO.SetActive(showReserveArea && Singleton<UserDataManager>.Instance.UserData.IsPlayingATournament());    
        }
        
    }

    protected override void OnShowTransitionsEnd(bool refresh)
    {
        GetComponent<LineUpAndReserveManager>().RefreshPlayersCondition();
    }

    private void OnCloseClicked()
    {
        MonoBehaviorSingleton<AudioManager>.Instance.PlaySound("uiClose");
        MonoBehaviorSingleton<LordUIManager>.Instance.ExecuteTransition("back", null, false, null);
    }

    private void OnClose()
    {
        lineUpManager.OnClose();
    }

    public void RefreshPortraits()
    {
        lineUpManager.RefreshPortraits();
    }

    protected override void OnAboutToBeHidden()
    {
        OnClose();

        LordUI matchInfoGUI = MonoBehaviorSingleton<LordUIManager>.Instance.GetActiveGUI(MatchInfoScreen.GUIName);
        if (matchInfoGUI != null)
        {
            StartMatchInfo.RefreshUserTeam(Singleton<UserDataManager>.Instance.UserData.GetCurrentTeamData());
            MatchInfoScreen matchInfoScreen = matchInfoGUI.GetComponent<MatchInfoScreen>();
            matchInfoScreen.RefreshPortraits();
        }
    }
}

/// <summary>
/// Screen parameters that choose whether TeamScreen shows the reserve area.
/// </summary>
public class TeamScreenParams : LordUIScreenParameters
{
    public bool showReserveArea = true;

    public TeamScreenParams(bool showReserveArea)
    {
        this.showReserveArea = showReserveArea;
    }
}
