/// <summary>
/// Called when EmblemCache has generated every emblem it was asked for.
/// </summary>
public delegate void EmblemsGenerationDone();
