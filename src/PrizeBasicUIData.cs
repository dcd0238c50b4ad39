/*
 * Display data for one prize: icon, name, an amount or ID string, pack type and quality.
 */
using UnityEngine;
using ProbCalculus;

public struct PrizeBasicUIData
{
    public Sprite iconSprite;
    public string name;
    public string amountOrId;
    public BoosterPackType boosterPackType;
    public PlayerQuality playerQuality;
}
