/*
 * Availability states of a player, with ReadyToPlay as the 0 default.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public enum PlayerConditionState
{
    ReadyToPlay,
    LowStamina,
    Injured,
    Suspended,
    WorkingOut
}
