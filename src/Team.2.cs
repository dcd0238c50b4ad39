using ParadoxNotion;
using ParadoxNotion.Serialization;
using UnityEngine;

public delegate void TeamActionFinished();

/// <summary>
/// Team1 is 0 and Team2 is 1. Storing a side as an int relies on this order.
/// </summary>
public enum TeamSide
{
    Team1,
    Team2
}
