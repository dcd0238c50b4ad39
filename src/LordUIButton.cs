using System;
using UnityEngine.UI;

/// <summary>
/// The game's button. A click runs BeforeTransitionCallback and then, when transitionName is set,
/// that LordUI transition.
/// </summary>
public class LordUIButton : Button
{
    public string transitionName;

    public Action BeforeTransitionCallback;

    void Awake()
    {
        onClick.AddListener(OnButtonClick);
    }

    void OnButtonClick()
    {
        if (BeforeTransitionCallback != null)
            BeforeTransitionCallback();
        if (!string.IsNullOrEmpty(transitionName))
            MonoBehaviorSingleton<LordUIManager>.Instance.ExecuteTransition(transitionName);
    }
}
