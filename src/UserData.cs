/*
 * Holds one user's saved profile: social identity, currencies and XP, three team lineups with
 * formations and kit colours, booster pack slots, tournament progress, pack offers, missions, duel
 * events and cosmetic unlocks. The whole object goes to and from JSON through Unity's JsonUtility,
 * so only its serializable fields persist. Methods change these fields and then notify singletons
 * such as UserDataManager, ProgressManager, ChallengeManager and LocalNotificationManager. Master
 * lists supply catalogue values such as player properties, level thresholds and pack durations.
 * Lineups are string arrays of player ids, and currrentTeamIndex picks both the lineup and its
 * entry in defFormations.
 */
using System;
using System.Collections.Generic;

using UnityEngine;



/// <summary>
/// JsonUtility writes and reads the public fields of this class, so state kept anywhere else is
/// lost on save.
/// </summary>
[Serializable]
public class UserData
{
    #region Constants.
    /// <summary>
    /// A lineup holds TEAM_SIZE ids: index 0 is the goalkeeper, 1 to 6 are the field players and 7
    /// to 9 are the alternates, so 1 + 6 + 3 = 10.
    /// </summary>
    public const int TEAM_SIZE = 10;
    public const int FIELD_PLAYERS_AMOUNT = 6;
    /// <summary>
    /// 6 + 1 = 7 is the lineup index of the first alternate, used as the offset in GetTeamData.
    /// </summary>
    public const int START_PLAYERS_AMOUNT = FIELD_PLAYERS_AMOUNT + 1;
    public const int ALTERNATE_PLAYERS_AMOUNT = 3;

    /// <summary>
    /// AreAllSlotsOccupied compares boosterPackSlots.Count against this; slot indexes also map to
    /// bits of slotsReadyToOpen.
    /// </summary>
    public const int MAX_BOOSTER_PACK_SLOTS = 4;    
    public const int MAX_WORKING_OUT_SLOTS = 3;
    public const int MAX_XP_CANS = 3;

    public const string DEFAULT_TEAM_NAME = "Your Team";
    #endregion Constants.

    #region Socials Section.
    /// <summary>
    /// GetTeamData turns this into the text used for both teamId and emblemId, so an unset id gives
    /// "-1".
    /// </summary>
    public long userId = -1;
    public string userName = "Your Name";
    /// <summary>
    /// HasSocialId is false while this is null or empty; CompareSocialPlatform needs both this and
    /// socialPlatformType to match.
    /// </summary>
    public string socialPlatformId = string.Empty;
    public SocialPlatformType socialPlatformType;
    #endregion Socials Section.

    #region Resources
    public int absUserXP = 0;
    public int softCurrency = 0;
    public int hardCurrency = 0;
    public int xpBooster = 0;
    public long lastXpBoosterCharge;

    public List<int> xpCans = new List<int>();
    #endregion Resources.

    #region Team Management Section 
    public string teamName = DEFAULT_TEAM_NAME;
    public string emblemDataJson;

    [SerializeField]
    public List<BoosterPackType> boosterPackSlots = new List<BoosterPackType>();

    /// <summary>
    /// Bitmask with bit i set when booster slot i can be opened, e.g. slots 0 and 2 ready gives 1 +
    /// 4 = 5.
    /// </summary>
    public int slotsReadyToOpen = 0;
    /// <summary>
    /// Index of the slot whose opening timer runs, or -1 when none; slotActiveStartTime holds that
    /// start in DateTime ticks.
    /// </summary>
    public int slotActive = -1;
    public long slotActiveStartTime;
    
    /// <summary>
    /// Cached per-quality XP caps, indexed by PlayerQuality value 0 to 4;
    /// RefreshPlayersLevelIfNecessary compares them with the master list to spot changed caps.
    /// </summary>
    public int[] maxPlayerAbsXpByQuality;
    #endregion Team Management Section

    #region Tournament managements Section
    /// <summary>
    /// -1 means no tournament in progress; IsPlayingATournament and LeaveCurrentTournament test for
    /// that value.
    /// </summary>
    public int currentTournamentPlayedIndex;
    public int currentTournamentPlayedDifficulty;
    public bool showCupFixture = false;
    #endregion Tournament managements Section


    #region Players Data Section.    
    public string emblemId;
    public int shirtPattern = 0;
    public int shirtColor1 = 0;
    public int shirtColor2 = 0;

    public int gkShirtPattern = 0;
    public int gkShirtColor1 = 0;
    public int gkShirtColor2 = 0;

    public int shortColor = 0;
    public int socksColor = 0;
    public int gkShortColor = 0;
    public int gkSocksColor = 0;

    public EmblemAlignment emblemAlignment;

    public int shirtLogoId = 0;
    public int sponsorId = 0;

    public int userLevel = 1;


    [SerializeField]
    public List<PlayerDataProps> players = new List<PlayerDataProps>(); // All Players Collected, with all its Data aggregation.    
    [SerializeField]
    public List<string> playersCards = new List<string>(); // All Players Cards collected.
    [SerializeField]
    public List<TournamentsProgressData> tournamentsProgress = new List<TournamentsProgressData>();
    /// <summary>
    /// Updated by SetCurrentTournament whenever the played tournament or difficulty changes, and it
    /// is not cleared on leaving.
    /// </summary>
    public int lastTournamentPlayedIndex = -1;
    public string lastTournamentUnlocked = string.Empty;    

