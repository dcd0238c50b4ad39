/*
 * Popup shown when the user's team, StartMatchInfo.team1Def, has players unfit to play.
 * CanMakeSubs or CannotMakeSubs sets the texts and picks a layout; their workingOut variants use
 * layouts without the gem restore option. The user can substitute automatically through
 * TeamData.ReplaceDisabledPlayers, go to the team screen, close back to the match info screen, or
 * pay gems to restore the whole team. The gem price sums a per-player cost over starters,
 * goalkeeper and substitutes. UpdateRestoreCost recomputes it on init and after each restore
 * attempt.
 */
using System;
using TMPro;
using UnityEngine;

public class NeedsSubstitutionScreen : LordUIScreen
{
    public static string GUIName = "NeedSubstitutionPopup";

    public LordUIButton automaticSubsButton;
    public LordUIButton editTeamButton;
    public LordUIButton restorePlayersButton;
    public LordUIButton closeButton;

    public LordUITextMeshPro title;
    public LordUITextMeshPro desc;
    public LordUITextMeshPro restoreCost;

    public LordUILayout layout;

    public delegate void SubstitutionsDoneCallback();

    /// <summary>
    /// Invoked after a successful automatic substitution, once the popup has been deactivated. It
    /// may be left null.
    /// </summary>
    public SubstitutionsDoneCallback OnSubstitutionsDone;

    /// <summary>
    /// Gem rates read in InitCommon. The first three give the price for one SECS_PER_DAY of
    /// remaining time; the stamina rate gives the price for a full stamina bar.
    /// </summary>
    private int recoverInjuryCostInGems;
    private int recoverSuspensionCostInGems;
    private int recoverWorkingOutCostInGems;
    private int recoverStaminaCostInGems;

    /// <summary>
    /// Total gem price for restoring the whole team. UpdateRestoreCost sets it, and both restore
    /// handlers read it.
    /// </summary>
    private int restoreCostValue;

    protected override void InitCommon()
    {
        // The automatic and edit buttons are wired only if assigned; the restore and close buttons
        // are wired unconditionally.
        if (automaticSubsButton != null)
        {
            automaticSubsButton.onClick.AddListener(MakeAutomaticSubstitutions);
        }

        if (editTeamButton != null)
        {
            editTeamButton.onClick.AddListener(ToEditTeam);
        }

        restorePlayersButton.onClick.AddListener(OnRestoreAllPlayersClicked);
        closeButton.onClick.AddListener(OnClose);

        // Convert.ToInt32 turns each constant's Value into an int. The rates must be set before
        // UpdateRestoreCost prices the players.
        recoverInjuryCostInGems = Convert.ToInt32(GameConstantsMasterList.Instance.GetEntryById("RecoverInjuryCostInGems").Value);
        recoverSuspensionCostInGems = Convert.ToInt32(GameConstantsMasterList.Instance.GetEntryById("RecoverSuspensionCostInGems").Value);
        recoverWorkingOutCostInGems = Convert.ToInt32(GameConstantsMasterList.Instance.GetEntryById("RecoverWorkingOutCostInGems").Value);
        recoverStaminaCostInGems = Convert.ToInt32(GameConstantsMasterList.Instance.GetEntryById("RecoverStaminaCostInGems").Value);

        UpdateRestoreCost();
    }

    public void CanMakeSubs(bool workingOut = false)
    {
        title.text = LordUILocalization.Instance.GetText("NeedSubstitutionPopup", "Title", "TEAM NOT IN OPTIMAL CONDITIONS");

        // The workingOut variant loads the layout and text that leave out the gem restore option.
        if (workingOut)
        {
            this.layout.LoadFromLayout("CanMakeSubs_NoRestore");
            desc.text = LordUILocalization.Instance.GetText("NeedSubstitutionPopup", "MessageCanMakeSubsWorkingOut", "Your main players are not in optimal condition to play. You can make some substitutions automatically or edit the team manually.");
        }
        else
        {
            desc.text = LordUILocalization.Instance.GetText("NeedSubstitutionPopup", "Message", "Your main players are not in optimal conditions to play. You can make some substitutions automatically, edit the team manually or heal them instantly using some gems.");

            this.layout.LoadFromLayout("CanMakeSubs");
        }
    }

