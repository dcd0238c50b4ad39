/*
 * Builds and runs one side of a match. Init creates the field players, bench players and
 * goalkeeper from the team definition, raises CPU players' levels, places everyone at kick-off
 * positions and subscribes to ball-owner change events. Each frame, Think refreshes the
 * closest-to-ball references and ticks the team behaviour tree for CPU teams at most every 0.1
 * seconds, then lets one field player or the goalkeeper think in round-robin order. Lineup,
 * substitution and formation methods move PlayerLogic references between players, alternatePlayers
 * and goalKeeper, rewriting indexes, goalkeeper flags and active state to match each new role.
 * Most other methods forward recording, playback, stun and UI calls to the players, and Destroy
 * must be called to remove the listener Init registered.
 */
using System.Collections.Generic;
using UnityEngine;
using NodeCanvas.Framework;
using NodeCanvas.BehaviourTrees;
using System;

/// <summary>
/// This is the core controller for a team. It contains several important elements:
///     - A list of its field players (from 1 to 11)
///     - A goalkeeper
///     - A list of ALTERNATE players.
///     - A formation
///     
///  It also elects a player to intercept the ball (choosen by position and distance)
/// </summary>

public class Team : MonoBehaviour {


    // General state

    private TeamSide teamSide;

    /// <summary>
    /// Field players; a player's array index is also its slot in the formation's starting positions
    /// (see MoveToPositions). Null when the team definition lists no field players.
    /// </summary>
    private PlayerLogic[] players;
    /// <summary>
    /// Kept outside players. Think, MoveToPositions and the replay methods handle it after the
    /// field players. Null when the definition has no goalkeeper.
    /// </summary>
    private PlayerLogic goalKeeper;
    /// <summary>
    /// Bench players. They are created inactive and join play only when a substitution method swaps
    /// them into players or goalKeeper.
    /// </summary>
    private PlayerLogic[] alternatePlayers;

    /// <summary>
    /// Read in Init and Think. Only CPU teams get the "team" blackboard value on this object, the
    /// level boost on their players, and behaviour-tree ticks.
    /// </summary>
    public TeamControlledBy controlledBy;


    /// <summary>
    /// Written only by OnBallChangeOwner. It is non-null while a player of this team owns the ball,
    /// and HasBall relies on it.
    /// </summary>
    private PlayerLogic playerWithTheBall;

    /// <summary>
    /// Recomputed by UpdateClosestPlayerToBallRef at most every 0.1 seconds from Think, so it can
    /// trail the ball's real position for a few frames.
    /// </summary>
    private PlayerLogic closestPlayerToBall;

	private PlayerLogic secondPlayerClosestToBall;

	/// <summary>
	/// Loaded lazily by GetFormation from teamDef.defAlignment. ChangeFormationAlignment replaces
	/// it.
	/// </summary>
	private Formation formation;

    /// <summary>
    /// Created in Init and advanced at the end of every Think call.
    /// </summary>
    private TeamActionManager teamActionMeter;

    private int score;


    // Styling

    private Vector3 dirToGoal;

    /// <summary>
    /// Home teams use the stadium's goalTeam1 and away teams use goalTeam2. Set in Init and also
    /// loaded lazily by GetGoal.
    /// </summary>
    private Goal goal;


    // Players def

    private Texture2D shirtTex;
    /// <summary>
    /// Built once in Init. Every player created as a goalkeeper receives this texture, and every
    /// other player receives shirtTex.
    /// </summary>
    private Texture2D gkShirtTex;


    /// <summary>
    /// The definition passed to Init. ChangeFormationAlignment overwrites its defAlignment, and
    /// CreatePlayerLogic reads saved player data and kit colours from it.
    /// </summary>
    private TeamData teamDef;


    // Goal

    private GameObject stunnedEffectPrefab;


    // Strategy

    private TeamStrategy teamStrategy;


    // Pass time stamp

    private DateTime lastPassTimeStamp;


    // Chaser to the opponent

    private PlayerLogic playerChaser;

    /// <summary>
    /// Holds the Time.frameCount at which playerChaser was last written. SetChaserToOpponent and
    /// GetChaserToOpponent compare against it.
    /// </summary>
    private int chaserFrameNum;


    public TeamSide GetTeamSide()
    {
        return this.teamSide;
    }

    public string GetTeamName()
    {
        return teamDef.teamName;
    }

    public PlayerLogic[] GetPlayers()
    {
        return players;
    }

    /// <summary>
    /// Returns null when there are no field players or when idx is past the end. idx is expected to
    /// be non-negative.
    /// </summary>
    public PlayerLogic GetPlayerByIdx(int idx)
    {
        if( players!= null && idx < players.Length)
        {
            return players[idx];
        }

        return null;
    }

    public PlayerLogic GetGoalKeeper()
    {
        return goalKeeper;
    }

    public PlayerLogic[] GetAlternatePlayers()
    {
        return alternatePlayers;
    }

    public TeamControlledBy GetControlledBy()
    {
        return controlledBy;
    }

    public PlayerLogic GetClosestPlayerToBall()
	{
		return this.closestPlayerToBall;
	}
	public PlayerLogic GetSecondClosestPlayerToBall()
	{
		return this.secondPlayerClosestToBall;
	}

    public TeamActionManager GetTeamActionManager()
    {
        return this.teamActionMeter;
    }

	public TeamData GetTeamData()
	{
		return this.teamDef;
	}

	/// <summary>
	/// Loaded on first use, so callers that run before Init would read teamDef while it is still
	/// unset.
	/// </summary>
	public Formation GetFormation()
	{
		if (formation == null)
		{
			formation = FormationManager.Instance.GetFormation(this.teamDef.defAlignment);
		}

		return this.formation;
	}

    public AlignmentType GetAlignmentType()
    {
        return this.teamDef.defAlignment;
    }

    public int GetScore()
    {
        return this.score;
    }

    public void SetScorePlusOne()
    {
        this.score++;
    }

