/// <summary>
/// Tutorial manager states, and tutorial kinds from NONE at -1 up to TOTAL_AMOUNT, their count of
/// nine.
/// </summary>
public enum TutorialManagerStates
{
    STOPPED,
    PREPARING_PLAYERS,
    ON_DIALOG,
    RUNNING_ON_MATCH,
    RUNNING_ON_UI
}

public enum TutorialType
{
    NONE = -1,
    MOVEMENT,
    PASS,
    SHOOT,
    DEFENSE,
    GOTO_MATCH,
    UI_BOOSTER_PACK,
    UI_TEAM_MANAGEMENT,
    UI_EDIT_TEAM,
    UI_PLAY_CUP,
    TOTAL_AMOUNT
}
