/*
 * Forwards the pack animation's open and exit events to callbacks assigned by its owner, skipping
 * any that are unset; BoosterPackScreen uses them to show the deck and hide the pack.
 */
using UnityEngine;

public class PackSpriteAnimation : MonoBehaviour
{  
    public EventCallback OnOpenEvent;
    public EventCallback OnExitEvent;
    public delegate void EventCallback();


    public void OpenEvent()
    {
        if (OnOpenEvent != null)
        {
            OnOpenEvent();
        }
    }

    public void ExitEvent()
    {
        if (OnExitEvent != null)
        {
            OnExitEvent();
        }
    }
}
