/*
 * Wraps one tackle type and supplies its timing, minimum speed, start sound, visual effect and
 * what ending it does to the player. A helper is made from a type, either at random or as a sweep.
 * It is then queried for start and end durations and speed, started through StartTackle and
 * finished through StopTackle.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class TackleTypeHelper
{
    private readonly TackleType tackleType;

    public TackleTypeHelper(TackleType tt)
    {
        tackleType = tt;
    }

    public static TackleTypeHelper GetRandom()
    {
        // Random.Range with integers excludes the upper bound, so the cast receives a value from 0
        // to 4.
        int tt = Random.Range(0, 5);
        return new TackleTypeHelper((TackleType)tt);
    }

    public static TackleTypeHelper GetSweep()
    {
        return new TackleTypeHelper(TackleType.Sweep);
    }
    

    /// <summary>
    /// Seconds for the opening part of each tackle; a value outside the five cases gets 1.
    /// </summary>
    public float GetTackleStartDuration()
    {
        switch (tackleType)
        {
            case TackleType.Sweep: return 1.2f;
            case TackleType.KickFront: return 0.6f;
            case TackleType.Punch: return 0.4f;
            case TackleType.TurnKick: return 0.9f;
            case TackleType.TwoLegsKick: return 0.75f;
        }
        return 1f;
    }

    /// <summary>
    /// Seconds for the recovery; unlisted values get 0.2.
    /// </summary>
    public float GetTackleEndDuration()
    {
        switch (tackleType)
        {
            case TackleType.Sweep: return 0.2f;
            case TackleType.KickFront: return 0.2f;
            case TackleType.Punch: return 0.05f;
            case TackleType.TurnKick: return 0.1f;
            case TackleType.TwoLegsKick: return 0.1f;
        }
        return 0.2f;
    }

    /// <summary>
    /// Acts as a speed floor, keeping the current speed if it is higher. With curSpd 6, Sweep and
    /// KickFront return 8 and the other types return 6.
    /// </summary>
    public float GetTackleSpeed(float curSpd)
    {
        switch (tackleType)
        {
            case TackleType.Sweep: return Mathf.Max(curSpd, 8f);
            case TackleType.KickFront: return Mathf.Max(curSpd, 8f);
            case TackleType.Punch:
            case TackleType.TurnKick:
            case TackleType.TwoLegsKick: return Mathf.Max(curSpd, 5f);
        }
        return Mathf.Max(curSpd, 5f);
    }

    /// <summary>
    /// Plays the type's sound and returns the effect to show. Only Sweep asks for a smoke trail.
    /// </summary>
    public PlayerFX StartTackle()
    {
        switch (tackleType)
        {
           case(TackleType.Sweep): 
              {
                    MonoBehaviorSingleton<AudioManager>.Instance.PlaySound(SoundsNames.SND_TACKLE);
                  return PlayerFX.SmokeTrail;
              }
           case (TackleType.KickFront):
              {
                    MonoBehaviorSingleton<AudioManager>.Instance.PlaySound(SoundsNames.SND_FRONT_KICK_SHOUT);
                    return PlayerFX.None;
              }
              
           case (TackleType.Punch):
               {
                    MonoBehaviorSingleton<AudioManager>.Instance.PlaySound(SoundsNames.SND_PUNCH_SHOUT);
                    return PlayerFX.None;
              }
              
           case (TackleType.TurnKick):
               {
                    MonoBehaviorSingleton<AudioManager>.Instance.PlaySound(SoundsNames.SND_TURN_KICK_SHOUT);
                    return PlayerFX.None;
               }
           
                
           case (TackleType.TwoLegsKick):
               {
                    MonoBehaviorSingleton<AudioManager>.Instance.PlaySound(SoundsNames.SND_TWO_LEGS_KICK);
                    return PlayerFX.None;
               }
            
        }
        return PlayerFX.None;
    }

    public void StopTackle(PlayerLogic player)
    {
        TackleType tt = tackleType;

        // Only Sweep has an ending effect: it stops the mover and clears the animator's move flag.
        // The other types leave the player as is.
        switch (tt)
        {
            case TackleType.Sweep:
            {
                    player.GetMover().StopMove();
                    player.GetAnimator().SetBool("move", false);
                    break;
            }
        }
    }


    /// <summary>
    /// Returns the enum's underlying number, so a random tackle's variation equals its 0 to 4 roll.
    /// </summary>
    public int GetVariationNum()
    {
        return (int)tackleType;
    }
}