    /// <summary>
    /// Reads the owner from the ball on every call instead of using playerWithTheBall, and compares
    /// team sides. For example, a home team sees an away-side owner as Opponent and no owner as
    /// Loose.
    /// </summary>
    public BallTeamOwner GetBallTeamOwner()
    {
        PlayerLogic playerOwner = Ball.Instance.GetBallPlayerOwner();
        if (playerOwner == null)
        {
            return BallTeamOwner.Loose;
        }
        else
        {
            if (playerOwner.GetTeamSide() == teamSide)
            {
                return BallTeamOwner.MyTeam;
            }
            else
            {
                return BallTeamOwner.Opponent;
            }
        }
    }

    public Vector3 GetDirectionToGoal()
    {
        return this.dirToGoal;
    }

    /// <summary>
    /// The home side resolves to goalTeam1 and the away side to goalTeam2, which matches the
    /// assignment made in Init.
    /// </summary>
    public Goal GetGoal()
    {
        if (goal == null)
        {
            if (this.teamSide == TeamSide.Home)
            {
                goal = Stadium.Instance.goalTeam1;
            }
            else
            {
                goal = Stadium.Instance.goalTeam2;
            }
        }

        return goal;
    }

    public GameObject GetStunnedEffectPrefabRef()
    {
        return stunnedEffectPrefab;
    }


    // -------------------
    // INIT
    // -------------------

    /// <summary>
    /// Team init
    /// </summary>
    /// <param name="teamDef">Team definition from ncb - ie TEAMBLUE, TEAMRED</param>
    /// <param name="teamSide">Team side</param>
    /// <param name="ctrlBy">Controlled by a player or the cpu</param>
    public void Init(TeamData teamDef, TeamSide teamSide, TeamControlledBy ctrlBy, bool isAttacker = true, int teamBaseLevel = 0, bool capLevel = true)
    {
        this.teamDef = teamDef;
        this.teamSide = teamSide;
        this.controlledBy = ctrlBy;

        // Sets up the team's action manager, which Think advances on every call.
        teamActionMeter = new TeamActionManager(this);

        // Home teams face negative z and away teams face positive z. GetDirectionToGoal returns
        // this vector.
        dirToGoal = new Vector3(0, 0, (teamSide == TeamSide.Home ? -1 : 1));


        // The team-level behaviour tree that Think ticks for CPU teams reads the "team" value from
        // this object's blackboard.
        if (GetControlledBy() == TeamControlledBy.CPU)
        {
            Blackboard thinkerBlackBoard = GetComponent<Blackboard>();

            if (thinkerBlackBoard != null)
            {
                thinkerBlackBoard.SetValue("team", this);
            }
        }

        // The arrays are sized from the definition and filled by the loops below. A missing list
        // leaves its array null, and most methods here check for that.
        players = teamDef.players != null ? new PlayerLogic[teamDef.players.Length] : null;

        alternatePlayers = teamDef.alternatePlayers != null ? new PlayerLogic[teamDef.alternatePlayers.Length] : null;

        // Shirt texture
        shirtTex = PlayerFactory.Instance.CreateTeamPlayerShirt(teamDef, false);

        // GK shirt
        gkShirtTex = PlayerFactory.Instance.CreateTeamPlayerShirt(teamDef, true);


        // We create a team with its players
        // ================================================
        if (teamDef.players != null)
        {
            for (int p = 0; p < teamDef.players.Length; p++)
            {
                // Field players are forced into the field role even if their data says goalkeeper.
                // Their index p becomes their formation slot.
                players[p] = CreatePlayerLogicAsFieldPlayer(teamDef.players[p], p);

                if (ctrlBy == TeamControlledBy.CPU)
                {
                    // CPU level boost. For example, a stored absLevel of 5 with npcAbsLevel 3 and
                    // teamBaseLevel 2 gives an absLevel of 10.
                    var playerProps = MasterList<PlayerPropertiesMasterList, PlayerPropertiesEntry>.Instance.GetEntryById(teamDef.players[p]);
                    var playerData = players[p].GetPlayerData();

                    playerData.absLevel += playerProps.npcAbsLevel + teamBaseLevel;

                    // With capLevel, quality stays unchanged and the XP is set to exactly the
                    // amount the new level requires.
                    if (capLevel)
                    {
                        playerData.absXP = MasterList<PlayerLevelProgressMasterList, PlayerLevelProgressEntry>.Instance.GetRequiredAbsXPForLevel(playerData.quality, playerData.absLevel);
                    }
                    else
                    {
                        // Without capLevel, Evolve is called while the quality's maximum level is
                        // below absLevel, and the maximum is re-read after each call. The loop
                        // ends only once an evolution raises that cap to at least absLevel; the XP
                        // is then set for the final quality and level.
                        int max = MasterList<PlayerLevelProgressMasterList, PlayerLevelProgressEntry>.Instance.GetMaxAbsLevelForQuality(playerData.quality);

                        while (max < playerData.absLevel)
                        {
                            playerData.Evolve();
                            max = MasterList<PlayerLevelProgressMasterList, PlayerLevelProgressEntry>.Instance.GetMaxAbsLevelForQuality(playerData.quality);
                        }

                        playerData.absXP = MasterList<PlayerLevelProgressMasterList, PlayerLevelProgressEntry>.Instance.GetRequiredAbsXPForLevel(playerData.quality, playerData.absLevel);
                    }
                }
            }
        }

        // We create a team with its alternate players that will enter a subs player
        // ================================================
        if (teamDef.alternatePlayers != null)
        {
            for (int p = 0; p < teamDef.alternatePlayers.Length; p++)
            {
                // Uses the overload that takes the role from the player's own type, with
                // isAlternate set. A bench goalkeeper therefore does not get the "team" blackboard
                // value here, and every bench player starts inactive.
                alternatePlayers[p] = CreatePlayerLogic(teamDef.alternatePlayers[p], p, true);
                alternatePlayers[p].gameObject.SetActive(false);

                if (ctrlBy == TeamControlledBy.CPU)
                {
                    var playerProps = MasterList<PlayerPropertiesMasterList, PlayerPropertiesEntry>.Instance.GetEntryById(teamDef.alternatePlayers[p]);
                    var playerData = alternatePlayers[p].GetPlayerData();

                    playerData.absLevel += playerProps.npcAbsLevel + teamBaseLevel;

                    if (capLevel)
                    {
                        playerData.absXP = MasterList<PlayerLevelProgressMasterList, PlayerLevelProgressEntry>.Instance.GetRequiredAbsXPForLevel(playerData.quality, playerData.absLevel);
                    }
                    else
                    {
                        int max = MasterList<PlayerLevelProgressMasterList, PlayerLevelProgressEntry>.Instance.GetMaxAbsLevelForQuality(playerData.quality);

                        while (max < playerData.absLevel)
                        {
                            playerData.Evolve();
                            max = MasterList<PlayerLevelProgressMasterList, PlayerLevelProgressEntry>.Instance.GetMaxAbsLevelForQuality(playerData.quality);
                        }

                        playerData.absXP = MasterList<PlayerLevelProgressMasterList, PlayerLevelProgressEntry>.Instance.GetRequiredAbsXPForLevel(playerData.quality, playerData.absLevel);
                    }
                }
            }
        }


        // We create a team with its player GK
        // ================================================
        if (teamDef.goalKeeper != null)
        {
            // The goalkeeper always gets the capped treatment: its level is raised and its XP is
            // set for that level, with no Evolve loop.
            goalKeeper = CreatePlayerLogicAsGoalKeeper(teamDef.goalKeeper);

            if (ctrlBy == TeamControlledBy.CPU)
            {
                var playerProps = MasterList<PlayerPropertiesMasterList, PlayerPropertiesEntry>.Instance.GetEntryById(teamDef.goalKeeper);
                var playerData = goalKeeper.GetPlayerData();

                playerData.absLevel += playerProps.npcAbsLevel + teamBaseLevel;

                playerData.absXP = MasterList<PlayerLevelProgressMasterList, PlayerLevelProgressEntry>.Instance.GetRequiredAbsXPForLevel(playerData.quality, playerData.absLevel);
            }
        }



        // We create the game with the formation
        // =====================================

        MoveToPositions(FormationStartingPositionType.KickOff, isAttacker, true);


        // We set the goal according to the team side
        // =====================================
        goal = teamSide == TeamSide.Home ? Stadium.Instance.goalTeam1 : Stadium.Instance.goalTeam2;

        // Loaded once here and handed out by GetStunnedEffectPrefabRef.
        stunnedEffectPrefab = Resources.Load<GameObject>("Particles/CFXM2_Expression_Stun");


        // We set up the thinking process
        // =====================================
        teamStrategy = TeamStrategy.Normal;

        // We register the ballOwner changed delegate
        GameEventDispatcher.Instance.AddListener("EvnBallChangeOwner", OnBallChangeOwner, this.GetType().ToString());
    }


