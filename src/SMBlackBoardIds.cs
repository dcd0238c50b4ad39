/*
 * Key strings for blackboard variables: targets and players of an action, shot results,
 * notification texts and colors, penalty and goal-cell choices, tutorial and match-flow flags.
 */
using ParadoxNotion;
using UnityEngine;
using UnityEngine.Assertions;

public static class SMBlackBoardIds
{
    // Variables
    public const string IsLeftSide = "isLeftSide";
    public const string TargetPoint = "targetPoint";
    public const string TargetTime = "targetTime";
    public const string SourcePlayer = "sourcePlayer";
    public const string TargetPlayer = "targetPlayer";
    public const string GoalKeeper = "goalKeeper";

    public const string WillCatch = "willCatch";
    public const string ShootWasGoal = "shootWasGoal";

    /// <summary>
    /// Title and subtitle each pair with a color key, four keys in all.
    /// </summary>
    public const string NotificationTitle = "notificationTitle";
    public const string NotificationTitleColor = "notificationTitleColor";
    public const string NotificationSubTitle = "notificationSubTitle";
    public const string NotificationSubTitleColor = "notificationSubTitleColor";

    /// <summary>
    /// The Int suffix is part of the key string itself, and several of these keys share their names
    /// with enums such as TeamSide and ReplayCameraMode.
    /// </summary>
    public const string TeamSideInt = "teamSideInt";
    public const string PenaltyRoleInt = "penaltyRoleInt";
    public const string SelectedGoalColInt = "selectedGoalColInt";
    public const string SelectedGoalRowInt = "selectedGoalRowInt";

    public const string TutorialType = "tutorialType";
    public const string RetryTutorial = "retryTutorial";
    public const string MatchOverAction = "matchOverAction";

    public const string FoulTypeInt = "foulTypeInt";
    public const string ReplayCameraModeInt = "replayCameraModeInt";
    /// <summary>
    /// This value and TeamGoalKickSideInt start with a capital letter, unlike the rest; string keys
    /// compare case by case, so they must be used exactly as written here.
    /// </summary>
    public const string SubstitutionGoToKickOff = "SubstitutionGoToKickOff";

    public const string TeamGoalKickSideInt = "TeamGoalKickSideInt";
    public const string MakeSubstitution = "makeSubstitution";
    public const string KickOffTeamSideInt = "kickOffTeamSideInt";
    public const string MiniGameIsOver = "miniGameIsOver";

    public const string TimeIsOver = "timeIsOver";
    public const string UsingTouchScreen = "usingTouchScreen";

    public const string WasPenaltyGoalOrMiss = "wasPenaltyGoalOrMiss";
}
