/// <summary>
/// Length in seconds of each dribble animation.
/// </summary>
public static class DribbleInfo
{
    public static float GetAnimLen(DribbleType dribbleType)
    {
        switch (dribbleType)
        {
            case DribbleType.RollJump:
                return 1.0f;
            case DribbleType.ManySteps:
                return 1.2f;
            default:
                return 0.8f;
        }
    }
}