    // Change players index

    public void ChangeFieldPlayersIndexes(string[] playersLineUp, AlignmentType alignmentType)
    {
        // Every id in playersLineUp must belong to this team, and there must be at least
        // players.Length of them. GetPlayerById searches the field players, the bench and the
        // goalkeeper, so a lineup can pull a bench player into the field array.
        if (alignmentType != teamDef.defAlignment)
            ChangeFormationAlignment(alignmentType);

        // The new order is built in a separate array and swapped in at the end. This keeps the
        // players array intact while GetPlayerById is still searching it inside the loop.
        PlayerLogic[] aux = new PlayerLogic[players.Length];

        for (int i = 0; i < aux.Length; i++)
        {
            aux[i] = GetPlayerById(playersLineUp[i]);
            aux[i].SetPlayerIndex(i);
        }

        players = aux;
    }


    // Change players formation

    public void ChangeFormationAlignment(AlignmentType alignmentType)
    {
        // Both steps are needed. GetFormation would keep returning the old cached formation,
        // because it only loads when formation is null.
        teamDef.defAlignment = alignmentType;

        formation = FormationManager.Instance.GetFormation(teamDef.defAlignment);
    }



    // Change players.

    public void SubstitutePlayers(String[] subsPlayers, String[] subsAlternatePlayer, String subsGoalKeeper)
    {
        // All lookups go into temporary arrays before any field is reassigned, so GetPlayerById
        // still searches the old roles. Each id list is expected to fill its array, matching the
        // current array lengths.
        if (players == null || alternatePlayers == null)
        {
            return;
        }

        PlayerLogic[] auxPlayers = new PlayerLogic[players.Length];
        PlayerLogic[] auxAlternates = new PlayerLogic[alternatePlayers.Length];

        PlayerLogic auxGoalKeeper;


        for (int i = 0; i < subsPlayers.Length; i++)
        {
            auxPlayers[i] = GetPlayerById(subsPlayers[i]);
        }

        for (int i = 0; i < subsAlternatePlayer.Length; i++)
        {
            auxAlternates[i] = GetPlayerById(subsAlternatePlayer[i]);
        }

        auxGoalKeeper = GetPlayerById(subsGoalKeeper);

        players = auxPlayers;
        alternatePlayers = auxAlternates;
        goalKeeper = auxGoalKeeper;


        // A former goalkeeper placed on the field is rebuilt as a field player, because
        // goalkeepers and field players are created through different factory paths. The rebuilt
        // object then receives its index.
        for (int i = 0; i < players.Length; i++)
        {
            if (players[i].IsGoalKeeper())
            {
                players[i] = DestroyAndRebuildAsPlayer(players[i]);
                players[i].SetPlayerIndex(i);
                continue;
            }

            players[i].SetPlayerIndex(i);
            players[i].gameObject.SetActive(true);
        }

        for (int i = 0; i < alternatePlayers.Length; i++)
        {
            alternatePlayers[i].SetPlayerIndex(i);
            alternatePlayers[i].gameObject.SetActive(false);
        }

        // Likewise, a player moved into goal who was not built as a goalkeeper is rebuilt as one
        // and placed at the kick-off keeper spot.
        if (!goalKeeper.IsGoalKeeper())
            goalKeeper = DestroyAndRebuildAsGK(goalKeeper);

        // The goalkeeper's index is always 0.
        goalKeeper.SetPlayerIndex(0);
        goalKeeper.SetGoalKeeper(true);
        goalKeeper.gameObject.SetActive(true);

        // Set explicitly because a goalkeeper that came from the bench was created without the
        // "team" blackboard value.
        Blackboard bbd = goalKeeper.GetComponent<Blackboard>();
        bbd.SetValue("team", this);
    }

