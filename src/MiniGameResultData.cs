/// <summary>
/// What a mini game round earned, for its result screen.
/// </summary>
public class MiniGameResultData
{
    public int skulliesAmount;
    public int gemsAmount;
    public int xpAmount;
    public int currentScore;
    public int lastHighScore;
}
