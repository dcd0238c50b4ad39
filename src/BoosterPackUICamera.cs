/*
 * Singleton that shows and hides the pack camera and pack object together. Both start hidden when
 * the singleton initializes; ShowPackAnimation turns them on and Deactivate turns them off.
 */
using UnityEngine;

public class BoosterPackUICamera : MonoBehaviorSingleton<BoosterPackUICamera>
{
    public GameObject cameraGO;
    public GameObject packGO;

    protected override void Initialize()
    {
        Deactivate();
    }

    public void ShowPackAnimation()
    {
		cameraGO.SetActive(true);
        packGO.SetActive(true);
    }

    public void Deactivate()
    {
        cameraGO.SetActive(false);
        packGO.SetActive(false);
    }
}
