/*
 * Tracks one tournament's progress: whether it is unlocked, which match is the last one unlocked,
 * whether it is completed, its difficulty levels and each match's score. SetMatchResult stores a
 * score, and a win on the last unlocked match moves progress forward through UnlockNextMatch. A
 * win on the final rival completes the tournament and reports the completion.
 */
using GameModeData;
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TournamentsProgressData
{
    public string tournamentId = string.Empty;
    public int lastMatchUnlocked = 0;
    public bool tournamentUnlocked = false;
    public bool tournamentCompleted = false;
    public int currentDifficultyLevel;
    public int highestDifficultyLevel = 0;
    [SerializeField]
    public List<MatchResult> matchResults = new List<MatchResult>();

    public TournamentsProgressData(string tournamentId)
    {
        this.tournamentId = tournamentId;
    }

    private void UnlockNextDifficultyLevel()
    {
        // Difficulty only goes up when the tournament was completed at the highest difficulty
        // reached so far, and it stops at 3.
        if(currentDifficultyLevel == highestDifficultyLevel && highestDifficultyLevel < 3)
        {
            highestDifficultyLevel++;
        }
    }

    public void SetMatchResult(int matchIndex, int userGoals, int rivalGoals)
    {
        MatchResult result;
        result.userGoals = userGoals;
        result.rivalGoals = rivalGoals;

        // An index past the end adds the result at position Count. Results therefore sit at their
        // own index only when matches are recorded in order.
        if (matchResults.Count - 1 < matchIndex)
        {
            matchResults.Add(result);
        }
        else
        {
            matchResults[matchIndex] = result;
        }

        //Try to Unlock next match
        bool userWon = result.userGoals > result.rivalGoals;
        // Draws and losses never unlock anything. Replaying an earlier match, or playing after
        // completion, only updates the stored score.
        if (userWon)
        {
            if (!this.tournamentCompleted)
            {
                if (matchIndex == lastMatchUnlocked)
                {
                    UnlockNextMatch();
                }
            }
        }
    }

    public void UnlockTournament()
    {
        this.tournamentUnlocked = true;
        lastMatchUnlocked = 0;
    }

    void UnlockNextMatch()
    {
        int maxMatch = MasterList<TournamentsTeamsMasterList, TournamentsTeamsEntry>.Instance.GetRivalsCount(tournamentId);
        // For example, with 5 rivals lastMatchUnlocked goes from 0 to 4, and a win at index 4
        // completes the tournament.
        if (lastMatchUnlocked < maxMatch - 1)
        {
            lastMatchUnlocked++;
        }
        else //Tournament completed
        {
            UnlockNextDifficultyLevel();
            tournamentCompleted = true;
            // The reported difficulty is the selected difficulty plus one.
            MonoBehaviorSingleton<MissionAndChallengeRegister>.Instance.RegisterTournamentCompleted(tournamentId, StartMatchInfo.selectedDifficulty+1);
        }
    }

    public void ResetAllMatchs()
    {
        // Keeps the unlocked state and the difficulty levels reached.
        lastMatchUnlocked = 0;
        matchResults = new List<MatchResult>();
        tournamentCompleted = false;
    }

    public void UnlockAllMatchs()
    {
        // Does nothing unless cheats are on. When they are, every match up to the last rival
        // becomes unlocked.
        if (Cheats.IsCheatsOn())
        {
            int maxMatch = MasterList<TournamentsTeamsMasterList, TournamentsTeamsEntry>.Instance.GetRivalsCount(tournamentId);
            lastMatchUnlocked = maxMatch - 1;
        }
    }
}
