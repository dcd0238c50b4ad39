/*
 * One recorded sample of time, position and rotation, plus a callback type for the end of a
 * replay.
 */
using UnityEngine;

public delegate void RecorderReplayEnd();

public struct RecData
{
    public float time;
    public Vector3 pos;
    public Quaternion rot;
}
