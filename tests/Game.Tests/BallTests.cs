using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BallTests
{
    /// <summary>
    /// Steps the ball from FixedUpdate as MatchManager does, and keeps where it was after each step.
    /// </summary>
    class BallStepper : MonoBehaviour
    {
        public readonly List<KeyValuePair<float, Vector3>> samples = new List<KeyValuePair<float, Vector3>>();
        /// <summary>
        /// Sums fixedDeltaTime from zero. No frame runs before the shot is fired, so each key is
        /// the time since the kick.
        /// </summary>
        float time;

        void FixedUpdate()
        {
            Ball.Instance.UpdateLogic();
            time += Time.fixedDeltaTime;
            samples.Add(new KeyValuePair<float, Vector3>(time, Ball.Instance.Position));
        }
    }

    static Ball NewBall(Vector3 pos)
    {
        Ball ball = new GameObject("Ball").AddComponent<Ball>();
        ball.InitMatch();
        ball.SetPosition(pos);
        return ball;
    }

    static PlayerLogic NewPlayer(string name, Vector3 pos)
    {
        // Kept inactive: the ball needs only where the player stands.
        GameObject go = new GameObject(name);
        go.SetActive(false);
        go.transform.position = pos;
        return go.AddComponent<PlayerLogic>();
    }

    [Fact]
    public void KickedBallFollowsItsPredictionIntoTheAimedGoalCell()
    {
        EngineHost.Reset();
        Ball ball = NewBall(new Vector3(3f, 0.2f, -8f));
        BallStepper stepper = new GameObject("Stepper").AddComponent<BallStepper>();

        Vector3 target = GoalInfo.GetGoalSection(TeamSide.Team2, GoalCol.Left, GoalRow.Top);
        const float magnus = 0.6f;
        BallPredictInfo info;
        // The returned velocity must keep the requested speed of 40 to two decimals, and its end
        // point must equal the target exactly.
        Assert.True(BallPredict.PredictShootVelocity(ball.Position, target, 40f, magnus, 5f, out info));
        Assert.Equal(40f, info.velocity.magnitude, 2);
        Assert.Equal(target, info.endPosition);

        Vector3 start = ball.Position;
        // This acceleration comes from the start-to-target direction and the magnus value. It lets
        // PositionAt rebuild the curve at each sample time.
        Vector3 acc = BallPredict.GetAcceleration(target - start, magnus);
        ball.ShootToGoal(null, info.velocity, target, info.time, magnus, false);
        Assert.Equal(Ball.Movement.Shoot, ball.MovementMode);

        int frames = 0;
        // Runs until the newest sample is half a second past the predicted arrival, so the ball
        // has crossed the line. The 1000-frame cap makes the test fail rather than hang if samples
        // stop growing.
        while (stepper.samples.Count == 0 || stepper.samples[stepper.samples.Count - 1].Key < info.time + 0.5f)
        {
            EngineHost.RunFrame();
            Assert.True(++frames < 1000);
        }

        // Every step until the aimed time lies on the predicted curve.
        KeyValuePair<float, Vector3> atEta = stepper.samples[0];
        foreach (KeyValuePair<float, Vector3> s in stepper.samples)
        {
            // After the predicted arrival the ball is no longer held to the curve. atEta is left
            // as the last sample at or before that time.
            if (s.Key > info.time)
            {
                break;
            }
            Assert.True(Vector3.Distance(BallPredict.PositionAt(start, info.velocity, acc, s.Key), s.Value) < 0.01f);
            atEta = s;
        }
        Vector3 reached = BallPredict.PositionAt(start, info.velocity, acc, info.time);
        Assert.True(Vector3.Distance(target, reached) < 0.01f);
        // atEta can fall up to one fixed step short of the arrival time, so it only has to be
        // within 1.5 of the target. The analytic point must be within 0.01.
        Assert.True(Vector3.Distance(target, atEta.Value) < 1.5f);

        GoalCol col;
        GoalRow row;
        GoalInfo.ClassifyGoalPoint(reached, out col, out row);
        Assert.Equal(GoalCol.Left, col);
        Assert.Equal(GoalRow.Top, row);

        // Past the line the ball is in Team2's goal, held by the net.
        Assert.True(Field.Instance.IsPositionInGoal(ball.Position));
        // By now half a second has passed since arrival, so this checks where the ball ended up.
        Assert.Equal(FieldLocation.Area2, ball.GetFieldPosition());
    }

    [Fact]
    public void PassGivesTheBallToTheReceiverAndKeepsThePasserAsLastOwner()
    {
        EngineHost.Reset();
        Ball ball = NewBall(Vector3.zero);
        new GameObject("Stepper").AddComponent<BallStepper>();
        PlayerLogic passer = NewPlayer("Passer", new Vector3(0f, 0f, 0f));
        PlayerLogic receiver = NewPlayer("Receiver", new Vector3(6f, 0f, -8f));
        List<PlayerLogic> owners = new List<PlayerLogic>();
        // Logs every owner change, including the null owner while the ball is loose.
        GameEventDispatcher.Instance.AddListener(EvnBallChangeOwner.NAME, (s, e) => owners.Add(((EvnBallChangeOwner)e).playerBallOwner), "test");

        ball.SetPlayerOwner(passer);
        Assert.Same(passer, ball.GetBallPlayerOwner());

        ball.MagneticPass(passer, receiver, 20f, 1f);
        Assert.Null(ball.GetBallPlayerOwner());
        Assert.True(ball.IsLoose());

        float maxHeight = 0f;
        // Stops as soon as someone owns the ball, or after 90 frames. The highest y reached must
        // exceed 0.9, which shows the pass left the ground.
        for (int i = 0; i < 90 && ball.GetBallPlayerOwner() == null; i++)
        {
            EngineHost.RunFrame();
            maxHeight = Mathf.Max(maxHeight, ball.Position.y);
        }

        Assert.Same(receiver, ball.GetBallPlayerOwner());
        Assert.Same(passer, ball.GetLastPlayerOwner());
        // Exactly three changes: the passer when given the ball, null at the pass, and the
        // receiver at the catch.
        Assert.Equal(new PlayerLogic[] { passer, null, receiver }, owners);
        Assert.True(maxHeight > 0.9f);
        Assert.True(Vector3Ex.DistanceXZ(ball.Position, receiver.Position) < 1f);
    }
}
