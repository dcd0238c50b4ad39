using System;

/// <summary>
/// One gift as the server sends it: its kind, the id of the item (when the kind names one) and
/// the amount.
/// </summary>
[Serializable]
public class Prize
{
    public PrizeItemType type;
    public string id;
    public int amount;
}
