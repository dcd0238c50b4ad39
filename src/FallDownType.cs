/// <summary>
/// Fall types; FallDownAnims treats Stumble and FallDownHard specially, the others alike.
/// </summary>
public enum FallDownType
{
    Stumble,
    FallDown,
    FallDownHard,
    DownBack,
    DownForward
}
