/*
 * Runs ScaleEffect and TranslateEffect frame by frame through EngineHost and checks their
 * transforms partway through and at the end.
 */
using UnityEngine;
using Xunit;

public class EffectsTests
{
    [Fact]
    public void ScaleUpGrowsOverFramesToTheModifiedTarget()
    {
        EngineHost.Reset();
        ScaleEffect effect = new GameObject("Icon").AddComponent<ScaleEffect>();
        effect.SetScaleModifier(0.8f);
        effect.ScaleUp();

        EngineHost.RunFrames(4);
        float midway = effect.transform.localScale.x;
        // After four frames the scale lies strictly between 1 and 1.04, which shows that it grows
        // over several frames.
        Assert.InRange(midway, 1.0001f, 1.0399f);

        EngineHost.RunFrames(10);
        // A scale modifier of 0.8 gives a ScaleUp target of 1.04 and a ScaleDown target of 0.8.
        Assert.Equal(1.04f, effect.transform.localScale.x, 4);

        effect.ScaleDown();
        EngineHost.RunFrames(10);
        Assert.Equal(0.8f, effect.transform.localScale.x, 4);
    }

    [Fact]
    public void TranslateReachesItsDestinationInAThirdOfASecondEvenWhenPaused()
    {
        EngineHost.Reset();
        // The time scale is zeroed before the move starts; the move still finishes within eleven
        // frames.
        Time.timeScale = 0f;
        TranslateEffect effect = new GameObject("Card").AddComponent<TranslateEffect>();
        effect.MoveToPosition(new Vector3(3f, 0f, 0f));

        EngineHost.RunFrames(5);
        // Partway after five frames, neither at the start nor at the destination.
        Assert.InRange(effect.transform.position.x, 0.5f, 2.9f);

        EngineHost.RunFrames(6);
        Assert.Equal(new Vector3(3f, 0f, 0f), effect.transform.position);
        Time.timeScale = 1f;
    }
}
