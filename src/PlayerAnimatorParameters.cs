/// <summary>
/// Names of the player animator's parameters.
/// </summary>
public static class PlayerAnimatorParameters
{
    /// <summary>
    /// Values must match the animator controller's parameter names exactly, case included;
    /// LeftRight is the all-lowercase "leftright".
    /// </summary>
    public const string Catch = "catch";
    public const string Celebrate = "celebrate";
    public const string CupCelebrate = "cupCelebrate";
    public const string Defeat = "defeat";
    public const string Dribble = "dribble";
    public const string Fall = "fall";
    public const string FinishAnim = "finishAnim";
    public const string Height = "height";
    public const string IsGoalKeeper = "isGoalKeeper";
    public const string Jump = "jump";
    public const string LeftRight = "leftright";
    public const string Mirror = "mirror";
    public const string Move = "move";
    public const string MoveSideway = "moveSideway";
    public const string StartStaticCelebration = "startStaticCelebration";
    public const string Steal = "steal";
    public const string Stunned = "stunned";
    public const string Variation = "variation";
}
