/*
 * Relays an animation event to the OnEvent callback when one is assigned.
 */
using UnityEngine;

public class BackgroundSpriteAnimation : MonoBehaviour
{
    public delegate void EventCallback();
    public EventCallback OnEvent;
    
    public void AnimationEvent()
    {
        if (OnEvent != null)
        {
            OnEvent();
        }
    }
}
