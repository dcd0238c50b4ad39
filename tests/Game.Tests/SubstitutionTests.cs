/*
 * Checks that a substitution chosen in the pause screen's switch-player panel waits until the
 * restart after a goal. While play goes on, the swap is only flagged as pending. After the goal,
 * celebration and replay, the two players have changed places in the team's lists and the flag is
 * cleared. The player who left is inactive, and the one who came on moves from the kick-off spot.
 */
using UnityEngine;
using Xunit;

public class SubstitutionTests
{
    [Fact]
    public void APlayerSwappedInTheSwitchPlayerPanelComesOnAtTheRestartAfterAGoal()
    {
        // In the pause screen's switch-player panel: the first field player for the second of the bench.
        StartTests.PlayIntoCupMatch("click pauseTransitionButton\nclick PauseScreen/switchPlayerButton\nclick portrait1/button\nclick portrait8/button\n"
            + "click okButton\nclick PauseScreen/resumeButton\nframes 5\n");
        // The two players are taken before the swap is applied, so the checks after the goal can
        // compare them by identity.
        Team team1 = TeamManager.Instance.GetTeam1();
        PlayerLogic playerOut = team1.GetPlayers()[0];
        PlayerLogic playerIn = team1.GetAlternatePlayers()[1];
        Assert.True(MatchManager.Instance.IsCurrentStatePlaying());
        // Play has resumed with the swap flagged but not yet applied.
        Assert.True(MatchManager.Instance.mustDoSubstitution);

        // A goal, its celebration and replay, then the restart.
        Ball.Instance.SetPlayerOwner(null);
        // Placed just in front of Team1's goal position and already free of any owner, the ball
        // counts as a goal within the next 30 frames.
        Ball.Instance.transform.position = Field.Instance.GetGoalPos(TeamSide.Team1) + new Vector3(0f, 0.2f, 0.5f);
        EngineHost.RunFrames(30);
        Assert.Equal(MatchStateType.Goal, MatchManager.Instance.currentStateType);
        // Capped at 3000 frames so a match that never returns to play fails the assertion below
        // rather than hanging.
        for (int i = 0; i < 3000 && !MatchManager.Instance.IsCurrentStatePlaying(); i++)
            EngineHost.RunFrame();
        Assert.True(MatchManager.Instance.IsCurrentStatePlaying());

        // The swap exchanged slots: the bench player is now field player 0, and the one who left
        // is now reserve 1.
        Assert.Same(playerIn, team1.GetPlayers()[0]);
        Assert.Same(playerOut, team1.GetAlternatePlayers()[1]);
        Assert.False(MatchManager.Instance.mustDoSubstitution);
        Assert.False(playerOut.gameObject.activeSelf);
        // The kick-off spot is recorded so the next assertion can show the incoming player moves
        // from it once play runs.
        Vector3 kickOffPlace = playerIn.Position;
        EngineHost.RunFrames(60);
        Assert.True(playerIn.gameObject.activeSelf);
        Assert.NotEqual(kickOffPlace, playerIn.Position);
    }
}
