using UnityEngine;

/// <summary>
/// Hooks of a LordUITransitionPro on the same object: told when the transition and its tween
/// start, each tween step (normalized time 0..1), and when they end.
/// </summary>
public abstract class LordUITransitionCustomTween : MonoBehaviour
{
    public abstract void OnTransitionStart();

    public abstract void OnTweenStart();

    public abstract void OnUpdate(float normalizedTime);

    public abstract void OnTweenEnd();

    public abstract void OnTransitionEnd();

    protected abstract void OnGetPropertiesList();
}
