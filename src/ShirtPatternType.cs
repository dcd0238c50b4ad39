/*
 * Pattern kinds by wearer: field player or goalkeeper.
 */
using UnityEngine;

public enum ShirtPatternType
{
    PLAYER,
    GOALKEEPER,
}
