/*
 * Configures one mini-game from JSON: icon, image, location, type, difficulty, two parameters,
 * unlock level, time limit, energy cost, and ranges for XP, score per hit, skullies and gems.
 * Probabilities are read as integers in thousandths and stored as fractions. Running sums built
 * from them at the end let a caller compare one random roll against rising thresholds.
 */
using System.Collections;

public class MiniGamesEntry : MasterListEntry
{
    public string icon;
    public string image;
    public LocationType locId;
    public bool visible;
    public MiniGameType miniGameType;
    public MiniGameDifficulty difficulty;
    public int param1;
    public int param2;
    public int unlockLevel;
    public int totalTimeInSecs;
    public int minXP;
    public int maxXP;
    public int energyDrinkRequired;

    public float skulliesProb;
    public float gemsProb;

    public int minScorePerHit;
    public int maxScorePerHit;
    public int minSkullies;
    public int maxSkullies;
    public int minGems;
    public int maxGems;
    public int totalMaxGems;

    public float commonProb;
    public float bronzeProb;
    public float silverProb;

    /// <summary>
    /// Running sums set at the end of OnInitFromJson from the probabilities above; they are never
    /// read from JSON.
    /// </summary>
    public float gemsProbAccum;
    public float bronzeProbAccum;
    public float silverProbAccum;

    protected override void OnInitFromJson(Hashtable ht)
    {
        icon                = MiniJSONUtils.GetString(ht, "Icon", string.Empty);
        image               = MiniJSONUtils.GetString(ht, "Image", string.Empty);
        locId               = (LocationType)MiniJSONUtils.GetInt32(ht, "LocationId", 0);
        visible             = MiniJSONUtils.GetBool(ht, "Visible", true);
        miniGameType        = (MiniGameType)MiniJSONUtils.GetInt32(ht, "MiniGameType", 0);

        // Difficulty numbers 2 to 6 map to NotSoEasy through Nightmare. A value of 1, 0, a missing
        // key or any other number gives Easy.
        int diff            = MiniJSONUtils.GetInt32(ht, "Difficulty", 0);
        if      (diff == 2) difficulty = MiniGameDifficulty.NotSoEasy;
        else if (diff == 3) difficulty = MiniGameDifficulty.Medium;
        else if (diff == 4) difficulty = MiniGameDifficulty.Hard;
        else if (diff == 5) difficulty = MiniGameDifficulty.SuperHard;
        else if (diff == 6) difficulty = MiniGameDifficulty.Nightmare;
        else                difficulty = MiniGameDifficulty.Easy;

        param1              = MiniJSONUtils.GetInt32(ht, "Param1", 0);
        param2              = MiniJSONUtils.GetInt32(ht, "Param2", 0);
        unlockLevel         = MiniJSONUtils.GetInt32(ht, "UnlockLevel", 0);
        totalTimeInSecs     = MiniJSONUtils.GetInt32(ht, "TotalTimeInSecs", 0);
        minXP               = MiniJSONUtils.GetInt32(ht, "MinXP", 0);
        maxXP               = MiniJSONUtils.GetInt32(ht, "MaxXP", 0);
        energyDrinkRequired = MiniJSONUtils.GetInt32(ht, "EnergyDrinkRequired", 0);

        // Thousandths: 250 becomes 0.25 and 1000 becomes 1.
        skulliesProb       = ((float)MiniJSONUtils.GetInt32(ht, "SkulliesProb", 0)) / 1000f;
        gemsProb           = ((float)MiniJSONUtils.GetInt32(ht, "GemsProb", 0)) / 1000f;

        minScorePerHit      = MiniJSONUtils.GetInt32(ht, "MinScorePerHit", 0);
        maxScorePerHit      = MiniJSONUtils.GetInt32(ht, "MaxScorePerHit", 0);
        minSkullies         = MiniJSONUtils.GetInt32(ht, "MinSkullies", 0);
        maxSkullies         = MiniJSONUtils.GetInt32(ht, "MaxSkullies", 0);
        minGems             = MiniJSONUtils.GetInt32(ht, "MinGems", 0);
        maxGems             = MiniJSONUtils.GetInt32(ht, "MaxGems", 0);
        totalMaxGems        = MiniJSONUtils.GetInt32(ht, "TotalMaxGems", 0);

        commonProb          = ((float)MiniJSONUtils.GetInt32(ht, "CommonPackProb", 0)) / 1000f;
        bronzeProb          = ((float)MiniJSONUtils.GetInt32(ht, "BronzePackProb", 0)) / 1000f;
        silverProb          = ((float)MiniJSONUtils.GetInt32(ht, "SilverPackProb", 0)) / 1000f;

        // Example: with skullies 0.3 and gems 0.2, gemsProbAccum is 0.5. With common 0.5, bronze
        // 0.3 and silver 0.15, bronzeProbAccum is 0.8 and silverProbAccum is 0.95. skulliesProb
        // and commonProb are already the first thresholds of their chains.
        gemsProbAccum       = skulliesProb + gemsProb;
        bronzeProbAccum     = commonProb + bronzeProb;
        silverProbAccum     = bronzeProbAccum + silverProb;
    }
}
