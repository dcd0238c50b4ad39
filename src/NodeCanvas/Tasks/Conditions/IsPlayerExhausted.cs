/*
 * Condition that samples the player's match stamina at most once every 10 seconds of wall-clock
 * time, and only while the player is idle or doing basic actions. It is true when that sample is
 * below 0.1.
 */
using NodeCanvas.Framework;
using System;
using UnityEngine;

namespace NodeCanvas.Tasks.Conditions
{
    public class IsPlayerExhausted : ConditionTask
    {
        private PlayerLogic currentPlayer;
        private DateTime lastPassTimeStamp;

        private const float ActionCooldown = 10f;

        protected override string OnInit()
        {
            currentPlayer = blackboard.GetValue<PlayerLogic>("currentPlayer");
            // MinValue makes the first check pass the cooldown at once.
            lastPassTimeStamp = DateTime.MinValue;
            return null;
        }

        protected override bool OnCheck()
        {
            DateTime now = DateTime.Now;
            if ((now - lastPassTimeStamp).TotalSeconds > ActionCooldown && currentPlayer.IsIdleOrPerformingBasicActions())
            {
                lastPassTimeStamp = now;
                return currentPlayer.GetProps().progressData.GetMatchStamina() < 0.1f;
            }

            return false;
        }
    }
}
