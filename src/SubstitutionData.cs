/*
 * A substitution as the strings of the incoming and outgoing player.
 */
using ParadoxNotion;
using ParadoxNotion.Serialization;
using UnityEngine;

public struct SubstitutionData
{
    public string playerIn;
    public string playerOut;
}
