/// <summary>
/// Six field positions, LD through RF, valued 0 to 5.
/// </summary>
public enum FieldPosition
{
    LD,
    MD,
    RD,
    LF,
    MF,
    RF
}
