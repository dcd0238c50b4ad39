using System;
using UnityEngine;

/// <summary>
/// Target area of the movement part of a tutorial: OnPlayerEnter is called when the controlled
/// player walks into it.
/// </summary>
public class TutorialMovementArea : MonoBehaviour
{
    public Action OnPlayerEnter;

    void OnTriggerEnter(Collider other)
    {
        if (OnPlayerEnter != null && other.GetComponentInParent<PlayerLogic>() != null)
            OnPlayerEnter();
    }
}