    /// <summary>
    /// Copies the runtime props onto a fresh field-player object with the same id and index, then
    /// destroys the old GameObject. The caller must replace every reference to the old object with
    /// the returned one.
    /// </summary>
    private PlayerLogic DestroyAndRebuildAsPlayer(PlayerLogic player)
    {
        PlayerProps props = player.GetProps();
        PlayerLogic newPlayer = CreatePlayerLogicAsFieldPlayer(player.GetPlayerId(), player.GetPlayerIndex());
        newPlayer.SetProps(props);

        GameObject.Destroy(player.gameObject);

        return newPlayer;
    }

    /// <summary>
    /// Copies props onto a fresh goalkeeper object and places it at the kick-off keeper spot.
    /// HasBall chooses the with-ball or without-ball layout. The object is turned toward the ball
    /// before the old GameObject is destroyed.
    /// </summary>
    private PlayerLogic DestroyAndRebuildAsGK(PlayerLogic player)
    {
        PlayerProps props = player.GetProps();
        PlayerLogic newPlayer = CreatePlayerLogicAsGoalKeeper(player.GetPlayerId());
        newPlayer.SetProps(props);

        FormationPlayerStartingPositions startPos = GetFormation().GetStartingFormation(FormationStartingPositionType.KickOff);
        FieldPlayerPosition fpPos = startPos.GetGoalkeeperPosition(HasBall());

        newPlayer.CancelAllActions(true);
        fpPos = startPos.GetGoalkeeperPosition(HasBall());
        newPlayer.SetInitialPosition(fpPos.GetWorldPosition(teamSide));
        newPlayer.transform.position = fpPos.GetWorldPosition(teamSide);
        newPlayer.transform.localRotation = Quaternion.Euler(0, startPos.keeperPosition.GetWorldRotation(teamSide), 0);

        newPlayer.transform.LookAt(Ball.Instance.transform);

        GameObject.Destroy(player.gameObject);

        return newPlayer;
    }

    /// <summary>
    /// The first field player in array order that is not ready is replaced, or the goalkeeper if
    /// every field player is ready. The replacement is the first ready bench player of the same
    /// type, or failing that any ready bench player. Returns (incoming id, outgoing id), or a pair
    /// of nulls when nobody needs replacing or no bench player is ready.
    /// </summary>
    public KeyValuePair<String, String> AutoSubstitutePlayers()
    {
        PlayerLogic replacedPlayer = GetFirstPlayerNotReadyToUse();

        if (replacedPlayer != null)
        {
            String subsId;
            String playerId = replacedPlayer.GetPlayerId();
            PlayerLogic replacePlayer = null;

            if (replacedPlayer != null)
            {
                // Match the same type of player
                PlayerType type = replacedPlayer.GetPlayerType();
                // For example, if players[3] is a defender who is not ready and
                // alternatePlayers[1] is the first ready defender, then alternatePlayers[1]
                // becomes the tired player with index 1 and players[3] becomes the newcomer with
                // index 3.
                replacePlayer = GetSubtituteOfType(type);

                // if we don't find a player of the same type we try to get the first subtitution that is ready
                if (replacePlayer == null)
                {
                    replacePlayer = GetFirstSubtituteReadyToUse();
                }
            }

            if (replacePlayer != null)
            {
                subsId = replacePlayer.GetPlayerId();

                int replacedIdx = replacedPlayer.GetPlayerIndex();
                // The bench slot is found by reference equality, not by the bench player's stored
                // index.
                int replacePlayerIdx = Array.IndexOf(alternatePlayers, replacePlayer);

                // The outgoing player takes the freed bench slot and is made inactive and
                // non-goalkeeper, so it cannot act while on the bench.
                alternatePlayers[replacePlayerIdx] = replacedPlayer;
                alternatePlayers[replacePlayerIdx].SetPlayerIndex(replacePlayerIdx);
                alternatePlayers[replacePlayerIdx].SetGoalKeeper(false);
                alternatePlayers[replacePlayerIdx].gameObject.SetActive(false);


                // A goalkeeper's index is 0, so the goalkeeper case is checked by reference before
                // replacedIdx is used. Otherwise players[0] would be overwritten.
                if (replacedPlayer == goalKeeper)
                {
                    goalKeeper = replacePlayer;
                    goalKeeper.SetPlayerIndex(0);
                    goalKeeper.SetGoalKeeper(true);
                    goalKeeper.gameObject.SetActive(true);
                }
                else
                {
                    players[replacedIdx] = replacePlayer;
                    players[replacedIdx].SetPlayerIndex(replacedIdx);
                    players[replacedIdx].SetGoalKeeper(false);
                    players[replacedIdx].gameObject.SetActive(true);
                }

                return new KeyValuePair<string, string>(subsId, playerId);
            }
            else
            {
                Debug.LogWarning("Cannot find a player in the bench");
                return new KeyValuePair<string, string>(null, null);
            }

        }
        else
        {
            Debug.Log("All the player are fine");
            return new KeyValuePair<string, string>(null, null);
        }
    }

    /// <summary>
    /// Field players are checked first in array order, and the goalkeeper last.
    /// </summary>
    private PlayerLogic GetFirstPlayerNotReadyToUse()
    {
        for (int i = 0; i < players.Length; i++)
        {
            if (!players[i].IsReadyToUse())
            {
                return players[i];
            }
        }

        if (!goalKeeper.IsReadyToUse())
            return goalKeeper;

        return null;
    }

    /// <summary>
    /// Returns the first ready bench player of the given type in bench order, or null.
    /// </summary>
    private PlayerLogic GetSubtituteOfType(PlayerType pt)
    {
        for (int i = 0; i < alternatePlayers.Length; i++)
        {
            if (alternatePlayers[i].GetPlayerType() == pt && alternatePlayers[i].IsReadyToUse())
            {
                return alternatePlayers[i];
            }
        }

        return null;
    }

