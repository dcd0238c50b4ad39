/// <summary>
/// Easy is 0; the value also indexes the user's high scores of a mini game.
/// </summary>
public enum MiniGameDifficulty
{
    Easy,
    NotSoEasy,
    Medium,
    Hard,
    SuperHard,
    Nightmare
}
