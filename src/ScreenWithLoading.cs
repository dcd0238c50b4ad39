/// <summary>
/// A screen that may open with a loading panel over it.
/// </summary>
public class ScreenWithLoading : LordUIScreen
{
}
