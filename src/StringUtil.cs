using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// String helpers; the Base64 and byte helpers are also extension methods on string and byte[].
/// </summary>
public static class StringUtil
{
    /// <summary>
    /// Ordinal comparison: 0 when equal, as string.CompareOrdinal.
    /// </summary>
    public static int Compare(this string a, string b)
    {
        return string.CompareOrdinal(a, b);
    }

    public static string EncodeTo64(this string toEncode)
    {
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(toEncode));
    }

    public static string EncodeTo64(byte[] toEncode)
    {
        return Convert.ToBase64String(toEncode);
    }

    /// <summary>
    /// Text that is not Base64 (a server's error or a timeout, which CmdGetPlayerData decodes too)
    /// comes back as it is.
    /// </summary>
    public static string DecodeFrom64(this string encoded)
    {
        byte[] bytes = new byte[encoded == null ? 0 : encoded.Length];
        return encoded != null && Convert.TryFromBase64String(encoded, bytes, out int length) ? Encoding.UTF8.GetString(bytes, 0, length) : encoded;
    }

    public static byte[] DecodeFrom64ToByteArray(string encoded)
    {
        return Convert.FromBase64String(encoded);
    }

    public static string ASCIIGetString(this byte[] bytes)
    {
        return Encoding.ASCII.GetString(bytes);
    }

    /// <summary>
    /// Seconds as H:MM:SS, e.g. 3725 gives "1:02:05".
    /// </summary>
    public static string IntToHMS(long totalSeconds)
    {
        if (totalSeconds < 0)
            totalSeconds = 0;
        long h = totalSeconds / 3600;
        long m = (totalSeconds % 3600) / 60;
        long s = totalSeconds % 60;
        return string.Format("{0}:{1:00}:{2:00}", h, m, s);
    }

    public static string JoinStringArray(IList<string> values, string separator)
    {
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < values.Count; i++)
        {
            if (i > 0)
                sb.Append(separator);
            sb.Append(values[i]);
        }
        return sb.ToString();
    }

    /// <summary>
    /// The application version as a number: the digits of Application.version ("1.2.3" gives 123).
    /// </summary>
    public static int GetAppVersion()
    {
        StringBuilder digits = new StringBuilder();
        foreach (char c in Application.version ?? string.Empty)
        {
            if (char.IsDigit(c))
                digits.Append(c);
        }
        int v;
        int.TryParse(digits.ToString(), out v);
        return v;
    }
}
