/*
 * Reads one special action's settings from its master-list JSON row and fills in defaults for
 * missing keys. defName falls back to the entry Id, the flags default to false, and the three
 * float settings default to 0.
 */
using System;
using System.Collections;
using System.Globalization;

public class SpecialActionsEntry : MasterListEntry
{
    public SpecialActionType actionType;
    public bool isSuperKick;
    public string defName;
    public BallTrailType ballTrailType;
    public bool changeCam;
    public bool freezeAction;
    public float timeValue;
    public float precisionBonus;
    public float shootSkillBonus;

    protected override void OnInitFromJson(Hashtable ht)
    {
        actionType = (SpecialActionType)MiniJSONUtils.GetInt32(ht, "ActionType", 0);
        isSuperKick = MiniJSONUtils.GetBool(ht, "IsSuperKick", false);
        defName = MiniJSONUtils.GetString(ht, "DefName", Id);
        ballTrailType = (BallTrailType)MiniJSONUtils.GetInt32(ht, "BallTrailType", 0);
        changeCam = MiniJSONUtils.GetBool(ht, "ChangeCam", false);
        freezeAction = MiniJSONUtils.GetBool(ht, "FreezeAction", false);
        timeValue = GetFloat(ht, "TimeValue");
        precisionBonus = GetFloat(ht, "PrecisionBonus");
        shootSkillBonus = GetFloat(ht, "ShootSkillBonus");
    }

    /// <summary>
    /// A missing key gives 0. Values are converted with the invariant culture, so "0.5" reads as
    /// 0.5 whatever the device locale.
    /// </summary>
    static float GetFloat(Hashtable ht, string key)
    {
        object v = ht[key];
        return v == null ? 0f : Convert.ToSingle(v, CultureInfo.InvariantCulture);
    }
}
