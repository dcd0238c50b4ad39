/*
 * Builds the pre-match screen that shows the user's team and the opposing NPC team side by side
 * from the shared StartMatchInfo state, placing pooled portrait objects into fixed child slots of
 * each team's parent. Buttons are wired and the gem cost constants loaded in InitCommon, both
 * teams are filled in InitGameMode, and all portraits go back to the pool in OnAboutToBeHidden.
 * Restoring sums a gem cost over starters, goalkeeper and alternates, asks for confirmation,
 * charges the user, clears their conditions and refreshes the portraits. Play either starts the
 * match, using energy drinks when the user has enough, or opens the substitution screen, whose
 * callback retries play.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using TMPro;
using Lord.Tracking;
using GameLogicStates = GameLogic.GameLogicStates;

public class MatchInfoScreen : LordUIScreen
{
    public static string GUIName = "MatchInfoScreen";

    public RawImage teamAEmblem;
    public LordUITextMeshPro teamAName;
    public LordUILayout teamALayoutAligment;
    public Transform teamAPlayersParent;
    public RawImage teamBEmblem;
    public LordUITextMeshPro teamBName;
    public LordUILayout teamBLayoutAligment;
    public Transform teamBPlayersParent;
    public Image ballButtonImage;
    public LordUIButton ballSelectorButton;
    public LordUIButton playButton;
    public LordUILayout playButtonLayout;
    public Button editTeamButton;
    public Button restorePlayersButton;
    public LordUITextMeshPro restoreCost;
    public GameObject playerPortraitPrefab;
    public LordUITextMeshPro bonusXpRequirement;

    /// <summary>
    /// Obtained in InitGameMode and used by every AddPortrait call, so RefreshPortraits only works
    /// once InitGameMode has run.
    /// </summary>
    private Pool portraitPool;
    /// <summary>
    /// Cached so Update can tell when the selected ball changes.
    /// </summary>
    private int currentBallId;
    private BallManager ballManager;

    /// <summary>
    /// Injury and suspension costs are per full day of remaining time; the stamina cost is for a
    /// full stamina bar.
    /// </summary>
    private int recoverInjuryCostInGems;
    private int recoverSuspensionCostInGems;
    private int recoverStaminaCostInGems;
    /// <summary>
    /// Last total from UpdateRestoreCost; the confirm handler charges exactly this value, so it
    /// must be recomputed whenever player conditions change.
    /// </summary>
    private int restoreCostValue;

    private List<PlayerPortraitElement> userPortraitsList = new List<PlayerPortraitElement>();
	private List<PlayerPortraitElement> npcPortraitsList = new List<PlayerPortraitElement>();
	/// <summary>
	/// Maps a user player id to the portrait most recently added for it, so status refreshes can
	/// reach that portrait without rebuilding.
	/// </summary>
	private Dictionary<string, PlayerPortraitElement> playerPortraitDic = new Dictionary<string, PlayerPortraitElement>();

    protected override void InitCommon()
    {
        playButton.onClick.AddListener(OnPlayButtonClicked);
        ballSelectorButton.onClick.AddListener(OpenBallSelector);
        editTeamButton.onClick.AddListener(OnEditTeamClicked);
        restorePlayersButton.onClick.AddListener(OnRestoreAllPlayersClicked);

        ballManager = BallManager.Instance;
        UpdateBallIcon();

        // Advances the cup tutorial when it is waiting for this screen to open.
        if (TutorialManager.Instance.IsActive() && TutorialManager.Instance.GetTutorialType() == TutorialType.UI_PLAY_CUP)
        {
            TutorialPlayCup step = (TutorialPlayCup)TutorialManager.Instance.GetCurrentStep();
            if (step.CurrentStep == TutorialPlayCup.Step.WAITING_OPEN_MATCH_INFO)
            {
                TutorialManager.Instance.OnUIAction();
            }
        }

        // The costs are read before UpdateRestoreCost, which depends on them.
        recoverInjuryCostInGems = Convert.ToInt32(MasterList<GameConstantsMasterList,GameConstantsEntry>.Instance.GetEntryById("RecoverInjuryCostInGems").Value);
        recoverSuspensionCostInGems = Convert.ToInt32(MasterList<GameConstantsMasterList,GameConstantsEntry>.Instance.GetEntryById("RecoverSuspensionCostInGems").Value);
        recoverStaminaCostInGems = Convert.ToInt32(MasterList<GameConstantsMasterList,GameConstantsEntry>.Instance.GetEntryById("RecoverStaminaCostInGems").Value);
        UpdateRestoreCost();
    }

    protected override void OnShowTransitionsEnd(bool refresh)
    {
        // Player statuses are refreshed only when the transition asks for a refresh.
        if (refresh) UpdatePlayersStatus();
    }

    public void UpdateRestoreCost()
    {
        // Sums the same three groups (starters, goalkeeper, alternates) that
        // OnRestoreAllPlayersConfirm clears.
        restoreCostValue = 0;
        TeamData userTeam = StartMatchInfo.team1Def;
        foreach (string iPlayer in userTeam.players)
        {
            restoreCostValue += GetCostFromPlayer(iPlayer);
        }

        restoreCostValue += GetCostFromPlayer(userTeam.goalKeeper);

        foreach (string iPlayer in userTeam.alternatePlayers)
        {
            restoreCostValue += GetCostFromPlayer(iPlayer);
        }
        restoreCost.SetTags(restoreCostValue.ToString());
        // The cost turns red when it exceeds the user's hard currency, and the restore button is
        // hidden entirely when nothing needs restoring.
        restoreCost.color = (restoreCostValue <= Singleton<UserDataManager>.Instance.UserData.hardCurrency) ? Color.white : Color.red;
        restorePlayersButton.interactable = (restoreCostValue > 0);
        restorePlayersButton.gameObject.SetActive(restoreCostValue > 0);
    }

    /// <summary>
    /// Only one condition is charged per player, in priority order injury, suspension, stamina; a
    /// healthy player with stamina of at least 0.99 costs 0.
    /// </summary>
    private int GetCostFromPlayer(string playerId)
    {
        PlayerDataProps playerData = Singleton<UserDataManager>.Instance.UserData.GetPlayerData(playerId);

        if (playerData.IsInjured())
        {
            float injTimeInSecs = playerData.GetInjuryRecoveryTimeInSecs();
            // Remaining seconds are scaled by the per-day cost and clamped to at least 1, then
            // truncated: 43200 s at 10 gems/day gives 5; 1000 s gives about 0.12, clamped to 1.
            return (int)Mathf.Clamp(injTimeInSecs * recoverInjuryCostInGems / 86400f, 1f, float.MaxValue);
        }
        else if (playerData.IsSuspended())
        {
            float suspTimeInSecs = playerData.GetSuspensionRecoveryTimeInSecs();
            return (int)Mathf.Clamp(suspTimeInSecs * recoverSuspensionCostInGems / 86400f, 1f, float.MaxValue);
        }
        else if (playerData.GetStamina() < 0.99f)
        {
            float staminaReq = 1f - playerData.GetStamina();
            // The missing stamina fraction times the full-bar cost, floored: stamina 0.5 at 20
            // gems gives 10, but stamina 0.98 gives floor(0.4) = 0.
            return (int)Mathf.Floor(staminaReq * recoverStaminaCostInGems);
        }

        return 0;
    }

    private void OnRestoreAllPlayersClicked()
    {
        AudioManager.Instance.PlaySound("uiClick");

        string title = LordUILocalization.Instance.GetText("MatchInfo", "ConfirmRestoreTitle", "CONFIRM RESTORE");
        string description = LordUILocalization.Instance.GetText("MatchInfo", "ConfirmRestoreDesc", "Do you want to restore all your players?");
        // The popup's result is delivered to OnRestoreAllPlayersConfirm; its button shows the
        // cost, red when it cannot be afforded.
        LordUIMsgBox msgB = LordUIMsgBoxManager.Instance.ShowPopup("ConfirmBuyItemPopup", description, title, null, OnRestoreAllPlayersConfirm);

        ConfirmBuyItemPopup popup = msgB.GetComponent<ConfirmBuyItemPopup>();
        popup.buttonText.text = restoreCostValue.ToString();
        popup.buttonText.color = (restoreCostValue <= Singleton<UserDataManager>.Instance.UserData.hardCurrency) ? Color.white : Color.red;
    }

	private void OnRestoreAllPlayersConfirm(LordUIMsgBox popup, MsgBoxResult result)
	{
		if (result == MsgBoxResult.Yes)
		{
            // Affordability is checked again at confirmation, sending the user to the gem shortage
            // screen instead of charging.
            if (restoreCostValue > Singleton<UserDataManager>.Instance.UserData.hardCurrency)
            {
                NotEnoughCurrencyScreen.ShowForGems();
                return;
            }

            AudioManager.Instance.PlaySound("upgradePlayer");

            // Currency is deducted before conditions are cleared, using the total computed by the
            // last UpdateRestoreCost.
            Singleton<UserDataManager>.Instance.ChangeHardCurrency(-restoreCostValue);

            TeamData userTeam = StartMatchInfo.team1Def;
            UserData user = Singleton<UserDataManager>.Instance.UserData;
            PlayerDataProps player;
            foreach (string iPlayer in userTeam.players)
            {
                player = user.GetPlayerData(iPlayer);
                player.ClearInjury();
                player.ClearSuspension();
                player.UpdateStaminaValue(1f);
            }

            player = user.GetPlayerData(userTeam.goalKeeper);
            player.ClearInjury();
            player.ClearSuspension();
            player.UpdateStaminaValue(1f);

            foreach (string iPlayer in userTeam.alternatePlayers)
            {
                player = user.GetPlayerData(iPlayer);
                player.ClearInjury();
                player.ClearSuspension();
                player.UpdateStaminaValue(1f);
            }
            
            // Refreshes the portraits and, through UpdateRestoreCost, recomputes the cost from the
            // cleared conditions.
            UpdatePlayersStatus();
		}
    }

    /// <summary>
    /// Only ids that have a portrait in playerPortraitDic are touched. Starters get a lighter
    /// RefreshPlayerCondition, while the goalkeeper and alternates are fully re-initialised with
    /// the team's captain flag.
    /// </summary>
    public void UpdatePlayersStatus()
    {
        TeamData userTeam = StartMatchInfo.team1Def;
        UserData user = Singleton<UserDataManager>.Instance.UserData;

        PlayerDataProps player;
        foreach (string iPlayer in userTeam.players)
        {
            player = user.GetPlayerData(iPlayer);
            if (playerPortraitDic.ContainsKey(iPlayer))
            {
                playerPortraitDic[iPlayer].RefreshPlayerCondition();
            }
        }

        player = user.GetPlayerData(userTeam.goalKeeper);
        if (playerPortraitDic.ContainsKey(userTeam.goalKeeper))
        {
            playerPortraitDic[userTeam.goalKeeper].Init(null, player, PortraitType.INFO, userTeam.IsCaptain(userTeam.goalKeeper), 1f, null, true, true);
        }

        foreach (string iPlayer in userTeam.alternatePlayers)
        {
            player = user.GetPlayerData(iPlayer);
            if (playerPortraitDic.ContainsKey(iPlayer))
            {
                playerPortraitDic[iPlayer].Init(null, player, PortraitType.INFO, userTeam.IsCaptain(iPlayer), 1f, null, true, true);
            }
        }

        UpdateRestoreCost();
    }

    /// <summary>
    /// Only the user's portraits are returned and rebuilt; the NPC side is left as it is.
    /// </summary>
    public void RefreshPortraits()
    {
        ClearUserPortraits();
        LoadUserTeam();
    }

    /// <summary>
    /// Slot layout: child 0 is the goalkeeper, children 1 onward are starters in order, and
    /// children 7–9 hold the first three alternates; six starters fill children 1–6 exactly.
    /// </summary>
    private void LoadUserTeam()
    {
        teamALayoutAligment.LoadFromLayout(StartMatchInfo.team1Def.defAlignment.ToString());
        AddPortrait(StartMatchInfo.team1Def.teamId, StartMatchInfo.team1Def.goalKeeper, teamAPlayersParent.GetChild(0), false);
        string[] players = StartMatchInfo.team1Def.players;
        for (int i = 0; i < players.Length; i++)
            AddPortrait(StartMatchInfo.team1Def.teamId, players[i], teamAPlayersParent.GetChild(i + 1), false);

        string[] altPlayers = StartMatchInfo.team1Def.alternatePlayers;
        AddPortrait(StartMatchInfo.team1Def.teamId, altPlayers[0], teamAPlayersParent.GetChild(7), false);
        AddPortrait(StartMatchInfo.team1Def.teamId, altPlayers[1], teamAPlayersParent.GetChild(8), false);
        AddPortrait(StartMatchInfo.team1Def.teamId, altPlayers[2], teamAPlayersParent.GetChild(9), false);
    }

    protected override void InitGameMode()
    {
        // The pool is looked up by the prefab's name and must exist before any portrait is added.
        portraitPool = PoolManager.Instance.GetPool(playerPortraitPrefab.name);
        EmblemGenerator emblemGenerator = EmblemGenerator.Instance;

        teamAEmblem.texture = EmblemCache.Instance.GetEmblemTexture(Singleton<UserDataManager>.Instance.UserData.userId.ToString());
        teamAName.SetTags(StartMatchInfo.team1Def.teamName);

        LoadUserTeam();
        
        // The opponent emblem comes from the cache first and falls back to the icon sprite's
        // texture when the cache returns null.
        TeamData teamBData = MasterList<TeamMasterList,TeamEntry>.Instance.GetTeamData(StartMatchInfo.team2Def);
        Texture2D tex = EmblemCache.Instance.GetEmblemTexture(teamBData.emblemId);
        if (tex == null)
        {
            Sprite sprite = IconFactory.Instance.GetIcon(teamBData.emblemId);
            tex = sprite.texture;
        }
        teamBEmblem.texture = tex;

        // The key joins tournament id, opponent team id and the difficulty shifted to start at 1,
        // e.g. tournament "T", team "X", difficulty 0 gives "T-X-1".
        string id = $"{StartMatchInfo.tournamentSelected.Id}-{StartMatchInfo.team2Def.teamId}-{StartMatchInfo.selectedDifficulty + 1}";
        StartMatchInfo.tournamentTeamsEntry = MasterList<TournamentsTeamsMasterList,TournamentsTeamsEntry>.Instance.GetEntryById(id);

        // With no matching entry, NPC levels get no bonus.
        int baseLevel = StartMatchInfo.tournamentTeamsEntry == null ? 0 : StartMatchInfo.tournamentTeamsEntry.TeamLevel;

        string localizedTeamName = LordUILocalization.Instance.GetText("Teams", StartMatchInfo.team2Def.teamId, StartMatchInfo.team2Def.teamId);
        teamBName.SetTags(localizedTeamName);
        teamBLayoutAligment.LoadFromLayout(StartMatchInfo.team2Def.defAlignment.ToString());

        AddPortrait(StartMatchInfo.team2Def.teamId, StartMatchInfo.team2Def.goalKeeper, teamBPlayersParent.GetChild(0), true, baseLevel);
        string[] players = StartMatchInfo.team2Def.players;
        for (int i = 0; i < players.Length; i++)
            AddPortrait(StartMatchInfo.team2Def.teamId, players[i], teamBPlayersParent.GetChild(i + 1), true, baseLevel);

        string[] altPlayers = StartMatchInfo.team2Def.alternatePlayers;
        AddPortrait(StartMatchInfo.team2Def.teamId, altPlayers[0], teamBPlayersParent.GetChild(7), true, baseLevel);
        AddPortrait(StartMatchInfo.team2Def.teamId, altPlayers[1], teamBPlayersParent.GetChild(8), true, baseLevel);
        AddPortrait(StartMatchInfo.team2Def.teamId, altPlayers[2], teamBPlayersParent.GetChild(9), true, baseLevel);

        // Every slot of both teams is scaled, not only the filled ones.
        if (GameConstants.IsIPhoneX())
        {
            for (int i = 0; i < teamAPlayersParent.childCount; i++)
            {
                Transform t = teamAPlayersParent.GetChild(i);
                t.localScale = Vector3.one * GameConstants.IPHONE_X_PLAYER_PORTRAIT_SCALE;
            }

            for (int j = 0; j < teamBPlayersParent.childCount; j++)
            {
                Transform t = teamBPlayersParent.GetChild(j);
                t.localScale = Vector3.one * GameConstants.IPHONE_X_PLAYER_PORTRAIT_SCALE;
            }
        }

        // The play button layout shows whether the user holds enough energy drinks for this
        // opponent's requirement.
        int bonusXpNeeded = StartMatchInfo.tournamentTeamsEntry == null ? 0 : StartMatchInfo.tournamentTeamsEntry.EnergyDrinkRequired;
        bonusXpRequirement.SetTags(bonusXpNeeded);
        if (Singleton<UserDataManager>.Instance.UserData.xpBooster >= bonusXpNeeded)
        {
            playButtonLayout.LoadFromLayout("EnergyDrink");
        }
        else
        {
            playButtonLayout.LoadFromLayout("NoEnergyDrink");
        }
    }

    /// <summary>
    /// Retrieves a pooled portrait, parents it to the slot with reset position and scale, and moves
    /// it first among the slot's children so it draws behind them.
    /// </summary>
    private void AddPortrait(string teamId, string playerId, Transform parent, bool isNPC = false, int teamBaseLevel = 0)
    {
        PlayerPortraitElement p = portraitPool.Retrieve().GetComponent<PlayerPortraitElement>();
        p.transform.SetParent(parent);
        p.transform.localPosition = Vector3.zero;
        p.transform.localScale = Vector3.one;
        p.transform.SetAsFirstSibling();

        if (isNPC)
        {
			PlayerPropertiesEntry playerEntry = MasterList<PlayerPropertiesMasterList, PlayerPropertiesEntry>.Instance.GetEntryById(playerId);

			PlayerDataProps playerData = new PlayerDataProps(playerId, playerEntry.appearanceId);
			// The NPC level is its base level plus the team bonus, capped by its quality: base 8,
			// bonus 5, cap 10 gives 10.
			playerData.absLevel = Mathf.Min(playerEntry.npcAbsLevel + teamBaseLevel, MasterList<PlayerLevelProgressMasterList, PlayerLevelProgressEntry>.Instance.GetMaxAbsLevelForQuality(playerEntry.playerQuality));

            // When the quality cannot hold that level, the lowest quality that can is used
            // instead, and the XP range lookups below use the adjusted quality.
            if (playerData.IsValidQualityForAbsLevel(playerEntry.playerQuality, playerData.absLevel))
            {
                playerData.quality = playerEntry.playerQuality;
            }
            else
            {
                playerData.quality = playerEntry.playerQuality = playerData.GetMinQualityFromAbsLevel(playerData.absLevel);
            }

			int baseAbsXPRange = MasterList<PlayerLevelProgressMasterList, PlayerLevelProgressEntry>.Instance.GetBaseAbsXPForLevel(playerEntry.playerQuality, playerData.absLevel);
			int reqAbsXPRange = MasterList<PlayerLevelProgressMasterList, PlayerLevelProgressEntry>.Instance.GetRequiredAbsXPForLevel(playerEntry.playerQuality, playerData.absLevel);
			// The last character of the player id, divided by 255, picks a point between the
			// level's base and required XP, so the same NPC always gets the same XP; '0' (48)
			// gives about 19% of the range, and Mathf.Lerp clamps larger characters to the top.
			playerData.absXP = (int)Mathf.Lerp(baseAbsXPRange, reqAbsXPRange, playerId[playerId.Length - 1] / 255f);
			p.Init(teamId, playerData, PortraitType.NPC);
			npcPortraitsList.Add(p);
        }
        else
        {
			// Re-creates the dictionary if it is null before use.
			if (playerPortraitDic == null)
			{
				playerPortraitDic = new Dictionary<string, PlayerPortraitElement>();
			}

			// A repeated id replaces the earlier portrait, so the dictionary always points at the
			// newest one.
			if (!playerPortraitDic.ContainsKey(playerId))
			{
				playerPortraitDic.Add(playerId, p);
			}
			else
			{
				playerPortraitDic[playerId] = p;
			}

            // Captain status here comes from UserData, while UpdatePlayersStatus asks the team.
            p.Init(null, Singleton<UserDataManager>.Instance.UserData.GetPlayerData(playerId), PortraitType.INFO, Singleton<UserDataManager>.Instance.UserData.IsCaptain(playerId));
            userPortraitsList.Add(p);
        }
    }

    private void OnEditTeamClicked()
    {
        AudioManager.Instance.PlaySound("uiClick");
        // Opens the team screen with the substitution setting used for cups.
        LordUIManager.Instance.ExecuteTransition("teamscreen", new TeamScreenParams(GameConstants.SubstitutionsOnCup));
    }

    /// <summary>
    /// Both NPC and user portraits go back to the pool, and the lists are emptied so they are not
    /// returned twice.
    /// </summary>
    protected override void OnAboutToBeHidden()
    {
        for (int i = 0; i < npcPortraitsList.Count; i++)
        {
            npcPortraitsList[i].GetComponent<PoolGameObject>().Return();
        }
        npcPortraitsList.Clear();

        ClearUserPortraits();
    }

    void ClearUserPortraits()
    {
        for (int i = 0; i < userPortraitsList.Count; i++)
        {
            userPortraitsList[i].GetComponent<PoolGameObject>().Return();
        }
        userPortraitsList.Clear();
    }

    public void OnPlayButtonClicked()
    {
        // The tutorial completion event is sent whenever this tutorial is active, whatever the
        // current step.
        if (TutorialManager.Instance.IsActive() && TutorialManager.Instance.GetTutorialType() == TutorialType.UI_PLAY_CUP)
        {
            TutorialPlayCup step = (TutorialPlayCup)TutorialManager.Instance.GetCurrentStep();
            if (step.CurrentStep == TutorialPlayCup.Step.WAITING_PLAY)
            {
                TutorialManager.Instance.OnUIAction();
            }

            FFAnalytics.TutorialCompleted();
        }

        // The match starts only when every starter can play; otherwise the substitution screen is
        // shown.
        if (StartMatchInfo.team1Def.CanUseAllStartPlayers())
        {
            MissionAndChallengeRegister.Instance.RegisterPlayMatchWith(StartMatchInfo.team1Def);
            LordUIManager.Instance.ExecuteTransition("hud");
            AudioManager.Instance.FadeOutMusic(1f, null);

            int bonusXpNeeded = StartMatchInfo.tournamentTeamsEntry == null ? 0 : StartMatchInfo.tournamentTeamsEntry.EnergyDrinkRequired;
            // Drinks are consumed only when the user has enough: 5 held, 3 required leaves 2; with
            // 2 held nothing is taken and the match still loads.
            if (Singleton<UserDataManager>.Instance.UserData.xpBooster >= bonusXpNeeded)
            {
                Singleton<UserDataManager>.Instance.ChangeXPBoost(-bonusXpNeeded);
            }
            LoadMatchSceneNext();
        }
        else //El equipo seleccionado no tiene suficientes jugadores para jugar
        {
            NeedsSubstitutionScreen needsSubsScreen = LordUIManager.Instance.ActivateGUI(NeedsSubstitutionScreen.GUIName).GetComponent<NeedsSubstitutionScreen>();
            bool canMakeSubs = StartMatchInfo.team1Def.IsSomeOneWorkingOut();
            // With enough ready players, finishing substitutions calls this method again to retry
            // starting the match.
            if (StartMatchInfo.team1Def.HasEnoughReadyPlayers())
            {
                needsSubsScreen.CanMakeSubs(canMakeSubs);
                needsSubsScreen.OnSubstitutionsDone = OnPlayButtonClicked;
            }
            else
            {
                needsSubsScreen.CannotMakeSubs(canMakeSubs);
            }
        }
    }

    /// <summary>
    /// Re-resolves the tournament team entry with the same key as InitGameMode, sets the extra data
    /// needed by the penalty modes, then switches the game state before loading the match scene.
    /// </summary>
    void LoadMatchSceneNext()
    {
        string id = $"{StartMatchInfo.tournamentSelected.Id}-{StartMatchInfo.team2Def.teamId}-{StartMatchInfo.selectedDifficulty + 1}";
        StartMatchInfo.tournamentTeamsEntry = MasterList<TournamentsTeamsMasterList,TournamentsTeamsEntry>.Instance.GetEntryById(id);

        switch (StartMatchInfo.gameModeType)
        {
            case MatchModeType.ShooterPenaltyChallenge:
                StartMatchInfo.SetShooterPenaltyChallengeInfo();
                break;
            case MatchModeType.GoalkeeperPenaltyChallenge:
                StartMatchInfo.SetGoalkeeperPenaltyInfo();
                break;
        }

        GameLogic.Instance.ChangeState(GameLogicStates.MATCH);
        SceneLoader.Instance.ToMatchScene(0);
    }

    private void OpenBallSelector()
    {
        LordUIManager.Instance.ActivateGUI(BallSelectorPopup.GUIName);
    }

    private void UpdateBallIcon()
    {
        currentBallId = ballManager.GetSelectedBallId();
        ballButtonImage.sprite = IconFactory.Instance.GetIcon(ballManager.GetBallIconName(currentBallId));
    }

    /// <summary>
    /// Polls the selected ball each frame, so the ball selector popup needs no callback to refresh
    /// the icon.
    /// </summary>
    private void Update()
    {
        if (currentBallId != ballManager.GetSelectedBallId())
        {
            UpdateBallIcon();
        }
    }
}
