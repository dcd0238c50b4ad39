/*
 * Defines the game's event types, each deriving from GameEvent and setting the inherited name to
 * its NAME constant in every constructor. Payloads are either public fields or readonly private
 * fields read through getters. Most payload-free events also expose a static notifier, one shared
 * instance callers can reuse instead of constructing a new one; the rest are built per use.
 */
using System;
using UnityEngine;

#region Action Events
/// <summary>
/// Carries the side whose action energy changed. There is one prebuilt instance per side, and since
/// teamSide is a public field, writing it on a notifier changes it for every user of that instance.
/// </summary>
public class EvnActionEnergyValueChanged : GameEvent {
    public const string NAME = "EvnActionEnergyValueChanged";

    public static EvnActionEnergyValueChanged notifierTeamSide1 = new EvnActionEnergyValueChanged(TeamSide.Team1);
    public static EvnActionEnergyValueChanged notifierTeamSide2 = new EvnActionEnergyValueChanged(TeamSide.Team2);
    public TeamSide teamSide;

    public EvnActionEnergyValueChanged(TeamSide teamSide) {
        name = NAME;
        this.teamSide = teamSide;
    }
}
#endregion

#region Ball events
/// <summary>
/// Carries the player who now has the ball, stored as passed, null included.
/// </summary>
public class EvnBallChangeOwner : GameEvent {
    public const string NAME = "EvnBallChangeOwner";

    public PlayerLogic playerBallOwner;

    public EvnBallChangeOwner(PlayerLogic playerBallOwner) {
        name = NAME;
        this.playerBallOwner = playerBallOwner;
    }
}
#endregion

#region Booster Pack
/// <summary>
/// Carries a booster pack slot index, stored without any range check.
/// </summary>
public class EvnBoosterPackSlotOpen : GameEvent{
    public const string NAME = "EvnBoosterPackSlotOpen";

    public int slotIndex;

    public EvnBoosterPackSlotOpen(int slotIndex) {
        name = NAME;
        this.slotIndex = slotIndex;
    }
}

/// <summary>
/// Same shape as EvnBoosterPackSlotOpen, told apart only by its NAME.
/// </summary>
public class EvnBoosterPackSlotUnlock : GameEvent {
    public const string NAME = "EvnBoosterPackSlotUnlock";

    public int slotIndex;

    public EvnBoosterPackSlotUnlock(int slotIndex) {
        name = NAME;
        this.slotIndex = slotIndex;
    }
}
#endregion

#region Players

/// <summary>
/// The player is readonly and read through GetControlledPlayer, so the reference cannot be swapped
/// after construction.
/// </summary>
public class EvnControlledPlayerChanged : GameEvent {
    
    public const string NAME = "EvnControlledPlayerChanged";

    readonly PlayerLogic player;
    
    public EvnControlledPlayerChanged(PlayerLogic player) {
        name = NAME;
        this.player = player;
    }

    public PlayerLogic GetControlledPlayer() {
        return player;
    }
}
#endregion

#region Set Pieces

/// <summary>
/// Holds a side and a leftSide flag, both readonly and read through getters.
/// </summary>
public class EvnCornerShoot : GameEvent {
    
    public const string NAME = "EvnCornerShot";
    private readonly TeamSide teamSide;
    private readonly bool leftSide;

    public EvnCornerShoot( TeamSide teamSide, bool leftSide ) {
        name = NAME;
        this.teamSide = teamSide;
        this.leftSide = leftSide;
    }

    public TeamSide GetTeamSide() {
        return teamSide;
    }

    public bool IsLeftSide() {
        return leftSide;
    }
    
}
#endregion

#region Store
/// <summary>
/// Payload-free, with a shared notifier instance.
/// </summary>
public class EvnCurrencyValueUpdate : GameEvent {
    public const string NAME = "EvnCurrencyValueUpdate";

    public static EvnCurrencyValueUpdate notifier = new EvnCurrencyValueUpdate();

