/*
 * Which shirt is meant: a field player's or a goalkeeper's.
 */
using UnityEngine;

public enum ShirtMode
{
    PLAYER_SHIRT,
    GK_SHIRT,
}
