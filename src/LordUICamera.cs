/*
 * Fits a Unity camera's viewport to the current screen resolution, or to the on-screen bounds of a
 * UI RectTransform. Init caches the starting position, orthographic size and viewport rects, and
 * AutoAdjustByResolution restores them before recomputing, so repeated adjustments start from one
 * baseline instead of compounding. When following a UI rect, Update recomputes the viewport every
 * frame and can enable the camera only while that rect is active. Init must run first, because cam
 * is only assigned there.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class LordUICamera : MonoBehaviour
{
    public bool overlay;
    public bool useUIRectAsReference;
    public RectTransform uiRectReference;

    [HideInInspector]
    public Camera cam;
    public bool usePanelSortOrder = true;
    public LordUIPanelSortOrder panelSortOrder = LordUIPanelSortOrder.Plus1;
    public bool useRectVisibility = true;

    Vector3 originalPos;
    float originalOrthoSize;
    Rect originalPixelRect;
    Rect originalRect;
    /// <summary>
    /// Reused buffer that GetWorldCorners fills with the reference rect's four world-space corners
    /// on each call.
    /// </summary>
    Vector3[] referenceWorldCorners = new Vector3[4];

    public void Init()
    {
        cam = GetComponent<Camera>();
        if (!cam)
        {
            Debug.LogError("Missing camera component", this);
            return;
        }
        originalPos = transform.localPosition;
        originalOrthoSize = cam.orthographicSize;
        originalPixelRect = cam.pixelRect;
        originalRect = cam.rect;

        AutoAdjustByResolution();
    }

    public void AutoAdjustByResolution()
    {
        RestoreValues();
        AutoAdjustCamera();
    }

    void RestoreValues()
    {
        transform.localPosition = originalPos;
        cam.orthographicSize = originalOrthoSize;
        cam.pixelRect = originalPixelRect;
        cam.rect = originalRect;
    }

    public void Update()
    {
        if (useUIRectAsReference && uiRectReference)
        {
            AutoAdjustCamera();
            if (useRectVisibility)
                cam.enabled = uiRectReference.gameObject.activeInHierarchy;
        }
    }

    public void AutoAdjustCamera()
    {
        if (useUIRectAsReference && uiRectReference)
        {
            // Corners are projected through the camera of the canvas that owns the reference rect.
            Camera parentCam = LordUIManager.Instance.GetParentCanvasCamera(uiRectReference.gameObject);
            uiRectReference.GetWorldCorners(referenceWorldCorners);
            // The min/max over the projected corners gives a screen-pixel bounding box, and
            // dividing by screen size converts it to the 0–1 viewport range; for example, corners
            // spanning x 480–1440 on a 1920-wide screen give x 0.25 and width 0.5.
            float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
            for (int i = 0; i < 4; i++)
            {
                Vector3 screenPos = parentCam.WorldToScreenPoint(referenceWorldCorners[i]);
                minX = Mathf.Min(minX, screenPos.x);
                minY = Mathf.Min(minY, screenPos.y);
                maxX = Mathf.Max(maxX, screenPos.x);
                maxY = Mathf.Max(maxY, screenPos.y);
            }
            Rect newRect = new Rect(minX / Screen.width, minY / Screen.height, (maxX - minX) / Screen.width, (maxY - minY) / Screen.height);
            cam.rect = newRect;
        }
        else
        {
            // current aspect fit
            float refWidth = LordUIManager.Instance.ReferenceScreenWidth;
            float refHeight = LordUIManager.Instance.ReferenceScreenHeight;

            if (cam.orthographic)
            {
                Vector3 camLocalPos = cam.transform.localPosition;
                // Rescales the position from reference-resolution units to current pixels; for
                // example, x 100 at reference width 1280 becomes 150 on a 1920-wide screen.
                camLocalPos.x = camLocalPos.x / refWidth * Screen.width;
                camLocalPos.y = camLocalPos.y / refHeight * Screen.height;
                cam.transform.localPosition = camLocalPos;

                Rect newPixelRect = cam.pixelRect;
                Rect rect = cam.rect;
                // Only a viewport that is narrower than full width or offset horizontally is
                // resized to the reference aspect at the current screen height and then centered.
                if (rect.width != 1 || rect.x != 0)
                {
                    newPixelRect.width = rect.width * refWidth / refHeight * Screen.height;
                    newPixelRect.x = (Screen.width - newPixelRect.width) / 2;
                }
                if(rect.height != 1 || rect.y != 0)
                {
                    newPixelRect.height = rect.height * refHeight / refHeight * Screen.height;
                    newPixelRect.y = (Screen.height - newPixelRect.height) / 2;
                }

                cam.pixelRect = newPixelRect;
            }
            else
            {
                // A perspective camera with a partial viewport has only its offset rescaled.
                if (cam.rect.x != 0 || cam.rect.y != 0 || cam.rect.width != 1 || cam.rect.height != 1)
                {
                    Rect newRect = cam.rect;
                    newRect.x = newRect.x * refWidth / Screen.width;
                    newRect.y = newRect.y * refHeight / Screen.height;
                    cam.rect = newRect;
                }
            }
        }
    }
}
