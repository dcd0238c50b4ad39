/// <summary>
/// The range (minValue, maxValue] of a random roll in [0, 1] that draws a player of this quality.
/// </summary>
public class PlayerProb
{
    public PlayerQuality playerQuality;
    public float minValue;
    public float maxValue;

    public PlayerProb(PlayerQuality playerQuality, float minValue, float maxValue)
    {
        this.playerQuality = playerQuality;
        this.minValue = minValue;
        this.maxValue = maxValue;
    }
}