    private PlayerLogic GetFirstSubtituteReadyToUse()
    {
        for (int i = 0; i < alternatePlayers.Length; i++)
        {
            if (alternatePlayers[i].IsReadyToUse())
            {
                return alternatePlayers[i];
            }
        }

        return null;
    }

    public void DebugLogCurrentTeam()
    {
        for (int i = 0; i < players.Length; i++)
        {
            Debug.LogFormat("team.player idx: {0} id: {1}", i, players[i].GetPlayerId());
        }

        for (int i = 0; i < alternatePlayers.Length; i++)
        {
            Debug.LogFormat("team.alternate idx: {0} id: {1}", i, alternatePlayers[i].GetPlayerId());
        }

        Debug.LogFormat("team.goalkeeper id: {0}", goalKeeper.GetPlayerId());
    }

    /// <summary>
    /// Searches the field players, then the bench, then the goalkeeper, and returns the first match
    /// for which StringUtil.Compare returns 0. With duplicate ids, the earliest role in that order
    /// wins. Logs an error and returns null when nothing matches.
    /// </summary>
    public PlayerLogic GetPlayerById(string playerId)
    {
        for (int i = 0; i < players.Length; i++)
        {
            if (StringUtil.Compare(players[i].GetPlayerId(), playerId) == 0)
            {
                return players[i];
            }
        }

        for (int i = 0; i < alternatePlayers.Length; i++)
        {
            if (StringUtil.Compare(alternatePlayers[i].GetPlayerId(), playerId) == 0)
            {
                return alternatePlayers[i];
            }
        }

        if (StringUtil.Compare(goalKeeper.GetPlayerId(), playerId) == 0)
        {
            return goalKeeper;
        }

        Debug.LogErrorFormat("Team.GetPlayerId. Cannot find player id {0} in the team", playerId);
        return null;
    }



    // ---------------------------------
    // Player instantiation
    // ---------------------------------

    private PlayerLogic CreatePlayerLogicAsFieldPlayer(String playerId, int index)
    {
        return CreatePlayerLogic(playerId, false, true, index);
    }

    private PlayerLogic CreatePlayerLogicAsGoalKeeper(String playerId)
    {
        return CreatePlayerLogic(playerId, true, false);
    }


    /// <summary>
    /// Neither role is forced here, so the player's own type decides between goalkeeper and field
    /// player. isAlternate is passed through to the full overload.
    /// </summary>
    private PlayerLogic CreatePlayerLogic(String playerId, int index = -1, bool isAlternate = false)
    {
        return CreatePlayerLogic(playerId, false, false, index, isAlternate);
    }

    /// <summary>
    /// forceGK is checked before forceFieldPlayer, so the goalkeeper role wins if both are set. The
    /// factory builds the player with the role's shirt texture, and the player is parented under
    /// this team's GameObject.
    /// </summary>
    private PlayerLogic CreatePlayerLogic(String playerId, bool forceGK = false, bool forceFieldPlayer = false, int index = -1, bool isAlternate = false)
    {
        // Player def

        // Get the player data
        PlayerDataProps playerData = teamDef.GetPlayerDataProps(playerId);

        PlayerPropertiesEntry playerProperties = MasterList<PlayerPropertiesMasterList, PlayerPropertiesEntry>.Instance.GetEntryById(playerId);

        // playerData is null when the team definition holds no saved data for this id. A default
        // object is then built from the master-list entry's id and appearance.
        if (playerData != null)
        {
            // Set the player data from player properties
            playerData.SetPlayerPropertiesDef(playerProperties);

            // Get the appearance data and set into the player data
            PlayerAppearanceEntry appearanceEntry = MasterList<PlayerAppearanceMasterList, PlayerAppearanceEntry>.Instance.GetEntryById(playerData.appearanceId);

            playerData.SetPlayerAppearanceDef(appearanceEntry.playerAppearanceDefinition);
        }
        else
        {
            // Create an empty
            playerData = new PlayerDataProps(playerProperties.Id, playerProperties.appearanceId);
        }

        // Determine if this player is the goalkeeper.
        bool isGoalKeeper = false;

        if (forceGK)
        {
            isGoalKeeper = true;
        }
        else if (forceFieldPlayer)
        {
            isGoalKeeper = false;
        }
        else
        {
            isGoalKeeper = playerData.playerType == PlayerType.Gk;
        }


        // Set the short and sock colors
        if (isGoalKeeper)
        {
            playerData.AppearanceDefinition.shortsColor = teamDef.gkShortColor;
            playerData.AppearanceDefinition.socksColor = teamDef.gkSocksColor;
        }
        else
        {
            playerData.AppearanceDefinition.shortsColor = teamDef.shortColor;
            playerData.AppearanceDefinition.socksColor = teamDef.socksColor;
        }

        PlayerLogic player = PlayerFactory.Instance.CreatePlayerFromPlayerDataForGame(playerData, isGoalKeeper, !isGoalKeeper ? shirtTex : gkShirtTex, this);
        player.transform.SetParent(gameObject.transform);

        BehaviourTreeOwner bot = player.GetComponent<BehaviourTreeOwner>();
        // Turns off repeat on the player's behaviour tree.
        bot.repeat = false;

        Blackboard playerBlackBoard = player.GetComponent<Blackboard>();

        // Only field players receive an index and "currentPlayer". Goalkeepers receive "team" only
        // when they are not bench players.
        if (isGoalKeeper)
        {
            player.SetGoalKeeper(true);


            if (!isAlternate)
            {
                playerBlackBoard.SetValue("team", this);
            }
        }
        else
        {
            player.SetPlayerIndex(index);
            playerBlackBoard.SetValue("team", this);
            playerBlackBoard.SetValue("currentPlayer", player);
        }

        return player;
    }


    /// <summary>
    /// Reset the team formation when a goal is scored or when the match starts
    /// </summary>
    /// <param name="isAttacker">Refers that this team will be or not the attacker (the one that starts the match). It means, the one that will controll the ball.</param>
	public void ResetFormationToKickoff(bool isAttacker)
    {
        // Includes the goalkeeper. isAttacker selects the with-ball layout.
        MoveToPositions(FormationStartingPositionType.KickOff, isAttacker, true);
    }


