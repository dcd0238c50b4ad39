/// <summary>
/// Writes the value together with GameConstants.maxXPBoosts each time the base effect updates it.
/// </summary>
public class XPBoostAmountIncreaseEffect : AmountIncreaseEffect
{
    public override void UpdateValue(int value)
    {
        currentValue = value;
        text.SetTags(currentValue, GameConstants.maxXPBoosts);
    }
}
