using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One shot of a penalty event: the ball, and a check or a cross over it.
/// </summary>
public class EventBallUI : MonoBehaviour
{
    public Image ballImage;
    public Image checkedImage;
    public Image missImage;
}
