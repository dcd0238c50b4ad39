/*
 * Reports whether the pointer is at or above the bottom edge of this RectTransform, using world
 * corners captured once in Start.
 */
using UnityEngine;

public class NoInputArea : MonoBehaviour
{
    private Camera cam;

    private RectTransform rectTransform;

    private Vector3[] corners = new Vector3[4];

    private void Start()
    {
        rectTransform = base.transform as RectTransform;
        rectTransform.GetWorldCorners(corners);
        // The camera is looked up beneath this object's grandparent.
        cam = base.transform.parent.parent.GetComponentInChildren<Camera>();
    }

    public bool IsMouseOverArea()
    {
        Vector3 mousePosition = Input.mousePosition;
        // ScreenToWorldPoint needs a depth, which here is 10 units in front of the camera.
        mousePosition.z = 10f;
        mousePosition = cam.ScreenToWorldPoint(mousePosition);
        // corners[0] is the bottom-left corner. The horizontal position and the top edge are
        // ignored.
        return mousePosition.y >= corners[0].y;
    }
}
