/*
 * ShowFlyingObject starts one Fly coroutine per icon, so onArrive runs once per icon as each
 * lands. A start point from SetInitialPosition serves only the next ShowFlyingObject call and is
 * then cleared. Flights count unscaled time, so a zero time scale does not stop them.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Icons flying from a start point (SetInitialPosition, else the screen centre) to a counter or
/// bar; the callback runs as each one arrives.
/// </summary>
public class UIFlyingObjectsManager : MonoBehaviorSingleton<UIFlyingObjectsManager>
{
    const float FLIGHT_TIME = 0.5f;
    const float LAUNCH_INTERVAL = 0.05f;

    public GameObject flyingObjectPrefab;

    /// <summary>
    /// Nullable so that an unset point falls back to the screen centre.
    /// </summary>
    Vector3? initialPosition;

    public void SetInitialPosition(Vector3 position)
    {
        initialPosition = position;
    }

    public void ShowFlyingObject(FlyingObjectTypes type, int amount, Vector3 target, Action onArrive)
    {
        Vector3 from = initialPosition ?? new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
        // Cleared even when amount is 0 or less; then no coroutine starts and onArrive never runs.
        initialPosition = null;
        // Launches are staggered: amount 3 starts at delays 0, 0.05 and 0.1 s, and each arrives
        // 0.5 s after its start.
        for (int i = 0; i < amount; i++)
            StartCoroutine(Fly(type, from, target, i * LAUNCH_INTERVAL, onArrive));
    }

    IEnumerator Fly(FlyingObjectTypes type, Vector3 from, Vector3 to, float delay, Action onArrive)
    {
        yield return new WaitForSeconds(delay);
        GameObject icon = null;
        if (flyingObjectPrefab != null)
        {
            icon = Instantiate(flyingObjectPrefab, transform);
            icon.name = type.ToString();
        }
        float time = 0f;
        while (time < FLIGHT_TIME)
        {
            time += Time.unscaledDeltaTime;
            if (icon != null)
                icon.transform.position = Vector3.Lerp(from, to, time / FLIGHT_TIME);
            yield return null;
        }
        if (icon != null)
            Destroy(icon);
        // Runs even without a prefab, so the callback still fires when no icon was drawn.
        if (onArrive != null)
            onArrive();
    }
}
