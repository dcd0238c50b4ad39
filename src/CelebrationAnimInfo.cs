/*
 * Plain data holder with no behaviour: an index, four flags and two float settings, all in public
 * fields.
 */
using UnityEngine;

public class CelebrationAnimInfo
{
    public int idx;
    public bool runAnimation;
    public bool celebrationWithMovement;
    public bool celebrationWithMovementHasFriction;
    public bool loop;
    public float movCelebrationLen;
    public float movCelebrationSpeed;
}
