/*
 * Final tutorial task that reports the Playing state; its execute does nothing and never calls
 * EndAction, so the task stays running.
 */
using UnityEngine;
using NodeCanvas.Framework;

namespace EvleVia
{
    public class SM_TutorialEndActions : FFActionTask
    {
		public override MatchStateType GetStateType() { 
			return MatchStateType.Playing; 
		}
		
		protected override string OnInit() { 		
			return null;
		}
		
		protected override void OnExecute() 
		{
		}
    }
}
