/*
 * Plays a character's attitude animation on its Animator. LoadAttitudeAnimation picks a trigger
 * name based on which menu screen is active, or from the player's master-list entry. When cheats
 * are on, the arrow keys step through numbered attitude triggers.
 */
using UnityEngine;

/* Usually used only for the "cutscene" and in editor menu */
public class PlayerUIAttitude : MonoBehaviour
{
    private int currentAttitude = 0;

    private string attitudeAnimation = string.Empty;

    public void LoadAttitudeAnimation(string playerId)
    {
        // The editor screen takes precedence over the kit editor. Only when neither is active is
        // the player's entry read, with "Idle" used if the entry lacks the key. If no entry is
        // found, the trigger name set earlier is fired again.
        if (MonoBehaviorSingleton<LordUIManager>.Instance.IsActive(EditorScreen.GUIName))
        {
            attitudeAnimation = "attitude10";
        }
        else if (MonoBehaviorSingleton<LordUIManager>.Instance.IsActive(KitEditorScreen.GUIName))
        {
            attitudeAnimation = "attitudeKit";
        }
        else
        {
            var playerPropsEntry = MasterList<PlayerPropertiesMasterList, PlayerPropertiesEntry>.Instance.GetEntryById(playerId);
            if (playerPropsEntry != null)
            {
                attitudeAnimation = MiniJSONUtils.GetString(playerPropsEntry.playerPropsDic, "AttitudeAnimation", "Idle");
            }
        }

        GetComponent<Animator>().SetTrigger(attitudeAnimation);
    }

    void Update()
    {
        if (Cheats.IsCheatsOn())
        {
            if (!MonoBehaviorSingleton<LordUIManager>.IsAvailable())
            {
                return;
            }

            if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                currentAttitude--;
                if (currentAttitude < 0)
                {
                    currentAttitude = 0;
                }
                ChangeAnim();
            }
            else if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                currentAttitude++;
                // The index is clamped to 0..17 and ChangeAnim adds one, so the triggers run from
                // attitude1 to attitude18.
                if (currentAttitude > 17)
                {
                    currentAttitude = 17;
                }
                ChangeAnim();
            }
        }
    }

    private void ChangeAnim()
    {
        if (Cheats.IsCheatsOn())
        {
            Animator an = GetComponent<Animator>();
            // Rebind resets the Animator before the new trigger fires.
            an.Rebind();
            an.SetTrigger(string.Format("attitude{0}", currentAttitude + 1));
        }
    }


}
