/*
 * Passes error messages straight to Unity's Debug.LogError console output.
 */
using UnityEngine;

public static class FrameLord
{
    public static void LogError(string message)
    {
        Debug.LogError(message);
    }
}
