/// <summary>
/// Callback with no arguments, raised when a player's action ends.
/// </summary>
public delegate void PlayerActionFinished();
