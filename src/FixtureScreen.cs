/*
 * Shows the fixture of a cup tournament: the cup, the user's team against one rival at a time, the
 * result or lock state of that match, its rewards and a roadmap of all matches. InitCommon loads
 * the tournament and its progress, copies the emblem materials and fills in the user's side, then
 * calls UpdateMatchInfo to draw the rival side for currentMatchIndex. The previous and next
 * buttons move that index and call UpdateMatchInfo again. Playing stores the match index and both
 * teams in StartMatchInfo and moves to the match info screen, possibly after a slots-full popup.
 */
using System.Collections.Generic;
using Nighthawk.Calculations;
using Nighthawk.Engine.Components.Entities;
using Nighthawk.Engine.Services;
using Nighthawk.Services.Corrupted;
using Nighthawk.Services.Providers.TournamentsProgressDataProviders;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FixtureScreen : ScreenWithLoading
{

    public LordUITextMeshPro cupNameText;
    public LordUITextMeshPro cupProgressText;
    public Image cupIconImage;
    public Image cupIconImageSilhouette;

    public LordUITextMeshPro teamAResultText;
    public LordUITextMeshPro teamAResultShadowText;
    public LordUITextMeshPro teamBResultText;
    public LordUITextMeshPro teamBResultShadowText;
    public LordUILayout resultInfoLayout;

    public RawImage teamAEmblemImage;
    public RawImage teamBEmblemImage;

    public Material matTeamAEmblemColorReference;
    public Material matTeamBEmblemColorReference;
    public Material matTeamAEmblemBlackAndWhiteReference;
    public Material matTeamBEmblemBlackAndWhiteReference;

    public LordUITextMeshPro teamANameText;
    public LordUITextMeshPro teamBNameText;

    public GameObject vsGo;

    public RewardsMatchPanel rewardsMatchPanel;

    public LordUIButton playButton;
    public LordUIButton leaveCupButton;
    public LordUIButton previousMatchButton;
    public LordUIButton nextMatchButton;

    private TournamentEntry tournamentEntry; 
    private TournamentsProgressData tournamentProgress;
    private List<string> rivals;


    private TeamData teamAData;
    private TeamData teamBData;

    public Roadmap roadmap;

    public LordUILayout difficultyLayout;

    /// <summary>
    /// Index into rivals of the match on display; the navigation methods keep it between 0 and
    /// matchsAmount-1.
    /// </summary>
    private int currentMatchIndex;
    private int matchsAmount;

    private EmblemCache emblemCache;
    private LordUILocalization localization;
    private TournamentsTeamsMasterList tournamentsTeamsMasterList;

    /// <summary>
    /// Per-screen copies of the reference materials, so setting emblem textures on them leaves the
    /// shared reference materials unchanged.
    /// </summary>
    private Material matTeamAEmblemColor;
    private Material matTeamBEmblemColor;
    private Material matTeamAEmblemBlackAndWhite;
    private Material matTeamBEmblemBlackAndWhite;

    public LordUITransitionPro transition;
    public LordUIButton closeButton;

    /// <summary>
    /// Set by ShowWithTransition and cleared by the next InitCommon, so one request plays the intro
    /// once.
    /// </summary>
    public static bool showTransition = false;
    /// <summary>
    /// True while the close outro plays; OnTrasitionEnd reads it to choose between going to the
    /// main menu and just hiding the transition object.
    /// </summary>
    private bool outroTransition = false;
    /// <summary>
    /// Recomputed for the displayed match in UpdateMatchInfo and read when Play is clicked.
    /// </summary>
    private bool showSlotsFullWarning;

    public static string GUIName = "FixtureScreen";

    public static void ShowWithTransition()
    {
        showTransition = true;
        LordUIManager.Instance.ExecuteTransition("fixturescreen");
    }

    protected override void OnAwake()
    {
        transition.TransitionEndEvent += OnTrasitionEnd;
    }

    /// <summary>
    /// Handles the end of both intro and outro: after the outro it moves to the main menu and
    /// clears the flag, otherwise it only hides the transition object.
    /// </summary>
    private void OnTrasitionEnd(LordUIOnTransitionEndEvent evt)
    {
        if (outroTransition)
        {
            LordUIManager.Instance.ExecuteTransition("mainmenu");
            outroTransition = false;
        }
        else
        {
            transition.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Plays the outro from its first frame; the move to the main menu waits for OnTrasitionEnd.
    /// </summary>
    private void OnCloseClicked()
    {
        outroTransition = true;
        transition.gameObject.SetActive(true);
        transition.SetOutroInitialFrame();
        transition.StartOutroTransition();
    }

    private void Start()
    {
        playButton.onClick.AddListener(OnPlayButtonClick);
        leaveCupButton.onClick.AddListener(OnLeaveCupClick);
        previousMatchButton.onClick.AddListener(SetPreviousMatch);
        nextMatchButton.onClick.AddListener(SetNextMatch);
    }

    protected override void InitCommon()
    {
        // Clearing the flag here means later re-inits, for example through Reset, skip the intro
        // unless ShowWithTransition is called again.
        if (showTransition)
        {
            transition.gameObject.SetActive(true);
            transition.Reset();
            transition.StartIntroTransition();
            showTransition = false;
        }

        base.InitCommon();

        // Fresh material copies are made on every InitCommon call.
        matTeamAEmblemColor = new Material(matTeamAEmblemColorReference);
        matTeamBEmblemColor = new Material(matTeamBEmblemColorReference);
        matTeamAEmblemBlackAndWhite = new Material(matTeamAEmblemBlackAndWhiteReference);
        matTeamBEmblemBlackAndWhite = new Material(matTeamBEmblemBlackAndWhiteReference);

        emblemCache = MonoBehaviorSingleton<EmblemCache>.Instance;
        localization = LordUILocalization.Instance;
        tournamentsTeamsMasterList = MasterList<TournamentsTeamsMasterList, TournamentsTeamsEntry>.Instance;

        tournamentEntry = StartMatchInfo.tournamentSelected;
        // Without a selected tournament, the first tournament in the master list is used.
        if (tournamentEntry == null)
        {
            tournamentEntry = MasterList<TournamentMasterList, TournamentEntry>.Instance.Entries[0];
        }

        tournamentProgress = ProgressManager.Instance.GetTournamentProgress(tournamentEntry.Id);

        // The progress's difficulty becomes the selected difficulty, which later picks the
        // difficulty layout and the reward entry id.
        StartMatchInfo.selectedDifficulty = tournamentProgress.currentDifficultyLevel;

        rivals = tournamentsTeamsMasterList.GetRivals(tournamentEntry.Id);
        matchsAmount = rivals.Count;

        // The screen opens on the most recently unlocked match.
        currentMatchIndex = tournamentProgress.lastMatchUnlocked;

        roadmap.LoadRoadmap(matchsAmount, tournamentProgress);


        // Cup Name and progress
        string cupName = localization.GetText("Cups", tournamentEntry.Id, tournamentEntry.Id);
        cupNameText.SetTags(cupName);

        cupIconImage.sprite = IconFactory.Instance.GetIcon(string.Format("{0}_mini", tournamentEntry.CupIcon));
        cupIconImageSilhouette.sprite = cupIconImage.sprite;

        // The full-color cup shows only when the last unlocked match is the final one; with 4
        // rivals that means lastMatchUnlocked is 3, otherwise the silhouette shows.
        if (tournamentProgress.lastMatchUnlocked == rivals.Count-1)  // showing trophy as enable
        {
            cupIconImage.gameObject.SetActive(true);
            cupIconImageSilhouette.gameObject.SetActive(false);
        }
        else
        {
            cupIconImage.gameObject.SetActive(false);
            cupIconImageSilhouette.gameObject.SetActive(true);
        }
        

        // userTeam
        teamAData = UserDataManager.Instance.UserData.GetCurrentTeamData();
        // The user's emblem, found by user id, feeds the roadmap marker and both team A materials.
        Texture2D teamAEmblem = emblemCache.GetEmblemTexture(UserDataManager.Instance.UserData.userId.ToString());
        roadmap.miniEmblemImage.texture = teamAEmblem;

        matTeamAEmblemColor.SetTexture("_MainTex", teamAEmblem);
        matTeamAEmblemBlackAndWhite.SetTexture("_MainTex", teamAEmblem);

        teamANameText.SetTags(teamAData.teamName);


        // Must come after the tournament, progress, rivals and matchsAmount are set, since
        // UpdateMatchInfo reads all of them.
        UpdateMatchInfo();

        difficultyLayout.LoadFromLayout(((DiffcultyNames)StartMatchInfo.selectedDifficulty).ToString());

		StartMatchInfo.SetTournamentInfo(tournamentEntry);
        
        // TUTORIAL
        if (TutorialManager.Instance.IsActive() && TutorialManager.Instance.GetTutorialType() == TutorialType.UI_PLAY_CUP)
        {
            TutorialPlayCup tutorial = (TutorialPlayCup)TutorialManager.Instance.GetCurrentStep();

            if (tutorial.CurrentStep == TutorialPlayCup.Step.WAITING_OPEN_FIXTURE)
            {
                TutorialManager.Instance.OnUIAction();
            }
        }
        
        closeButton.onClick.AddListener(OnCloseClicked);
    }

    /// <summary>
    /// Redraws everything tied to currentMatchIndex: progress text, rival name and emblem, result
    /// or lock state, emblem materials, play button, rewards, arrows and roadmap marker.
    /// </summary>
    private void UpdateMatchInfo()
    {
        // Campeonato
        string currentMatchId = string.Format("Match_{0}", matchsAmount - 1 - currentMatchIndex);
        cupProgressText.SetTags(localization.GetText("CupProgress", currentMatchId, currentMatchId));

        // Rival
        teamBData = MasterList<TeamMasterList, TeamEntry>.Instance.GetTeamData(rivals[currentMatchIndex]);
        // Esto se hace porque viene en ingles el nombre del equipo
        teamBData.teamName = LordUILocalization.Instance.GetText("Teams", teamBData.teamId, teamBData.teamId);
        teamBNameText.SetTags(teamBData.teamName);


        Texture2D teamBEmblem = emblemCache.GetEmblemTexture(teamBData.emblemId);

        // When the emblem cache has no texture for this id, the texture of the icon sprite with
        // that id is used.
        if (teamBEmblem == null)
        {
            Sprite teamEmblem = IconFactory.Instance.GetIcon(teamBData.emblemId);
            teamBEmblem = teamEmblem.texture;
        }

        matTeamBEmblemBlackAndWhite.SetTexture("_MainTex", teamBEmblem);
        matTeamBEmblemColor.SetTexture("_MainTex", teamBEmblem);

        // Campeonato bloqued, Partido jugado, Partido a jugar
        bool matchIsPlayableOrPlayed = currentMatchIndex <= tournamentProgress.lastMatchUnlocked;
        bool matchIsPlayed = matchIsPlayableOrPlayed && currentMatchIndex <= tournamentProgress.matchResults.Count - 1;
        if (matchIsPlayed)
        {
            resultInfoLayout.LoadFromLayout("Played");
            var teamAGoals = tournamentProgress.matchResults[currentMatchIndex].userGoals ;
            var teamBGoals = tournamentProgress.matchResults[currentMatchIndex].rivalGoals;

            teamAResultText.SetTags(teamAGoals);
            teamAResultShadowText.SetTags(teamAGoals);
            teamBResultText.SetTags(teamBGoals);
            teamBResultShadowText.SetTags(teamBGoals);
        }
        else if (!matchIsPlayableOrPlayed)
        {
            resultInfoLayout.LoadFromLayout("Locked");
        }
        else
        {
            resultInfoLayout.LoadFromLayout("Unlocked");
        }

        // Locked matches hide the vs marker, get black-and-white emblems and a disabled play
        // button.
        vsGo.SetActive(matchIsPlayableOrPlayed);
        teamAEmblemImage.material = matchIsPlayableOrPlayed ? matTeamAEmblemColor : matTeamAEmblemBlackAndWhite;
        teamBEmblemImage.material = matchIsPlayableOrPlayed ? matTeamBEmblemColor : matTeamBEmblemBlackAndWhite;

        // Masking is recomputed after the materials are swapped.
        teamAEmblemImage.RecalculateMasking();
        teamBEmblemImage.RecalculateMasking();

        playButton.interactable = matchIsPlayableOrPlayed;

        // Tournament id, rival team id and difficulty plus one, joined by hyphens; tournament "T",
        // rival "R" and difficulty 0 give "T-R-1".
        string eventID = tournamentEntry.Id + "-" + teamBData.teamId + "-" + (StartMatchInfo.selectedDifficulty+1);
        TournamentsTeamsEntry eventEntry = tournamentsTeamsMasterList.GetEntryById(eventID);
        rewardsMatchPanel.Init(eventEntry, null);

        // The warning applies only when this match rewards a pack and every user slot is occupied.
        showSlotsFullWarning = eventEntry.HasPackReward() && UserDataManager.Instance.UserData.AreAllSlotsOccupied();

        // The arrows hide at the first and last match respectively.
        previousMatchButton.gameObject.SetActive(currentMatchIndex != 0);
        nextMatchButton.gameObject.SetActive(currentMatchIndex != matchsAmount - 1);

        roadmap.UpdateEmblemPosition(currentMatchIndex);
    }

    void OnPlayButtonClick()
    {

        // With the warning, leaving the screen waits for the popup and happens only if it closes
        // with Ok.
        if (showSlotsFullWarning)
        {
            string title = LordUILocalization.Instance.GetText("FixtureScreen", "SlotsFullTitle", "SlotsFullTitle");
            string message = LordUILocalization.Instance.GetText("FixtureScreen", "SlotsFullMessage", "SlotsFullMessage");

            LordUIMsgBoxManager.Instance.ShowPopup("FullSlotsPopup", message, title, null, OnSlotsFullClose);

        }
        else
        {
            ToMatchInfoScreen();
        }
    }

    private void OnSlotsFullClose(LordUIMsgBox popup, MsgBoxResult result)
    {
        if (result == MsgBoxResult.Ok)
        {
            ToMatchInfoScreen();
        }
    }

    /// <summary>
    /// The match index and both teams are stored before the transition starts.
    /// </summary>
    void ToMatchInfoScreen()
    {
        StartMatchInfo.tournamentMatchIndex = currentMatchIndex;
        StartMatchInfo.SetMatchTeams(teamAData, teamBData);
        LordUIManager.Instance.ExecuteTransition("matchinfoscreen");
    }

    /// <summary>
    /// Clears the user's showCupFixture flag and sets CupsScreen.showLastPlayed before going to the
    /// cups screen.
    /// </summary>
    public void OnLeaveCupClick()
    {
        MonoBehaviorSingleton<AudioManager>.Instance.PlaySound("uiClick");

        UserDataManager.Instance.UserData.showCupFixture = false;
        CupsScreen.showLastPlayed = true;
        LordUIManager.Instance.ExecuteTransition("cupsscreen");
    }
    
    void SetPreviousMatch()
    {
        // The bound check keeps the index at 0 or above even though the button is already hidden
        // at 0.
        if(currentMatchIndex>0)
        {
            currentMatchIndex--;
            UpdateMatchInfo();
        }
    }

    void SetNextMatch()
    {
        if(currentMatchIndex<matchsAmount-1)
        {
            currentMatchIndex++;
            UpdateMatchInfo();
        }
    }

    /// <summary>
    /// Returns the pooled objects of the rewards panel and the roadmap when the screen is about to
    /// hide.
    /// </summary>
    protected override void OnAboutToBeHidden()
    {
        rewardsMatchPanel.ReturnPoolObjects();

        roadmap.ReturnPoolObjects();
    }

    /// <summary>
    /// Only with cheats on: runs the hide cleanup, then InitCommon again, which reloads tournament
    /// progress and redraws the screen.
    /// </summary>
    public void Reset()
    {
        if (Cheats.IsCheatsOn())
        {
            OnAboutToBeHidden();
            InitCommon();
        }
    }
}
