/*
 * Drag handler that moves a player portrait or canned XP item with the pointer in canvas space and
 * reports start, update and end through optional callbacks. A drag starts only when nothing else
 * is being dragged and any linked ScrollRect is at rest. The element is the parent of the object
 * under the pointer, and OnValidDrag may replace it with another transform. ElementDragged stays
 * set until the end callbacks have run, so they can call ResetDrag to send it back to
 * StartPosition.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UpgradeDragAndDrop : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	public delegate Transform ValidDragDelegate(Transform currentElement);

	public ScrollRect scrollRect;

	protected LordUICanvas canvasParent;

	protected Transform elementDragged;

	protected Vector3 startPosition;

	protected Vector2 dragPosition;

	protected Vector3 dragOffset;

	protected bool validDrag;

	public Action OnDragStart;

	public Action OnDragUpdate;

	public Action OnDragEnd;

	public ValidDragDelegate OnValidDrag;

	public Transform ElementDragged => elementDragged;

	public Vector3 StartPosition => startPosition;

	private void Start()
	{
		canvasParent = MonoBehaviorSingleton<LordUIManager>.Instance.GetParentCanvas(base.gameObject);
		validDrag = false;
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		// A second drag is ignored while one is in progress, and so is any drag started while the
		// scroll view is still moving.
		if (!(elementDragged != null))
		{
			if (!(scrollRect != null) || !(scrollRect.velocity != Vector2.zero))
			{
				elementDragged = eventData.pointerCurrentRaycast.gameObject.transform.parent;
				if (elementDragged == null)
				{
					validDrag = false;
				}
				else if (elementDragged.GetComponent<PlayerPortraitElement>() != null)
				{
					validDrag = true;
				}
				else if (elementDragged.GetComponent<CannedXpItem>() != null)
				{
					validDrag = true;
				}
				if (!validDrag)
				{
					elementDragged = null;
					return;
				}
				// startPosition is taken before OnValidDrag can swap in another transform, so
				// ResetDrag moves that transform to the original element's spot.
				startPosition = elementDragged.transform.position;
				if (OnValidDrag != null)
				{
					elementDragged = OnValidDrag(elementDragged);
				}
				// Moving the element to last sibling draws it above its siblings while it is being
				// dragged.
				elementDragged.transform.SetAsLastSibling();
				UpdateDragObjectPosition(eventData.position);
				// dragOffset is the gap between the element and the pointer at drag start; adding
				// it on later moves keeps the element at the same distance from the pointer
				// instead of jumping to it.
				dragOffset = startPosition - canvasParent.transform.TransformPoint(dragPosition);
				elementDragged.transform.position += dragOffset;
				OnDragStart?.Invoke();
			}
		}
	}

	public void OnDrag(PointerEventData eventData)
	{
		if (validDrag)
		{
			UpdateDragObjectPosition(eventData.position);
			OnDragUpdate?.Invoke();
		}
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		if (validDrag)
		{
			validDrag = false;
			OnDragEnd?.Invoke();
			elementDragged = null;
		}
	}

	protected void UpdateDragObjectPosition(Vector3 eventPosition)
	{
		// The screen point is mapped into the parent canvas rect using the canvas camera and then
		// back to world space, so the element follows the pointer in any canvas render mode.
		RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasParent.transform as RectTransform, eventPosition, canvasParent.canvas.worldCamera, out dragPosition);
		elementDragged.transform.position = canvasParent.transform.TransformPoint(dragPosition) + dragOffset;
	}

	public void ResetDrag()
	{
		elementDragged.transform.position = startPosition;
	}
}
