/// <summary>
/// Emblem decoration part that parses exactly like EmblemPartEntry and adds no fields.
/// </summary>
public class EmblemDecorationEntry : EmblemPartEntry
{
    
}
