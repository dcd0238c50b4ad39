/*
 * Shows one ball model for the ball selector: ShowBall first destroys any ball it already shows,
 * then loads a prefab from Resources by name and places it under ballHolder, or under this object
 * when ballHolder is unset.
 */
using UnityEngine;

/// <summary>
/// Shows one ball model in front of the menu's ball camera, for the ball selector.
/// </summary>
public class BallUICamera : MonoBehaviorSingleton<BallUICamera>
{
    public Transform ballHolder;

    private GameObject shownBall;

    public void ShowBall(int ballId)
    {
        Hide();
        string assetName = MonoBehaviorSingleton<BallManager>.Instance.GetBallIconName(ballId);
        BallEntry entry = MasterList<BallsMasterList, BallEntry>.Instance.Entries.Find(e => e.Index == ballId);
        // When the id is in the balls master list, its asset name replaces the icon name; without
        // an entry, no Resources.Load match means no ball is shown.
        if (entry != null)
        {
            assetName = entry.AssetName;
        }
        GameObject prefab = Resources.Load<GameObject>(assetName);
        if (prefab != null)
        {
            shownBall = Instantiate(prefab, ballHolder != null ? ballHolder : transform);
        }
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        if (shownBall != null)
        {
            Destroy(shownBall);
            shownBall = null;
        }
    }
}
