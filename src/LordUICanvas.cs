using UnityEngine;

/// <summary>
/// The canvas that GUIs are placed on, with the camera that renders it.
/// </summary>
public class LordUICanvas : MonoBehaviour
{
    public Canvas canvas;
    public Camera cam;

    void Awake()
    {
        if (canvas == null)
            canvas = GetComponent<Canvas>();
        if (canvas == null)
            canvas = gameObject.AddComponent<Canvas>();
        if (cam == null)
            cam = canvas.worldCamera;
    }
}
