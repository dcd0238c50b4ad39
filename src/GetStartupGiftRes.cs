/// <summary>
/// Callback with a success flag and the startup gifts response.
/// </summary>
public delegate void GetStartupGiftRes(bool res, StartupGiftsResponse response);
