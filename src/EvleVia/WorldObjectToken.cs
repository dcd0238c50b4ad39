namespace EvleVia
{
    /// <summary>
    /// Id of an object spawned in the match world; the match states name it SpawnId.
    /// </summary>
    public struct WorldObjectToken
    {
    }
}
