/*
 * Holds the configuration of one booster pack type read from JSON: card count, per-rarity draw
 * chances and min/max card counts, soft, hard and energy ranges with their chances, XP-can and
 * custom-item chances, absolute XP ranges per player quality, and the instant-open cost and unlock
 * time. Every chance is stored as a fraction, but the JSON uses two scales: rarity chances are in
 * thousandths and the others are in percent. Once parsing finishes, the entry's Id is replaced by
 * the pack type's name, so lookups by Id use that name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BoosterPacksEntry : MasterListEntry
{
    public BoosterPackType packType;
    public int cardCount;
    public float commonChances = 0f;
    public float rareChances = 0f;
    public float epicChances = 0.0f;
    public float legendaryChances = 0.0f;
    public int minCommon = 0;
    public int maxCommon = 0;
    public int minRare = 0;
    public int maxRare = 0;
    public int minEpic = 0;
    public int maxEpic = 0;
    public int minLegendary = 0;
    public int maxLegendary = 0;
    public int minPlayerCards = 0;
    public int maxPlayerCards = 0;
    public int minSoft = 0;
    public int maxSoft = 0;
    public int minHard = 0;
    public int maxHard = 0;
    public float softChance = 0f;
    public float hardChance = 0f;
    public int minEnergy = 0;
    public int maxEnergy = 0;
    public float energyChance = 0f;
    public float xpCan1Chance = 0f;
    public float xpCan2Chance = 0f;
    public float xpCan3Chance = 0f;
    public float customItemsChance = 0f;
    /// <summary>
    /// Both dictionaries are created with the instance, and OnInitFromJson writes exactly four keys
    /// to each: COMMON, RARE, EPIC and LEGENDARY. Indexing either one with any other quality throws
    /// KeyNotFoundException.
    /// </summary>
    public Dictionary<PlayerQuality, int> minAbsXP = new Dictionary<PlayerQuality, int>();    
    public Dictionary<PlayerQuality, int> maxAbsXP = new Dictionary<PlayerQuality, int>();
    public int instantOpenCost;
    public int unlockTime;
    public bool onlyPlayers;

    protected override void OnInitFromJson(Hashtable ht)
    {
        packType = (BoosterPackType)MiniJSONUtils.GetInt32(ht, "PackType", 0);
        cardCount = MiniJSONUtils.GetInt32(ht, "CardCount", 0);

        // Rarity chances are read as integers in thousandths, so 150 becomes 0.15 and 5 becomes
        // 0.005. The value is cast to float before dividing so the result is not truncated to 0.
        commonChances = (((float)MiniJSONUtils.GetInt32(ht, "Common", 0)) / 1000f);
        rareChances = (((float)MiniJSONUtils.GetInt32(ht, "Rare", 0)) / 1000f);
        epicChances = (((float)MiniJSONUtils.GetInt32(ht, "Epic", 0)) / 1000f);
        legendaryChances = (((float)MiniJSONUtils.GetInt32(ht, "Legendary", 0)) / 1000f);

        minCommon = MiniJSONUtils.GetInt32(ht, "MinCommon", 0);
        maxCommon = MiniJSONUtils.GetInt32(ht, "MaxCommon", 0);
        minRare = MiniJSONUtils.GetInt32(ht, "MinRare", 0);
        maxRare = MiniJSONUtils.GetInt32(ht, "MaxRare", 0);
        minEpic = MiniJSONUtils.GetInt32(ht, "MinEpic", 0);
        maxEpic = MiniJSONUtils.GetInt32(ht, "MaxEpic", 0);
        minLegendary = MiniJSONUtils.GetInt32(ht, "MinLegendary", 0);
        maxLegendary = MiniJSONUtils.GetInt32(ht, "MaxLegendary", 0);

        minPlayerCards = MiniJSONUtils.GetInt32(ht, "MinPlayerCards", 0);
        maxPlayerCards = MiniJSONUtils.GetInt32(ht, "MaxPlayerCards", 0);

        minSoft = MiniJSONUtils.GetInt32(ht, "MinSoft", 0);
        maxSoft = MiniJSONUtils.GetInt32(ht, "MaxSoft", 0);
        minHard = MiniJSONUtils.GetInt32(ht, "MinHard", 0);
        maxHard = MiniJSONUtils.GetInt32(ht, "MaxHard", 0);

        // Currency, energy, XP-can and custom-item chances are in percent, not thousandths: 25
        // becomes 0.25. The same JSON number therefore means ten times more here than in the
        // rarity fields.
        softChance = ((float)MiniJSONUtils.GetInt32(ht, "Soft", 0)) / 100f;
        hardChance = ((float)MiniJSONUtils.GetInt32(ht, "Hard", 0)) / 100f;

        minEnergy = MiniJSONUtils.GetInt32(ht, "MinEnergy", 0);
        maxEnergy = MiniJSONUtils.GetInt32(ht, "MaxEnergy", 0);
        energyChance = ((float)MiniJSONUtils.GetInt32(ht, "Energy", 0)) / 100f;

        xpCan1Chance = ((float)MiniJSONUtils.GetInt32(ht, "XpCan1", 0)) / 100f;
        xpCan2Chance = ((float)MiniJSONUtils.GetInt32(ht, "XpCan2", 0)) / 100f;
        xpCan3Chance = ((float)MiniJSONUtils.GetInt32(ht, "XpCan3", 0)) / 100f;

        customItemsChance = ((float)MiniJSONUtils.GetInt32(ht, "CustomItems", 0)) / 100f;

        minAbsXP[PlayerQuality.COMMON] = MiniJSONUtils.GetInt32(ht, "CommonMinAbsXP", 0);
        maxAbsXP[PlayerQuality.COMMON] = MiniJSONUtils.GetInt32(ht, "CommonMaxAbsXP", 0);
        minAbsXP[PlayerQuality.RARE] = MiniJSONUtils.GetInt32(ht, "RareMinAbsXP", 0);
        maxAbsXP[PlayerQuality.RARE] = MiniJSONUtils.GetInt32(ht, "RareMaxAbsXP", 0);
        minAbsXP[PlayerQuality.EPIC] = MiniJSONUtils.GetInt32(ht, "EpicMinAbsXP", 0);
        maxAbsXP[PlayerQuality.EPIC] = MiniJSONUtils.GetInt32(ht, "EpicMaxAbsXP", 0);
        minAbsXP[PlayerQuality.LEGENDARY] = MiniJSONUtils.GetInt32(ht, "LegendaryMinAbsXP", 0);
        maxAbsXP[PlayerQuality.LEGENDARY] = MiniJSONUtils.GetInt32(ht, "LegendaryMaxAbsXP", 0);

        instantOpenCost = MiniJSONUtils.GetInt32(ht, "InstantOpenCost", 0);
        unlockTime = MiniJSONUtils.GetInt32(ht, "UnlockTime", 0);

        onlyPlayers = MiniJSONUtils.GetBool(ht, "OnlyPlayers", false);

        // Runs last and overwrites any Id the entry already had with the enum name, e.g. Silver. A
        // number with no enum member gives its digits instead, e.g. "7".
        Id = packType.ToString();
    }
}
