/// <summary>
/// What a player model is built for: the match, the editor and shop screens, a portrait shot, or
/// the portrait camera's shirt capture.
/// </summary>
public enum CreationMode
{
    FOR_GAME,
    FOR_UI,
    FOR_PORTRAIT,
    FOR_PORTRAIT_SHIRT
}
