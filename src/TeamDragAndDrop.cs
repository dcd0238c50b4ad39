/*
 * Lets the player drag a portrait with the pointer and reports start, move and end through three
 * parameterless delegates, whose listeners read PortraitDragged and StartPosition and may call
 * ResetDrag. Only one portrait moves at a time, and validDrag gates the move and end handlers.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TeamDragAndDrop : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public ScrollRect scrollRect;

    public delegate void DragDelegate();

    protected LordUICanvas canvasParent;
    protected PlayerPortraitElement portraitDragged;
    protected Vector3 startPosition;
    protected Vector2 dragPosition;
    protected Vector3 dragOffset;
    protected bool validDrag;

    public DragDelegate OnDragStart;
    public DragDelegate OnDragUpdate;
    public DragDelegate OnDragEnd;

    public PlayerPortraitElement PortraitDragged
    {
        get { return portraitDragged; }
    }

    public Vector3 StartPosition
    {
        get { return startPosition; }
    }

    private void Start()
    {
        canvasParent = MonoBehaviorSingleton<LordUIManager>.Instance.GetParentCanvas(this.gameObject);
        validDrag = false;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // A drag already held, or a scroll list still coasting, blocks a new drag so that
        // scrolling and dragging do not fight.
        if (portraitDragged != null || (scrollRect != null && scrollRect.velocity != Vector2.zero))
        {
            return;
        }
        
        // The portrait component is looked up on the parent of the object the pointer hit;
        // anything else leaves validDrag false, so the later handlers do nothing.
        portraitDragged = eventData.pointerCurrentRaycast.gameObject.transform.parent.GetComponent<PlayerPortraitElement>();
        if (portraitDragged == null)
        {
            validDrag = false;
            return;
        }

        MonoBehaviorSingleton<GameEventDispatcher>.Instance.Dispatch(this, new EvnDragPlayerBegin());

        validDrag = true;
        startPosition = portraitDragged.transform.position;
        portraitDragged.transform.SetAsLastSibling();
        UpdateDragObjectPosition(eventData.position);

        // The offset from the pointer's world point to the portrait keeps the grab point under the
        // pointer in later updates.
        dragOffset = startPosition - canvasParent.transform.TransformPoint(dragPosition);
        portraitDragged.transform.position += dragOffset;

        if (OnDragStart != null)
        {
            OnDragStart();
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!validDrag)
        {
            return;
        }

        UpdateDragObjectPosition(eventData.position);

        if (OnDragUpdate != null)
        {
            OnDragUpdate();
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!validDrag)
        {
            return;
        }

        validDrag = false;

        // Listeners run before portraitDragged is cleared, so ResetDrag and PortraitDragged still
        // work inside OnDragEnd.
        if (OnDragEnd != null)
        {
            OnDragEnd();
        }

        portraitDragged = null;
    }

    protected void UpdateDragObjectPosition(Vector3 eventPosition)
    {
        // Maps the screen point through the canvas camera into canvas space, then converts it to
        // world space.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasParent.transform as RectTransform, eventPosition, canvasParent.canvas.worldCamera, out dragPosition);
        portraitDragged.transform.position = canvasParent.transform.TransformPoint(dragPosition) + dragOffset;
    }

    public void ResetDrag()
    {
        portraitDragged.transform.position = startPosition;
    }
}
