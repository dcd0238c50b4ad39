/// <summary>
/// A listener of GameEventDispatcher: sender is whoever dispatched the event.
/// </summary>
public delegate void OnGameEvent(object sender, GameEvent e);
