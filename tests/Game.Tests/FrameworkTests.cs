/*
 * Checks core pieces on their own: event dispatch by name, reuse of pooled objects, the ranges of
 * random draws, and countdown text formats.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class FrameworkTests
{
    class TestEvent : GameEvent
    {
        /// <summary>
        /// The name set here is the key under which listeners for this event are registered.
        /// </summary>
        public TestEvent() { name = "TestEvent"; }
    }

    [Fact]
    public void DispatchReachesEveryListenerOfTheEventNameOnly()
    {
        EngineHost.Reset();
        GameEventDispatcher dispatcher = MonoBehaviorSingleton<GameEventDispatcher>.Instance;
        List<string> heard = new List<string>();
        // Kept in a variable so that the same delegate can be passed to RemoveListener.
        OnGameEvent a = (s, e) => heard.Add("a");
        dispatcher.AddListener("TestEvent", a, "A");
        dispatcher.AddListener("TestEvent", (s, e) => heard.Add("b"), "B");
        dispatcher.AddListener("OtherEvent", (s, e) => heard.Add("other"), "C");

        dispatcher.Dispatch(this, new TestEvent());
        dispatcher.RemoveListener("TestEvent", a, "A");
        dispatcher.Dispatch(this, new TestEvent());

        // The first dispatch reaches a and b but not the OtherEvent listener; after a is removed,
        // the second reaches only b.
        Assert.Equal(new[] { "a", "b", "b" }, heard);
    }

    [Fact]
    public void ReturnedPoolObjectIsReusedByTheNextRetrieve()
    {
        EngineHost.Reset();
        PoolManager manager = MonoBehaviorSingleton<PoolManager>.Instance;
        // GetPool finds the pool by this prefab's name.
        manager.prefabs = new[] { new GameObject("Item") };
        Pool pool = manager.GetPool("Item");

        PoolGameObject first = pool.Retrieve();
        first.Return();
        // Return deactivates the object, and the next Retrieve hands the same object back active.
        Assert.False(first.gameObject.activeSelf);
        PoolGameObject second = pool.Retrieve();

        Assert.Same(first, second);
        Assert.True(second.gameObject.activeSelf);
        // With the only pooled object in use, a further Retrieve gives a different object.
        Assert.NotSame(second, pool.Retrieve());
    }

    [Fact]
    public void RandomTablePicksStayInTheirRanges()
    {
        for (int i = 0; i < 2000; i++)
        {
            float f = RandomTable.GetRandom();
            Assert.True(f >= 0f && f < 1f);
            Assert.InRange(RandomTable.GetRandom(-1f, 1f), -1f, 1f);
            int n = RandomTable.GetRandom(0, 7);
            // The integer overload excludes its upper bound, so (0, 7) gives 0 to 6.
            Assert.InRange(n, 0, 6);
        }
    }

    [Fact]
    public void DateHelpersFormatCountdowns()
    {
        // 3725 seconds is 1 h 2 min 5 s; below an hour, the hours are left out; a negative value
        // shows as 00:00.
        Assert.Equal("01:02:05", DateUtil.FormatTimeHMSCountdown(3725));
        Assert.Equal("02:05", DateUtil.FormatTimeHMSCountdown(125));
        Assert.Equal("00:00", DateUtil.FormatTimeHMSCountdown(-5));
        // 2 days, 3 hours and 10 seconds gives "2d 3h", with the seconds dropped.
        Assert.Equal("2d 3h", DateUtil.FormatTimeToSmallDHMS(2 * DateTimeConstants.SECS_PER_DAY + 3 * 3600 + 10));
        Assert.Equal("1:02:05", StringUtil.IntToHMS(3725));
    }
}
