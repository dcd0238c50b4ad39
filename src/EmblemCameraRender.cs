/*
 * Keeps references to the UI parts of an emblem render setup and switches the canvas and this
 * GameObject's camera on or off together.
 */
using UnityEngine;
using UnityEngine.UI;

public class EmblemCameraRender : MonoBehaviorSingleton<EmblemCameraRender>
{
    public Transform emblemParent;
    public RawImage imgShape;
    public RawImage imgShapeMask;
    public RawImage imgPattern;
    public GameObject canvas;

    private Camera cameraComponent;

    protected override void Initialize()
    {
        // The camera is taken from the same GameObject, and Activate and Deactivate rely on it
        // having been set here.
        cameraComponent = GetComponent<Camera>();
    }

    public void Activate()
    {
        canvas.SetActive(true);
        cameraComponent.enabled = true;
    }

    public void Deactivate()
    {
        canvas.SetActive(false);
        cameraComponent.enabled = false;
    }
}
