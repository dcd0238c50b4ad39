/*
 * Condition that holds only when a Scoreboard instance exists and reports that time is over.
 */
using UnityEngine;
using NodeCanvas.Framework;

namespace EvleVia
{
	public class TimeOverEvent : ConditionTask
	{
		protected override string OnInit()
		{
			return null;
		}
		protected override bool OnCheck()
		{
			return (MonoBehaviorSingleton<Scoreboard>.Instance != null) && MonoBehaviorSingleton<Scoreboard>.Instance.IsTimeOver();
		}
	}
}
