/// <summary>
/// Where the emblem sits on the shirt. Left is 0, so an unset field puts it on the left; None
/// leaves the shirt without an emblem.
/// </summary>
public enum EmblemAlignment
{
    Left,
    Center,
    Right,
    None
}
