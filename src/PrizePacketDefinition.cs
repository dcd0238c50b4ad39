using System;

/// <summary>
/// What a redeemed gift code gives, as the server sends it.
/// </summary>
[Serializable]
public class PrizePacketDefinition
{
    public Prize[] content;
}
