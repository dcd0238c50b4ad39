/*
 * Shows the name, quality badge and live stamina bar of one PlayerLogic. Show fills these in for
 * the given player. Update then refreshes the stamina fill every frame until Hide clears the
 * player and turns the widgets off.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerInfo : MonoBehaviour
{
    public LordUITextMeshPro playerName;

    public LordUILayout playerQuality;

    public GameObject staminaBarContainer;

    public Image staminaBar;

    private PlayerLogic currentPlayer;

    private bool isStaminaVisible;

    private void Start()
    {
        Hide();
    }

    private void Update()
    {
        // Unity's overloaded equality is used here, so a player whose object has been destroyed
        // counts as null and its stamina is not read.
        if (isStaminaVisible && !(currentPlayer == null))
        {
            staminaBar.fillAmount = currentPlayer.GetProps().progressData.GetMatchStamina();
        }
    }

    public void Hide()
    {
        // Only the label component is disabled, while its GameObject stays active.
        playerName.enabled = false;
        staminaBarContainer.SetActive(value: false);
        playerQuality.gameObject.SetActive(value: false);
        currentPlayer = null;
        isStaminaVisible = false;
    }

    public void Show(PlayerLogic player)
    {
        currentPlayer = player;
        playerName.enabled = true;
        playerName.text = player.GetName();
        staminaBarContainer.SetActive(value: true);
        // The bar is set right away so it is correct before the next Update.
        staminaBar.fillAmount = player.GetProps().progressData.GetMatchStamina();
        playerQuality.gameObject.SetActive(value: true);
        switch (player.GetProps().progressData.GetQuality())
        {
            case PlayerQuality.COMMON:
                playerQuality.LoadFromLayout("COMMON");
                break;
            case PlayerQuality.RARE:
                playerQuality.LoadFromLayout("RARE");
                break;
            case PlayerQuality.EPIC:
                playerQuality.LoadFromLayout("EPIC");
                break;
            // Any quality other than the three named ones gets the LEGENDARY layout.
            default:
                playerQuality.LoadFromLayout("LEGENDARY");
                break;
        }
        // Set last, so Update begins refreshing only after everything else has been filled in.
        isStaminaVisible = true;
    }
}
