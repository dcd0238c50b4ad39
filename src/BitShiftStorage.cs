using System.Collections.Generic;

/// <summary>
/// A set of non-negative ids kept as bits: id n is bit n % 32 of word n / 32.
/// </summary>
[System.Serializable]
public class BitShiftStorage
{
    public List<int> bits = new List<int>();

    public void Add(int id)
    {
        if (id < 0)
            return;
        int word = id / 32;
        while (bits.Count <= word)
            bits.Add(0);
        bits[word] |= 1 << (id % 32);
    }

    public bool Has(int id)
    {
        if (id < 0)
            return false;
        int word = id / 32;
        return word < bits.Count && (bits[word] & (1 << (id % 32))) != 0;
    }

    /// <summary>
    /// Empties the set.
    /// </summary>
    public void Reset()
    {
        bits.Clear();
    }
}