    public EvnCurrencyValueUpdate() {
        name = NAME;
    }
}
#endregion

#region Action Events

/// <summary>
/// Payload-free, with a shared notifier instance.
/// </summary>
public class EvnEnterActionMode : GameEvent {
    public const string NAME = "EvnEnterActionMode";
    
    public static EvnEnterActionMode notifier = new EvnEnterActionMode();
    
    public EvnEnterActionMode() {
        name = NAME;
    }
}

/// <summary>
/// timeout defaults to false, so a call with no argument records an exit without timeout; there is
/// no shared instance, so each exit is a new object.
/// </summary>
public class EvnExitActionMode : GameEvent {
    public const string NAME = "EvnExitActionMode";

    public bool timeout;
    public EvnExitActionMode(bool timeout = false) {
        name = NAME;
        this.timeout = timeout;
    }
}
#endregion

#region Set Pieces
/// <summary>
/// Holds the expelled player as a readonly reference.
/// </summary>
public class EvnExpulsion : GameEvent {
    
    public const string NAME = "EvnExpulsion";
    private readonly PlayerLogic playerExpulsed;

    public EvnExpulsion( PlayerLogic playerExpulsed ) {
        name = NAME;
        this.playerExpulsed = playerExpulsed;
    }

    public PlayerLogic GetPlayerExpulsed() {
        return playerExpulsed;
    }
    
}
#endregion

#region Set Pieces
/// <summary>
/// Bundles the foul sentence with the fouling player and the fouled target; GetFoulType returns the
/// stored FoulSentence.
/// </summary>
public class EvnFoul : GameEvent {
    
    public const string NAME = "EvnFoul";
    private readonly FoulSentence foulSentence;
    private readonly PlayerLogic playerFoul;
    private readonly PlayerLogic playerFoulTarget;


    public EvnFoul( FoulSentence foulSentence, PlayerLogic playerFoul, PlayerLogic playerFoulTarget ) {
        name = NAME;
        this.foulSentence = foulSentence;
        this.playerFoul = playerFoul;
        this.playerFoulTarget = playerFoulTarget;
    }

    public FoulSentence GetFoulType() {
        return foulSentence;
    }

    public PlayerLogic GetPlayerFoul() {
        return playerFoul;
    }

    public PlayerLogic GetPlayerFoulTarget() {
        return playerFoulTarget;
    }
    
}
#endregion

#region Set Pieces
/// <summary>
/// Same three values as EvnFoul, but the constructor takes the target before the source, so
/// argument order differs between the two.
/// </summary>
public class EvnFreeKick : GameEvent {
    
    public const string NAME = "EvnFreeKick";
    private readonly FoulSentence foulSentence;
    private readonly PlayerLogic playerTarget;
    private readonly PlayerLogic playerSource;

    public EvnFreeKick( FoulSentence foulSentence, PlayerLogic playerTarget, PlayerLogic playerSource ) {
        name = NAME;
        this.foulSentence = foulSentence;
        this.playerTarget = playerTarget;
        this.playerSource = playerSource;
    }

    public FoulSentence GetFoulType() {
        return foulSentence;
    }

    public PlayerLogic GetPlayerTarget() {
        return playerTarget;
    }

    public PlayerLogic GetPlayerSource() {
        return playerSource;
    }

    /// <summary>
    /// Read from the target on each call, not at construction, so a null target throws here rather
    /// than in the constructor.
    /// </summary>
    public TeamSide GetTeamSide() {
        return playerTarget.GetTeamSide();
    }

    /// <summary>
    /// Returns the target's current Position, which changes if that player moves after the event is
    /// built.
    /// </summary>
    public Vector3 GetFreekickPoint() {
        return playerTarget.Position;
    }
}
#endregion

#region Set Pieces
/// <summary>
/// Payload-free and built per use.
/// </summary>
public class EvnFreeKickShot : GameEvent {
    public const string NAME = "EvnFreeKickShot";
    
