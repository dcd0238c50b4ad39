/*
 * Key strings for player blackboard variables, grouped into a static team key, live state and
 * timings, and action probabilities.
 */
using ParadoxNotion;
using UnityEngine;
using UnityEngine.Assertions;

/// <summary>
/// Only a key's string value, not its constant name, names the variable, so editing a value renames
/// the key everywhere it is used.
/// </summary>
public static class PlayerBlackBoardIds
{
    // Static
    public const string Team = "team";

    // Variable
    public const string BallTeamOwner = "ballTeamOwnerInt";
    public const string CurrentPlayer = "currentPlayer";
    public const string BasicActionTime = "basicActionTime";
    public const string ShortSprintActionTime = "shortSprintActionTime";

    public const string ProbToPass = "probToPass";
    public const string ProbToRunToGoal = "probToRunToGoal";
    public const string ProbToKickToGoal = "probToKickToGoal";
    public const string ProbToPassToKick = "probToPassToKick";
    public const string ProbToAttemptSteal = "probToAttemptSteal";
    public const string ProbToTackle = "probToTackle";

    public const string LastPassTimeStamp = "lastPassTimeStamp";
}
