/*
 * Kinds of portrait, with LINE_UP as the 0 default.
 */
using UnityEngine;

public enum PortraitType
{
    LINE_UP,
    RESERVE,
    INFO,
    NPC
}