    #region Teams
    /// <summary>
    /// Each array follows the TEAM_SIZE layout: goalkeeper, six field players, three alternates.
    /// </summary>
    public string[] team1PlayerIds;
    public string[] team2PlayerIds;
    public string[] team3PlayerIds;
    public string captainId = string.Empty;

    /// <summary>
    /// Selects which of the three lineup arrays and which defFormations entry the "current" and
    /// "default" methods use.
    /// </summary>
    public int currrentTeamIndex = 0;
    #endregion Teams


    [SerializeField]
    public List<string> oneTimeRewardsClaimed = new List<string>();

    /// <summary>
    /// One formation per lineup, stored as int and cast to AlignmentType on read; the length 3
    /// bounds SaveTeam's teamNum.
    /// </summary>
    public int[] defFormations = new int[3];

    [SerializeField]
    public BitShiftStorage playerShirtPatterns = new BitShiftStorage();
    [SerializeField]
    public BitShiftStorage gkShirtPatterns = new BitShiftStorage();
    [SerializeField]
    public BitShiftStorage balls = new BitShiftStorage();
    public int selectedBallId = 1;
    [SerializeField]
    public BitShiftStorage labelEmblems = new BitShiftStorage();
    [SerializeField]
    public BitShiftStorage shapeEmblems = new BitShiftStorage();
    [SerializeField]
    public BitShiftStorage decorationEmblems = new BitShiftStorage();
    [SerializeField]
    public BitShiftStorage patternEmblems = new BitShiftStorage();

    //Cheat
    public bool isCheater = false;

    public long serverSaveTime;
    public long saveTime;
    #endregion Players Data Section.

    #region Packs
    /// <summary>
    /// packsAcquired below is a bitmask with bit n set once the pack whose PackOfferType value is n
    /// has been bought.
    /// </summary>
    public bool isNewUser = false;
    public bool boughtHardCurrency = false;
    public bool firstItemBoughtWithHardCurrency = false;
    public PackOfferType currentPackOffer = PackOfferType.NONE;
    public long currentPackOfferStartTime;
    public int packsAcquired = 0;
    public List<PackDailyGift> packsDailyGifts = new List<PackDailyGift>();
    #endregion Packs

    #region Mission And Challenges Section
    [SerializeField]
    public List<ChallengeMissionUserData> missionsData;
    public long missionAssignTimestamp;
    /// <summary>
    /// Kept between 0 and 100 by AddMissionPoint.
    /// </summary>
    public int missionGlobalProgress = 0;

    [SerializeField]
    public List<ChallengeMissionUserData> challengesData;

    [SerializeField]
    public List<string> teamsPlayedAgainst;
    #endregion Mission And Challenges Section

    #region Mini Games
    public int[] kickToTargetsHighScore = new int[6];
    public int[] kickBallsHighScore = new int[6];
    #endregion Mini Games

    #region Workingout Slots
    /// <summary>
    /// One entry per working-out slot, MAX_WORKING_OUT_SLOTS long.
    /// </summary>
    public string[] workingOutSlots = new string[MAX_WORKING_OUT_SLOTS];
    #endregion Workingout Slots

    #region Game Mode
    public bool gameplayTutorialDone = false;
    public bool uiTutorialDone = false;

    public InputType preferredInputType;
    #endregion Game Mode

    #region Scouting Section.
    public long scoutingLastRefreshTicks;
    public long scoutingLastRollFreeTicks;

    [SerializeField]
    public List<ScoutingItem> scoutingPrizes;
    [SerializeField]
    public List<int> scoutingOutItems;
    #endregion Scouting Section.

    #region Duel Events Section.
    public string currentOpenedEvent;

    public int currentOpenedEventStepCount = 1;

    public int currentOpenedEventPlays = 0;
    
    
    public int currentOpenedEventWonCount = 0;
    public int currentOpenedEventLostCount = 0;

    public bool currentOpenedEventRewardClaimPending = false;

    public int currentOpenedEventPoints = 0;
    public int currentOpenedEventPointsLastShown;


    public int currentOpenedEventStep = 0; // 0 = basic step; 1 = first step; 2 = second step; etc..

    public int currentOpenedEventEnergies = 0;
    public bool currentOpenedEventIsRecoveringEnergy = false;
    public long currentOpenedEventEnergyRecoverTime;

    [SerializeField]
    public List<int> currentOpentEventClaimedRewards;

    [SerializeField]
    public List<string> playedEvents = new List<string>();

    [SerializeField]
    public List<string> wonEvents = new List<string>();

    [SerializeField]
    public long eventAnnouncementLastDayShown;
    #endregion Duel Events Section.

    //Cheats
    public bool enableAllEmblemParts = false;

    public UserSessionData userSessionData = new UserSessionData();

    /// <summary>
    /// A new profile starts with the XP booster filled to GameConstants.maxXPBoosts.
    /// </summary>
    public UserData()
    {
        xpBooster = GameConstants.maxXPBoosts;
    }

    /// <summary>
    /// JSON text of every serialized field; FromJson turns such text back into a new UserData.
    /// </summary>
    public string ToJson()
    {
        return JsonUtility.ToJson(this);
    }

