/*
 * Fills the shared part of a booster pack details screen: the localized name, the large pack
 * image, the card count and soft currency range, an optional gem range, and up to two rows for the
 * pack's minimum rare, epic and legendary counts. SetBasicPackInfo looks up the pack's master-list
 * entry, stores it in packEntry and picks the details layout. SetSpecialCardsDetails reads that
 * stored entry, so it relies on SetBasicPackInfo having found one first.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoosterPackDetailsBase : LordUIScreen
{
    #region References
    public LordUITextMeshPro titleText;

    public LordUITextMeshPro skulliesText;
    public LordUITextMeshPro gemsText;
    public LordUITextMeshPro cardsText;

    public GameObject gemsDetailsGO;

    public LordUITextMeshPro specialsCardAText;
    public LordUITextMeshPro specialsCardBText;
    public LordUITextMeshPro specialsCardADesc;
    public LordUITextMeshPro specialsCardBDesc;

    public Image specialsCardAIcon;
    public Image specialsCardBIcon;

    public GameObject specialsCardAGO;
    public GameObject specialsCardBGO;
    #endregion

    public LordUILayout detailsLayout;
    public Image boosterPackImage;

    /// <summary>
    /// The booster pack entry.
    /// </summary>
    private BoosterPacksEntry packEntry;

    #region Methods
    protected void SetBasicPackInfo(BoosterPackType type)
    {
        // The enum name serves as the localization key, as its own fallback text, and as the base
        // of the icon name, which adds "_Big".
        var text = type.ToString();
        // Set title
        titleText.SetTags(
            LordUILocalization
                .Instance
                .GetText("BoosterPackNames", text, text)
        );

        // Set image
        boosterPackImage
            .sprite = MonoBehaviorSingleton<IconFactory>
                          .Instance
                          .GetIcon(text + "_Big");

        // Set stats
        packEntry = MasterList<BoosterPacksMasterList, BoosterPacksEntry>
                        .Instance
                        .GetEntryByType(type);
        // With no master entry the title and image are still set, but the stats, the gem row and
        // the special rows are left as they were.
        if (packEntry == null)
        {
            return;
        }

        cardsText.SetTags(packEntry.cardCount);
        skulliesText.SetTags(packEntry.minSoft, packEntry.maxSoft);

        // The gem row is shown only when the minimum hard currency is above zero; a nonzero
        // maximum alone does not show it.
        if (packEntry.minHard > 0)
        {
            gemsDetailsGO.SetActive(true);
            gemsText.SetTags(packEntry.minHard, packEntry.maxHard);
        }
        else
        {
            gemsDetailsGO.SetActive(false);
        }

        // Both special rows are hidden first so that rows from a previous pack do not linger;
        // SetSpecialCardsDetails turns back on the ones it needs.
        specialsCardAGO.SetActive(false);
        specialsCardBGO.SetActive(false);
        if (packEntry.minLegendary == 0 &&
            packEntry.minEpic == 0 &&
            packEntry.minRare == 0)
        {
            detailsLayout.LoadFromLayout("No_Special_Cards");
            return;
        }

        // show specials
        detailsLayout.LoadFromLayout("Special_Cards");
        SetSpecialCardsDetails();
    }

    protected void SetSpecialCardsDetails()
    {
        var iconNameA = string.Empty;
        var iconNameB = string.Empty;
        var cardCountA = 0;
        var cardCountB = 0;
        var shouldShowSecondCard = false;

        specialsCardAGO.SetActive(true);

        // The rarest nonzero minimum picks the pair. A pack with a legendary minimum shows epic in
        // row A and legendary in row B, one topped by epic shows rare and epic, and one with only
        // rare shows a single rare row. Row A's count can be zero: minLegendary 1 with minEpic 0
        // shows epic 0.
        if (packEntry.minLegendary > 0)
        {
            iconNameA = "EpicCardIcon";
            specialsCardADesc.text =
                LordUILocalization.Instance.GetText("CommonOptions", "Epic");
            cardCountA = packEntry.minEpic;

            shouldShowSecondCard = true;
            iconNameB = "LegendaryCardIcon";
            specialsCardBDesc.text =
                LordUILocalization.Instance.GetText("CommonOptions", "Legend");
            cardCountB = packEntry.minLegendary;
        }
        else if (packEntry.minEpic > 0)
        {
            iconNameA = "RareCardIcon";
            specialsCardADesc.text =
                LordUILocalization.Instance.GetText("CommonOptions", "Rare");
            cardCountA = packEntry.minRare;

            shouldShowSecondCard = true;
            iconNameB = "EpicCardIcon";
            specialsCardBDesc.text =
                LordUILocalization.Instance.GetText("CommonOptions", "Epic");
            cardCountB = packEntry.minEpic;
        }
        else if (packEntry.minRare > 0)
        {
            iconNameA = "RareCardIcon";
            specialsCardADesc.text =
                LordUILocalization.Instance.GetText("CommonOptions", "Rare");
            cardCountA = packEntry.minRare;

            shouldShowSecondCard = false;
        }

        var iFactory = MonoBehaviorSingleton<IconFactory>.Instance;

        specialsCardAIcon.sprite = iFactory.GetIcon(iconNameA);
        specialsCardAText.SetTags(cardCountA);

        if (shouldShowSecondCard)
        {
            specialsCardBGO.SetActive(true);
            specialsCardBIcon.sprite = iFactory.GetIcon(iconNameB);
            specialsCardBText.SetTags(cardCountB);
        }
    }
    #endregion
}
