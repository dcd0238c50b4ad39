/*
 * Runs a four-state machine (idle, recording, playback, paused) from the owner's calls to Update
 * with a delta time. Samples are stamped with recording time, so playback moves a time cursor over
 * them rather than counting frames. The frame-stepping methods snap the cursor to sample times,
 * and every method that moves the cursor also poses the target at once.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Records a transform's position and rotation every update, up to a number of frames (the oldest
/// dropped first), and plays them back for replays. While playing back, the animator (if any) is
/// held still and the transform follows the samples, interpolated by time.
/// </summary>
public class Recorder
{
    /// <summary>
    /// Playback also ends in Paused when it reaches the end, so StopPlayback is still needed to
    /// give the animator back its speed.
    /// </summary>
    enum State
    {
        Idle,
        Recording,
        Playback,
        Paused
    }

    private State state = State.Idle;
    private Transform target;
    private Animator animator;
    /// <summary>
    /// The animator speed taken when playback starts from a state other than Paused, put back by
    /// StopPlayback.
    /// </summary>
    private float animatorSpeed = 1f;
    private int maxFrames;
    /// <summary>
    /// Ordered by time, oldest first; once the cap has dropped samples, the first time can be above
    /// zero.
    /// </summary>
    private readonly List<RecData> samples = new List<RecData>();
    private float recTime;
    private float cursorTime;
    private float playbackSpeed = 1f;
    private RecorderReplayEnd onReplayEnd;

    public void StartRecording(Transform target, Animator animator, int frameCount)
    {
        if (state == State.Playback || state == State.Paused)
        {
            StopPlayback();
        }
        this.target = target;
        this.animator = animator;
        maxFrames = Mathf.Max(1, frameCount);
        samples.Clear();
        recTime = 0f;
        state = State.Recording;
        // A first sample at time 0 lets playback work even if no Update has run.
        AddSample();
    }

    public void StopRecording()
    {
        if (state == State.Recording)
        {
            state = State.Idle;
        }
    }

    public void ShowDebugInfo()
    {
        Debug.LogFormat("Recorder {0}: {1} frames, {2:0.00} s", target != null ? target.name : "<none>", samples.Count, GetLength());
    }

    public void Update(float deltaTime)
    {
        if (target == null)
        {
            return;
        }
        switch (state)
        {
            case State.Recording:
                recTime += deltaTime;
                AddSample();
                break;
            case State.Playback:
                cursorTime += deltaTime * playbackSpeed;
                ApplyAtTime(cursorTime);
                if (cursorTime >= EndTime())
                {
                    // The callback is cleared and the state set before it is called, so a callback
                    // that starts a new playback keeps its own callback and state.
                    RecorderReplayEnd cb = onReplayEnd;
                    onReplayEnd = null;
                    state = State.Paused;
                    if (cb != null)
                    {
                        cb();
                    }
                }
                break;
        }
    }

    public void StartPlayback(RecorderReplayEnd replayEnd = null)
    {
        if (state == State.Recording)
        {
            StopRecording();
        }
        // With nothing recorded, playback does not start and the callback is not kept.
        if (samples.Count == 0)
        {
            return;
        }
        onReplayEnd = replayEnd;
        cursorTime = StartTime();
        // From Paused the animator is already held at 0, so saving its speed again would store 0
        // and make StopPlayback restore 0.
        if (animator != null && state != State.Paused)
        {
            animatorSpeed = animator.speed;
            animator.speed = 0f;
        }
        state = State.Playback;
        ApplyAtTime(cursorTime);
    }

    public void PausePlayback()
    {
        if (state == State.Playback)
        {
            state = State.Paused;
        }
    }

    public void StopPlayback()
    {
        if (state == State.Playback || state == State.Paused)
        {
            if (animator != null)
            {
                animator.speed = animatorSpeed;
            }
            onReplayEnd = null;
            state = State.Idle;
        }
    }

    public float GetPlaybackNormalizedTime()
    {
        float len = GetLength();
        // Example: samples from 2 s to 6 s with the cursor at 4 s give 0.5, and a single sample
        // gives 0.
        return len <= 0f ? 0f : Mathf.Clamp01((cursorTime - StartTime()) / len);
    }

    public void MoveCursorToNormalizedTime(float normTime)
    {
        cursorTime = StartTime() + Mathf.Clamp01(normTime) * GetLength();
        ApplyAtTime(cursorTime);
    }

    public void SetPlayBackSpeed(float speed)
    {
        playbackSpeed = speed;
    }

    public void FirstFrame()
    {
        MoveToSample(0);
    }

    public void LastFrame()
    {
        MoveToSample(samples.Count - 1);
    }

    public void NextFrame()
    {
        // Steps from the sample at or before the cursor; MoveToSample clamps the index at both
        // ends.
        MoveToSample(SampleIndexAt(cursorTime) + 1);
    }

    public void PrevFrame()
    {
        MoveToSample(SampleIndexAt(cursorTime) - 1);
    }

    private void AddSample()
    {
        // At the cap the oldest sample goes: with maxFrames 3 and samples at 0, 0.1 and 0.2, the
        // next sample drops the one at 0.
        if (samples.Count >= maxFrames)
        {
            samples.RemoveAt(0);
        }
        samples.Add(new RecData { time = recTime, pos = target.position, rot = target.rotation });
    }

    private float StartTime()
    {
        return samples.Count == 0 ? 0f : samples[0].time;
    }

    private float EndTime()
    {
        return samples.Count == 0 ? 0f : samples[samples.Count - 1].time;
    }

    private float GetLength()
    {
        return EndTime() - StartTime();
    }

    private int SampleIndexAt(float time)
    {
        int idx = 0;
        for (int i = 0; i < samples.Count; i++)
        {
            // The last sample at or before the time wins, with a small tolerance so a cursor set
            // exactly to a sample's float time maps to that sample; a time before the first sample
            // gives index 0.
            if (samples[i].time <= time + 1e-5f)
            {
                idx = i;
            }
        }
        return idx;
    }

    private void MoveToSample(int idx)
    {
        if (samples.Count == 0)
        {
            return;
        }
        idx = Mathf.Clamp(idx, 0, samples.Count - 1);
        cursorTime = samples[idx].time;
        ApplyAtTime(cursorTime);
    }

    private void ApplyAtTime(float time)
    {
        if (samples.Count == 0 || target == null)
        {
            return;
        }
        int i = SampleIndexAt(time);
        RecData a = samples[i];
        RecData b = samples[Mathf.Min(i + 1, samples.Count - 1)];
        // Example: a at 1.0 s, b at 1.5 s and time 1.2 give t 0.4; at the last sample a and b are
        // the same sample and t is 0.
        float t = b.time > a.time ? Mathf.Clamp01((time - a.time) / (b.time - a.time)) : 0f;
        target.position = Vector3.Lerp(a.pos, b.pos, t);
        target.rotation = Quaternion.Slerp(a.rot, b.rot, t);
    }
}
