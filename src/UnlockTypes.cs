/// <summary>
/// Unlock conditions, and the kinds of content that can be unlocked.
/// </summary>
public enum UnlockCondition
{
    LEVEL,
    PACK,
    REWARD
}

public enum UnlockTypes
{
    GAME_SECTION,
    SETTING,
    MINI_GAME,
    COMPETITION
}
