using System;
using System.Collections.Generic;

/// <summary>
/// What an opened pack holds: the number of players of each quality and the players drawn for
/// them, currencies, energy, xp cans and at most one of each customizable item (-1 when none).
/// </summary>
[Serializable]
public class BoosterPackContent
{
    public int totalCommon;
    public int totalRare;
    public int totalEpic;
    public int totalLegendary;
    public List<string> playerIdList = new List<string>();

    public int totalSoftCurrency;
    public int totalHardCurrency;
    public int totalEnergy;
    public bool xpCan1;
    public bool xpCan2;
    public bool xpCan3;

    public int totalCustomItems;
    public int labelEmblem = -1;
    public int patternEmblem = -1;
    public int decorationEmblem = -1;
    public int shapeEmblem = -1;
    public int ball = -1;
    public int playerShirtPattern = -1;
    public int gkShirtPattern = -1;

    public int GetTotalPlayers()
    {
        return totalCommon + totalRare + totalEpic + totalLegendary;
    }
}
