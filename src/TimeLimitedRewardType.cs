/*
 * Kinds of timed reward, with EMPTY as 0.
 */
using UnityEngine;

public enum TimeLimitedRewardType
{
    EMPTY,
    PLAYER,
    BALL,
    BOOSTER_PACK
}
