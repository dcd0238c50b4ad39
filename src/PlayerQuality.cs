/*
 * Player rarity tiers from COMMON 0 to MYTHICAL 4; TOTAL_AMOUNT, 5, is the tier count.
 */
using UnityEngine;

public enum PlayerQuality
{
    COMMON,
    RARE,
    EPIC,
    LEGENDARY,
    MYTHICAL,
    TOTAL_AMOUNT
}