    public static UserData FromJson(string json)
    {
        return JsonUtility.FromJson<UserData>(json);
    }

    #region Socials Methods
    public bool HasSocialId()
    {
        return (!string.IsNullOrEmpty(this.socialPlatformId));
    }

    /// <summary>
    /// True only when both the id and the platform type match the stored ones.
    /// </summary>
    public bool CompareSocialPlatform(string socialId, SocialPlatformType platform)
    {
        return ((this.socialPlatformId == socialId) &&
                (this.socialPlatformType == platform));
    }
    #endregion Socials Methods

    /// <summary>
    /// Multi-line text of name, level, gems, XP booster and player count; players must not be null
    /// here.
    /// </summary>
    public string GetUserDescription()
    {
        string result =
            "User: " + this.userName +
            "\nLevel: " + this.userLevel +
            "\nGems: " + this.hardCurrency +
            "\nXP Booster: " + this.xpBooster +
            "\nPlayers " + this.players.Count + "\n";

        return result;
    }

    #region Player Methods.
    /// <summary>
    /// Looks the id up in the player master list and ignores ids it doesn't know; otherwise builds
    /// fresh player data from the entry's id and appearance and hands it to the other overload.
    /// </summary>
    public void AddPlayer(string playerId)
    {
        PlayerPropertiesEntry entry = PlayerPropertiesMasterList.Instance.GetEntryById(playerId);
        if (entry == null)
        {
            return;
        }

        PlayerDataProps player = new PlayerDataProps(entry.Id, entry.appearanceId);
        AddPlayer(player);
    }

    /// <summary>
    /// A new id is recorded with UserDataManager, appended to players and flagged justAdded. A
    /// player already owned is not added twice; the owned copy gains the repeat XP bonus for its
    /// quality, and the passed object is discarded.
    /// </summary>
    public void AddPlayer(PlayerDataProps player)
    {
        PlayerDataProps existingPlayerData = GetPlayerData(player.playerId);
        if (existingPlayerData == null)
        {
            Singleton<UserDataManager>.Instance.AddNewAddquiredPlayer(player.playerId);
            this.players.Add(player);
            player.justAdded = true;

            System.Collections.Hashtable playerPropsDic = PlayerPropertiesMasterList.Instance.GetEntryById(player.playerId).playerPropsDic;
            // A missing "CollectablePack" key reads as 0; any non-NONE pack makes the player a
            // collectable whose card is added once and registered for missions.
            CollectableTypes collectablePack = (CollectableTypes)MiniJSONUtils.GetInt32(playerPropsDic, "CollectablePack", 0);

            if ((collectablePack != CollectableTypes.NONE) && (!HasCard(player.playerId)))
            {
                playersCards.Add(player.playerId);
                MonoBehaviorSingleton<MissionAndChallengeRegister>.Instance.RegisterCollectionablePlayers(player);
            }
        }
        else
        {
            existingPlayerData.AddXP(GameConstants.repeatedXPBonusDict[existingPlayerData.quality]);
        }
    }

    // [SET] --- MAX Player ABS XP By Player Quality ---
    // ----------------------------------------------------------------------------
    public void SetMaxPlayerAbsXPQuality()
    {
        // Five qualities, PlayerQuality values 0 to 4, each cached with the master list's current
        // maximum absolute XP.
        int size = 5;

        maxPlayerAbsXpByQuality = new int[size];
        PlayerLevelProgressMasterList levelProgressMasterList = PlayerLevelProgressMasterList.Instance;
        for (int i = 0; i < size; ++i)
        {
            maxPlayerAbsXpByQuality[i] = levelProgressMasterList.GetMaxAbsXPByQuality((PlayerQuality)i);
        }
    }

    // [SET] --- Player level and Reset XP by Quality CAP ---
    // ----------------------------------------------------------------------------
    public void RefreshPlayersLevelIfNecessary()
    {
        PlayerLevelProgressMasterList masterList = PlayerLevelProgressMasterList.Instance;
        List<PlayerQuality> qualitiesToUpdate = new List<PlayerQuality>();

        int finalQualityValue = 5;

        // A missing or short cache can't be compared, so every quality is treated as changed.
        if (maxPlayerAbsXpByQuality == null || maxPlayerAbsXpByQuality.Length < finalQualityValue)
        {
            for (int i = 0; i < finalQualityValue; ++i)
            {
                qualitiesToUpdate.Add((PlayerQuality)i);
            }
        }
        else
        {
            for (int i = 0; i < finalQualityValue; i++)
            {
                // Example: the cache says quality 2 caps at 5000 and the master list now says
                // 4000, so only quality 2 players get re-capped.
                if (maxPlayerAbsXpByQuality[i] != masterList.GetMaxAbsXPByQuality((PlayerQuality)i))
                {
                    qualitiesToUpdate.Add((PlayerQuality)i);
                }
            }
        }

        if (qualitiesToUpdate.Count == 0)
        {
            return;
        }

        for (int i = 0; i < players.Count; ++i)
        {
            PlayerDataProps player = players[i];
            PlayerQuality quality = player.quality;

            if (qualitiesToUpdate.Contains(quality))
            {
                int cappedXP = masterList.CapAbsXPByAbsLevel(quality, player.absLevel, player.absXP);

                // Level stays as it is; only the XP is replaced by the capped value.
                player.SetUpgradeData(player.absLevel, cappedXP);
            }
        }

        SetMaxPlayerAbsXPQuality();
    }

