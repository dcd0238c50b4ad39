/// <summary>
/// Callback with a success flag and the prize packet for a code.
/// </summary>
public delegate void GetGiftCodeRes(bool res, PrizePacketDefinition prizePacket);
