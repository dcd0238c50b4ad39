/*
 * Fills a booster pack drop-rate popup from master data when it starts. Twelve probability
 * constants, four tiers for each of the silver, gold and platinum packs, are read from the game
 * constants list and shown as percentages. The card count of each pack type comes from the booster
 * pack list and is joined with a localized word for cards. OnClose closes the message box with a
 * Yes result.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using TMPro;
using Sirenix.OdinInspector;

public class DropRateItemPopup : LordUIMsgBox
{
    /// <summary>
    /// Popup name held as a constant string.
    /// </summary>
    public const string POPUP_NAME = "DropRateItemPopup";

    public LordUITextMeshPro silverNumOfCards;
    public LordUITextMeshPro goldNumOfCards;
    public LordUITextMeshPro platinumNumOfCards;
    /// <summary>
    /// Each rate array needs at least four entries, filled in order common, rare, epic, legendary.
    /// </summary>
    public LordUITextMeshPro[] silverRates;
    public LordUITextMeshPro[] goldRates;
    public LordUITextMeshPro[] platinumRates;
    // Use this for initialization
    void Start()
    {
        // Stored values are tenths of a percent: a value of 125 is shown as 12.5 %.
        silverRates[0].text = string.Format("{0} %", Convert.ToInt32(MasterList<GameConstantsMasterList, GameConstantsEntry>.Instance.GetEntryById("SilverCommonProbInfo").Value) / 10f);
        silverRates[1].text = string.Format("{0} %", Convert.ToInt32(MasterList<GameConstantsMasterList, GameConstantsEntry>.Instance.GetEntryById("SilverRareProbInfo").Value) / 10f);
        silverRates[2].text = string.Format("{0} %", Convert.ToInt32(MasterList<GameConstantsMasterList, GameConstantsEntry>.Instance.GetEntryById("SilverEpicProbInfo").Value) / 10f);
        silverRates[3].text = string.Format("{0} %", Convert.ToInt32(MasterList<GameConstantsMasterList, GameConstantsEntry>.Instance.GetEntryById("SilverLegendaryProbInfo").Value) / 10f);

        goldRates[0].text = string.Format("{0} %", Convert.ToInt32(MasterList<GameConstantsMasterList, GameConstantsEntry>.Instance.GetEntryById("GoldCommonProbInfo").Value) / 10f);
        goldRates[1].text = string.Format("{0} %", Convert.ToInt32(MasterList<GameConstantsMasterList, GameConstantsEntry>.Instance.GetEntryById("GoldRareProbInfo").Value) / 10f);
        goldRates[2].text = string.Format("{0} %", Convert.ToInt32(MasterList<GameConstantsMasterList, GameConstantsEntry>.Instance.GetEntryById("GoldEpicProbInfo").Value) / 10f);
        goldRates[3].text = string.Format("{0} %", Convert.ToInt32(MasterList<GameConstantsMasterList, GameConstantsEntry>.Instance.GetEntryById("GoldLegendaryProbInfo").Value) / 10f);

        platinumRates[0].text = string.Format("{0} %", Convert.ToInt32(MasterList<GameConstantsMasterList, GameConstantsEntry>.Instance.GetEntryById("PlatinumCommonProbInfo").Value) / 10f);
        platinumRates[1].text = string.Format("{0} %", Convert.ToInt32(MasterList<GameConstantsMasterList, GameConstantsEntry>.Instance.GetEntryById("PlatinumRareProbInfo").Value) / 10f);
        platinumRates[2].text = string.Format("{0} %", Convert.ToInt32(MasterList<GameConstantsMasterList, GameConstantsEntry>.Instance.GetEntryById("PlatinumEpicProbInfo").Value) / 10f);
        platinumRates[3].text = string.Format("{0} %", Convert.ToInt32(MasterList<GameConstantsMasterList, GameConstantsEntry>.Instance.GetEntryById("PlatinumLegendaryProbInfo").Value) / 10f);

        // Text from the BoosterPackDetails table under the Cards key, with CARDS also passed to
        // the lookup.
        string textCards = LordUILocalization.Instance.GetText("BoosterPackDetails", "Cards", "CARDS");

        BoosterPacksEntry silver = MasterList<BoosterPacksMasterList, BoosterPacksEntry>.Instance.GetEntryByType(BoosterPackType.Silver);
        // Shown as the count followed by the localized word, for example 5 CARDS.
        silverNumOfCards.text = string.Format("{0} {1}", silver.cardCount, textCards);

        BoosterPacksEntry gold = MasterList<BoosterPacksMasterList, BoosterPacksEntry>.Instance.GetEntryByType(BoosterPackType.Gold);
        goldNumOfCards.text = string.Format("{0} {1}", gold.cardCount, textCards);

        BoosterPacksEntry platinum = MasterList<BoosterPacksMasterList, BoosterPacksEntry>.Instance.GetEntryByType(BoosterPackType.Platinum);
        platinumNumOfCards.text = string.Format("{0} {1}", platinum.cardCount, textCards);
    }

    public void OnClose()
    {
        // Closes with MsgBoxResult.Yes.
        Close(MsgBoxResult.Yes, false);
    }

}
