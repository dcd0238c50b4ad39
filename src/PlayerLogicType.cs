/// <summary>
/// Player roles, plus rules picking a player by chance or by distance to the ball.
/// </summary>
public enum PlayerLogicType
{
    Attacker,
    Defender,
    GoalKeeper,
    RandomFieldPlayer,
    ClosestPlayerToBall,
    FarthestPlayerToBall
}