    #region Player Team Management
    /// <summary>
    /// Any id is accepted, including one the user doesn't own; IsCaptain compares through
    /// StringUtil.Compare.
    /// </summary>
    public void SetCaptain(string playerId)
    {
        this.captainId = playerId;
    }

    public bool IsCaptain(string playerId)
    {
        return StringUtil.Compare(this.captainId, playerId) == 0;
    }

    /// <summary>
    /// The formation is written before the switch, so teamNum outside 0 to 2 throws on
    /// defFormations. The array is stored by reference, so later changes to the caller's array show
    /// in the lineup.
    /// </summary>
    public void SaveTeam(int teamNum, string[] teamIds, int defFormation)
    {
        defFormations[teamNum] = defFormation;
        switch (teamNum)
        {
            case 0:
                this.team1PlayerIds = teamIds;
                break;
            case 1:
                this.team2PlayerIds = teamIds;
                break;
            case 2:
                this.team3PlayerIds = teamIds;
                break;
        }

    }

    public bool IsPlayingATournament()
    {
        return (this.currentTournamentPlayedIndex != -1);
    }

    public TeamData GetCurrentTeamData()
    {
        return GetTeamData(currrentTeamIndex);
    }

    /// <summary>
    /// Only lineups 0, 1 and 2 exist; any other number returns null.
    /// </summary>
    public TeamData GetTeamData(int teamNum)
    {
        switch (teamNum)
        {
            case 0:
                return GetTeamData(team1PlayerIds, (AlignmentType)defFormations[0]);
            case 1:
                return GetTeamData(team2PlayerIds, (AlignmentType)defFormations[1]);
            case 2:
                return GetTeamData(team3PlayerIds, (AlignmentType)defFormations[2]);
        }

        return null;
    }

    /// <summary>
    /// Copies name, emblem alignment and all kit values into a new TeamData, then fills the players
    /// from the lineup. playerIds must hold at least TEAM_SIZE ids or indexing throws; an id the
    /// user doesn't own leaves a null in playerDatas.
    /// </summary>
    private TeamData GetTeamData(string[] playerIds, AlignmentType alignment)
    {
        TeamData teamData = new TeamData();

        teamData.teamId = teamData.emblemId = this.userId.ToString();
        teamData.teamName = teamName;
        teamData.emblemAlignment = emblemAlignment;

        teamData.defAlignment = alignment;

        teamData.shirtPattern = shirtPattern;
        teamData.shirtColor1 = shirtColor1;
        teamData.shirtColor2 = shirtColor2;

        teamData.gkShirtPattern = gkShirtPattern;
        teamData.gkShirtColor1 = gkShirtColor1;
        teamData.gkShirtColor2 = gkShirtColor2;

        teamData.shortColor = shortColor;
        teamData.socksColor = socksColor;

        teamData.gkShortColor = gkShortColor;
        teamData.gkSocksColor = gkSocksColor;

        teamData.shirtLogoNum = shirtLogoId;

        if (string.IsNullOrEmpty(teamData.teamName))
        {
            teamData.teamName = DEFAULT_TEAM_NAME;
        }

        // An empty team name is replaced by the default in the profile as well, not only in the
        // returned team.
        teamName = teamData.teamName;

        //Players Details
        teamData.playerDatas = new PlayerDataProps[UserData.TEAM_SIZE];

        int playerIndx = 0;

        // Lineup index 0 is always the goalkeeper, and it also takes slot 0 of playerDatas.
        teamData.goalKeeper = playerIds[0];
        teamData.playerDatas[playerIndx] = GetPlayerData(playerIds[0]);

        teamData.players = new string[UserData.FIELD_PLAYERS_AMOUNT];
        for (int i = 0; i < teamData.players.Length; i++)
        {
            playerIndx = i + 1;
            teamData.players[i] = playerIds[playerIndx];
            teamData.playerDatas[playerIndx] = GetPlayerData(teamData.players[i]);
        }

        teamData.alternatePlayers = new string[UserData.ALTERNATE_PLAYERS_AMOUNT];
        for (int i = 0; i < teamData.alternatePlayers.Length; i++)
        {
            // Alternates are lineup indexes 7, 8 and 9, keeping playerDatas aligned with the
            // lineup array.
            playerIndx = i + UserData.START_PLAYERS_AMOUNT;
            teamData.alternatePlayers[i] = playerIds[playerIndx];
            teamData.playerDatas[playerIndx] = GetPlayerData(teamData.alternatePlayers[i]);
        }

        return teamData;
    }

    /// <summary>
    /// Plain == equality, whereas GetPlayerData matches through StringUtil.Compare.
    /// </summary>
    public bool HasPlayer(string playerId)
    {
        for (int i = 0; i < this.players.Count; i++)
        {
            if (this.players[i].playerId == playerId)
            {
                return true;
            }
        }

        return false;
    }

    public bool HasCard(string playerId)
    {
        for (int i = 0; i < this.playersCards.Count; i++)
        {
            if (this.playersCards[i] == playerId)
            {
                return true;
            }
        }

        return false;
    }