    public EvnFreeKickShot() {
        name = NAME;
    }
}
#endregion

#region Goal

/// <summary>
/// Stores the side given by the caller next to the scoring player, with no check that they match.
/// </summary>
public class EvnGoal : GameEvent {
    
    public const string NAME = "EvnGoal";
    private TeamSide ts;
    private readonly PlayerLogic playerGoalOwner;


    public EvnGoal( TeamSide ts, PlayerLogic playerGoalOwner ) {
        name = NAME;
        this.ts = ts;
        this.playerGoalOwner = playerGoalOwner;
    }

    public TeamSide GetTeamSide() {
        return ts;
    }

    public PlayerLogic GetPlayerGoalOwner() {
        return playerGoalOwner;
    }
    
}

/// <summary>
/// Payload-free, with a shared notifier instance.
/// </summary>
public class EvnGoalCelebrationIsOver : GameEvent {
    
    public const string NAME = "EvnGoalCelebrationIsOver";
    public static EvnGoalCelebrationIsOver notifier = new EvnGoalCelebrationIsOver();

    public EvnGoalCelebrationIsOver( ) {
        name = NAME;
    }
    
}
#endregion

#region Goal
/// <summary>
/// Public fields carry the side and the isPenalty flag as passed.
/// </summary>
public class EvnGoalKeeperBallCatched : GameEvent {
    
    public const string NAME = "EvnGoalKeeperBallCatched";

    public TeamSide teamSide;
    public bool isPenalty;

    public EvnGoalKeeperBallCatched(TeamSide ts, bool isPenalty) {
        name = NAME;
        teamSide = ts;
        this.isPenalty = isPenalty;
    }
    
}

/// <summary>
/// Carries only a side, in a public field.
/// </summary>
public class EvnGoalKeeperStandAfterCatch : GameEvent {

    public const string NAME = "EvnGoalKeeperStandAfterCatch";

    public TeamSide teamSide;

    public EvnGoalKeeperStandAfterCatch(TeamSide ts) {
        name = NAME;
        teamSide = ts;
    }

}
#endregion

#region Set Pieces
/// <summary>
/// Same shape as EvnCornerShoot: a readonly side and leftSide flag with getters.
/// </summary>
public class EvnGoalKick : GameEvent {
    
    public const string NAME = "EvnGoalKick";
    private readonly TeamSide teamSide;
    private readonly bool leftSide;

    public EvnGoalKick( TeamSide teamSide, bool leftSide ) {
        name = NAME;
        this.teamSide = teamSide;
        this.leftSide = leftSide;
    }

    public TeamSide GetTeamSide() {
        return teamSide;
    }

    public bool IsLeftSide() {
        return leftSide;
    }
    
}
#endregion

#region Players

/// <summary>
/// Holds the injured player as a readonly reference.
/// </summary>
public class EvnInjury : GameEvent {
    
    public const string NAME = "EvnInjury";
    private readonly PlayerLogic playerInjured;

    public EvnInjury( PlayerLogic playerInjured ) {
        name = NAME;
        this.playerInjured = playerInjured;
    }

    public PlayerLogic GetPlayerInjured() {
        return playerInjured;
    }
    
}
#endregion

#region User Input Events

/// <summary>
/// Payload-free, with a shared notifier instance.
/// </summary>
public class EvnKickNow : GameEvent {
    public const string NAME = "EvnKickNow";
    
    public static EvnKickNow notifier = new EvnKickNow();
    public EvnKickNow() {
        name = NAME;
    }
}

#endregion

#region Async Events

/// <summary>
/// Payload-free and built per use, with no notifier.
/// </summary>
public class EvnMasterListReadFinished : GameEvent
{
    public const string NAME = "EvnMasterListReadFinished";
    public EvnMasterListReadFinished() {
        name = NAME;
    }
}
#endregion