    public void CannotMakeSubs(bool workingOut = false)
    {
        title.text = LordUILocalization.Instance.GetText("NeedSubstitutionPopup", "TitleCannotMakeSubs", "EL EQUIPO NO SE ENCUENTRA EN CONDICIONES DE JUGAR");

        // As in CanMakeSubs, workingOut selects the layout without the restore option.
        if (workingOut)
        {
            this.layout.LoadFromLayout("CannotMakeSubs_NoRestore");
            desc.text = LordUILocalization.Instance.GetText("NeedSubstitutionPopup", "MessageCannotMakeSubsWorkingOut", "You don't have enough players in conditions to play.");
        }
        else
        {
            desc.text = LordUILocalization.Instance.GetText("NeedSubstitutionPopup", "MessageCannotMakeSubs", "You don't have enough players in conditions to play. You can heal them using some gems or wait for them to heal.");

            this.layout.LoadFromLayout("CannotMakeSubs");
        }
    }

    private void OnClose()
    {
        MonoBehaviorSingleton<LordUIManager>.Instance.DeactivateGUI(GUIName);
        // Closing hides the popup and returns to the match info screen.
        MonoBehaviorSingleton<LordUIManager>.Instance.ExecuteTransition("matchinfoscreen", null, false, null);
    }

    private void MakeAutomaticSubstitutions()
    {
        TeamData team = StartMatchInfo.team1Def;
        // ReplaceDisabledPlayers reports whether substitution succeeded. On success the edited
        // team is pushed back through RefreshUserTeam before the callback; otherwise an error
        // message popup replaces this one.
        if (team.ReplaceDisabledPlayers())
        {
            StartMatchInfo.RefreshUserTeam(team);
            MonoBehaviorSingleton<LordUIManager>.Instance.DeactivateGUI(GUIName);

            if (OnSubstitutionsDone != null)
            {
                OnSubstitutionsDone();
            }
        }
        else
        {
            MonoBehaviorSingleton<LordUIManager>.Instance.DeactivateGUI(GUIName);
            string title = LordUILocalization.Instance.GetText("AutoSubstitutionError", "Title", "Title");
            string message = LordUILocalization.Instance.GetText("AutoSubstitutionError", "Message", "Message");
            LordUIMsgBoxManager.Instance.ShowPopup("MessagePopup", message, title, null, null, null, true);
        }
    }

    private void ToEditTeam()
    {
        MonoBehaviorSingleton<LordUIManager>.Instance.DeactivateGUI(GUIName);
        MonoBehaviorSingleton<LordUIManager>.Instance.ExecuteTransition("teamscreen", null, false, null);
    }

    /// <summary>
    /// Asks for confirmation and shows the price on the button, in red when it exceeds the user's
    /// gems. The balance is checked again when the answer arrives.
    /// </summary>
    private void OnRestoreAllPlayersClicked()
    {
        MonoBehaviorSingleton<AudioManager>.Instance.PlaySound("uiClick");
        var descString = LordUILocalization.Instance.GetText("MatchInfo", "ConfirmRestoreDesc", "Do you want to restore all your players?");
        var titleString = LordUILocalization.Instance.GetText("MatchInfo", "ConfirmRestoreTitle", "CONFIRM RESTORE");
        LordUIMsgBox msgBox = LordUIMsgBoxManager.Instance.ShowPopup("ConfirmBuyItemPopup", descString, titleString, null, new LordUIMsgBox.OnMsgBoxCloseHandler(OnRestoreAllPlayersConfirm), null, true);

        ConfirmBuyItemPopup popup = msgBox.GetComponent<ConfirmBuyItemPopup>();
        popup.buttonText.text = restoreCostValue.ToString();
        popup.buttonText.color = restoreCostValue <= Singleton<UserDataManager>.Instance.UserData.hardCurrency ? Color.white : Color.red;
    }

