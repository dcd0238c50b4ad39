/// <summary>
/// Callback with a success flag and a short emblem definition list.
/// </summary>
public delegate void GetEmblemListRes(bool res, EmblemDefShortList emblemList);
