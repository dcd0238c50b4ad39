using UnityEngine;

/// <summary>
/// Pixel work on textures. Every method returns a new readable Texture2D and leaves its inputs
/// untouched. Blits copy src into a copy of dst with src's bottom-left corner at (x, y); pixels
/// falling outside dst are dropped.
/// </summary>
public static class TextureUtil
{
    static Texture2D Readable(Texture tex)
    {
        Texture2D t = tex as Texture2D;
        if (t != null)
            return t;
        return new Texture2D(tex.width, tex.height, TextureFormat.RGBA32, false);
    }

    static Texture2D Copy(Texture tex)
    {
        Texture2D src = Readable(tex);
        Texture2D copy = new Texture2D(src.width, src.height, TextureFormat.RGBA32, false);
        copy.SetPixels(src.GetPixels());
        return copy;
    }

    delegate Color Mix(Color src, Color dst);

    static Texture2D BlitRect(Texture src, Texture dst, int x, int y, int srcX, int srcY, int w, int h, Mix mix, Texture2D into)
    {
        Texture2D s = Readable(src);
        Texture2D result = into ?? Copy(dst);
        for (int j = 0; j < h; j++)
        {
            int ty = y + j;
            if (ty < 0 || ty >= result.height)
                continue;
            for (int i = 0; i < w; i++)
            {
                int tx = x + i;
                if (tx < 0 || tx >= result.width)
                    continue;
                result.SetPixel(tx, ty, mix(s.GetPixel(srcX + i, srcY + j), result.GetPixel(tx, ty)));
            }
        }
        result.Apply();
        return result;
    }

    /// <summary>
    /// src replaces the covered pixels, alpha included.
    /// </summary>
    public static Texture2D Blit(this Texture src, Texture dst, int x, int y)
    {
        return BlitRect(src, dst, x, y, 0, 0, src.width, src.height, (s, d) => s, null);
    }

    /// <summary>
    /// Only src pixels that are not fully transparent replace the covered pixels.
    /// </summary>
    public static Texture2D BlitAlpha(this Texture src, Texture dst, int x, int y)
    {
        return BlitRect(src, dst, x, y, 0, 0, src.width, src.height, (s, d) => s.a > 0 ? s : d, null);
    }

    /// <summary>
    /// src is blended over dst by its alpha. With keepDstAlpha the result keeps dst's alpha;
    /// otherwise alphas combine.
    /// </summary>
    public static Texture2D BlitAlphaBlend(this Texture src, Texture dst, int x, int y, bool keepDstAlpha = false)
    {
        return BlitRect(src, dst, x, y, 0, 0, src.width, src.height, (s, d) => Blend(s, d, keepDstAlpha), null);
    }

    /// <summary>
    /// Blends the given parts of src over dst, stacked upwards from (x, y): each part goes above
    /// the previous one.
    /// </summary>
    public static Texture2D BlitAlphaBlend(this Texture src, Texture dst, int x, int y, params Rect[] srcRects)
    {
        Texture2D result = Copy(dst);
        int atY = y;
        foreach (Rect r in srcRects)
        {
            BlitRect(src, dst, x, atY, (int)r.x, (int)r.y, (int)r.width, (int)r.height, (s, d) => Blend(s, d, true), result);
            atY += (int)r.height;
        }
        return result;
    }

    static Color Blend(Color s, Color d, bool keepDstAlpha)
    {
        Color c = Color.Lerp(d, s, s.a);
        c.a = keepDstAlpha ? d.a : s.a + d.a * (1 - s.a);
        return c;
    }

    /// <summary>
    /// Each pixel multiplied by color (alpha included); none for none.
    /// </summary>
    public static Texture2D ColorizeMultiply(this Texture tex, Color color)
    {
        // A part slot with no texture (e.g. no hair) stays without one.
        if (tex == null)
            return null;
        Texture2D result = Copy(tex);
        Color[] px = result.GetPixels();
        for (int i = 0; i < px.Length; i++)
            px[i] = px[i] * color;
        result.SetPixels(px);
        result.Apply();
        return result;
    }

    /// <summary>
    /// Two-colour mask: the red channel is the amount of color1 and the green channel the amount
    /// of color2; alpha is kept.
    /// </summary>
    public static Texture2D ColorizeMultiply(this Texture tex, Color color1, Color color2)
    {
        Texture2D result = Copy(tex);
        Color[] px = result.GetPixels();
        for (int i = 0; i < px.Length; i++)
        {
            Color p = px[i];
            Color c = color1 * p.r + color2 * p.g;
            c.a = p.a;
            px[i] = c;
        }
        result.SetPixels(px);
        result.Apply();
        return result;
    }

    /// <summary>
    /// Replaces the grey levels by the two colours: white becomes color1, black color2, shades in
    /// between mix them; alpha is kept.
    /// </summary>
    public static Texture2D ColorizeReplace(Texture tex, Color color1, Color color2)
    {
        Texture2D result = Copy(tex);
        Color[] px = result.GetPixels();
        for (int i = 0; i < px.Length; i++)
        {
            Color p = px[i];
            Color c = Color.Lerp(color2, color1, p.grayscale);
            c.a = p.a;
            px[i] = c;
        }
        result.SetPixels(px);
        result.Apply();
        return result;
    }
}
