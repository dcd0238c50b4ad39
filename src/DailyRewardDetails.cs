/*
 * Shows a popup with the details of one daily reward. Show stores the entry and day number in
 * static fields and then activates the screen, and InitCommon reads those fields, so Show must
 * come first. Player rewards are displayed as a pooled album card that is handed back to its pool
 * when the popup closes.
 */
using Maingame;
using UnityEngine;
using UnityEngine.UI;

public class DailyRewardDetails : LordUIScreen
{
    public static string GUIName = "DailyRewardDetails";
    public LordUITextMeshPro titleText, titleShadowText, descriptionText;
    public Image iconImage;
    public Transform cardParent;
    public LordUIButton closeButton;

    /// <summary>
    /// Static so that Show can hand them to the screen before it is activated.
    /// </summary>
    public static DailyRewardsEntry rewardEntry;
    public static int dayNumber;
    /// <summary>
    /// Card taken from the AlbumCard pool for player rewards.
    /// </summary>
    private PoolGameObject cardPoolGO;


    public static void Show (DailyRewardsEntry entry, int day)
    {
        rewardEntry = entry;
        dayNumber = day;
        MonoBehaviorSingleton<LordUIManager>.Instance.ActivateGUI(GUIName);
    }

    protected override void InitCommon()
    {
        closeButton.onClick.AddListener(OnCloseButtonClick);
        titleText.SetTags(new object[] { dayNumber });
        titleShadowText.SetTags(new object[] { dayNumber });
        string description = string.Empty;

        // Both are made visible again because the player branch hides them on an earlier showing.
        iconImage.gameObject.SetActive(true);
        descriptionText.gameObject.SetActive(true);

        // Currency rewards show the amount followed by the localized currency name. Booster packs
        // always show a count of 1 and the pack name. A ball uses its prizeId as both the icon
        // name and the text. Reward types not listed leave the description empty and keep the
        // current sprite.
        switch (rewardEntry.rewardType)
        {
            case PrizeItemType.SKULLIES:
                iconImage.sprite = MonoBehaviorSingleton<IconFactory>.Instance.GetIcon("CoinsPack_02");
                description = string.Format("{0} {1}", rewardEntry.amount, LordUILocalization.Instance.GetText("ShopScreen", "Skullies", "Skullies"));
                break;
            case PrizeItemType.GEMS:
                iconImage.sprite = MonoBehaviorSingleton<IconFactory>.Instance.GetIcon("GemsPack_02");
                description = string.Format("{0} {1}", rewardEntry.amount, LordUILocalization.Instance.GetText("ShopScreen", "Gems", "Gems"));
                break;
            case PrizeItemType.BOOSTER_PACK_FREE:
                iconImage.sprite = MonoBehaviorSingleton<IconFactory>.Instance.GetIcon("Free_Big");
                description = string.Format("1 {0}", LordUILocalization.Instance.GetText("BoosterPackNames", "Free", "Free"));
                break;
            case PrizeItemType.BOOSTER_PACK_COMMON:
                iconImage.sprite = MonoBehaviorSingleton<IconFactory>.Instance.GetIcon("Common_Big");
                description = string.Format("1 {0}", LordUILocalization.Instance.GetText("BoosterPackNames", "Common", "Common"));

                break;
            case PrizeItemType.BOOSTER_PACK_BRONZE:
                iconImage.sprite = MonoBehaviorSingleton<IconFactory>.Instance.GetIcon("Bronze_Big");
                description = string.Format("1 {0}", LordUILocalization.Instance.GetText("BoosterPackNames", "Bronze", "Bronze"));

                break;
            case PrizeItemType.BOOSTER_PACK_SILVER:
                iconImage.sprite = MonoBehaviorSingleton<IconFactory>.Instance.GetIcon("Silver_Big");
                description = string.Format("1 {0}", LordUILocalization.Instance.GetText("BoosterPackNames", "Silver", "Silver"));

                break;
            case PrizeItemType.BOOSTER_PACK_GOLD:
                iconImage.sprite = MonoBehaviorSingleton<IconFactory>.Instance.GetIcon("Gold_Big");
                description = string.Format("1 {0}", LordUILocalization.Instance.GetText("BoosterPackNames", "Gold", "Gold"));

                break;
            case PrizeItemType.BOOSTER_PACK_PLATINUM:
                iconImage.sprite = MonoBehaviorSingleton<IconFactory>.Instance.GetIcon("Platinum_Big");
                description = string.Format("1 {0}", LordUILocalization.Instance.GetText("BoosterPackNames", "Platinum", "Platinum"));

                break;
            case PrizeItemType.BALL:
                iconImage.sprite = MonoBehaviorSingleton<IconFactory>.Instance.GetIcon(rewardEntry.prizeId);
                description = rewardEntry.prizeId;
                break;
            case PrizeItemType.PLAYER:
                iconImage.gameObject.SetActive(false);
                descriptionText.gameObject.SetActive(false);
                InitCard();
                break;
        }

        // This runs for every type; for player rewards the text object is already hidden.
        descriptionText.SetTags(new object[] { description });
    }

    private void OnCloseButtonClick()
    {
        // A card is retrieved only for player rewards, and it goes back to its pool before the
        // screen is deactivated.
        if (cardPoolGO != null)
        {
            cardPoolGO.Return();
        }
        MonoBehaviorSingleton<LordUIManager>.Instance.DeactivateGUI(GUIName);
    }

    /// <summary>
    /// The card is retrieved before the player lookup. When prizeId has no PlayerPropertiesEntry,
    /// the unused card is still held in cardPoolGO and is returned on close.
    /// </summary>
    private void InitCard()
    {
        cardPoolGO = MonoBehaviorSingleton<PoolManager>.Instance.GetPool("AlbumCard").Retrieve();
        PlayerPropertiesEntry prop = MasterList<PlayerPropertiesMasterList, PlayerPropertiesEntry>.Instance.GetEntryById(rewardEntry.prizeId);

        if (prop == null)
        {
            return;
        }

        var card = cardPoolGO.GetComponent<AlbumCard>();
        card.transform.SetParent(cardParent);
        card.transform.localPosition = Vector3.zero;
        // Placed at the centre of cardParent at twice its normal size.
        card.transform.localScale = Vector3.one * 2.0f;
        card.InitWithPlayer (new PlayerDataProps(prop.Id, prop.appearanceId), true, true, false);
        // Cleared after InitWithPlayer so the card has no details handler in this popup.
        card.OnShowDetails = null;
    }

}
