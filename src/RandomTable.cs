/// <summary>
/// Random numbers read in turn from a table filled once with values in [0, 1); the sequence
/// wraps around at the end of the table.
/// </summary>
public static class RandomTable
{
    const int TABLE_SIZE = 1024;

    static readonly float[] table = CreateTable();
    static int index;

    static float[] CreateTable()
    {
        System.Random rnd = new System.Random();
        float[] t = new float[TABLE_SIZE];
        for (int i = 0; i < TABLE_SIZE; i++)
            t[i] = (float)rnd.NextDouble();
        return t;
    }

    /// <summary>
    /// Next value of the table, in [0, 1).
    /// </summary>
    public static float GetRandom()
    {
        float v = table[index];
        index = (index + 1) % TABLE_SIZE;
        return v;
    }

    /// <summary>
    /// A value in [min, max).
    /// </summary>
    public static float GetRandom(float min, float max)
    {
        return min + (max - min) * GetRandom();
    }

    /// <summary>
    /// An integer in [min, max), max excluded.
    /// </summary>
    public static int GetRandom(int min, int max)
    {
        if (max <= min)
            return min;
        return min + (int)(GetRandom() * (max - min)) % (max - min);
    }
}
