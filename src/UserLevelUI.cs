using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The user's level and xp bar of the top bar. Flying xp icons fill it step by step; at the end of
/// the fill (after a level-up, the bar restarts in the new level) onFillAnimationEnd runs.
/// </summary>
public class UserLevelUI : MonoBehaviour
{
    public Image XPBar;
    public LordUITextMeshPro levelText;
    public LordUITextMeshPro xpText;

    public Action onFillAnimationEnd;

    float endFillAmount;
    bool levelUp;
    int endLevel;

    public float PreviousXPValue { get; private set; }

    public void SetValues(float xpPercentage, int level)
    {
        XPBar.fillAmount = xpPercentage;
        levelText.SetTags(level);
    }

    public void SetTextValue(float xp)
    {
        PreviousXPValue = xp;
        xpText.SetTags(Mathf.RoundToInt(xp));
    }

    public void SetEndFillData(float xpPercentage, bool justLevelUp, int level)
    {
        endFillAmount = xpPercentage;
        levelUp = justLevelUp;
        endLevel = level;
    }

    public void IncreaseFillAmount(float amount)
    {
        XPBar.fillAmount = Mathf.Min(1f, XPBar.fillAmount + amount);
    }

    public void FinishIncreasing()
    {
        if (levelUp)
            SetValues(endFillAmount, endLevel);
        else
            XPBar.fillAmount = endFillAmount;
        if (onFillAnimationEnd != null)
            onFillAnimationEnd();
    }
}
