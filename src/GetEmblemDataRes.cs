/// <summary>
/// Callback with a success flag and one emblem data definition.
/// </summary>
public delegate void GetEmblemDataRes(bool res, EmblemDataDefinition emblemData);
