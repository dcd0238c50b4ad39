/*
 * Packs a Color into a 0xRRGGBB integer and unpacks it with one byte per channel; alpha is
 * dropped, and unpacking sets it to 1.
 */
using System;
using UnityEngine;

public static class ColorEx
{
	public static int ConvertFromColor(this Color c)
	{
		// Convert.ToInt32 rounds to the nearest even integer, so g = 0.5 gives 127.5, which
		// becomes 128, or 0x008000.
		return (Convert.ToInt32(c.r * 255) << 16) + (Convert.ToInt32(c.g * 255) << 8) + Convert.ToInt32(c.b * 255);
	}

	public static Color ConvertFromInt(this int c)
	{
		float r = ((c & 0xFF0000) >> 16) / 255.0f;
		float g = ((c & 0x00FF00) >> 8 ) / 255.0f;
		float b = ((c & 0x0000FF)      )/ 255.0f;
		return new Color(r, g, b);
	}
}
