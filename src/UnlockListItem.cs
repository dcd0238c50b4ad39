/*
 * Fills an unlock row's description from the "Cups" localization table, using the id itself as
 * fallback text. Both listed unlock types use the same lookup, other types leave the text as it
 * is, and the icon is not set here.
 */
using UnityEngine;
using UnityEngine.UI;


public class UnlockListItem : MonoBehaviour 
{
    public Image icon;
    public LordUITextMeshPro descriptionText;

    public void Init(string id, UnlockTypes unlockType)
    {
        switch (unlockType)
        {
            case UnlockTypes.SETTING:
                {
                    string unlockDescription = LordUILocalization.Instance.GetText("Cups", id, id);
                    descriptionText.SetTags(unlockDescription);
                }
                break;
            case UnlockTypes.COMPETITION:
                {
                    string unlockDescription = LordUILocalization.Instance.GetText("Cups", id, id);
                    descriptionText.SetTags(unlockDescription);
                }
                break;
        }
    }
}
