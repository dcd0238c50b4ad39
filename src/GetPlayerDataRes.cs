/// <summary>
/// Callback with a success flag and one player's appearance data.
/// </summary>
public delegate void GetPlayerDataRes(bool res, PlayerAppearance playerData);
