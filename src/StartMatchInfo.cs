/// <summary>
/// Static store of the next match's setup: the chosen tournament or mini-game, both teams'
/// TeamData, the game mode, the multiplayer flag and the user's substitution lineup. Each Set*
/// method fills these fields for one kind of match. Most build a TournamentEntry in code, load
/// teams from TeamMasterList by id with localized names, and then invoke the optional
/// InitializationDone, either directly or after emblem generation or TeamCatalog callbacks. Fields
/// persist until overwritten, so anything a setter does not assign keeps the previous match's
/// value.
/// </summary>
public static class StartMatchInfo
{
    public static string ballId = "Ball2";

    public static TournamentEntry tournamentSelected = null;
    public static MiniGamesEntry miniGameSelected = null;
    public static int tournamentMatchIndex = 0;
    public static int selectedDifficulty = 0; //This is to set a general difficulty for AI based on realistic or arcade mode, 0 is medium, 1 is hard, 2 is veteran
	/// <summary>
	/// SetMatchTeams and SetTutorialInfo clear this flag and SetMultiplayerMatchInfo sets it; the
	/// other setters leave it untouched.
	/// </summary>
	public static bool isMultiplayerMatch = false;

    /**Difficulties**/
    public static int targetNumber = 3;//The target will be based on the number the difficulty is, it's the elements he needs to break to score

    //<Memento>
    public static MatchModeType gameModeType;
    public static TeamControlledBy team1CtrlBy;
    public static int goalsTeam1;
    public static int goalsTeam2;
    public static MiniGameResultData miniGameResult;
    public static TeamData team1Def;
    public static TeamData team2Def;
    public static TournamentsTeamsEntry tournamentTeamsEntry;
    //</Memento>

    public static AlignmentType alignmentTypeSubstitution;
    /// <summary>
    /// RefreshUserTeam records the user team's default alignment here, and ResetSubstitutions
    /// copies it back into alignmentTypeSubstitution.
    /// </summary>
    public static AlignmentType originalTeam1AlignmentType;

	public static string goalKeeperSubstitution = string.Empty;
	/// <summary>
	/// These are fixed-size lineup buffers, and their lengths decide how many entries
	/// SetSubstitutionPlayers copies: 6 field players and 3 alternates.
	/// </summary>
	public static string[] playersSubstitution = new string[6];
	public static string[] alternatePlayersSubstitution = new string[3];

    /// <summary>
    /// Non-multiplayer setup: team1 goes through RefreshUserTeam so the substitution buffers match
    /// it, then receives the user's captain id, while team2 is stored as given.
    /// </summary>
    public static void SetMatchTeams(TeamData team1, TeamData team2)
    {
        isMultiplayerMatch = false;
        RefreshUserTeam(team1);
        team1.captain = Singleton<UserDataManager>.Instance.UserData.captainId;
        team2Def = team2;
    }

    public static void RefreshUserTeam(TeamData team1)
    {
        team1Def = team1;

        // Seeds the substitution buffers and both alignment fields from the same team, so a later
        // ResetSubstitutions returns to this state.
        SetSubstitutionPlayers(team1Def.players, team1Def.alternatePlayers, team1Def.goalKeeper);
        alignmentTypeSubstitution = team1Def.defAlignment;
        originalTeam1AlignmentType = team1Def.defAlignment;
    }

    public static void ResetSubstitutions()
    {
        // Requires team1Def to be set. The buffers go back to the team's own lineup and the
        // substitution alignment goes back to the recorded default.
        SetSubstitutionPlayers(team1Def.players, team1Def.alternatePlayers, team1Def.goalKeeper);
        alignmentTypeSubstitution = originalTeam1AlignmentType;
    }
    
