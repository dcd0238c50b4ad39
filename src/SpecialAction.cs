/*
 * Holds per-type special-action settings loaded from the special-actions master list and hands
 * them out by action type. It also keeps a fixed table of delays before each type's freeze point.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpecialAction
{
    public string defName;
    public SpecialActionType specialActionType;
    public bool isSuperKick;
    public BallTrailType ballTrailType;
    public float timeValue;
    public float precisionBonus;
    public float shootSkillBonus;
    public bool changeCamToSpecialAction;
    public bool freezeAction;
}

public static class SpecialActionTypeHelper
{
    /// <summary>
    /// Built lazily on the first lookup and keyed by action type.
    /// </summary>
    private static Dictionary<SpecialActionType, SpecialAction> specialActionList;

    public static void PopulateList()
    {
        // Each call rebuilds the map from scratch. Two entries with the same action type make
        // Dictionary.Add throw ArgumentException.
        specialActionList = new Dictionary<SpecialActionType, SpecialAction>();
        List<SpecialActionsEntry> entryList = MasterList<SpecialActionsMasterList, SpecialActionsEntry>.Instance.Entries;

        for (int i = 0; i < entryList.Count; i++)
        {
            SpecialAction sa = new SpecialAction();
            sa.specialActionType = entryList[i].actionType;
            sa.isSuperKick = entryList[i].isSuperKick;
            sa.defName = entryList[i].defName;
            sa.ballTrailType = entryList[i].ballTrailType;
            sa.changeCamToSpecialAction = entryList[i].changeCam;
            sa.freezeAction = entryList[i].freezeAction;
            sa.timeValue = entryList[i].timeValue;
            sa.precisionBonus = entryList[i].precisionBonus;
            sa.shootSkillBonus = entryList[i].shootSkillBonus;
            specialActionList.Add(sa.specialActionType, sa);
        }
    }

    /// <summary>
    /// Fixed delays in seconds, independent of the master list, and any type not listed gets 2.
    /// SpecialKickManager counts this time in unscaled seconds before slowing the game.
    /// </summary>
    public static float GetTimeToReachFreezePoint(SpecialActionType saa)
    {
        switch (saa)
        {
            case SpecialActionType.SuperShoot:
                return 0.2f;
            case SpecialActionType.FireShoot:
                return 1.4f;
            case SpecialActionType.CurveShoot:
                return 0.3f;
            case SpecialActionType.Tornado:
                return 1.3f;
            case SpecialActionType.Thunder:
                return 1.45f;
            case SpecialActionType.IceShoot:
                return 1.2f;
            case SpecialActionType.PoisonShoot:
                return 1.5f;
            case SpecialActionType.KillerShoot:
                return 1.5f;
            default:
                return 2f;
        }
    }

    public static SpecialAction GetSpecialAction(SpecialActionType sat)
    {
        // The first lookup fills the map. A type with no master-list entry makes the indexer throw
        // KeyNotFoundException.
        if (specialActionList == null)
        {
            PopulateList();
        }

        return specialActionList[sat];
    }
    
}
