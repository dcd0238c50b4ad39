/// <summary>
/// Base of every game event; name is the key that listeners subscribe to (each event sets it to
/// its NAME).
/// </summary>
public class GameEvent
{
    public string name;
}
