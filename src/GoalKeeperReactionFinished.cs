/// <summary>
/// Called when a goalkeeper reaction ends, with its CatchRes result.
/// </summary>
public delegate void GoalKeeperReactionFinished(CatchRes catchRes);
