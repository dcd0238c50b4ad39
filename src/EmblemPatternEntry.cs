/// <summary>
/// Emblem pattern part that parses exactly like EmblemPartEntry and adds no fields.
/// </summary>
public class EmblemPatternEntry : EmblemPartEntry
{

}
