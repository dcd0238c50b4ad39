/// <summary>
/// The editor's tabs. The names are also the layouts of the toolbox.
/// </summary>
public enum EmblemSections
{
    SHAPE,
    PATTERN,
    LABELS,
    DECORATIONS
}
