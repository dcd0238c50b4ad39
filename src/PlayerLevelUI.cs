using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A player card's level: the quality level number, the XP bar within the level, and the bar of
/// XP an upgrade would add. InitXPAnim fills the bar over time after a match or a mini game.
/// </summary>
public class PlayerLevelUI : MonoBehaviour
{
    const float FILL_SPEED = 1f;

    public LordUITextMeshPro levelText;
    public Image xpBar;
    public Image upgradeXpBar;
    public GameObject maxLevelMark;

    private bool animating;
    private float animTarget;
    private bool animLevelUp;
    private int animQualityLevel;

    public void SetData(PlayerDataProps playerData)
    {
        SetValues(playerData.GetLevelXPNorm(), playerData.GetQualityLevel());
        SetUpgradeBarXP(0, -1, playerData.HasReachedMaxLevel());
    }

    public void SetValues(float levelXPNorm, int qualityLevel)
    {
        animating = false;
        xpBar.fillAmount = levelXPNorm;
        levelText.text = qualityLevel.ToString();
    }

    /// <summary>
    /// A quality level below 0 keeps the level shown; an xp of 0 hides the upgrade bar.
    /// </summary>
    public void SetUpgradeBarXP(float levelXPNorm, int qualityLevel, bool maxLevel)
    {
        upgradeXpBar.fillAmount = levelXPNorm;
        if (qualityLevel >= 0)
        {
            levelText.text = qualityLevel.ToString();
        }
        maxLevelMark.SetActive(maxLevel);
    }

    /// <summary>
    /// Fills from the old XP to the new one; on a level up it fills to the end first and starts
    /// again from empty at the new level.
    /// </summary>
    public void InitXPAnim(float lastXpPercentage, float levelXPNorm, bool justLeveledUp, int qualityLevel)
    {
        xpBar.fillAmount = lastXpPercentage;
        animTarget = levelXPNorm;
        animLevelUp = justLeveledUp;
        animQualityLevel = qualityLevel;
        animating = true;
    }

    void Update()
    {
        if (!animating)
            return;

        float target = animLevelUp ? 1f : animTarget;
        xpBar.fillAmount = Mathf.MoveTowards(xpBar.fillAmount, target, FILL_SPEED * Time.deltaTime);

        if (xpBar.fillAmount >= target)
        {
            if (animLevelUp)
            {
                animLevelUp = false;
                xpBar.fillAmount = 0f;
                levelText.text = animQualityLevel.ToString();
            }
            else
            {
                animating = false;
            }
        }
    }
}
