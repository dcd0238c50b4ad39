using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An xp can of the upgrade panel: a stack of the user's cans of one kind (CanIndex), or a single
/// can dragged from it onto a slot. Each can gives GameConstants.xpCanContent[CanIndex] xp.
/// </summary>
public class CannedXpItem : MonoBehaviour
{
    public Image canImage;
    public LordUITextMeshPro amountText;

    [HideInInspector]
    public bool currentOnSlot;

    bool isStack;

    public int CanIndex { get; private set; }
    public int CansAmount { get; private set; }

    public int XpAmount
    {
        get { return GameConstants.xpCanContent[CanIndex]; }
    }

    public void Init(int canIndex, bool isStack)
    {
        CanIndex = canIndex;
        this.isStack = isStack;
        currentOnSlot = false;
        canImage.sprite = MonoBehaviorSingleton<IconFactory>.Instance.GetIcon("XpCan" + (canIndex + 1));
        CansAmount = isStack ? Singleton<UserDataManager>.Instance.GetXpCanAmount(canIndex) : 1;
        RefreshAmount();
    }

    public void ChangeStackAmount(int amount)
    {
        CansAmount = Mathf.Max(0, CansAmount + amount);
        RefreshAmount();
    }

    void RefreshAmount()
    {
        amountText.gameObject.SetActive(isStack);
        amountText.SetTags(CansAmount);
    }
}
