/// <summary>
/// Social platform choices, with None as the 0 default.
/// </summary>
public enum SocialPlatformType
{
    None,
    Editor,
    GameCenter,
    GPGS,
    Kongregate
}