	/// <summary>
	/// Builds a cup entry in code for the tutorial final, loads both complete tutorial teams and
	/// calls initDone synchronously.
	/// </summary>
	public static void SetTutorialFinalMatch(InitializationDone initDone = null)
	{
		tournamentSelected = new TournamentEntry ();
		tournamentSelected.Id = "cup_tutorialfinalmatch";
		tournamentSelected.LocationId = LocationType.Olympic;
		tournamentSelected.TournamentType = TournamentType.CUP;
		tournamentSelected.CupIcon = "cup_01";
		tournamentSelected.MatchType = MatchModeType.TutorialFinalMatch;
		tournamentTeamsEntry = null;

		TeamMasterList masterList = MasterList<TeamMasterList, TeamEntry>.Instance;

		// Team1
		TeamEntry team1Entry = masterList.GetEntryById("tutorialTeam1Complete");
		team1Def = masterList.GetTeamData(team1Entry.Id);
		team1Def.teamName = LordUILocalization.Instance.GetText("Teams", team1Def.teamId, team1Def.teamId);
		// Only team1 takes its emblem from the master-list entry; team2 keeps the emblem that
		// GetTeamData returned.
		team1Def.emblemId = team1Entry.Emblem;
		
		// Team2
		TeamEntry team2Entry = masterList.GetEntryById("tutorialTeam2Complete");
		team2Def = masterList.GetTeamData(team2Entry.Id);
		team2Def.teamName = LordUILocalization.Instance.GetText("Teams", team2Def.teamId, team2Def.teamId);
		
		// initDone runs before gameModeType is assigned, so the callback still sees the previous
		// mode.
		if (initDone != null)
		{
			initDone();
		}
		gameModeType = MatchModeType.TutorialFinalMatch;
	}

	/// <summary>
	/// Uses the same teams as the tutorial final but on the Backyard pitch in Classic7vs7 mode, and
	/// initDone waits for EmblemCache to generate both teams' emblems.
	/// </summary>
	public static void SetQuickFriendlyMatchForTesting(InitializationDone initDone = null)
	{
		tournamentSelected = new TournamentEntry ();
		tournamentSelected.Id = "cup_tutorialfinalmatch";
		tournamentSelected.LocationId = LocationType.Backyard;
		tournamentSelected.TournamentType = TournamentType.CUP;
		tournamentSelected.CupIcon = "cup_01";
		tournamentSelected.MatchType = MatchModeType.Classic7vs7;
		tournamentTeamsEntry = null;
		
		TeamMasterList masterList = MasterList<TeamMasterList, TeamEntry>.Instance;
		
		// Team1
		TeamEntry team1Entry = masterList.GetEntryById("tutorialTeam1Complete");
		team1Def = masterList.GetTeamData(team1Entry.Id);
		team1Def.teamName = LordUILocalization.Instance.GetText("Teams", team1Def.teamId, team1Def.teamId);
		
		// Team2
		TeamEntry team2Entry = masterList.GetEntryById("tutorialTeam2Complete");
		team2Def = masterList.GetTeamData(team2Entry.Id);
		team2Def.teamName = LordUILocalization.Instance.GetText("Teams", team2Def.teamId, team2Def.teamId);

		//Emblem models to generate
		System.Collections.Generic.List<string> emblemIdsToGenerate = new System.Collections.Generic.List<string>();
		emblemIdsToGenerate.Add(team1Def.emblemId);
		emblemIdsToGenerate.Add(team2Def.emblemId);

		// Generate emblems if necessary
		MonoBehaviorSingleton<EmblemCache>.Instance.GenerateEmblemsIfNecessary(emblemIdsToGenerate, null, true, () => {
			if (initDone != null)
			{
				initDone();
			}
		});
		
		// This is assigned after the emblem request, so a callback that runs before that request
		// returns sees the previous mode.
		gameModeType = MatchModeType.Classic7vs7;
	}

