/*
 * Shows one player's stamina, injury, suspension and working-out state as four toggle rows, and
 * lets each row flip that state on the PlayerDataProps passed to Init. Init stores the data, wires
 * each row's OnToggleClicked to a Toggle method, copies this panel's two colours into the rows and
 * draws all four. Each Toggle method changes the shared playerDataProps and then calls its
 * matching Update*UI method. That method reads the state back and passes a negated flag, so a row
 * shows enabledColor when the player is fit in that respect.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheatPlayerStatus : MonoBehaviour {

    public Text playerIdText;
    public Text playerNameText;
    public Image portraitImage;

    public CheatChangeStatusElement staminaElement;
    public CheatChangeStatusElement injuryElement;
    public CheatChangeStatusElement suspensionElement;
    public CheatChangeStatusElement workingOuElement;

    public Color enabledColor;
    public Color disabledColor;

    PlayerDataProps playerDataProps;

    /// <summary>
    /// Must run before any row is clicked, since the Toggle methods read the playerDataProps set
    /// here.
    /// </summary>
    public void Init(PlayerDataProps playerDataProps) {
        this.playerDataProps = playerDataProps;
        playerIdText.text = playerDataProps.playerId;
        playerNameText.text = playerDataProps.playerId;
        portraitImage.sprite = Singleton<PlayersResourcesManager>.Instance.GetPortrait(playerDataProps.appearanceId);
        // Add listeners
        staminaElement.OnToggleClicked = ToggleStamina;
        injuryElement.OnToggleClicked = ToggleInjury;
        suspensionElement.OnToggleClicked = ToggleSuspension;
        workingOuElement.OnToggleClicked = ToggleWorkingOut;
        // Set colors
        staminaElement.enabledColor = enabledColor;
        staminaElement.disabledColor = disabledColor;
        injuryElement.enabledColor = enabledColor;
        injuryElement.disabledColor = disabledColor;
        suspensionElement.enabledColor = enabledColor;
        suspensionElement.disabledColor = disabledColor;
        workingOuElement.enabledColor = enabledColor;
        workingOuElement.disabledColor = disabledColor;
        // Update UI
        UpdateStaminaUI();
        UpdateInjuryUI();
        UpdateSuspensionUI();
        UpdateWorkingOutUI();
    }

    #region Toggles
    private void ToggleStamina() {
        // Flips between two stamina values: 1 when low, 0 otherwise.
        if (playerDataProps.IsLowOnStamina())
            playerDataProps.UpdateStaminaValue(1);
        else
            playerDataProps.UpdateStaminaValue(0);
        // Update UI
        UpdateStaminaUI();

    }
    
    private void UpdateStaminaUI() {
        bool status = playerDataProps.IsLowOnStamina();
        // status is true when stamina is low, so the row gets disabledColor then; the text is the
        // stamina value itself.
        staminaElement.UpdateData(!status, playerDataProps.GetStamina().ToString());
    }

    /// <summary>
    /// Steps injuryType through 0 to Count - 1 of the injuries list and wraps around. With 4
    /// entries, 3 becomes 4, wraps to 0 and clears the injury, while 1 to 3 set that injury.
    /// </summary>
    private void ToggleInjury() {
        int injuryType = playerDataProps.injuryType;
        injuryType++;
        if (injuryType >= MasterList<InjuriesMasterList, InjuriesEntry>.Instance.Entries.Count)
            injuryType = 0;
        if (injuryType == 0) {
            playerDataProps.ClearInjury();
        }
        else {
            playerDataProps.SetInjury(injuryType);
        }
        // Update UI
        UpdateInjuryUI();
    }

    private void UpdateInjuryUI() {
        bool status = playerDataProps.IsInjured();
        // The key is built from the type, so type 2 looks up "Injury2" under "Stats"; the text is
        // shown only when IsInjured is true.
        string injuryText = LordUILocalization.Instance.GetText("Stats", "Injury" + playerDataProps.injuryType.ToString(), "Injured");
        string playerStatus = "Healthy";
        if (status)
            playerStatus = injuryText;
        injuryElement.UpdateData(!status, playerStatus);
    }

    private void ToggleSuspension() {
        if (playerDataProps.IsSuspended()) {
            playerDataProps.ClearSuspension();
        }
        else {
            // Passes 60 * 60 = 3600 to SetSuspension.
            playerDataProps.SetSuspension(60 * 60);
        }
        // Update UI
        UpdateSuspensionUI();
    }

    private void UpdateSuspensionUI() {
        bool status = playerDataProps.IsSuspended();
        string playerStatus = "Can play";
        if (status)
            playerStatus = "Suspended";
        suspensionElement.UpdateData(!status, playerStatus);
    }

    private void ToggleWorkingOut() {
        if (playerDataProps.IsWorkingOut()) {
            playerDataProps.ClearWorkingOut();
        }
        else {
            playerDataProps.SetWorkingOut(60 * 60);
        }
        // Update UI
        UpdateWorkingOutUI();
    }

    private void UpdateWorkingOutUI() {
        bool status = playerDataProps.IsWorkingOut();
        string playerStatus = "Can play";
        if (status)
            playerStatus = "Training";
        workingOuElement.UpdateData(!status, playerStatus);
    }
    #endregion

}
