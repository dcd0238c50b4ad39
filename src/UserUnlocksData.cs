/*
 * GetLevelUnlocks builds the list for one level only: first the rooms, then matching visible
 * tournaments and then mini games, each in catalog order. UnlockFeaturesByLevel acts only on the
 * tournament entries, passing their ids to ProgressManager. The room checks are not stored; they
 * compare the saved user level with the level constants.
 */
using System.Collections.Generic;

/// <summary>
/// What each user level opens: the tournaments (settings) and mini games of the catalogs by their
/// unlock level, and the training and scouting rooms.
/// </summary>
public class UserUnlocksData : Singleton<UserUnlocksData>
{
    public const string TRAINING_ROOM = "TrainingRoom";
    public const string SCOUTING_ROOM = "ScoutingRoom";
    public const int TRAINING_ROOM_LEVEL = 2;
    public const int SCOUTING_ROOM_LEVEL = 3;

    public List<UnlockFeature> GetLevelUnlocks(int userLevel)
    {
        List<UnlockFeature> unlocks = new List<UnlockFeature>();
        // Equality, not >=, so a level lists only what opens at it: level 3 gives the scouting
        // room but not the training room.
        if (userLevel == TRAINING_ROOM_LEVEL)
        {
            unlocks.Add(new UnlockFeature(TRAINING_ROOM, UnlockTypes.GAME_SECTION, userLevel));
        }
        if (userLevel == SCOUTING_ROOM_LEVEL)
        {
            unlocks.Add(new UnlockFeature(SCOUTING_ROOM, UnlockTypes.GAME_SECTION, userLevel));
        }

        List<TournamentEntry> tournaments = TournamentMasterList.Instance.Entries;
        for (int i = 0; i < tournaments.Count; i++)
        {
            // A tournament that is not Visible is left out even when its unlock level matches.
            if (tournaments[i].Visible && tournaments[i].UnlockLevel == userLevel)
            {
                unlocks.Add(new UnlockFeature(tournaments[i].Id, UnlockTypes.SETTING, userLevel));
            }
        }

        List<MiniGamesEntry> miniGames = MiniGamesMasterList.Instance.Entries;
        for (int i = 0; i < miniGames.Count; i++)
        {
            if (miniGames[i].visible && miniGames[i].unlockLevel == userLevel)
            {
                unlocks.Add(new UnlockFeature(miniGames[i].Id, UnlockTypes.MINI_GAME, userLevel));
            }
        }
        return unlocks;
    }

    /// <summary>
    /// Opens the tournaments that a user reaching this level gets.
    /// </summary>
    public void UnlockFeaturesByLevel(int userLevel)
    {
        List<UnlockFeature> unlocks = GetLevelUnlocks(userLevel);
        for (int i = 0; i < unlocks.Count; i++)
        {
            // Rooms and mini games get no unlock call here; only SETTING entries, the tournaments,
            // are opened.
            if (unlocks[i].UnlockType == UnlockTypes.SETTING)
            {
                Singleton<ProgressManager>.Instance.UnlockTournament(unlocks[i].Id);
            }
        }
    }

    public bool IsTrainingRoomUnlocked()
    {
        // Read from userLevel on every call, so it needs UserDataManager's user loaded first.
        return Singleton<UserDataManager>.Instance.UserData.userLevel >= TRAINING_ROOM_LEVEL;
    }

    public bool IsScoutingRoomUnlocked()
    {
        return Singleton<UserDataManager>.Instance.UserData.userLevel >= SCOUTING_ROOM_LEVEL;
    }
}
