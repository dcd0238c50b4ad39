using System.Collections;

/// <summary>
/// One player look; the row's fields carry the names of PlayerAppearance's fields.
/// </summary>
public class PlayerAppearanceEntry : MasterListEntry
{
    public PlayerAppearance playerAppearanceDefinition;

    protected override void OnInitFromJson(Hashtable ht)
    {
        PlayerAppearance p = new PlayerAppearance();
        // The appearance's pid is the row's Id, so a look is found by its entry Id.
        p.pid = Id;
        p.hairNum = MiniJSONUtils.GetInt32(ht, "hairNum", 0);
        p.hairColor = MiniJSONUtils.GetInt32(ht, "hairColor", 0);
        p.beardNum = MiniJSONUtils.GetInt32(ht, "beardNum", 0);
        p.beardColor = MiniJSONUtils.GetInt32(ht, "beardColor", 0);
        p.eyeColor = MiniJSONUtils.GetInt32(ht, "eyeColor", 0);
        p.skinColor = MiniJSONUtils.GetInt32(ht, "skinColor", 0);
        p.shirtPattern = MiniJSONUtils.GetInt32(ht, "shirtPattern", 0);
        p.shirtColor1 = MiniJSONUtils.GetInt32(ht, "shirtColor1", 0);
        p.shirtColor2 = MiniJSONUtils.GetInt32(ht, "shirtColor2", 0);
        p.playerNum = MiniJSONUtils.GetInt32(ht, "playerNum", 0);
        p.eyebrowsNum = MiniJSONUtils.GetInt32(ht, "eyebrowsNum", 0);
        p.eyebrowsColor = MiniJSONUtils.GetInt32(ht, "eyebrowsColor", 0);
        p.shortsColor = MiniJSONUtils.GetInt32(ht, "shortsColor", 0);
        p.socksColor = MiniJSONUtils.GetInt32(ht, "socksColor", 0);
        p.shoesColor = MiniJSONUtils.GetInt32(ht, "shoesColor", 0);
        p.isGoalKeeper = MiniJSONUtils.GetBool(ht, "isGoalKeeper", false);
        p.attachNum = MiniJSONUtils.GetInt32(ht, "attachNum", 0);
        p.attachColor = MiniJSONUtils.GetInt32(ht, "attachColor", 0);
        // hasTeeth and isCollectible default to true when absent; every other missing field reads
        // as 0 or false.
        p.hasTeeth = MiniJSONUtils.GetBool(ht, "hasTeeth", true);
        p.glovesColor = MiniJSONUtils.GetInt32(ht, "glovesColor", 0);
        // A missing playerType reads as the enum's first value.
        p.playerType = (PlayerType)MiniJSONUtils.GetInt32(ht, "playerType", 0);
        p.isCollectible = MiniJSONUtils.GetBool(ht, "isCollectible", true);
        p.isFemale = MiniJSONUtils.GetBool(ht, "isFemale", false);
        playerAppearanceDefinition = p;
    }
}
