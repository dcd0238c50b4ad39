/*
 * Runs the in-match substitution panel opened from the pause screen. Init shows it, clears pending
 * substitutions, and on first use initializes the line-up and registers the button handlers. OK
 * applies immediate position changes to team 1, saves the full line-up into StartMatchInfo and
 * queues any real substitutions. Reset and close undo pending edits. Closing resumes the match
 * only when the pause menu itself is hidden.
 */
using UnityEngine;

public class SwitchPlayerInGamePanel : MonoBehaviorSingleton<SwitchPlayerInGamePanel>
{
    public LordUIButton closeButton;
    public LordUIButton resetButton;
    public LordUIButton okButton;
    public LineUpManager lineUpManager;

    private bool initialized;

    public void Init()
    {
        gameObject.SetActive(true);
        // Pending substitutions are cleared on every open, before the first-time guard, so each
        // visit starts fresh.
        lineUpManager.ClearSubstitutions();

        // Handlers are added only once, so reopening the panel does not stack duplicate listeners.
        if (initialized)
        {
            return;
        }

        lineUpManager.Init();

        closeButton.onClick.AddListener(ResetAndClose);
        resetButton.onClick.AddListener(OnResetButton);
        okButton.onClick.AddListener(OnOkButton);
        initialized = true;
    }

    public void ResetAndClose()
    {
        OnResetButton();
        Close();
    }

    /// <summary>
    /// The pause screen must be active here, since its instance is fetched without a null check. If
    /// its menu is hidden, closing this panel also unpauses, reports the substitution as complete
    /// and goes back.
    /// </summary>
    void Close()
    {
        gameObject.SetActive(false);
        
        LordUI pauseScreenUI = MonoBehaviorSingleton<LordUIManager>.Instance.GetActiveGUI(PauseScreen.GUIName);
        PauseScreen pauseScreen = pauseScreenUI.GetComponent<PauseScreen>();
        
        if (pauseScreen.IsPauseUIHidden())
        {
			MonoBehaviorSingleton<MatchManager>.Instance.SetPause(false);
			MonoBehaviorSingleton<GameEventDispatcher>.Instance.Dispatch(this, new EvnSubstitutionComplete());
			MonoBehaviorSingleton<LordUIManager>.Instance.ExecuteTransition("back");
        }
    }

    /// <summary>
    /// Redraws the portraits from the current line-up and drops pending substitutions.
    /// </summary>
    void OnResetButton()
    {
        lineUpManager.RefreshPortraits();
        lineUpManager.ClearSubstitutions();
    }

    /// <summary>
    /// Immediate position changes go to team 1 first. After that, the full line-up array is split
    /// and saved for the substitution step.
    /// </summary>
    void OnOkButton()
    {
        AlignmentType alignType = lineUpManager.GetAligmentType();
        Team team = MonoBehaviorSingleton<TeamManager>.Instance.GetTeam1();
        team.ChangeFieldPlayersIndexes(lineUpManager.GetPlayersWithImmediateChanges(), alignType);

        // GetPlayersWithSubstitutions returns an array where the first index is the goalkeeper, the next 6 are
        // the field players and the remaining 3 are the substitutes
        string[] playersWithSubs = lineUpManager.GetPlayersWithSubstitutions();
        // The array must hold at least 10 entries: index 0 is the goalkeeper, 1 to 6 are field
        // players and 7 to 9 are substitutes.
        string goalKeeperPlayersId = playersWithSubs[0];
        string[] fieldPlayersId = new string[6];
        string[] substitutesPlayersId = new string[3];

        for (int i = 0; i < fieldPlayersId.Length; i++)
        {
            fieldPlayersId[i] = playersWithSubs[i + 1];
        }

        for (int i = 0; i < substitutesPlayersId.Length; i++)
        {
            substitutesPlayersId[i] = playersWithSubs[i + 1 + 6];
        }
            
        //Save corresponding changes of players on StartMatchInfo
        StartMatchInfo.SetSubstitutionPlayers(fieldPlayersId, substitutesPlayersId, goalKeeperPlayersId);
        StartMatchInfo.alignmentTypeSubstitution = alignType;

        //Set Substitutions
        if (lineUpManager.AreSubstitutions())
        {
            // Flags the match to carry out the substitution, and hands the list to the
            // substitution area only when one is present.
            MonoBehaviorSingleton<MatchManager>.Instance.mustDoSubstitution = true;

            if (MonoBehaviorSingleton<SubstitutionArea>.IsAvailable())
            {
                MonoBehaviorSingleton<SubstitutionArea>.Instance.SetSubstitutions(TeamSide.Team1,
                    lineUpManager.GetSubstitutions());
            }
        }

        Close();
    }

    /// <summary>
    /// Called by PauseScreen as it hides, to return the line-up portraits to their pool.
    /// </summary>
    public void ReturnPoolObjects()
    {
        lineUpManager.UnloadPortraits();
    }
}