    /// <summary>
    /// Team ids and the pitch come from the open event: milestone events supply them for the user's
    /// current step, while other events give the user and rival team ids and keep the Backyard
    /// pitch.
    /// </summary>
    public static void SetMatchEventChallenge(InitializationDone initDone = null)
    {
        string idTeamA = string.Empty;
        string idTeamB = string.Empty;
		LocationType pitchLocation = LocationType.Backyard;
		if (MonoBehaviorSingleton<EventChallengeManager>.Instance.currentOpenedEvent is IEventChallengeMilestones)
		{
			// The milestone branch reads the two team ids and the location for
			// currentOpenedEventStep through EventTierMatchModel.
			EventTierMatchModel model = MonoBehaviorSingleton<EventChallengeManager>.Instance.currentOpenedEvent as EventTierMatchModel;
			idTeamA = model.GetMilestoneTeamA(Singleton<UserDataManager>.Instance.UserData.currentOpenedEventStep);
			idTeamB = model.GetMilestoneTeamB(Singleton<UserDataManager>.Instance.UserData.currentOpenedEventStep);
			pitchLocation = model.GetMilestoneLocation(Singleton<UserDataManager>.Instance.UserData.currentOpenedEventStep);
		}
		else
		{
			EventChallengeMatchDataDefinition _matchDefinition = MonoBehaviorSingleton<EventChallengeManager>.Instance.GetCurrentEventData<EventChallengeMatchDataDefinition>();
			idTeamA = _matchDefinition.teamUser;
			idTeamB = _matchDefinition.teamRival;
		}

        tournamentSelected = new TournamentEntry();
        tournamentSelected.Id = "cup_tutorialfinalmatch";
		tournamentSelected.LocationId = pitchLocation;
        tournamentSelected.TournamentType = TournamentType.CUP;
        tournamentSelected.CupIcon = "cup_01";
        // The entry is tagged Classic7vs7Challenge, while gameModeType below is set to
        // Classic7vs7.
        tournamentSelected.MatchType = MatchModeType.Classic7vs7Challenge;
        tournamentTeamsEntry = null;

        TeamMasterList masterList = MasterList<TeamMasterList, TeamEntry>.Instance;

        // Team1
        if (string.IsNullOrEmpty(idTeamA))
        {
            // An empty team A id means the user plays with their own current team under their own
            // team name.
            team1Def = Singleton<UserDataManager>.Instance.UserData.GetCurrentTeamData();
            team1Def.teamName = Singleton<UserDataManager>.Instance.UserData.teamName;
        }
        else
        {
            TeamEntry entryTeamA = masterList.GetEntryById(idTeamA);
            team1Def = masterList.GetTeamData(entryTeamA.Id);
            team1Def.teamName = LordUILocalization.Instance.GetText("Teams", team1Def.teamId, team1Def.teamId);
        }

        // Team2
        TeamEntry entryTeamB = masterList.GetEntryById(idTeamB);
        team2Def = masterList.GetTeamData(entryTeamB.Id);
        team2Def.teamName = LordUILocalization.Instance.GetText("Teams", team2Def.teamId, team2Def.teamId);

        //Emblem models to generate
        System.Collections.Generic.List<string> emblemIdsToGenerate = new System.Collections.Generic.List<string>();
        emblemIdsToGenerate.Add(team1Def.emblemId);
        emblemIdsToGenerate.Add(team2Def.emblemId);

        // Generate emblems if necessary
        MonoBehaviorSingleton<EmblemCache>.Instance.GenerateEmblemsIfNecessary(emblemIdsToGenerate, null, true, () => {
            if (initDone != null)
            {
                initDone();
            }
        });

        gameModeType = MatchModeType.Classic7vs7;
    }

	/// <summary>
	/// Prepares the tutorial match: TutorialManager is initialized first, no tournament is selected
	/// and the two tutorial teams are loaded. initDone runs before the mode becomes TutorialAction.
	/// </summary>
	public static void SetTutorialInfo(InitializationDone initDone = null)
	{
        isMultiplayerMatch = false;
        MonoBehaviorSingleton<TutorialManager>.Instance.InitTutorial();
		tournamentSelected = null;
		tournamentTeamsEntry = null;
		
		TeamMasterList masterList = MasterList<TeamMasterList, TeamEntry>.Instance;
		
		// Team1
		TeamEntry team1Entry = masterList.GetEntryById("tutorialTeam1");
		team1Def = masterList.GetTeamData(team1Entry.Id);
		team1Def.teamName = LordUILocalization.Instance.GetText("Teams", team1Def.teamId, team1Def.teamId);
		team1Def.emblemId = team1Entry.Emblem;

		// Team2
		TeamEntry team2Entry = masterList.GetEntryById("tutorialTeam2");
		team2Def = masterList.GetTeamData(team2Entry.Id);
		team2Def.teamName = LordUILocalization.Instance.GetText("Teams", team2Def.teamId, team2Def.teamId);
        
		if (initDone != null)
		{
			initDone();
		}
		gameModeType = MatchModeType.TutorialAction;
	}

    /// <summary>
    /// This request state is shared across the TeamCatalog callbacks of
    /// SetShooterPenaltyChallengeInfo, and a new call overwrites it.
    /// </summary>
    static string playerId;
    static string goalkeeperId;
    static InitializationDone initializationDone;

