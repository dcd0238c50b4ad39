/// <summary>
/// A ScaleEffect that keeps going: each finished grow is followed by a shrink and the other way
/// round, while enabled.
/// </summary>
public class LoopScaleEffect : ScaleEffect
{
    bool growing;

    public override void ScaleUp()
    {
        growing = true;
        base.ScaleUp();
    }

    public override void ScaleDown()
    {
        growing = false;
        base.ScaleDown();
    }

    protected override void ScaleAnimationEnded()
    {
        if (!enabled)
            return;
        if (growing)
            ScaleDown();
        else
            ScaleUp();
    }
}
