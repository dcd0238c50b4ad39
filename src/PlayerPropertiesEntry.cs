using System;
using System.Collections;
using System.Globalization;

/// <summary>
/// One collectable player: name, look, quality, position, base skills (0 to 1) and perks. The
/// whole row stays in playerPropsDic for fields read by name elsewhere.
/// </summary>
public class PlayerPropertiesEntry : MasterListEntry
{
    public string playerName;
    public string appearanceId;
    public PlayerQuality playerQuality;
    public PlayerType playerType;
    public CollectableType collectableType;
    public string albumCategory;
    public int npcAbsLevel;
    public float baseSpeed;
    public float baseShoot;
    public float baseShootPrecision;
    public float baseDefense;
    public float baseDribbleSkill;
    public float basePhysic;
    public PlayerPerks perk1;
    public PlayerPerks perk2;
    public PlayerPerks perk3;
    public PlayerPerks perk4;
    public Hashtable playerPropsDic;

    protected override void OnInitFromJson(Hashtable ht)
    {
        playerPropsDic = ht;
        playerName = MiniJSONUtils.GetString(ht, "PlayerName", Id);
        // A player without its own look uses the appearance of the same id.
        appearanceId = MiniJSONUtils.GetString(ht, "AppearanceId", Id);
        playerQuality = (PlayerQuality)MiniJSONUtils.GetInt32(ht, "PlayerQuality", 0);
        playerType = (PlayerType)MiniJSONUtils.GetInt32(ht, "PlayerType", 0);
        collectableType = (CollectableType)MiniJSONUtils.GetInt32(ht, "CollectableType", 0);
        albumCategory = MiniJSONUtils.GetString(ht, "AlbumCategory", string.Empty);
        npcAbsLevel = MiniJSONUtils.GetInt32(ht, "NpcAbsLevel", 1);
        baseSpeed = GetFloat(ht, "BaseSpeed");
        baseShoot = GetFloat(ht, "BaseShoot");
        baseShootPrecision = GetFloat(ht, "BaseShootPrecision");
        baseDefense = GetFloat(ht, "BaseDefense");
        baseDribbleSkill = GetFloat(ht, "BaseDribbleSkill");
        basePhysic = GetFloat(ht, "BasePhysic");
        perk1 = (PlayerPerks)MiniJSONUtils.GetInt32(ht, "Perk1", (int)PlayerPerks.None);
        perk2 = (PlayerPerks)MiniJSONUtils.GetInt32(ht, "Perk2", (int)PlayerPerks.None);
        perk3 = (PlayerPerks)MiniJSONUtils.GetInt32(ht, "Perk3", (int)PlayerPerks.None);
        perk4 = (PlayerPerks)MiniJSONUtils.GetInt32(ht, "Perk4", (int)PlayerPerks.None);
    }

    /// <summary>
    /// Skills default to 0.5, the middle of the range.
    /// </summary>
    static float GetFloat(Hashtable ht, string key)
    {
        object v = ht[key];
        return v == null ? 0.5f : Convert.ToSingle(v, CultureInfo.InvariantCulture);
    }
}
