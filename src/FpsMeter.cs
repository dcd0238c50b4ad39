/*
 * Counts frames in one-second windows of real time and reports the last window's count as the FPS.
 * HasFPS turns true after three windows have closed.
 */
using UnityEngine;

public class FpsMeter : MonoBehaviorSingleton<FpsMeter>
{
    private double accumDeltaTime;
    private int frames;
    private float fps;
    private float lastSample;
    private int gotIntervals;

    public float GetFPS()
    {
        return fps;
    }

    void Update()
    {
        frames += 1;
        float realtime = Time.realtimeSinceStartup;
        accumDeltaTime += realtime - lastSample;
        lastSample = realtime;
        if (accumDeltaTime >= 1)
        {
            fps = frames;
            // Subtracting one second instead of zeroing carries the overshoot into the next
            // window.
            accumDeltaTime--;
            frames = 0;
            gotIntervals++;
        }
    }

    public bool HasFPS()
    {
        return gotIntervals > 2;
    }
}