	/// <summary>
	/// Set the position of the player into the filed waiting for the user to
	/// start the interaction
	/// </summary>
	/// <param name="isAttacker">Refers that this team will be or not the attacker (the one that starts the match). It means, the one that will controll the ball.</param>
	public void ResetFormationToIntroScene(bool isAttacker)
    {
        // Lines every field player up in a row from the intro anchor, stepping z by the team's
        // spacing, and puts the goalkeeper one step past the last one. For example, an anchor at z
        // 0, a spacing of 1.5 and four players give z values of 0, 1.5, 3 and 4.5, with the
        // goalkeeper at 6.
        Vector3 pos = Vector3.zero;
        Vector3 rot = new Vector3(0, 260f, 0);

        float distance = 0;

        string[] playAnims = { "Attitude1", "Attitude2", "Attitude3", "Attitude4", "Attitude5", "Attitude6", "Attitude7", "Attitude8", "Attitude9", "Attitude10",
            "Attitude11", "Attitude12", "Attitude13", "Attitude14", "Attitude15", "Attitude16", "Attitude17", "Attitude18" };

        if (isAttacker)
        {
            pos = MatchIntroScene.Instance.TeamAFirstPlayer.position;
            distance = MatchIntroScene.Instance.playersADistance;
        }
        else
        {
            pos = MatchIntroScene.Instance.TeamBFirstPlayer.position;
            distance = MatchIntroScene.Instance.playersBDistance;
        }

        if ( players != null)
        {
            for (int i = 0; i < players.Length; i++)
            {
                players[i].CancelAllActions(true);
                players[i].SetInitialPosition(pos);
                players[i].transform.position = pos;
                PlayerLookAt playerLookAt = players[i].GetComponentInChildren<PlayerLookAt>();
                // The very large look-at distance differs from the 3 that MoveToPositions sets
                // back.
                playerLookAt.minDistance = 1000;
                players[i].transform.localEulerAngles = rot;
                Animator animator = players[i].GetComponentInChildren<Animator>();
                animator.SetBool("showAttitude", true);
                // Random.Range with int bounds excludes the maximum, so this picks 0 to 17, one of
                // the 18 attitude clips.
                int random = UnityEngine.Random.Range(0, 18);
                animator.SetInteger("variation", random);
                animator.Play(playAnims[random], 0, UnityEngine.Random.Range(0f, 1f));
                pos.z += distance;
            }
        }


        if (goalKeeper != null)
        {
            goalKeeper.CancelAllActions(true);
            goalKeeper.SetInitialPosition(pos);
            goalKeeper.transform.position = pos;
            PlayerLookAt playerLookAt = goalKeeper.GetComponentInChildren<PlayerLookAt>();
            playerLookAt.minDistance = 1000;
            Animator animator = goalKeeper.GetComponentInChildren<Animator>();
            animator.SetBool("guard", false);
            animator.SetBool("catch", false);
            animator.SetBool("showAttitude", true);
            // The goalkeeper always plays the last attitude, index 17.
            int random = 17;
            animator.SetInteger("variation", random);
            animator.Play(playAnims[random], 0, UnityEngine.Random.Range(0f, 1f));
            goalKeeper.transform.transform.localEulerAngles = rot;
        }
    }

    /// <summary>
    /// This is not Unity's OnDestroy, so it must be called explicitly to remove the listener Init
    /// added.
    /// </summary>
    public void Destroy()
    {
        GameEventDispatcher.Instance.RemoveListener("EvnBallChangeOwner", OnBallChangeOwner, this.GetType().ToString());
    }

    #region Think

    /// <summary>
    /// Seconds accumulated since the last team-level think.
    /// </summary>
    float thinkAccumTime;

    /// <summary>
    /// Round-robin cursor from 0 to players.Length. The value players.Length is the goalkeeper's
    /// turn.
    /// </summary>
    int currentThinkPlayerIdx;

    BehaviourTreeOwner bt;

    /// <summary>
    /// For example, with 10 field players the cursor visits 0 to 9 for field players and 10 for the
    /// goalkeeper, then returns to 0. Each player therefore thinks once every 11 frames. With no
    /// field players, the goalkeeper thinks every frame.
    /// </summary>
    public void Think()
    {
        thinkAccumTime += Time.deltaTime;

        // The accumulator is reset to 0 rather than reduced by 0.1, so any leftover time is
        // dropped.
        if (thinkAccumTime > 0.1f)
        {
            thinkAccumTime = 0;

            // We find the closest player to the ball
            UpdateClosestPlayerToBallRef();

            // We think again
            if (GetControlledBy() == TeamControlledBy.CPU)
            {
                // We get the BT controll the team
                if (bt == null)
                {
                    bt = GetComponent<BehaviourTreeOwner>();
                }

                bt.Tick();
            }
        }

        // Serialize the agents consideration thinking around 1 frame
        if ((players == null) || (currentThinkPlayerIdx == players.Length))
        {
            if (goalKeeper != null)
                goalKeeper.Think();
        }
        else
        {
            players[currentThinkPlayerIdx].Think();
        }

        currentThinkPlayerIdx++;

        if (((players == null) || (currentThinkPlayerIdx == players.Length + 1)))
        {
            currentThinkPlayerIdx = 0;
        }

        if (teamActionMeter != null)
        {
            teamActionMeter.UpdateActionMeter();
        }
    }


    // Find the closest player

    private void UpdateClosestPlayerToBallRef()
    {
        float playerDist;
        float selectedPlayerDist = float.MaxValue;
        Vector3 ballPos = Ball.Instance.Position;

		this.closestPlayerToBall = this.secondPlayerClosestToBall = null;

        if (players!= null)
        {
            foreach (PlayerLogic fp in players)
            {
                playerDist = Vector3.Distance(fp.Position, ballPos);

                if (playerDist < selectedPlayerDist)
                {
                    selectedPlayerDist = playerDist;

					this.secondPlayerClosestToBall = this.closestPlayerToBall;

                    closestPlayerToBall = fp;
                }
            }
        }

        // The goalkeeper is compared last, against the best field-player distance.
        if (goalKeeper != null)
        {
            playerDist = Vector3.Distance(goalKeeper.Position, ballPos);
            if (playerDist < selectedPlayerDist)
            {
				this.secondPlayerClosestToBall = this.closestPlayerToBall;

                closestPlayerToBall = goalKeeper;
            }
        }
    }

