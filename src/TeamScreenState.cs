/*
 * Team screen modes: normal, or replacing a reserve.
 */
using UnityEngine;

public enum TeamScreenState
{
    NORMAL_MODE,
    REPLACE_RESERVE_MODE
}
