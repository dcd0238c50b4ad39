/*
 * Singleton holding the scene's action button for team one and for team two.
 */
using UnityEngine;

public class ActionButtonUIRefs : MonoBehaviorSingleton<ActionButtonUIRefs>
{
	public ActionButtonUI ActionButtonUITeam1;
	public ActionButtonUI ActionButtonUITeam2;
}
