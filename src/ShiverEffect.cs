/*
 * Rocks the object back and forth about its z axis while showing a silhouette, using unscaled
 * time. The first swing runs from 0 to zRotationOffset in half of rotationTime; each later swing
 * flips the endpoint's sign and takes the full rotationTime, with the angle eased by
 * MathUtils.EaseOutElastic.
 */
using UnityEngine;

public class ShiverEffect : MonoBehaviour
{
    public GameObject silhouette;
    
    /// <summary>
    /// Both values are static and shared by every instance; they are read when a shiver starts, and
    /// rotationTime is read again at the end of each swing.
    /// </summary>
    public static float zRotationOffset = 0.3f;
    public static float rotationTime = 0.1f;
    
    private bool shiver;

    private float currentTime;
    private float rotationDuration;
    
    private float intialZRotation;
    private float endZRotation;

    private void Start()
    {
        silhouette.SetActive(false);
    }

    public void StartShiver()
    {
        shiver = true;
        currentTime = 0;

        endZRotation = zRotationOffset;
        intialZRotation = 0;
        rotationDuration = rotationTime / 2;
        
        silhouette.SetActive(true);
    }

    public void StopShiver()
    {
        shiver = false;
        transform.eulerAngles = Vector3.zero;
        
        silhouette.SetActive(false);
    }
    
    private void Update()
    {
        if (shiver)
        {
            ShiverUpdate(Time.unscaledDeltaTime);   
        }
    }

    private void ShiverUpdate(float dt)
    {
        currentTime += dt;
        float factor = currentTime / rotationDuration;
        float zRotation = MathUtils.EaseOutElastic(currentTime, endZRotation - intialZRotation, intialZRotation, rotationDuration);

        transform.localRotation = Quaternion.Euler(new Vector3(0, 0, zRotation));

        if (factor >= 1)
        {
            intialZRotation = endZRotation;
            endZRotation *= -1;
            currentTime = 0;
            rotationDuration = rotationTime;
        }
    }
}
