using UnityEngine;

/// <summary>
/// Scrolls the belt texture of a training treadmill while its player runs.
/// </summary>
public class TreadmillAnim : MonoBehaviour
{
    public Renderer beltRenderer;
    public float speed = 1f;

    private bool running;

    public void StartAnim()
    {
        running = true;
    }

    public void StopAnim()
    {
        running = false;
    }

    void Update()
    {
        if (!running || beltRenderer == null)
            return;

        Material mat = beltRenderer.material;
        Vector2 offset = mat.mainTextureOffset;
        offset.y = Mathf.Repeat(offset.y + speed * Time.deltaTime, 1f);
        mat.mainTextureOffset = offset;
    }
}