#region SceneLoading Events
/// <summary>
/// Payload-free, with a shared notifier instance.
/// </summary>
public class EvnMatchSceneLoaded : GameEvent
{
 
    public const string NAME = "EvnMatchSceneLoaded";

    public static EvnMatchSceneLoaded notifier = new EvnMatchSceneLoaded();
    public EvnMatchSceneLoaded() {
        name = NAME;
    }

}
#endregion

#region Penalty branch game
/// <summary>
/// Payload-free, with a shared notifier instance.
/// </summary>
public class EvnMiniGameFinished : GameEvent {
    public const string NAME = "EvnMiniGameFinished";
    
    public static EvnMiniGameFinished notifier = new EvnMiniGameFinished();
    public EvnMiniGameFinished() {
        name = NAME;
    }
}

/// <summary>
/// Payload-free, with a shared notifier instance.
/// </summary>
public class EvnMiniGamePlayAgain : GameEvent {
    public const string NAME = "EvnMiniGamePlayAgain";
    
    public static EvnMiniGamePlayAgain notifier = new EvnMiniGamePlayAgain();
    
    public EvnMiniGamePlayAgain() {
        name = NAME;
    }
}
#endregion

#region Challenge Events
/// <summary>
/// Payload-free and built per use.
/// </summary>
public class EvnMissionChallengeCompleted : GameEvent
{
    public const string NAME = "EvnMissionChallengeCompleted";

    public EvnMissionChallengeCompleted()
    {
        name = NAME;
    }
}
#endregion

#region Set Pieces
/// <summary>
/// Wraps the ball's FieldLocation, stored as passed and returned by GetBallFieldPosition.
/// </summary>
public class EvnOutOfBounds : GameEvent {
    
    public const string NAME = "EvnOutOfBounds";
    FieldLocation ballFieldPosition;

    public EvnOutOfBounds( FieldLocation ballFieldPosition ) {
        name = NAME;
        this.ballFieldPosition = ballFieldPosition;
    }

    public FieldLocation GetBallFieldPosition() {
        return ballFieldPosition;
    }
}
#endregion

#region Pause Events
/// <summary>
/// Payload-free, with a shared notifier; paired with EvnPauseExit.
/// </summary>
public class EvnPauseEnter : GameEvent {
    
    public const string NAME = "EvnPauseEnter";
    
    public static EvnPauseEnter notifier = new EvnPauseEnter();
    
    public EvnPauseEnter() {
        name = NAME;
    }
}

/// <summary>
/// Payload-free, with a shared notifier; paired with EvnPauseEnter.
/// </summary>
public class EvnPauseExit : GameEvent {
    
    public const string NAME = "EvnPauseExit";

    public static EvnPauseExit notifier = new EvnPauseExit();

    public EvnPauseExit() {
        name = NAME;
    }
}
#endregion

#region Players Events
/// <summary>
/// Carries only a readonly side.
/// </summary>
public class EvnRedCardReceived : GameEvent {
    
    public const string NAME = "EvnRedCardReceived";
    private readonly TeamSide teamSide;


    public EvnRedCardReceived( TeamSide teamSide ) {
        name = NAME;
        this.teamSide = teamSide;
    }

    public TeamSide GetTeamSide() {
        return teamSide;
    }
    
}
#endregion

#region Penalty Events

/// <summary>
/// The target argument becomes the shooter and the source becomes sourcePlayer. The side is read
/// from the shooter inside the constructor, so a null target throws at construction, and the side
/// is fixed from then on.
/// </summary>
public class EvnPenalty : GameEvent {
    
    public const string NAME = "EvnPenalty";
    private readonly TeamSide teamSide;
    private readonly FoulSentence foulSentence;
    private readonly PlayerLogic sourcePlayer;
    private readonly PlayerLogic shooter;

    public EvnPenalty( FoulSentence foulSentence, PlayerLogic playerTarget, PlayerLogic playerSource ) {
        name = NAME;
        this.foulSentence = foulSentence;
        this.shooter = playerTarget;
        this.sourcePlayer = playerSource;
        this.teamSide = shooter.GetTeamSide();
    }

