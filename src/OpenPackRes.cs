/// <summary>
/// Callback with a result flag and the opened booster pack's content.
/// </summary>
public delegate void OpenPackRes(bool res, BoosterPackContent packContent);