    public int GetPlayerIndexOnCurrentTeam(string playerId)
    {
        return GetPlayerIndexOnTeam(playerId, this.currrentTeamIndex);
    }

    /// <summary>
    /// Returns the lineup position 0 to 9 of the first match, or -1. A lineup that was never set is
    /// null and makes Length throw, so RemovePlayer checks for null first.
    /// </summary>
    public int GetPlayerIndexOnTeam(string playerId, int teamIndex)
    {
        string[] teamPlayers = GetTeamPlayersArray(teamIndex);

        for (int i = 0; i < teamPlayers.Length; i++)
        {
            if (teamPlayers[i] == playerId)
            {
                return i;
            }
        }

        return -1;//Not Founded
    }

    /// <summary>
    /// Looks only at lineup 0, whatever currrentTeamIndex is.
    /// </summary>
    public bool IsOnlyReservePlayer(string playerId)
    {
        return (this.GetPlayerIndexOnTeam(playerId, 0) == -1);
    }

    public AlignmentType GetDefultTeamAlignment()
    {
        return (AlignmentType)defFormations[this.currrentTeamIndex];
    }

    public void SetDefultTeamAlignment(int alignment)
    {
        defFormations[this.currrentTeamIndex] = alignment;
    }

    public string[] GetDefaultTeamArray()
    {
        return GetTeamPlayersArray(this.currrentTeamIndex);
    }

    /// <summary>
    /// Any index other than 0 or 1, negatives included, falls through to the third lineup.
    /// </summary>
    private string[] GetTeamPlayersArray(int teamIndex)
    {
        switch (teamIndex)
        {
            case 0:
                return this.team1PlayerIds;
            case 1:
                return this.team2PlayerIds;
            default:
                return this.team3PlayerIds;
        }
    }

    /// <summary>
    /// An index outside 0 to 2 leaves every lineup unchanged.
    /// </summary>
    public void SetCurrentTeamPlayers(string[] teamPlayers)
    {
        switch (this.currrentTeamIndex)
        {
            case 0:
                this.team1PlayerIds = teamPlayers;
                break;
            case 1:
                this.team2PlayerIds = teamPlayers;
                break;
            case 2:
                this.team3PlayerIds = teamPlayers;
                break;
        }
    }
    #endregion Player Team Management

    /// <summary>
    /// The local list hides the field, hence this.players in the loop. Goalkeepers are judged by
    /// appearance here. Random.Range with ints excludes the upper bound, and with no outfield
    /// player it returns 0 and indexing the empty list throws.
    /// </summary>
    public PlayerAppearance GetRandomOutfieldPlayer()
    {
        int randomIndex = 0;
        List<PlayerDataProps> players = new List<PlayerDataProps>();

        foreach (PlayerDataProps pdp in this.players)
        {
            if (!pdp.AppearanceDefinition.isGoalKeeper)
            {
                players.Add(pdp);
            }
        }

        randomIndex = UnityEngine.Random.Range(0, players.Count);
        return players[randomIndex].AppearanceDefinition;
    }

    /// <summary>
    /// Throws when no player is owned.
    /// </summary>
    public PlayerAppearance GetFirstPlayer()
    {
        return players[0].AppearanceDefinition;
    }

    /// <summary>
    /// Goalkeepers are judged by the master list's PlayerType, and a missing key counts as
    /// goalkeeper. Players absent from the master list are skipped. With none found, an outfield
    /// player's appearance is returned.
    /// </summary>
    public PlayerAppearance GetRandomGoalkeeper()
    {
        int randomIndex = 0;
        List<PlayerDataProps> goalkeepers = new List<PlayerDataProps>();

        foreach (PlayerDataProps pdp in this.players)
        {
            PlayerPropertiesEntry entryById = PlayerPropertiesMasterList.Instance.GetEntryById(pdp.playerId);
            if (entryById == null)
            {
                continue;
            }

            PlayerType playerType = (PlayerType)MiniJSONUtils.GetInt32(entryById.playerPropsDic, nameof(PlayerType), (int)PlayerType.GOALKEEPER);

            if (playerType == PlayerType.GOALKEEPER)
            {
                goalkeepers.Add(pdp);
            }
        }

        if (goalkeepers.Count == 0)
        {
            return GetRandomOutfieldPlayer();
        }

        randomIndex = UnityEngine.Random.Range(0, goalkeepers.Count);
        return goalkeepers[randomIndex].AppearanceDefinition;
    }