    public TeamSide GetTeamSide() {
        return teamSide;
    }

    public FoulSentence GetFoulSentence() {
        return foulSentence;
    }

    public PlayerLogic GetSourcePlayer() {
        return sourcePlayer;
    }

    public PlayerLogic GetShooter() {
        return shooter;
    }
    
}

/// <summary>
/// Same layout as EvnGoal, with the side supplied by the caller.
/// </summary>
public class EvnPenaltyGoal : GameEvent {
    
    public const string NAME = "EvnPenaltyGoal";
    private TeamSide ts;
    private readonly PlayerLogic playerGoalOwner;


    public EvnPenaltyGoal( TeamSide ts, PlayerLogic playerGoalOwner ) {
        name = NAME;
        this.ts = ts;
        this.playerGoalOwner = playerGoalOwner;
    }

    public TeamSide GetTeamSide() {
        return ts;
    }

    public PlayerLogic GetPlayerGoalOwner() {
        return playerGoalOwner;
    }
    
}

/// <summary>
/// Carries only a side, read through GetTeamSide.
/// </summary>
public class EvnPenaltyMiss : GameEvent {
    
    public const string NAME = "EvnPenaltyMiss";
    
    private TeamSide ts;
    

    public EvnPenaltyMiss( TeamSide ts ) {
        name = NAME;
        this.ts = ts;
    }

    public TeamSide GetTeamSide() {
        return ts;
    }
    
}

/// <summary>
/// Carries only a side, read through GetTeamSide.
/// </summary>
public class EvnPenaltyShooted : GameEvent {
    
    public const string NAME = "EvnPenaltyShooted";
    
    private TeamSide teamSide;
    
    public EvnPenaltyShooted( TeamSide ts ) {
        name = NAME;
        teamSide = ts;
    }

    public TeamSide GetTeamSide() {
        return teamSide;
    }

}
#endregion

#region MatchConfig Events

/// <summary>
/// Payload-free, with a shared notifier instance.
/// </summary>
public class EvnPlayerEmblemChanged : GameEvent {

    public const string NAME = "EvnPlayerEmblemChanged";

    public static EvnPlayerEmblemChanged notifier = new EvnPlayerEmblemChanged();

    public EvnPlayerEmblemChanged() {
        name = NAME;
    }
}
#endregion

#region MatchConfig Events
/// <summary>
/// Payload-free, with a shared notifier instance.
/// </summary>
public class EvnPlayerShirtChanged : GameEvent {

    public const string NAME = "EvnPlayerShirtChanged";

    public static EvnPlayerShirtChanged notifier = new EvnPlayerShirtChanged();

    public EvnPlayerShirtChanged() {   
        name = NAME;
    }
    
}
#endregion

#region Match Events
/// <summary>
/// Payload-free and built per use.
/// </summary>
public class EvnPreStartMatch : GameEvent {
    public const string NAME = "EvnPreStartMatch";
    
    public EvnPreStartMatch() {
        name = NAME;
    }
	
}
#endregion

#region Store
/// <summary>
/// Payload-free, with a shared notifier instance.
/// </summary>
public class EvnPrizeScreenClose : GameEvent {
    
    public const string NAME = "EvnPrizeScreenClose";
    
    public static EvnPrizeScreenClose notifier = new EvnPrizeScreenClose();
    
    public EvnPrizeScreenClose( ) {
        name = NAME;
    }
    
}
#endregion

#region Replay Events
/// <summary>
/// Payload-free, with a shared notifier instance.
/// </summary>
public class EvnReplayFinished : GameEvent {
    
    public const string NAME = "EvnReplayFinished";
    
    public static EvnReplayFinished notifier = new EvnReplayFinished();

    public EvnReplayFinished( ) {
        name = NAME;
    }
    
}

