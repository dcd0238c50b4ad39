using System.Collections.Generic;

/// <summary>
/// The user's progress between screens: tournaments (kept in UserData.tournamentsProgress, one
/// per tournament of the catalog), and the last XP and mission point changes the top bar and
/// mission screens animate.
/// </summary>
public class ProgressManager : Singleton<ProgressManager>
{
    public bool userXpChange;
    public bool UserJustLevelUp;
    public float PreviousUserXpPercentage;
    public float NewUserXpPercentage;

    public bool missionPointChange;
    public int PreviousMissionPoints;
    public int NewMissionPoints;

    public bool showIntroSign;
    public bool matchAbandoned;
    public bool eliminatedFromCup;

    /// <summary>
    /// One fresh progress per tournament of the catalog, in catalog order; only the first is
    /// unlocked, and no tournament is being played.
    /// </summary>
    public void ResetTournamentsProgress()
    {
        UserData userData = Singleton<UserDataManager>.Instance.UserData;
        List<TournamentEntry> tournaments = TournamentMasterList.Instance.Entries;

        userData.tournamentsProgress = new List<TournamentsProgressData>();
        for (int i = 0; i < tournaments.Count; i++)
        {
            userData.tournamentsProgress.Add(new TournamentsProgressData(tournaments[i].Id));
        }
        if (userData.tournamentsProgress.Count > 0)
        {
            userData.tournamentsProgress[0].UnlockTournament();
            userData.SetLastTournamentUnlocked();
        }
        userData.currentTournamentPlayedIndex = -1;
        userData.lastTournamentPlayedIndex = -1;
    }

    /// <summary>
    /// The progress of a tournament; a tournament the saved data lacks gets a new one.
    /// </summary>
    public TournamentsProgressData GetTournamentProgress(string tournamentId)
    {
        List<TournamentsProgressData> progress = Singleton<UserDataManager>.Instance.UserData.tournamentsProgress;
        for (int i = 0; i < progress.Count; i++)
        {
            if (progress[i].tournamentId == tournamentId)
            {
                return progress[i];
            }
        }
        TournamentsProgressData newProgress = new TournamentsProgressData(tournamentId);
        progress.Add(newProgress);
        return newProgress;
    }

    public void UnlockTournament(string tournamentId)
    {
        GetTournamentProgress(tournamentId).UnlockTournament();
        Singleton<UserDataManager>.Instance.UserData.SetLastTournamentUnlocked();
    }

    /// <summary>
    /// Records the result of the tournament match just played. Winning the last match unlocks the
    /// next tournament; losing or drawing leaves the cup (eliminatedFromCup).
    /// </summary>
    public void OnMatchOver()
    {
        UserData userData = Singleton<UserDataManager>.Instance.UserData;
        if (StartMatchInfo.tournamentSelected == null)
        {
            return;
        }

        int index = userData.tournamentsProgress.FindIndex(p => p.tournamentId == StartMatchInfo.tournamentSelected.Id);
        if (index == -1)
        {
            return;
        }

        TournamentsProgressData progress = userData.tournamentsProgress[index];
        progress.SetMatchResult(StartMatchInfo.tournamentMatchIndex, StartMatchInfo.goalsTeam1, StartMatchInfo.goalsTeam2);

        if (StartMatchInfo.goalsTeam1 <= StartMatchInfo.goalsTeam2)
        {
            eliminatedFromCup = true;
            userData.LeaveCurrentTournament();
        }
        else if (progress.tournamentCompleted)
        {
            if (index + 1 < userData.tournamentsProgress.Count)
            {
                UnlockTournament(userData.tournamentsProgress[index + 1].tournamentId);
            }
            userData.LeaveCurrentTournament();
        }

        Singleton<UserDataManager>.Instance.Save(true);
    }

    public void SetUserXpProgress(float oldProgress, float newProgress, bool leveledUp)
    {
        userXpChange = true;
        PreviousUserXpPercentage = oldProgress;
        NewUserXpPercentage = newProgress;
        UserJustLevelUp = UserJustLevelUp || leveledUp;
    }

    public void SetMissionPointProgress(int previousPoints, int newPoints)
    {
        missionPointChange = true;
        PreviousMissionPoints = previousPoints;
        NewMissionPoints = newPoints;
    }
}
