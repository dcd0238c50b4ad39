/*
 * One page-indicator button for LeaderboardScreen. A click jumps to PageNum through GoPage, and
 * each frame the button is interactable only when RefreshDots enabled it and the emblems have been
 * generated.
 */
using UnityEngine;
using UnityEngine.UI;


public class PageDot : MonoBehaviour {

    public int PageNum;
    public LeaderboardScreen screen;

    Button button;
    bool enable;

    void Awake()
    {
        button = GetComponent<Button>();
        button.onClick.AddListener(OnClick);
    }

    public void SetEnabled(bool enable)
    {
        this.enable = enable;
    }

    void OnClick()
    {
        screen.GoPage(PageNum);
    }

    void Update()
    {
        button.interactable = enable && EmblemCache.Instance.EmblemsWereGenerated();
    }
}