/// <summary>
/// Payload-free, with a shared notifier; paired with EvnReplayModeExit.
/// </summary>
public class EvnReplayModeEnter : GameEvent {
    
    public const string NAME = "EvnReplayModeEnter";
    
    public static EvnReplayModeEnter notifier = new EvnReplayModeEnter();
    
    public EvnReplayModeEnter() {
        name = NAME;
    }
}

/// <summary>
/// Payload-free, with a shared notifier; paired with EvnReplayModeEnter.
/// </summary>
public class EvnReplayModeExit : GameEvent {
    
    public const string NAME = "EvnReplayModeExit";

    public static EvnReplayModeExit notifier = new EvnReplayModeExit();

    public EvnReplayModeExit() {
        name = NAME;
    }

}
#endregion

#region SceneLoading Events
/// <summary>
/// Payload-free, with a shared notifier instance.
/// </summary>
public class EvnSceneLoaded : GameEvent
{
    
    public const string NAME = "EvnSceneLoaded";

    public static EvnSceneLoaded notifier = new EvnSceneLoaded();
    public EvnSceneLoaded() {
        name = NAME;
    }
	
}
#endregion

#region Shoot To Goal
/// <summary>
/// Public fields give the point where the ball meets a goal, the side that point belongs to, and
/// ballETA, each stored as passed.
/// </summary>
public class EvnShootToGoal : GameEvent {
    public const string NAME = "EvnShootToGoal";
    
    public Vector3 collisionPointWithGoal;
    public TeamSide collisionPointWithGoalTeamSide;
    public float ballETA;
    
    public EvnShootToGoal(Vector3 collisionPointWithGoal, TeamSide collisionPointWithGoalTeamSide, float ballETA) {
        name = NAME;
        this.collisionPointWithGoal = collisionPointWithGoal;
        this.collisionPointWithGoalTeamSide = collisionPointWithGoalTeamSide;
        this.ballETA = ballETA;
    }
}
#endregion

#region FlyingObjects
/// <summary>
/// Carries the FlyingObjectTypes value in a public field.
/// </summary>
public class EvnShowFlyingObjects : GameEvent {
    public const string NAME = "EvnShowFlyingObjects";
    
    public FlyingObjectTypes flyingObjectType;
    
    public EvnShowFlyingObjects(FlyingObjectTypes flyingObjectType) {
        name = NAME;
        this.flyingObjectType = flyingObjectType;
    }
}
#endregion

/// <summary>
/// Carries only a side, private and read through GetTeamSide.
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
/// Payload-free, with a shared notifier instance.
/// </summary>
public class EvnStartCelebration : GameEvent
{
    public const string NAME = "EvnStartCelebration";

    public EvnStartCelebration()
    {
        name = NAME;
    }

    public static EvnStartCelebration notifier = new EvnStartCelebration();
}

/// <summary>
/// Payload-free, with a shared notifier instance.
/// </summary>
public class EvnStartGoalCelebration : GameEvent
{
    public const string NAME = "EvnStartGoalCelebration";

    public EvnStartGoalCelebration()
    {
        name = NAME;
    }

    public static EvnStartGoalCelebration notifier = new EvnStartGoalCelebration();
}

/// <summary>
/// Payload-free and built per use, unlike EvnPreStartMatch's siblings that have notifiers.
/// </summary>
public class EvnStartMatch : GameEvent
{
    public const string NAME = "EvnStartMatch";

    public EvnStartMatch()
    {
        name = NAME;
    }
}

/// <summary>
/// Carries only a readonly side.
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
/// Payload-free, with a shared notifier; EvnStopReplay has the same shape.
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

/// <summary>
/// Payload-free, with a shared notifier instance.
/// </summary>
public class EvnStopReplay : GameEvent
{
    public const string NAME = "EvnStopReplay";

    public EvnStopReplay()
    {
        name = NAME;
    }

    public static EvnStopReplay notifier = new EvnStopReplay();
}