    #endregion


    /// <summary>
    /// Returns the team object's own Animator, looked up on each call.
    /// </summary>
    public Animator GetAnimator()
    {
        return GetComponent<Animator>();
    }


    // -------------------
    // Player with the ball
    // -------------------

    #region BallOwner

    public bool HasBall()
    {
        return (playerWithTheBall != null);
    }

    /// <summary>
    /// Ownership is re-read from the ball, and the team is compared by reference. Any owner from
    /// the other team, or no owner, clears playerWithTheBall.
    /// </summary>
    private void OnBallChangeOwner(object sender, GameEvent e)
    {
        PlayerLogic ballOwner = Ball.Instance.GetBallPlayerOwner();

        if( ballOwner != null && ballOwner.GetTeam() == this)
        {
            playerWithTheBall = ballOwner;
        }
        else
        {
            playerWithTheBall = null;
        }
    }

    public PlayerLogic GetPlayerWithBall()
    {
        return playerWithTheBall;
    }
    #endregion

    /// <summary>
    /// The side decides the opponent: a home team gets TeamManager's team 2, and an away team gets
    /// team 1.
    /// </summary>
    public Team GetOpposingTeam()
    {
        if (this.teamSide == TeamSide.Home)
        {
            return TeamManager.Instance.GetTeam2();
        }
        else
        {
            return TeamManager.Instance.GetTeam1();
        }
    }

    // -------------------
    // Formation
    // -------------------

    #region Formation

    public void MoveToPositions(FormationStartingPositionType pt, bool hasBall, bool includeGK = false)
    {
        // Field player i is cancelled, moved to formation slot i for the given layout, and turned
        // toward the ball. Its animator is rebound only if it is already initialized. The
        // goalkeeper moves only when includeGK is set.
        FieldPlayerPosition fpPos;

        // We retrieve the formation
        FormationPlayerStartingPositions startPos = GetFormation().GetStartingFormation(pt);

        if (players != null)
        {
            for (int i = 0; i < players.Length; i++)
            {
                players[i].CancelAllActions(true);
                fpPos = startPos.GetPlayerPosition(i, hasBall);
                players[i].SetInitialPosition(fpPos.GetWorldPosition(teamSide));
                players[i].transform.position = fpPos.GetWorldPosition(teamSide);
                players[i].transform.LookAt(Ball.Instance.transform);

                PlayerLookAt playerLookAt = players[i].GetComponentInChildren<PlayerLookAt>();
                playerLookAt.minDistance = 3f;
                playerLookAt.LookAtBall(true);

                Animator animator = players[i].GetAnimator();
                if (animator.isInitialized)
                {
                    animator.Rebind();
                }
            }
        }

        if (includeGK && goalKeeper != null)
        {
            goalKeeper.CancelAllActions(true);
            fpPos = startPos.GetGoalkeeperPosition(hasBall);
            goalKeeper.SetInitialPosition(fpPos.GetWorldPosition(teamSide));
            goalKeeper.transform.position = fpPos.GetWorldPosition(teamSide);
            goalKeeper.transform.localRotation = Quaternion.Euler(0, startPos.keeperPosition.GetWorldRotation(teamSide), 0);
            goalKeeper.transform.LookAt(Ball.Instance.transform);

            PlayerLookAt playerLookAt = goalKeeper.GetComponentInChildren<PlayerLookAt>();
            playerLookAt.minDistance = 3f;

            Animator animator = goalKeeper.GetAnimator();
            if (animator.isInitialized)
            {
                animator.Rebind();
            }
        }

        // Recalculate the positions
        if (players != null)
        {
            // Distances are recalculated in a separate pass after all placements, so every call
            // sees the final positions. The goalkeeper is included even when includeGK is false.
            for (int i = 0; i < players.Length; i++)
            {
                players[i].SetInitialDistancesBetweenPlayers();
            }
        }

        if (goalKeeper != null)
        {
            goalKeeper.SetInitialDistancesBetweenPlayers();
        }
    }
    #endregion


    /// <summary>
    /// Cancels actions for field players only; the goalkeeper keeps its actions.
    /// </summary>
    public void ForceCancelAllActions()
    {
        if (players != null)
        {
            for (int i = 0; i < players.Length; i++)
            {
                players[i].CancelAllActions(true);
            }
        }
    }

    public void StopAll()
    {
        // A mini game's rival and the goalkeeper challenge's user team have no field players.
        for (int i = 0; players != null && i < players.Length; i++)
        {
            players[i].StopMove();
        }
    }

    public void ResetMecanim()
    {
        if (players != null)
        {
            for (int i = 0; i < players.Length; i++)
            {
                players[i].ResetMecanim();
            }
        }
    }

    /// <summary>
    /// Cancels all field-player actions first, then resets their animator parameters.
    /// </summary>
    public void Reset()
    {
        ForceCancelAllActions();

        if (players != null)
        {
            for (int i = 0; i < players.Length; i++)
            {
                AnimatorHelper.ResetParameters(players[i].GetAnimator());
            }
        }
    }

    public TeamStrategy GetTeamStrategy()
    {
        return teamStrategy;
    }

    /// <summary>
    /// Only assigns the strategy when it differs from the current one.
    /// </summary>
    public void SetStrategy(TeamStrategy strategy)
    {
        if (teamStrategy != strategy)
        {
            teamStrategy = strategy;
        }
    }

    /// <summary>
    /// Starts recording on every field player, then on the goalkeeper, with the same frame count.
    /// </summary>
    public void StartRecording(int frameCount)
    {
        // Players
        if (players != null)
        {
            for (int i = 0; i < players.Length; i++)
            {
                players[i].StartRecording(frameCount);
            }
        }

        // Goalkeeper
        if (goalKeeper != null)
        {
            goalKeeper.StartRecording(frameCount);
        }
    }

