/*
 * Two sound categories: effects and music.
 */
using UnityEngine;
using UnityEngine.Audio;


public enum SndType
{
    SndFX,
    SndMusic
}
