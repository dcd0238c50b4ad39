/*
 * Serializable pairing of a player id with an XP value drawn at random on construction.
 */
using System;
using UnityEngine;

[Serializable]
public class ScoutingItem
{
    public string playerId;
    public int absXP;
    public ScoutingItem(string playerId, int minXP, int maxXP)
    {
        this.playerId = playerId;
        // The integer Range excludes maxXP, so a range of 1 to 5 gives a value from 1 to 4.
        this.absXP = UnityEngine.Random.Range(minXP, maxXP);
    }
}
