/*
 * Relays a UI begin-drag to BeginDragCallback when one is set, without passing the event data.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TeamScreenDragEvents : MonoBehaviour, IBeginDragHandler
{
    public delegate void DragCallback();
    public DragCallback BeginDragCallback;

    public void OnBeginDrag(PointerEventData data)
    {
        if (BeginDragCallback != null)
        {
            BeginDragCallback();
        }
    }
}
