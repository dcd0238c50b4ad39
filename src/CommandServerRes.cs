/*
 * Serializable shapes exchanged through JsonUtility: short id lists, a player's appearance, and a
 * team's uniform and line-up. TeamData also works on a ten-slot playerDatas roster, which
 * ResetTeam maps as slot 0 goalkeeper, slots 1-6 field players and slots 7-9 bench. The readiness
 * and injury checks read those slots. ReplaceDisabledPlayers swaps unready starters with ready
 * bench players by position preference, then rebuilds goalKeeper, players and alternatePlayers
 * from the new order. The roster methods other than GetPlayerDataProps and
 * HasReachedMaximumInjuredInTheMatch index playerDatas directly, so they expect it set with enough
 * entries.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[Serializable]
public class EmblemDefShortList
{
    /// <summary>
    /// JsonUtility cannot read a bare top-level array, so lists travel wrapped in an object field
    /// named plist.
    /// </summary>
    public List<EmblemDefShort> plist;
}

[Serializable]
public class EmblemDefShort
{
    public string eid;

    public EmblemDefShort(string eid)
    {
        this.eid = eid;
    }
}

[Serializable]
public class PlayerAppearance
{
    public string pid;

    public int hairNum;
    public int hairColor;
    public int beardNum;
    public int beardColor;
    public int eyeColor;
    public int skinColor;
    public int shirtPattern;
    public int shirtColor1;
    public int shirtColor2;
    public int playerNum;
    public int eyebrowsNum;
    public int eyebrowsColor;
    public int shortsColor;
    public int socksColor;
    public int shoesColor;
    public bool isGoalKeeper;
    public int attachNum;
    public int attachColor;
    public bool hasTeeth;
    public int glovesColor;
    public FieldPosition fieldPos;
    public PlayerType playerType;
    public bool isCollectible;
    public bool isFemale;

    /// Utility methods

    public PlayerAppearance GetClone()
    {
        // MemberwiseClone makes a shallow copy: each field is copied as it stands into a new
        // object.
        return this.MemberwiseClone() as PlayerAppearance;
    }


}

[Serializable]
public class PlayerDefShortList
{
    public List<PlayerDefShort> plist;
}

[Serializable]
public class PlayerDefShort
{
    public string pid;

    public PlayerDefShort(string pid)
    {
        this.pid = pid;
    }
}

[Serializable]
public class TeamData
{
    public string teamId;
    public string teamName;
    public AlignmentType defAlignment;
    public int shirtPattern;
    public int shirtColor1;
    public int shirtColor2;
    public int gkShirtPattern;
    public int gkShirtColor1;
    public int gkShirtColor2;
    public int shortColor;
    public int socksColor;
    public int gkShortColor;
    public int gkSocksColor;
    public string emblemId;
    public string emblemDataJson;
    public EmblemAlignment emblemAlignment;
    public int shirtLogoNum;
    public int sponsorLogoId;
    public int sponsorId;
    public string[] players;
    public string goalKeeper;
    public string[] alternatePlayers;
    public string captain;

    //Required for the point system. It contains the buffed data for each player and the stamina/health data
    public PlayerDataProps[] playerDatas;

    /// <summary>
    /// Linear search returning the first entry whose playerId matches, or null when there is no
    /// match or no array.
    /// </summary>
    public PlayerDataProps GetPlayerDataProps(string id)
    {
        if (playerDatas == null) { return null; }
        for (int i = 0; i < playerDatas.Length; i++)
        {
            if (playerDatas[i].playerId == id) { return playerDatas[i]; }
        }
        return null;
    }

    public bool IsCaptain(string playerId)
    {
        // An empty captain is filled from the stored user data on first check, so this query also
        // writes the field.
        if (string.IsNullOrEmpty(captain))
        {
            captain = Singleton<UserDataManager>.Instance.UserData.captainId;
        }
        return StringUtil.Compare(playerId, captain) == 0;
    }

    public void SetCaptain(string playerId)
    {
        captain = playerId;
    }

    /// Disabled Players

    public bool CanUseAllStartPlayers()
    {
        bool allReady = true;

        // Starters are slots 0-6; because of &&, IsReadyToUse is no longer called once one starter
        // is found unready.
        for (int i = 0; i < 7; i++)
        {
            allReady = allReady && (playerDatas[i].IsReadyToUse());            
        }

        return allReady;
    }

    public bool HasEnoughReadyPlayers()
    {
        int readyPlayers= 0;
        for (int i = 0; i < 10; i++)
        {
            if (playerDatas[i].IsReadyToUse())
            {
                readyPlayers++;
            }

        }
        // Counts all ten slots, so bench players count too: two unready starters with three ready
        // bench players give 8 ready and true.
        return readyPlayers >= 7;
    }

    public bool IsSomeOneWorkingOut()
    {
        for (int i = 0; i < 10; i++)
        {
            if (playerDatas[i].IsWorkingOut())
            {
                return true;
            }

        }

        return false;
    }

    public bool HasReachedMaximumInjuredInTheMatch()
    {
        // Unlike the other roster checks, a missing array or a null entry counts as no injury.
        if (playerDatas == null) { return false; }

        int playerInjured = 0;
        for (int i = 0; i < 10; i++)
        {
            if (playerDatas[i] != null && playerDatas[i].IsInjured())
            {
                playerInjured++;
            }

        }

        return playerInjured >= GameConstants.MaximumPlayersInjuredInMatch;
    }

    public bool ReplaceDisabledPlayers()
    {
        // benchList holds the bench slots still free; each is removed once used, so no substitute
        // fills two starters.
        bool isPossible = true;
        Dictionary<int, int> positionChange = new Dictionary<int, int>();
        List<int> benchList = new List<int>();
        benchList.Add(7);
        benchList.Add(8);
        benchList.Add(9);

        for (int i = 0; i < 7; i++)
        {
            if (!playerDatas[i].IsReadyToUse())
            {
                PlayerDataProps p = null;
                PlayerType[] arrayPlayerType = null;

                int selectedPlayerIndex = 0;
                int defIndexTips = 0;
                // Preferred replacement order by the unready starter's type: the same type first,
                // then the others, with Gk last for outfield players.
                switch (playerDatas[i].playerType)
                {
                    case PlayerType.Gk:
                        arrayPlayerType = new PlayerType[] { PlayerType.Gk, PlayerType.Def, PlayerType.Mid, PlayerType.Fwd };
                        break;
                    case PlayerType.Def:
                        arrayPlayerType = new PlayerType[] { PlayerType.Def, PlayerType.Mid, PlayerType.Fwd, PlayerType.Gk };
                        break;
                    case PlayerType.Mid:
                        arrayPlayerType = new PlayerType[] { PlayerType.Mid, PlayerType.Fwd, PlayerType.Def, PlayerType.Gk };
                        break;
                    case PlayerType.Fwd:
                        arrayPlayerType = new PlayerType[] { PlayerType.Fwd, PlayerType.Mid, PlayerType.Def, PlayerType.Gk };
                        break;
                }

                // Each pass scans the free bench for the current preferred type and moves on to
                // the next type if none is ready. For an unready Def with bench 7 a ready Fwd, 8
                // an injured Mid and 9 a ready Mid, the Def pass finds nothing and the Mid pass
                // picks slot 9.
                while (p == null)
                {
                    for (int j = 0; j < benchList.Count; j++)
                    {
                        int indexPlayer = benchList[j];
                        if (playerDatas[indexPlayer].playerType == arrayPlayerType[defIndexTips] &&
                            playerDatas[indexPlayer].IsReadyToUse())
                        {
                            p = playerDatas[indexPlayer];
                            selectedPlayerIndex = indexPlayer;
                            break;
                        }
                    }
                    if (p == null)
                    {
                        defIndexTips++;
                        if (defIndexTips >= arrayPlayerType.Length)
                        {
                            break;
                        }
                    }

                }

                if (p == null)
                {
                    // One unfillable starter stops the search; the pending swaps are discarded and
                    // the roster stays unchanged.
                    isPossible = false;
                    break;
                }
                benchList.Remove(selectedPlayerIndex);
                positionChange.Add(i, selectedPlayerIndex);
            }
        }

        if (isPossible)
        {
            PlayerDataProps auxPlayerProps = null;
            // Keys are distinct starters and values distinct bench slots, so each swap is
            // independent: the substitute moves up and the unready starter takes its bench slot.
            foreach (var index in positionChange)
            {
                auxPlayerProps = playerDatas[index.Key];
                playerDatas[index.Key] = playerDatas[index.Value];
                playerDatas[index.Value] = auxPlayerProps;
            }

            ResetTeam();
        }

        return isPossible;
    }

    private void ResetTeam()
    {
        // Rebuilds the id arrays from slot order, replacing the earlier arrays.
        goalKeeper = playerDatas[0].playerId;
        players = new string[6];

        for (int i = 0; i < players.Length; i++)
        {
            players[i] = playerDatas[i + 1].playerId;
        }

        alternatePlayers = new string[3];

        for (int i = 0; i < alternatePlayers.Length; i++)
        {
            alternatePlayers[i] = playerDatas[i + 7].playerId;
        }
    }
}
