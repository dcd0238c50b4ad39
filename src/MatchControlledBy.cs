/// <summary>
/// Two sources of match control: Player or Replay.
/// </summary>
public enum MatchControlledBy
{
    Player,
    Replay
}