    /// <summary>
    /// First owned player with a matching id, or null when none matches.
    /// </summary>
    public PlayerDataProps GetPlayerData(string playerId)
    {
        for (int i = 0; i < this.players.Count; i++)
        {
            if (StringUtil.Compare(this.players[i].playerId, playerId) == 0)
            {
                return this.players[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Throws on an empty players list.
    /// </summary>
    public PlayerDataProps GetRandomPlayerData()
    {
        int randomIndex = UnityEngine.Random.Range(0, this.players.Count);
        return this.players[randomIndex];
    }

    /// <summary>
    /// The player is removed from the collection before the lineups are patched, so it can't be
    /// picked again as its own replacement.
    /// </summary>
    public void RemovePlayer(PlayerDataProps playerData)
    {
        this.players.Remove(playerData);

        // Every team lineup that held the removed player gets the hole filled.
        for (int teamIndex = 0; teamIndex < 3; teamIndex++)
        {
            if (this.GetTeamPlayersArray(teamIndex) == null)
            {
                continue;
            }

            int playerIndex = this.GetPlayerIndexOnTeam(playerData.playerId, teamIndex);
            if (playerIndex != -1)
            {
                this.AddRandomReservePlayerToTeam(teamIndex, playerIndex);
            }
        }
    }

    /// <summary>
    /// Scans owned players in list order and puts the first one not already in that lineup into the
    /// freed position. If every owned player is already in the lineup, the position keeps the
    /// removed id.
    /// </summary>
    private void AddRandomReservePlayerToTeam(int teamIndex, int playerIndex)
    {
        string[] teamPlayers = this.GetTeamPlayersArray(teamIndex);

        for (int i = 0; i < this.players.Count; i++)
        {
            int indexOnTeam = GetPlayerIndexOnTeam(this.players[i].playerId, teamIndex);
            if (indexOnTeam == -1)
            {
                teamPlayers[playerIndex] = this.players[i].playerId;
                return;
            }
        }
    }
    #endregion Player Methods.

    #region User XP Level Methods.
    /// <summary>
    /// Adds XP and moves up at most one level per call, even when the new total passes several
    /// thresholds. Example: at level 3 with entries[2].RequiredAbsXP of 500, 450 + 100 = 550
    /// reaches level 4. A level-up unlocks that level's features and fetches new challenges.
    /// Progress before and after, as fractions of the level's required relative XP, goes to
    /// ProgressManager.
    /// </summary>
    public void AddXP(int xpAmount)
    {
        List<UserLevelProgressEntry> entries = UserLevelProgressMasterList.Instance.Entries;

        // Levels cAp!
        if (userLevel == GameConstants.maxUserLevel)
        {
            // At the maximum level the XP is dropped, not stored.
            return;
        }

        // Computed before absUserXP changes, so the progress bar can animate from the old
        // fraction.
        float oldProgress = GetRelativeXP() / entries[userLevel - 1].RequiredRelativeXP;

        this.absUserXP = this.absUserXP + xpAmount;
        int reqAbsoluteXPToLvlUp = entries[userLevel - 1].RequiredAbsXP;

        bool leveledUp = false;
        if (this.absUserXP >= reqAbsoluteXPToLvlUp)
        {
            userLevel = userLevel + 1;
            leveledUp = true;
            Singleton<UserUnlocksData>.Instance.UnlockFeaturesByLevel(userLevel);
            MonoBehaviorSingleton<ChallengeManager>.Instance.GetNewChallengesFromCatalogAndWriteThemToUserData();
        }

        float newProgress = GetRelativeXP() / entries[userLevel - 1].RequiredRelativeXP;

        Singleton<ProgressManager>.Instance.SetUserXpProgress(oldProgress, newProgress, leveledUp);
    }

    /// <summary>
    /// Pulls a level above the maximum back down and sets XP to the max level's required absolute
    /// XP; levels at or below the maximum are left alone.
    /// </summary>
    public void CheckLevelCap()
    {
        if (userLevel > GameConstants.maxUserLevel)
        {
            userLevel = GameConstants.maxUserLevel;
            absUserXP = UserLevelProgressMasterList.Instance.Entries[userLevel - 1].RequiredAbsXP;
        }
    }

    public void AddMissionPoint(int amount)
    {
        int prevMissionGlobalProgress = missionGlobalProgress;

        // Example: progress 95 plus 10 is stored as 100; a negative amount can't drop it below 0.
        missionGlobalProgress = Mathf.Clamp(missionGlobalProgress + amount, 0, 100);

        Singleton<ProgressManager>.Instance.SetMissionPointProgress(prevMissionGlobalProgress, missionGlobalProgress);
    }

    public void ResetLevel()
    {
        this.userLevel = 1;
        this.absUserXP = 0;
    }

    public float GetAbsoluteXP()
    {
        return this.absUserXP;
    }

    public float GetRelativeXP()
    {
        return UserLevelProgressMasterList.Instance.GetRelativeXP(userLevel, absUserXP);
    }

    public float GetReqRelativeXPForLevelUp()
    {
        return UserLevelProgressMasterList.Instance.Entries[userLevel - 1].RequiredRelativeXP;
    }

    /// <summary>
    /// At level 1 this reads index -1 and throws.
    /// </summary>
    public float GetReqRelativeXPForPreviousLevelUp()
    {
        return UserLevelProgressMasterList.Instance.Entries[userLevel - 2].RequiredRelativeXP;
    }

    /// <summary>
    /// Same fraction AddXP reports: relative XP over the relative XP the current level requires.
    /// </summary>
    public float GetXpPercentage()
    {
        return this.GetRelativeXP() / UserLevelProgressMasterList.Instance.Entries[userLevel - 1].RequiredRelativeXP;
    }
    #endregion User XP Level Methods.

    #region BoosterPack Methods
    /// <summary>
    /// Stores the slot and start ticks, and schedules the opening notification with the open
    /// duration.
    /// </summary>
    public void SetBoosterPackSlotActive(int slotIndex, long dateTimeTicks, long openTimeInTicks)
    {
        slotActive = slotIndex;
        slotActiveStartTime = dateTimeTicks;

        MonoBehaviorSingleton<LocalNotificationManager>.Instance.OpenBoosterPackStartProcess(openTimeInTicks);
    }

    public void ResetBoosterPackSlotActive()
    {
        slotActive = -1;
        slotActiveStartTime = 0;

        MonoBehaviorSingleton<LocalNotificationManager>.Instance.OpenBoosterPackClear();
    }

    /// <summary>
    /// Example: slot 2 sets bit 1 &lt;&lt; 2 = 4.
    /// </summary>
    public void AddSlotReadyToOpen(int slotIndex)
    {
        slotsReadyToOpen |= (1 << slotIndex);
    }

    public bool IsSlotReadyToOpen(int slotIndex)
    {
        return ((slotsReadyToOpen & (1 << slotIndex)) == (1 << slotIndex));
    }

    /// <summary>
    /// RemoveAt shifts later packs down one index. XOR flips the slot's bit, clearing it only when
    /// it was set; RemoveSlotReadyToOpen flips it the same way.
    /// </summary>
    public void OnOpenSlot(int slotIndex)
    {
        boosterPackSlots.RemoveAt(slotIndex);
        slotsReadyToOpen ^= (1 << slotIndex);
    }

    public bool AreAllSlotsOccupied()
    {
        return boosterPackSlots.Count >= MAX_BOOSTER_PACK_SLOTS;
    }

    public void RemoveSlotReadyToOpen(int slotIndex)
    {
        slotsReadyToOpen ^= (1 << slotIndex);
    }

    /// <summary>
    /// -1 when no slot is occupied.
    /// </summary>
    public int GetLastOccupiedSlotIndex()
    {
        return boosterPackSlots.Count - 1;
    }
    #endregion BoosterPack Methods

    /// <summary>
    /// Counts with the same rule as GetRandomGoalkeeper: master-list PlayerType, missing key counts
    /// as goalkeeper, unknown ids skipped.
    /// </summary>
    public int GetGoalkeepersAmount()
    {
        int quantity = 0;

        for (int i = 0; i < this.players.Count; ++i)
        {
            PlayerPropertiesEntry entryById = PlayerPropertiesMasterList.Instance.GetEntryById(this.players[i].playerId);
            if (entryById == null)
            {
                continue;
            }

            PlayerType playerType = (PlayerType)MiniJSONUtils.GetInt32(entryById.playerPropsDic, nameof(PlayerType), (int)PlayerType.GOALKEEPER);
            if (playerType == PlayerType.GOALKEEPER)
            {
                quantity++;
            }
        }

        return quantity;
    }

    #region Packs
    /// <summary>
    /// An active offer ends once start ticks plus the offer's duration in days is at or before the
    /// local time; e.g. a 3-day offer expires three days after it began. With no offer, the starter
    /// pack is offered from now unless it has been bought.
    /// </summary>
    public void LoadCurrentPackOffer()
    {
        DateTime currentDateTime = MonoBehaviorSingleton<DateTimeManager>.Instance.GetLocalDateTime();

        if (currentPackOffer != PackOfferType.NONE)
        {
            PacksOffersEntry packOfferEntry = PacksOffersMasterList.Instance.GetEntryByPackType(currentPackOffer);

            TimeSpan timeDifference;
            DateTime targetDateTime = new DateTime(currentPackOfferStartTime);
            timeDifference = targetDateTime.AddDays(packOfferEntry.offerDuration) - currentDateTime;
            if (timeDifference.TotalSeconds <= 0)
            {
                currentPackOffer = PackOfferType.NONE;
            }
        }
        else
        {
            if (!IsPackAcquired(PackOfferType.STARTER_PACK))
            {
                currentPackOffer = PackOfferType.STARTER_PACK;
                currentPackOfferStartTime = currentDateTime.Ticks;
            }
            else
            {
                currentPackOffer = PackOfferType.NONE;
            }
        }
    }

    /// <summary>
    /// Sets the pack's bit and clears the current offer in one step.
    /// </summary>
    public void AddPackAcquired(PackOfferType packOfferType)
    {
        packsAcquired |= (1 << (int)packOfferType);
        currentPackOffer = PackOfferType.NONE;
    }

    public bool IsPackAcquired(PackOfferType packOfferType)
    {
        int index = (int)packOfferType;
        return ((packsAcquired & (1 << index)) == (1 << index));
    }

    /// <summary>
    /// The difficulty is stored on the tournament entry on every call. Only a change of tournament
    /// or difficulty resets its matches, so re-entering the same pair keeps progress. The profile
    /// is saved every time.
    /// </summary>
    public void SetCurrentTournament(int tournamentIndex, int difficultyLevel)
    {
        this.tournamentsProgress[tournamentIndex].currentDifficultyLevel = difficultyLevel;

        if ((this.currentTournamentPlayedIndex != tournamentIndex) ||
            (this.currentTournamentPlayedDifficulty != difficultyLevel))
        {
            this.currentTournamentPlayedIndex = tournamentIndex;
            this.currentTournamentPlayedDifficulty = difficultyLevel;
            this.lastTournamentPlayedIndex = this.currentTournamentPlayedIndex;
            this.tournamentsProgress[tournamentIndex].ResetAllMatchs();
        }

        Singleton<UserDataManager>.Instance.Save(false);
    }

    public void LeaveCurrentTournament()
    {
        if (this.currentTournamentPlayedIndex == -1)
        {
            return;
        }

        // Clears match progress before the index is reset, since the index is what locates the
        // tournament entry.
        this.tournamentsProgress[this.currentTournamentPlayedIndex].ResetAllMatchs();
        this.currentTournamentPlayedIndex = -1;
    }

    public void SetLastTournamentUnlocked()
    {
        // Picks the tournament before the first locked one. If all are unlocked,
        // lastTournamentUnlocked stays the last entry. An empty list throws.
        this.lastTournamentUnlocked = tournamentsProgress[tournamentsProgress.Count - 1].tournamentId;
        // The loop starts at 1, so the first tournament's lock flag is never checked; e.g.
        // unlocked flags true, true, false, false pick entry 1.
        for (int i = 1; i < tournamentsProgress.Count; i++)
        {
            if (this.tournamentsProgress[i].tournamentUnlocked == false)
            {
                this.lastTournamentUnlocked = this.tournamentsProgress[i - 1].tournamentId;
                break;
            }
        }
    }
    #endregion Packs


    #region CHEATS
    /// <summary>
    /// XOR toggles, so for a pack that isn't marked acquired this sets its bit instead of clearing
    /// it.
    /// </summary>
    public void RemovePackAdquired(PackOfferType packOfferType)
    {
        if (Cheats.IsCheatsOn())
        {
            packsAcquired ^= (1 << (int)packOfferType);
        }
    }

    public void RemoveAllPacksAdquired()
    {
        if (Cheats.IsCheatsOn())
        {
            packsAcquired = (int)PackOfferType.NONE;
            packsDailyGifts.Clear();
            currentPackOffer = PackOfferType.STARTER_PACK;
        }
    }

    public void ResetAllPlayersData()
    {
        if (Cheats.IsCheatsOn())
        {
            for (int i = 0; i < this.players.Count; i++)
            {
                this.players[i].ResetXP();
            }
        }
    }

    /// <summary>
    /// Reserve means not in lineup 0. Reserves are gathered first and removed afterwards, so the
    /// players list isn't changed while it is indexed; lineups 1 and 2 are not patched.
    /// </summary>
    public void RemoveAllReservePlayers()
    {
        if (Cheats.IsCheatsOn())
        {
            List<PlayerDataProps> reservePlayers = new List<PlayerDataProps>();

            for (int i = 0; i < this.players.Count; i++)
            {
                if (this.GetPlayerIndexOnTeam(this.players[i].playerId, 0) == -1)
                {
                    reservePlayers.Add(this.players[i]);
                }
            }

            for (int i = 0; i < reservePlayers.Count; ++i)
            {
                this.players.Remove(reservePlayers[i]);
            }

            Singleton<UserDataManager>.Instance.Save(false);
        }
    }

    /// <summary>
    /// Same collectable rule as AddPlayer, but cards are added without registering players for
    /// missions.
    /// </summary>
    public void AddAllCards()
    {
        if (Cheats.IsCheatsOn())
        {
            List<PlayerPropertiesEntry> entries = PlayerPropertiesMasterList.Instance.Entries;

            for (int i = 0; i < entries.Count; ++i)
            {
                System.Collections.Hashtable playerPropsDic = entries[i].playerPropsDic;
                CollectableTypes collectablePack = (CollectableTypes)MiniJSONUtils.GetInt32(playerPropsDic, "CollectablePack", 0);

                if ((collectablePack != CollectableTypes.NONE) && (!HasCard(entries[i].Id)))
                {
                    playersCards.Add(entries[i].Id);
                }
            }
        }
    }

    public void RemoveAllCards()
    {
        if (Cheats.IsCheatsOn())
        {
            playersCards.Clear();
        }
    }

    public void AddXpToLevelUp()
    {
        if (Cheats.IsCheatsOn())
        {
            int reqAbsoluteXPToLvlUp = UserLevelProgressMasterList.Instance.Entries[userLevel - 1].RequiredAbsXP;

            // Example: 500 required and 450 owned adds 500 - 450 + 10 = 60, ending at 510, which
            // is past the threshold.
            this.AddXP(reqAbsoluteXPToLvlUp - this.absUserXP + TEAM_SIZE);
        }
    }

    /// <summary>
    /// Empties every slot and clears the active slot, its start time and every ready bit; unlike
    /// the methods above it runs without the cheat check.
    /// </summary>
    public void ResetAllBoosterPackSlots()
    {
        boosterPackSlots.Clear();
        slotActive = -1;
        slotsReadyToOpen = 0;
        slotActiveStartTime = 0L;
    }

    public string GetPlayerIds()
    {
        if (players == null)
        {
            return "Players is null!!";
        }
        else if (players != null && players.Count == 0)
        {
            return "Players is empty!!";
        }

        string result = String.Empty;

        for (int i = 0; i < players.Count; i++)
        {
            result += players[i].playerId + ", ";
        }

        // Trims the trailing ", ", so ids a, b, c give "a, b, c".
        result = result.Substring(0, result.Length - 2);

        return result;
    }

    #endregion Cheats

}