/// <summary>
/// Payload-free and built per use.
/// </summary>
public class EvnSubstitutionComplete : GameEvent
{
    public const string NAME = "EvnSubstitutionComplete";

    public EvnSubstitutionComplete()
    {
        name = NAME;
    }
}

/// <summary>
/// Carries a private side read through GetTeamSide.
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

/// <summary>
/// Payload-free, with a shared notifier instance.
/// </summary>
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
/// Unlike EvnSweepSteal, the side is a public field that holders can overwrite.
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

/// <summary>
/// Payload-free, with a shared notifier instance.
/// </summary>
public class EvnTackleNow : GameEvent
{
    public const string NAME = "EvnTackleNow";

    public EvnTackleNow()
    {
        name = NAME;
    }

    public static EvnTackleNow notifier = new EvnTackleNow();
}

/// <summary>
/// Payload-free, with a shared notifier instance.
/// </summary>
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
/// The constructor takes side, zPos, then leftSide, a different order from the fields; all three
/// are readonly with getters.
/// </summary>
public class EvnThrowIn : GameEvent
{
    public const string NAME = "EvnThrowIn";

    private readonly TeamSide teamSide;
    private readonly bool leftSide;
    private readonly float zPos;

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

/// <summary>
/// Payload-free and built per use.
/// </summary>
public class EvnTimeOver : GameEvent
{
    public const string NAME = "EvnTimeOver";

    public EvnTimeOver()
    {
        name = NAME;
    }
}

/// <summary>
/// Payload-free, with a shared notifier instance.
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

/// <summary>
/// Payload-free, with a shared notifier; EvnWantToStopReplay is its counterpart.
/// </summary>
public class EvnWantToStartReplay : GameEvent
{
    public const string NAME = "EvnWantToStartReplay";

    public EvnWantToStartReplay()
    {
        name = NAME;
    }

    public static EvnWantToStartReplay notifier = new EvnWantToStartReplay();
}

/// <summary>
/// Payload-free, with a shared notifier instance.
/// </summary>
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
/// <summary>
/// Payload-free and built per use.
/// </summary>
public class EvnDragPlayerBegin : GameEvent
{
	public const string NAME = "EvnDragPlayerBegin";
	

	public EvnDragPlayerBegin(){ name = NAME; }
}

/// <summary>
/// Carries the successfull flag as a public field set by the constructor.
/// </summary>
public class EvnDragPlayerEnd : GameEvent
{
	public const string NAME = "EvnDragPlayerEnd";
	
	public bool successfull;

	public EvnDragPlayerEnd(bool successfull){ name = NAME; this.successfull = successfull; }
}

/// <summary>
/// Payload-free and built per use.
/// </summary>
public class EvnNextTutorial : GameEvent
{
	public const string NAME = "EvnNextTutorial";
	

	public EvnNextTutorial(){ name = NAME; }
}

/// <summary>
/// Payload-free and built per use.
/// </summary>
public class EvnNextTutorialDialog : GameEvent
{
	public const string NAME = "EvnNextTutorialDialog";


	public EvnNextTutorialDialog() { name = NAME; }
}

public class EvnRetryTutorial : GameEvent
{
	public const string NAME = "EvnRetryTutorial";
	/// <summary>
	/// Shared instance reused for every retry.
	/// </summary>
	public static EvnRetryTutorial notifier = new EvnRetryTutorial();

	public EvnRetryTutorial(){ name = NAME; }
}

/// <summary>
/// Payload-free and built per use.
/// </summary>
public class EvnTutorialMistakeDialog : GameEvent
{
	public const string NAME = "EvnTutorialMistakeDialog";


	public EvnTutorialMistakeDialog() { name = NAME; }
}

/// <summary>
/// Payload-free and built per use.
/// </summary>
public class EvnTutorialTimeOut : GameEvent
{
	public const string NAME = "EvnTutorialTimeOut";
	

	public EvnTutorialTimeOut(){ name = NAME; }
}
#endregion
