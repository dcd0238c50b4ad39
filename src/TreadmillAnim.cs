using UnityEngine;

/// <summary>
/// Runs the belt animation of a training treadmill while its player runs, and holds it still
/// otherwise.
/// </summary>
public class TreadmillAnim : MonoBehaviour
{
    public Animator animator;

    public void StartAnim()
    {
        animator.speed = 1f;
    }

    public void StopAnim()
    {
        animator.speed = 0f;
    }
}