    private void OnRestoreAllPlayersConfirm(LordUIMsgBox popup, MsgBoxResult result)
    {
        if (result == MsgBoxResult.ACCEPT)
        {
            // Without enough gems, the purchase screen opens and nothing is restored. The cost is
            // refreshed before returning.
            if (restoreCostValue > Singleton<UserDataManager>.Instance.UserData.hardCurrency)
            {
                // No hay gemas! compralas!
                NotEnoughCurrencyScreen.ShowForGems();
                UpdateRestoreCost();
                return;
            }

            MonoBehaviorSingleton<AudioManager>.Instance.PlaySound("upgradePlayer");
            // Gems are charged first. Then every starter, the goalkeeper if set, and every
            // substitute has injury, suspension and workout cleared and stamina set to 1.
            Singleton<UserDataManager>.Instance.ChangeHardCurrency(-restoreCostValue);

            TeamData team = StartMatchInfo.team1Def;
            UserData userData = Singleton<UserDataManager>.Instance.UserData;
            PlayerDataProps p;

            foreach (string playerId in team.players)
            {
                p = userData.GetPlayerData(playerId);
                p.ClearInjury();
                p.ClearSuspension();
                p.ClearWorkingOut();
                p.UpdateStaminaValue(1.0f);
			}

			if(team.goalKeeper != null)
			{
				p = userData.GetPlayerData(team.goalKeeper);
				p.ClearInjury();
				p.ClearSuspension();
				p.ClearWorkingOut();
				p.UpdateStaminaValue(1.0f);
			}

			foreach (string playerId in team.alternatePlayers)
            {
                p = userData.GetPlayerData(playerId);
                p.ClearInjury();
                p.ClearSuspension();
                p.ClearWorkingOut();
                p.UpdateStaminaValue(1.0f);
			}

            MonoBehaviorSingleton<LordUIManager>.Instance.DeactivateGUI(GUIName);

            // If the match info screen is active, it re-reads player statuses so the restored
            // players show their new state.
            LordUI userTeamGui = MonoBehaviorSingleton<LordUIManager>.Instance.GetActiveGUI(MatchInfoScreen.GUIName);
            if (userTeamGui != null)
            {
                userTeamGui.GetComponent<MatchInfoScreen>().UpdatePlayersStatus();
            }
        }
        // Runs after any result, including a refusal, so the shown price and the button follow the
        // current player states.
        UpdateRestoreCost();
    }

    public void UpdateRestoreCost()
    {
        restoreCostValue = 0;
        TeamData team = StartMatchInfo.team1Def;
        foreach (string playerId in team.players)
        {
            restoreCostValue += GetCostFromPlayer(playerId);
        }
		// The goalkeeper is priced only if set, like the restore loop.
		if (team.goalKeeper != null)
		{
			restoreCostValue += GetCostFromPlayer(team.goalKeeper);
		}
		foreach(string playerId in team.alternatePlayers)
		{
			restoreCostValue += GetCostFromPlayer(playerId);
		}

        // A total of 0 disables and hides the restore button. The price turns red when it is above
        // the user's gems.
        restoreCost.SetTags(restoreCostValue.ToString());
        restoreCost.color = restoreCostValue <= Singleton<UserDataManager>.Instance.UserData.hardCurrency ? Color.white : Color.red;
        restorePlayersButton.interactable = restoreCostValue > 0;
        restorePlayersButton.gameObject.SetActive(restoreCostValue > 0);
    }

    /// <summary>
    /// Only the first matching state is priced, checked in the order injury, suspension, working
    /// out, stamina. A player who is both injured and tired pays only for the injury.
    /// </summary>
    private int GetCostFromPlayer(string playerId)
    {
        PlayerDataProps p = Singleton<UserDataManager>.Instance.UserData.GetPlayerData(playerId);
        if (p.IsInjured())
        {
            float injuryTimeInSecs = p.GetInjuryRecoveryTimeInSecs();
            // Timed states are priced by remaining time, with at least 1 gem. At a rate of 10 with
            // half of SECS_PER_DAY left, the price is 5. A few seconds left gives a fraction that
            // clamps up to 1.
            return (int)Mathf.Clamp(injuryTimeInSecs * recoverInjuryCostInGems / DateTimeConstants.SECS_PER_DAY, 1, float.MaxValue);
        }
        else if (p.IsSuspended())
        {
            float suspensionTimeInSecs = p.GetSuspensionRecoveryTimeInSecs();
            return (int)Mathf.Clamp(suspensionTimeInSecs * recoverSuspensionCostInGems / DateTimeConstants.SECS_PER_DAY, 1, float.MaxValue);
        }
        else if (p.IsWorkingOut())
        {
            float workingOutTimeInSecs = p.GetWorkingOutRecoveryTimeInSecs();
            return (int)Mathf.Clamp(workingOutTimeInSecs * recoverWorkingOutCostInGems / DateTimeConstants.SECS_PER_DAY, 1, float.MaxValue);
        }
        else if (p.GetStamina() < .99f)
        {
            float staminaToRecover = 1f - p.GetStamina();
            return (int)Mathf.Floor((staminaToRecover * recoverStaminaCostInGems));
        }

        return 0;
    }
}
