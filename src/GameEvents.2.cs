using UnityEngine;

/// <summary>
/// Raised with the side that took a special kick; listeners read that side through GetTeamSide.
/// </summary>
public class EvnSpecialKick : GameEvent
{
    public const string NAME = "EvnSpecialKick";

    TeamSide ts;

    public EvnSpecialKick(TeamSide ts)
    {
        name = NAME;
        this.ts = ts;
    }

    public TeamSide GetTeamSide()
    {
        return ts;
    }
}

/// <summary>
/// Carries no data, so the shared notifier instance can be raised every time instead of allocating
/// a new event.
/// </summary>
public class EvnStartCelebration : GameEvent
{
    public const string NAME = "EvnStartCelebration";

    public EvnStartCelebration()
    {
        name = NAME;
    }

    /// <summary>
    /// Shared instance, created once when the class is first used; a listener that keeps it sees
    /// the same object on every raise.
    /// </summary>
    public static EvnStartCelebration notifier = new EvnStartCelebration();
}

public class EvnStartGoalCelebration : GameEvent
{
    public const string NAME = "EvnStartGoalCelebration";

    public EvnStartGoalCelebration()
    {
        name = NAME;
    }

    public static EvnStartGoalCelebration notifier = new EvnStartGoalCelebration();
}

public class EvnStartMatch : GameEvent
{
    public const string NAME = "EvnStartMatch";

    public EvnStartMatch()
    {
        name = NAME;
    }
}

/// <summary>
/// Tells listeners a penalty shoot-out begins and which side it concerns; the side is fixed at
/// construction.
/// </summary>
public class EvnStartPenaltyShootOut : GameEvent
{
    public const string NAME = "EvnStartPenaltyShootOut";

    private readonly TeamSide teamSide;

    public EvnStartPenaltyShootOut(TeamSide teamSide)
    {
        name = NAME;
        this.teamSide = teamSide;
    }

    public TeamSide GetTeamSide() { return teamSide; }
}

/// <summary>
/// The Want events below ask for a replay to start or stop, while this pair reports that it has
/// started or stopped.
/// </summary>
public class EvnStartReplay : GameEvent
{
    public const string NAME = "EvnStartReplay";

    public EvnStartReplay()
    {
        name = NAME;
    }

    public static EvnStartReplay notifier = new EvnStartReplay();
}

public class EvnStopReplay : GameEvent
{
    public const string NAME = "EvnStopReplay";

    public EvnStopReplay()
    {
        name = NAME;
    }

    public static EvnStopReplay notifier = new EvnStopReplay();
}

public class EvnSubstitutionComplete : GameEvent
{
    public const string NAME = "EvnSubstitutionComplete";

    public EvnSubstitutionComplete()
    {
        name = NAME;
    }
}

/// <summary>
/// Reports a sweep steal together with the side that made it.
/// </summary>
public class EvnSweepSteal : GameEvent
{
    public const string NAME = "EvnSweepSteal";

    TeamSide ts;

    public EvnSweepSteal(TeamSide ts)
    {
        name = NAME;
        this.ts = ts;
    }

    public TeamSide GetTeamSide()
    {
        return ts;
    }
}

public class EvnSwitchGameState : GameEvent
{
    public const string NAME = "EvnSwitchGameState";

    public EvnSwitchGameState()
    {
        name = NAME;
    }

    public static EvnSwitchGameState notifier = new EvnSwitchGameState();
}

/// <summary>
/// Unlike the other events, the side is a public writable field, so a listener can change it on a
/// shared instance.
/// </summary>
public class EvnTackle : GameEvent
{
    public const string NAME = "EvnTackle";

    public TeamSide teamSide;

    public EvnTackle(TeamSide ts)
    {
        name = NAME;
        teamSide = ts;
    }
}

public class EvnTackleNow : GameEvent
{
    public const string NAME = "EvnTackleNow";

    public EvnTackleNow()
    {
        name = NAME;
    }

