/*
 * Restores every parameter of an Animator's controller to its default value. It walks the
 * parameter list once and picks the setter by parameter type.
 */
using UnityEngine;

public static class AnimatorHelper
{
	public static void ResetParameters(Animator anm)
	{
		foreach(AnimatorControllerParameter parameter in anm.parameters){
			switch(parameter.type){
				case AnimatorControllerParameterType.Float:
					anm.SetFloat(parameter.name, parameter.defaultFloat);
					break;
				case AnimatorControllerParameterType.Int:
					anm.SetInteger(parameter.name, parameter.defaultInt);
					break;
				case AnimatorControllerParameterType.Bool:
					anm.SetBool(parameter.name, parameter.defaultBool);
					break;
				case AnimatorControllerParameterType.Trigger:
					// A trigger is cleared instead, so a fire still pending from before the reset
					// cannot start a transition.
					anm.ResetTrigger(parameter.name);
					break;
			}
		}
	}
}
