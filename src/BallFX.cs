/// <summary>
/// Special-kick ball effects; Ball.ActivateFX uses each value's number as an index into fxObjects.
/// </summary>
public enum BallFX
{
    FireBall,
    Ice,
    Electricty,
    Plasma,
    BlueFire
}
