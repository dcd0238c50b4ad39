using UnityEngine;

/// <summary>
/// The match venue: its two goals (goalTeam1 is the one Team1 defends) and the ball's collider.
/// </summary>
public class Stadium : MonoBehaviorSingleton<Stadium>
{
    public Goal goalTeam1;
    public Goal goalTeam2;

    private SphereCollider ballCollider;

    protected override void Awake()
    {
        base.Awake();
        if (goalTeam1 == null)
        {
            goalTeam1 = new GameObject("goalTeam1").AddComponent<Goal>();
            goalTeam1.transform.SetParent(transform, false);
        }
        if (goalTeam2 == null)
        {
            goalTeam2 = new GameObject("goalTeam2").AddComponent<Goal>();
            goalTeam2.transform.SetParent(transform, false);
        }
        goalTeam1.teamSide = TeamSide.Team1;
        goalTeam2.teamSide = TeamSide.Team2;
    }

    public void SetBallCollider(SphereCollider collider)
    {
        ballCollider = collider;
    }
}
