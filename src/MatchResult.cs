using System;

/// <summary>
/// Goals of one played tournament match, from the user's side.
/// </summary>
[Serializable]
public struct MatchResult
{
    public int userGoals;
    public int rivalGoals;
}
