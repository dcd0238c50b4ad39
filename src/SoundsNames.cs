/// <summary>
/// Names of the sounds played by name (AudioManager.PlaySound(string)); each is the name of a
/// SoundProp in the SoundLists, as in SndId.
/// </summary>
public static class SoundsNames
{
    public const string SND_BALL_CATCH = "BallCatch";
    public const string SND_BALL_KICK = "BallKick";
    public const string SND_BALL_PASS = "BallPass";
    public const string SND_CROWD_MISS = "CrowdMiss";
    public const string SND_FRONT_KICK_SHOUT = "ShoutFrontKick";
    public const string SND_GOAL = "Goal";
    public const string SND_PUNCH_HIT_1 = "PunchHit1";
    public const string SND_PUNCH_HIT_2 = "PunchHit2";
    public const string SND_PUNCH_HIT_3 = "PunchHit3";
    public const string SND_PUNCH_HIT_4 = "PunchHit4";
    public const string SND_PUNCH_SHOUT = "ShoutPunch";
    public const string SND_PURCHASE = "Purchase";
    public const string SND_TACKLE = "Tackle";
    public const string SND_TURN_KICK_SHOUT = "ShoutTurnKick";
    public const string SND_TWO_LEGS_KICK = "ShoutTwoLegsKick";
    public const string SND_WHISTLE_LONG = "WhistleLong";
    public const string SND_WHISTLE_MEDIUM = "WhistleMedium";
    public const string SND_WHISTLE_SHORT = "WhistleShort";
}