    /// <summary>
    /// Second step for a shooter who is not Normal. The fetched team becomes team1, with that
    /// shooter as its only field player and no goalkeeper, alternates or emblem. The goalkeeper's
    /// team is then requested.
    /// </summary>
    static void HandleGetPlayerTeamDataDlg(bool res, TeamData teamData)
    {
        team1Def = teamData;
        team1Def.players = new string[] { playerId };
        team1Def.goalKeeper = null;
        team1Def.alternatePlayers = null;
        team1Def.emblemId = null;

        MonoBehaviorSingleton<TeamCatalog>.Instance.GetRivalTeamUniform(goalkeeperId, playerRivalTeamDlg ?? (playerRivalTeamDlg = new GetTeamDataDlg(HandleGetRivalTeamDataDlg)));
    }

    /// <summary>
    /// Final step of both shooter paths: stores the goalkeeper's team as team2, builds the penalty
    /// cup entry on the Prison pitch, sets the mode and calls the saved initializationDone.
    /// </summary>
    static void HandleGetRivalTeamDataDlg(bool res, TeamData teamData)
    {
        team2Def = teamData;

        tournamentSelected = new TournamentEntry();
        tournamentSelected.Id = "shooter_penalty_challenge";
        tournamentSelected.LocationId = LocationType.Prison;
        tournamentSelected.TournamentType = TournamentType.CUP;
        tournamentSelected.CupIcon = "cup_01";
        tournamentSelected.MatchType = MatchModeType.ShooterPenaltyChallenge;
        gameModeType = MatchModeType.ShooterPenaltyChallenge;

        if (initializationDone != null)
            initializationDone();
    }

    /// <summary>
    /// These delegates are created on first use and reused on later calls; playerRivalTeamDlg and
    /// rivalTeamDlg wrap the same handler.
    /// </summary>
    static GetTeamDataDlg playerRivalTeamDlg;
    static GetTeamDataDlg rivalTeamDlg;
    static GetTeamDataDlg playerTeamDlg;

    /// <summary>
    /// Chooses the shooter and goalkeeper ids and builds team1 around the shooter. A Normal shooter
    /// uses the user's uniform team directly, while any other collectable type first fetches a team
    /// for the shooter through TeamCatalog. Both paths end in HandleGetRivalTeamDataDlg, which
    /// calls initDone.
    /// </summary>
    public static void SetShooterPenaltyChallengeInfo(InitializationDone initDone = null)
    {
        initializationDone = initDone;

        EventChallengeManager eventChallengeManager = MonoBehaviorSingleton<EventChallengeManager>.Instance;
        TeamCatalog teamCatalog = MonoBehaviorSingleton<TeamCatalog>.Instance;
        PlayerPropertiesMasterList playerMasterList = MasterList<PlayerPropertiesMasterList, PlayerPropertiesEntry>.Instance;
        UserData userData = Singleton<UserDataManager>.Instance.UserData;
        
        // PENALTIES events give fixed ids; any other event is cast to EventTierPenaltyModel and
        // read at the user's current step.
        if (eventChallengeManager.currentOpenedEvent.entry.eventType == EventChallengeType.PENALTIES)
        {
            var currentEventPenaltyData = eventChallengeManager.GetCurrentEventData<EventChallengePenaltyDataDefinition>();
            playerId = currentEventPenaltyData.playerId;
            goalkeeperId = currentEventPenaltyData.goalkeeperId;
        }
        else
        {
            EventTierPenaltyModel model = (EventTierPenaltyModel)eventChallengeManager.currentOpenedEvent;
            playerId = model.GetMilestonePlayer(userData.currentOpenedEventStep);
            goalkeeperId = model.GetMilestoneGoalkeeper(userData.currentOpenedEventStep);
        }

        PlayerPropertiesEntry playerEntry = playerMasterList.GetEntryById(playerId);
        if (playerEntry.collectableType == CollectableType.Normal)
        {
            team1Def = teamCatalog.GetUserTeamDataUniform();
            team1Def.players = new string[] { playerId };
            team1Def.goalKeeper = null;
            team1Def.alternatePlayers = null;
            team1Def.emblemId = null;

            teamCatalog.GetRivalTeamUniform(goalkeeperId, rivalTeamDlg ?? (rivalTeamDlg = new GetTeamDataDlg(HandleGetRivalTeamDataDlg)));
        }
        else
        {
            teamCatalog.GetRivalTeamUniform(playerId, playerTeamDlg ?? (playerTeamDlg = new GetTeamDataDlg(HandleGetPlayerTeamDataDlg)));
        }
    }

