/*
 * Blackboard key for the team, the same string as the player-side Team key.
 */
using ParadoxNotion;
using UnityEngine;
using UnityEngine.Assertions;

public static class TeamBlackBoardIds
{
    // Static
    public const string Team = "team";
}
