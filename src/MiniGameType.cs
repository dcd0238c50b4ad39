public enum MiniGameType
{
    KickToTargets,
    KickBalls
}
