/*
 * Builds the reward rows for the last finished match and, when shown, opens the matching prize
 * dialogs. Init reads the match reward from the rewards manager. It adds one pooled RewardElement
 * row for each non-empty part of the reward, in a fixed order: soft cash, hard cash, player,
 * booster pack, ball, then the one-time reward. Show reads the reward that Init stored, so Init
 * must run first. If there is a one-time reward, its prize screen is shown first. The booster pack
 * prize is then shown from the close-event handler. Otherwise the booster pack prize is shown
 * right away.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ResultRewardsPanel : MonoBehaviour
{


    public Transform rewardsParent;

    public GameObject rewardsElementPrefab;


    /// <summary>
    /// Pool of row objects, looked up by the prefab's name so it matches the pool the PoolManager
    /// keeps for that prefab.
    /// </summary>
    Pool rewardsPool;

    /// <summary>
    /// Every row retrieved by Init, kept so ReturnPoolObjects can give them back; Init never clears
    /// it, so ReturnPoolObjects must run before Init is called again or old rows stay.
    /// </summary>
    List<PoolGameObject> poolObjects = new List<PoolGameObject>();

    /// <summary>
    /// Snapshot of the manager's last match reward, set in Init and read again by Show and
    /// TryShowBoosterPackPrize.
    /// </summary>
    MatchReward matchReward;
    public void Init()
    {
        rewardsPool = MonoBehaviorSingleton<PoolManager>.Instance.GetPool(rewardsElementPrefab.name);

        // Only the booster pack branch uses the icon factory.
        IconFactory iFactory = MonoBehaviorSingleton<IconFactory>.Instance;

        matchReward = Singleton<MatchRewardsManager>.Instance.lastMatchReward;

        // Only positive amounts get a row, so zero or negative soft cash adds nothing.
        if (matchReward.softCashAmount > 0)
        {
            AddRewardItem(PrizeItemType.SKULLIES, matchReward.softCashAmount.ToString());
        }
        if (matchReward.hardCashAmount > 0)
        {
            AddRewardItem(PrizeItemType.GEMS, matchReward.hardCashAmount.ToString());
        }
        // A null or empty player id means no player was won.
        if (!String.IsNullOrEmpty(matchReward.playerId))
        {
            Sprite portraitSprite = Singleton<PlayersResourcesManager>.Instance.GetPortrait(matchReward.playerId);
            AddRewardItem(PrizeItemType.PLAYER, matchReward.playerId, portraitSprite);
        }
        // Free is treated as "no pack", so it never produces a row.
        if (matchReward.boosterPackType != BoosterPackType.Free)
        {
            string infoText = LordUILocalization.Instance.GetText("BoosterPackNames", matchReward.boosterPackType.ToString(), "BAD TEXT");

            // Icon name is the enum member's name plus "_Small", so a pack type named X loads the
            // icon "X_Small".
            string iconName = string.Format("{0}_Small", matchReward.boosterPackType);

            PrizeItemType convertedPrizeType = RewardsDataManager.ConvertBoosterPackTypeToPrizeItemType(matchReward.boosterPackType);

            AddRewardItem(convertedPrizeType, infoText, iFactory.GetIcon(iconName));
        }
        if (!String.IsNullOrEmpty(matchReward.ballId))
        {
            // No sprite is passed, so RewardElement sets the ball image's sprite to null.
            AddRewardItem(PrizeItemType.BALL, matchReward.ballId);
        }
        if(matchReward.oneTimeRewardType != PrizeItemType.NONE)
        {
            // The dialog helper supplies the display text and icon, so this row matches what the
            // prize screen later shows.
            PrizeBasicUIData prizeUIData = RewardsViewManager.GetPrizeBasicUIData(matchReward.oneTimeRewardType, matchReward.oneTimeRewardAmountOrId);
            // The final true turns on the one-time background for this row only.
            AddRewardItem(matchReward.oneTimeRewardType, prizeUIData.amountOrId, prizeUIData.iconSprite, true);
        }

    }
    /// <summary>
    /// Takes a pooled row, attaches it under rewardsParent and records it for return. Every row
    /// uses the INFO text layout with infoText as its only text.
    /// </summary>
    RewardElement AddRewardItem(PrizeItemType prizeItemType, string infoText, Sprite iconSprite = null, bool isOneTimeReward = false)
    {
        PoolGameObject go = rewardsPool.Retrieve();

        // SetParent keeps world transform by default, which can change local scale; the next line
        // resets it so every row has the same size.
        go.transform.SetParent(rewardsParent);
        go.transform.localScale = Vector3.one;

        poolObjects.Add(go);
        RewardElement re = go.GetComponent<RewardElement>();

        re.Init(RewardElement.TextType.INFO, prizeItemType, isOneTimeReward, iconSprite, infoText);

        return re;
    }

    /// <summary>
    /// Gives every tracked row back to the pool, then empties the list so a second call does
    /// nothing.
    /// </summary>
    public void ReturnPoolObjects()
    {
        for (int i = 0; i < poolObjects.Count; i++)
        {
            poolObjects[i].Return();
        }

        poolObjects.Clear();
    }
    public void Show()
    {
        this.gameObject.SetActive(true);
        
        if (matchReward.oneTimeRewardType != PrizeItemType.NONE)
        {
            // The listener is added before the prize screen opens so that its close event is
            // caught; the tag names this panel as the owner.
            MonoBehaviorSingleton<GameEventDispatcher>.Instance.AddListener("EvnPrizeScreenClose", OnPrizeScreenClose, "ResultRewardsPanel");
            Singleton<RewardsViewManager>.Instance.ShowPrizeScreen(RewardType.DIALOG_REWARD, matchReward.oneTimeRewardType, matchReward.oneTimeRewardAmountOrId);
        }
        else
        {
            TryShowBoosterPackPrize();
        }
    }
    /// <summary>
    /// Opens the pack's prize screen only for a non-Free pack type, passing the converted prize
    /// type's name as the amount-or-id text.
    /// </summary>
    void TryShowBoosterPackPrize()
    {
        if(matchReward.boosterPackType != BoosterPackType.Free)
        {
            PrizeItemType convertedPrizeType = RewardsDataManager.ConvertBoosterPackTypeToPrizeItemType(matchReward.boosterPackType);

            Singleton<RewardsViewManager>.Instance.ShowPrizeScreen(RewardType.DIALOG_REWARD, convertedPrizeType, convertedPrizeType.ToString());
        }
    }
    /// <summary>
    /// Handles the one-time prize screen closing, which chains on to the booster pack prize.
    /// </summary>
    void OnPrizeScreenClose(object sender, GameEvent e)
    {
        // Removing the listener first means later prize screens, including the pack one opened
        // next, do not call back into this handler.
        MonoBehaviorSingleton<GameEventDispatcher>.Instance.RemoveListener("EvnPrizeScreenClose", OnPrizeScreenClose, "ResultRewardsPanel");
        TryShowBoosterPackPrize();
    }
}


/// <summary>
/// One reward row whose look is switched by loading named layouts, so a single pooled prefab can
/// show every reward type.
/// </summary>
public class RewardElement : MonoBehaviour
{
    public enum TextType
    {
        PERCENTAGE,
        RANGE,
        INFO,
        NAME_AND_PERCENTAGE,
    }

    public Image playerImage;

    public Image packImage;

    public Image ballImage;

    public Image otherImage;

    public LordUITextMeshPro percentageText;
    public LordUITextMeshPro rangeText;
    public LordUITextMeshPro infoText;
    public LordUITextMeshPro playerNameText;
    public LordUITextMeshPro playerPercentageText;

    public LordUILayout iconLayout;
    public LordUILayout textLayout;

    public GameObject oneTimeRewardBackgroud;


    /// <summary>
    /// Loads the text layout named after textType and fills only the text fields that layout uses.
    /// For example, RANGE fills rangeText with desc1 and desc2. It then picks an icon layout from
    /// prizeType and sets the image that layout shows. Unused arguments are ignored.
    /// </summary>
    public void Init(TextType textType, PrizeItemType prizeType, bool isOneTimeReward = false, Sprite iconSprite = null, string desc1 ="", string desc2 ="")
    {
        // The layout name is the enum member name, e.g. TextType.INFO loads layout "INFO".
        textLayout.LoadFromLayout(textType.ToString());
        switch (textType)
        {
            case TextType.INFO:

                infoText.SetTags(desc1);
                break;
            case TextType.RANGE:
                rangeText.SetTags(desc1, desc2);
                break;
            case TextType.PERCENTAGE:
                percentageText.SetTags(desc1);
                break;
            case TextType.NAME_AND_PERCENTAGE:

                playerNameText.SetTags(desc1);
                playerPercentageText.SetTags(desc2);
                break;
        }

        switch (prizeType)
        {

            case PrizeItemType.PLAYER:
                iconLayout.LoadFromLayout(prizeType.ToString());
                playerImage.sprite = iconSprite;
                break;
            // Skullies and gems keep the icon built into their layout, so any iconSprite passed is
            // ignored.
            case PrizeItemType.SKULLIES:
                iconLayout.LoadFromLayout(prizeType.ToString());
                break;
            case PrizeItemType.GEMS:
                iconLayout.LoadFromLayout(prizeType.ToString());
                break;
            // Every booster pack type shares the one "BOOSTER_PACK" layout and shows the passed
            // sprite in packImage.
            case PrizeItemType.BOOSTER_PACK_COMMON:
            case PrizeItemType.BOOSTER_PACK_FREE:
            case PrizeItemType.BOOSTER_PACK_BRONZE:
            case PrizeItemType.BOOSTER_PACK_SILVER:
            case PrizeItemType.BOOSTER_PACK_GOLD:
            case PrizeItemType.BOOSTER_PACK_PLATINUM:
            case PrizeItemType.BOOSTER_PACK_INITIAL:
                iconLayout.LoadFromLayout("BOOSTER_PACK");
                packImage.sprite = iconSprite;
                break;
            case PrizeItemType.BALL:
                iconLayout.LoadFromLayout(prizeType.ToString());
                ballImage.sprite = iconSprite;
                break;
            // Any other prize type, including one-time rewards, falls back to the "OTHER" layout.
            default:
                iconLayout.LoadFromLayout("OTHER");
                otherImage.sprite = iconSprite;
                break;
        }

        // This is set on every call so that a reused pooled row does not keep the background from
        // an earlier reward.
        oneTimeRewardBackgroud.SetActive(isOneTimeReward);
    }

}
