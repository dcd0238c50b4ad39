/// <summary>
/// Callback taking a boolean result and a string of data.
/// </summary>
public delegate void BlackLordRes(bool res, string data);
