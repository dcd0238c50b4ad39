/// <summary>
/// Whether the ball is loose, held by one's own team or by the opponent.
/// </summary>
public enum BallTeamOwner
{
    Loose,
    MyTeam,
    Opponent
}
