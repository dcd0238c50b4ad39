using System;
using System.Collections;
using System.Globalization;

/// <summary>
/// Typed reads from a decoded JSON object, with the default used when the key is absent or null.
/// </summary>
public static class MiniJSONUtils
{
    public static int GetInt32(Hashtable ht, string key, int defaultValue = 0)
    {
        object v = ht != null ? ht[key] : null;
        if (v == null)
            return defaultValue;
        if (v is string)
        {
            int i;
            return int.TryParse((string)v, NumberStyles.Integer, CultureInfo.InvariantCulture, out i) ? i : defaultValue;
        }
        return Convert.ToInt32(v, CultureInfo.InvariantCulture);
    }

    public static string GetString(Hashtable ht, string key, string defaultValue = "")
    {
        object v = ht != null ? ht[key] : null;
        if (v == null)
            return defaultValue;
        return Convert.ToString(v, CultureInfo.InvariantCulture);
    }

    public static bool GetBool(Hashtable ht, string key, bool defaultValue)
    {
        object v = ht != null ? ht[key] : null;
        if (v == null)
            return defaultValue;
        if (v is bool)
            return (bool)v;
        if (v is string)
        {
            bool b;
            return bool.TryParse((string)v, out b) ? b : defaultValue;
        }
        return Convert.ToDouble(v, CultureInfo.InvariantCulture) != 0;
    }
}