    /// <summary>
    /// Sets the two teams and the mode; the tournament and multiplayer flag keep whatever values they
    /// had before.
    /// </summary>
    public static void SetGoalkeeperPenaltyInfo()
    {
        EventChallengePenaltyDataDefinition currentEventPenaltyData = MonoBehaviorSingleton<EventChallengeManager>.Instance.GetCurrentEventData<EventChallengePenaltyDataDefinition>();

        // The user defends: team1 has the event goalkeeper and no field players, while team2
        // carries only the event's shooter.
        TeamData _team1Def = MonoBehaviorSingleton<TeamCatalog>.Instance.GetUserTeamDataUniform();
        _team1Def.players = null;
        _team1Def.goalKeeper = currentEventPenaltyData.goalkeeperId;
        _team1Def.alternatePlayers = null;

        TeamData _team2Def = new TeamData()
        {
            teamName = "Ronaldo",
            players = new string[] { currentEventPenaltyData.playerId },
            goalKeeper = null,
            alternatePlayers = null
        };
        
        team1Def = _team1Def;
        team2Def = _team2Def;
        gameModeType = MatchModeType.GoalkeeperPenaltyChallenge;
    }

    /// <summary>
    /// Sets the user's current team against the opponent, clears the tournament and marks the match
    /// as multiplayer.
    /// </summary>
    public static void SetMultiplayerMatchInfo(TeamData opponentTeamData)
    {
        team1Def = Singleton<UserDataManager>.Instance.UserData.GetCurrentTeamData();
        team2Def = opponentTeamData;

        gameModeType = MatchModeType.Classic7vs7;
        isMultiplayerMatch = true;

        tournamentSelected = null;

        // If we don't have the emblem, load it from the masterlist
        if (string.IsNullOrEmpty(opponentTeamData.emblemDataJson))
        {
            // Missing emblem JSON is filled by base64-decoding the JSON stored in the master-list
            // entry and writing it into opponentTeamData, and only non-empty JSON leads to
            // generation.
            EmblemEntry emblemEntry = MasterList<EmblemsMasterList, EmblemEntry>.Instance.GetEntryById(opponentTeamData.emblemId);
            opponentTeamData.emblemDataJson = StringUtil.DecodeFrom64(emblemEntry.emblemJsonB64);
        }

        // Generate the emblem if we don't already have the texture
        if (!string.IsNullOrEmpty(opponentTeamData.emblemDataJson))
        {
            MonoBehaviorSingleton<EmblemCache>.Instance.GenerateCustomEmblem(opponentTeamData.emblemId, opponentTeamData.emblemDataJson, true, null);
        }
    }

	/// <summary>
	/// Takes the mode from the entry; the teams and the multiplayer flag keep their previous
	/// values.
	/// </summary>
	public static void SetTournamentInfo(TournamentEntry tournamentEntry)
	{
		tournamentSelected = tournamentEntry;
		gameModeType = tournamentEntry.MatchType;
	}

	/// <summary>
	/// Copies by index, so a fieldPlayers array of 7 fills the 6 slots and the last entry is not
	/// copied. Fewer than 6 field entries or 3 alternate entries throws IndexOutOfRangeException,
	/// and a null array throws NullReferenceException.
	/// </summary>
	public static void SetSubstitutionPlayers(string[] fieldPlayers, string[] alternatePlayers, string goalKeeper)
	{
		for (int i=0; i<playersSubstitution.Length; i++)
		{
			playersSubstitution[i] = fieldPlayers[i];
		}

		for(int i=0; i<alternatePlayersSubstitution.Length; i++)
		{
			alternatePlayersSubstitution[i] = alternatePlayers[i];
		}

		goalKeeperSubstitution = goalKeeper;
	}

	/// <summary>
	/// True while TutorialManager has any tutorial type other than NONE, or while the mode is
	/// TutorialFinalMatch or TutorialAction.
	/// </summary>
	public static bool IsTutorialRunning() {
		return MonoBehaviorSingleton<TutorialManager>.Instance.GetTutorialType () != TutorialType.NONE || gameModeType == MatchModeType.TutorialFinalMatch || gameModeType == MatchModeType.TutorialAction;
	}
}
