/// <summary>
/// The weight of one kind of item in a pack draw; a drawn kind can be switched off for the next
/// draws.
/// </summary>
public class ItemProb
{
    public PrizeItemType itemId;
    public float value;
    public bool active = true;

    public ItemProb(PrizeItemType itemId, float value)
    {
        this.itemId = itemId;
        this.value = value;
    }
}