    public static EvnTackleNow notifier = new EvnTackleNow();
}

public class EvnTargetHit : GameEvent
{
    public const string NAME = "EvnTargetHit";

    public EvnTargetHit()
    {
        name = NAME;
    }

    public static EvnTargetHit notifier = new EvnTargetHit();
}

/// <summary>
/// Describes a throw-in by team side, touchline and position along the z axis; all three are fixed
/// at construction.
/// </summary>
public class EvnThrowIn : GameEvent
{
    public const string NAME = "EvnThrowIn";

    private readonly TeamSide teamSide;
    private readonly bool leftSide;
    private readonly float zPos;

    /// <summary>
    /// The constructor takes zPos before leftSide, so callers must pass them in that order.
    /// </summary>
    public EvnThrowIn(TeamSide teamSide, float zPos, bool leftSide)
    {
        name = NAME;

        this.teamSide = teamSide;
        this.zPos = zPos;
        this.leftSide = leftSide;
    }

    public TeamSide GetTeamSide() { return teamSide; }
    public bool IsLeftSide() { return leftSide; }
    public float GetZPos() { return zPos; }
}

public class EvnTimeOver : GameEvent
{
    public const string NAME = "EvnTimeOver";

    public EvnTimeOver()
    {
        name = NAME;
    }
}

/// <summary>
/// Empty event raised through its shared notifier; it carries no level, so listeners must read the
/// new level elsewhere.
/// </summary>
public class EvnUserLevelUp : GameEvent
{
    public const string NAME = "EvnUserLevelUp";

    public EvnUserLevelUp()
    {
        name = NAME;
    }

    public static EvnUserLevelUp notifier = new EvnUserLevelUp();
}

public class EvnWantToStartReplay : GameEvent
{
    public const string NAME = "EvnWantToStartReplay";

    public EvnWantToStartReplay()
    {
        name = NAME;
    }

    public static EvnWantToStartReplay notifier = new EvnWantToStartReplay();
}

public class EvnWantToStopReplay : GameEvent
{
    public const string NAME = "EvnWantToStopReplay";

    public EvnWantToStopReplay()
    {
        name = NAME;
    }

    public static EvnWantToStopReplay notifier = new EvnWantToStopReplay();
}

#region Tutorial
public class EvnDragPlayerBegin : GameEvent
{
	public const string NAME = "EvnDragPlayerBegin";
	

	public EvnDragPlayerBegin(){ name = NAME; }
}

/// <summary>
/// Closes a drag started with EvnDragPlayerBegin; successfull tells the tutorial whether the drag
/// counted.
/// </summary>
public class EvnDragPlayerEnd : GameEvent
{
	public const string NAME = "EvnDragPlayerEnd";
	
	public bool successfull;

	public EvnDragPlayerEnd(bool successfull){ name = NAME; this.successfull = successfull; }
}

public class EvnNextTutorial : GameEvent
{
	public const string NAME = "EvnNextTutorial";
	

	public EvnNextTutorial(){ name = NAME; }
}

public class EvnNextTutorialDialog : GameEvent
{
	public const string NAME = "EvnNextTutorialDialog";


	public EvnNextTutorialDialog() { name = NAME; }
}

/// <summary>
/// Unlike the other tutorial events, this one also has a shared notifier for repeated raises.
/// </summary>
public class EvnRetryTutorial : GameEvent
{
	public const string NAME = "EvnRetryTutorial";
	public static EvnRetryTutorial notifier = new EvnRetryTutorial();

	public EvnRetryTutorial(){ name = NAME; }
}

public class EvnTutorialMistakeDialog : GameEvent
{
	public const string NAME = "EvnTutorialMistakeDialog";


	public EvnTutorialMistakeDialog() { name = NAME; }
}

public class EvnTutorialTimeOut : GameEvent
{
	public const string NAME = "EvnTutorialTimeOut";
	

	public EvnTutorialTimeOut(){ name = NAME; }
}
#endregion
