using UnityEngine;

/// <summary>
/// The pre-match line-up: where each team's first player stands and the spacing of the rest.
/// It is active while its sequence plays; a tap meanwhile cancels the match.
/// </summary>
public class MatchIntroScene : MonoBehaviorSingleton<MatchIntroScene>
{
    public Transform TeamAFirstPlayer;
    public Transform TeamBFirstPlayer;
    public float playersADistance = 1.5f;
    public float playersBDistance = 1.5f;

    private bool active;

    public bool IsActive()
    {
        return active;
    }
}