    public void StopRecording()
    {
        if (players != null)
        {
            for (int i = 0; i < players.Length; i++)
            {
                players[i].StopRecording();
            }
        }

        if (goalKeeper != null)
        {
            goalKeeper.StopRecording();
        }
    }

    /// <summary>
    /// This method and the frame-stepping methods below move every recorded player and the
    /// goalkeeper by the same step.
    /// </summary>
    public void FirstFrame()
    {
        if (players != null)
        {
            for (int i = 0; i < players.Length; i++)
            {
                players[i].FirstFrame();
            }
        }

        if (goalKeeper != null)
        {
            goalKeeper.FirstFrame();
        }
    }

    public void LastFrame()
    {
        if (players != null)
        {
            for (int i = 0; i < players.Length; i++)
            {
                players[i].LastFrame();
            }
        }

        if (goalKeeper != null)
        {
            goalKeeper.LastFrame();
        }
    }

    public void NextFrame()
    {
        if (players != null)
        {
            for (int i = 0; i < players.Length; i++)
            {
                players[i].NextFrame();
            }
        }

        if (goalKeeper != null)
        {
            goalKeeper.NextFrame();
        }
    }

    public void PrevFrame()
    {
        if (players != null)
        {
            for (int i = 0; i < players.Length; i++)
            {
                players[i].PrevFrame();
            }
        }

        if (goalKeeper != null)
        {
            goalKeeper.PrevFrame();
        }
    }

    /// <summary>
    /// Only the first participant receives the replay-end handler and the rest get null. That
    /// participant is the first field player, or the goalkeeper when there are no field players.
    /// </summary>
    public void StartPlayback(RecorderReplayEnd replayEnd)
    {
        bool onlyOnce = false;

        if (players != null)
        {
            for (int i = 0; i < players.Length; i++)
            {
                if (onlyOnce == false)
                {
                    players[i].StartPlayback(replayEnd);
                    onlyOnce = true;
                }
                else
                {
                    players[i].StartPlayback(null);
                }
            }
        }

        if (goalKeeper != null)
        {
            if (onlyOnce == false)
            {
                goalKeeper.StartPlayback(replayEnd);
                onlyOnce = true;
            }
            else
            {
                goalKeeper.StartPlayback(null);
            }
        }
    }

    public void PausePlayback()
    {
        if (players != null)
        {
            for (int i = 0; i < players.Length; i++)
            {
                players[i].PausePlayback();
            }
        }

        if (goalKeeper != null)
        {
            goalKeeper.PausePlayback();
        }
    }

    public void StopPlayback()
    {
        if (players != null)
        {
            for (int i = 0; i < players.Length; i++)
            {
                players[i].StopPlayback();
            }
        }

        if (goalKeeper != null)
        {
            goalKeeper.StopPlayback();
        }
    }

    /// <summary>
    /// Every participant seeks to the same normalized time.
    /// </summary>
    public void MoveCursorToNormalizedTime(float normTime)
    {
        if (players != null)
        {
            for (int i = 0; i < players.Length; i++)
            {
                players[i].MoveCursorToNormalizedTime(normTime);
            }
        }

        if (goalKeeper != null)
        {
            goalKeeper.MoveCursorToNormalizedTime(normTime);
        }
    }

    public void SetPlayBackSpeed(float speed)
    {
        if (players != null)
        {
            for (int i = 0; i < players.Length; i++)
            {
                players[i].SetPlayBackSpeed(speed);
            }
        }

        if (goalKeeper != null)
        {
            goalKeeper.SetPlayBackSpeed(speed);
        }
    }

    /// <summary>
    /// Hides the UI of every field player and of the goalkeeper.
    /// </summary>
    public void HideAllPlayerUI()
    {
        if (players != null)
        {
            foreach (PlayerLogic pl in players)
            {
                pl.UI.HideAll();
            }
        }

        if (goalKeeper != null)
        {
            goalKeeper.UI.HideAll();
        }
    }

    /// <summary>
    /// Affects field players only. Each one's actions are cancelled before it starts the stun for
    /// the given time.
    /// </summary>
    public void StunAll(float time)
    {
        if (players != null)
        {
            foreach (PlayerLogic pl in players)
            {
                pl.CancelAllActions(true);
                pl.StartAction_Stunned(time, true);
            }
        }
    }

    /// <summary>
    /// Clear all the players pass lock
    /// </summary>
    public void ClearPassLockToAll()
    {
        if (players != null)
        {
            foreach (PlayerLogic player in players)
            {
                player.ClearPassLock();
            }
        }

        if (goalKeeper != null)
        {
            goalKeeper.ClearPassLock();
        }
    }


    /// <summary>
    /// Update the pass time stamp to now when the ball has been passed
    /// </summary>
    public void UpdatePassTimeStamp()
    {
        // Uses the wall clock, not game time, so the span keeps growing while the game is paused
        // or slowed.
        lastPassTimeStamp = DateTime.Now;
    }


    /// <summary>
    /// Before any pass is recorded, the stamp holds the default DateTime value, so the span is very
    /// large.
    /// </summary>
    public TimeSpan GetLastPassTimeSpan()
    {
        return DateTime.Now - lastPassTimeStamp;
    }


    /// <summary>
    /// Set the player chasing the opponent, only once per frame
    /// </summary>
    public void SetChaserToOpponent(PlayerLogic playerChaser)
    {
        // Only the first call in a given frame is kept, because the frame stamp then equals
        // Time.frameCount.
        if (Time.frameCount > chaserFrameNum)
        {
            this.playerChaser = playerChaser;
            chaserFrameNum = Time.frameCount;
        }
    }

    /// <summary>
    /// Get the player chasing the opponent while it was set in the last 10 frames
    /// </summary>
    public PlayerLogic GetChaserToOpponent()
    {
        // For example, a chaser set at frame 100 is returned through frame 110, and null is
        // returned from frame 111 on.
        if (Time.frameCount <= chaserFrameNum + 10)
        {
            return playerChaser;
        }

        return null;
    }
}
