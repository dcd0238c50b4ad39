/*
 * Prepares kickoff in a single step. It becomes the current state, hides the mini-game scoreboard,
 * fills in the scoreboard's team info, picks the field decoration for the match mode, clears the
 * "wasPenaltyGoalOrMiss" blackboard flag and ends at once. Regular matches use the selected
 * tournament's location, or a random tournament's when none is selected. The action tutorial uses
 * a fixed decoration, and the final tutorial match uses its tournament's location.
 */
using System.Collections.Generic;
using UnityEngine;
using SpawnId = EvleVia.WorldObjectToken;

namespace EvleVia
{
	public class MS_PreKickOff : FFActionTask
	{
		public override MatchStateType GetStateType()
		{
			return MatchStateType.PreKickOff;
		}

		protected override void OnExecute()
		{
			MonoBehaviorSingleton<MatchManager>.Instance.SetCurrentState(this);

			//Reset all positions
			MonoBehaviorSingleton<MiniGameScoreboard>.Instance.Hide();
			MonoBehaviorSingleton<Scoreboard>.Instance.SetTeamsInfo();

            if (StartMatchInfo.gameModeType == MatchModeType.RegularMatch)
            {
				UpdateFieldSkinForCurrentTournament();
			}
			else if (StartMatchInfo.gameModeType == MatchModeType.TutorialAction)
			{
				MonoBehaviorSingleton<DecorationManager>.Instance.ChangeDecoration(5);
			}
			else if (StartMatchInfo.gameModeType == MatchModeType.TutorialFinalMatch)
			{
                Debug.LogFormat("Want to load: {0}", StartMatchInfo.tournamentSelected.LocationId);
                MonoBehaviorSingleton<DecorationManager>.Instance.ChangeDecoration((int)StartMatchInfo.tournamentSelected.LocationId);
			}
            
			blackboard.SetValue("wasPenaltyGoalOrMiss", false);

            EndAction();
		}

        public void UpdateFieldSkinForCurrentTournament()
        {
            TournamentEntry tournamentEntry;
            if (StartMatchInfo.tournamentSelected == null)
            {
                Debug.LogFormat("MatchManager.UpdateFieldSkinForCurrentTournament. tournamentSelected is null");
                List<TournamentEntry> tournaments = MasterList<TournamentMasterList, TournamentEntry>.Instance.Entries;
                // Random.Range with int bounds excludes the upper bound, so the index is valid for
                // a non-empty list.
                tournamentEntry = tournaments[UnityEngine.Random.Range(0, tournaments.Count)];                
            }
            else
            {
                tournamentEntry = StartMatchInfo.tournamentSelected;
            }
            MonoBehaviorSingleton<DecorationManager>.Instance.ChangeDecoration((int)tournamentEntry.LocationId);
        }
    }
}
