/// <summary>
/// Alignment kinds; Balanced is the only value, numbered zero.
/// </summary>
public enum AlignmentType
{
    Balanced
}
