/*
 * Player positions; GOALKEEPER and GK are aliases sharing Gk's value 0.
 */
using UnityEngine;

public enum PlayerType
{
    Gk,
    Def,
    Mid,
    Fwd,
    GOALKEEPER = Gk, GK = Gk
}
