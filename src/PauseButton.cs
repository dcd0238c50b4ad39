/*
 * A singleton pause button that pauses the match when pressed and is shown or hidden by turning
 * its child images on or off.
 */
using UnityEngine.UI;

public class PauseButton : MonoBehaviorSingleton<PauseButton>
{
    private Image[] imgs;

    /// <summary>
    /// Caches every child Image once, so Show and Hide only switch renderers and the object itself
    /// stays active.
    /// </summary>
    void Awake()
    {
        base.Awake();
        imgs = GetComponentsInChildren<Image>();
    }

    public void OnPress () 
	{
		MonoBehaviorSingleton<MatchManager>.Instance.SetPause(true);
    }

    public void Show()
    {
        for (int i = 0; i < imgs.Length; ++i)
        {
            imgs[i].enabled = true;
        }
    }

    public void Hide()
    {
        for (int i = 0; i < imgs.Length; ++i)
        {
            imgs[i].enabled = false;
        }
    }
}
