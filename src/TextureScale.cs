/*
 * Rebuilds a texture at a new size: each target pixel maps to a source position and blends its
 * four nearest source pixels, and the result replaces the texture's contents.
 */
using UnityEngine;

/// <summary>
/// Resizes a texture in place by bilinear sampling (the caller then Applies it).
/// </summary>
public static class TextureScale
{
    public static void Bilinear(Texture2D tex, int newWidth, int newHeight)
    {
        Color[] src = tex.GetPixels();
        int w = tex.width;
        int h = tex.height;
        Color[] dst = new Color[newWidth * newHeight];
        for (int y = 0; y < newHeight; y++)
        {
            float v = newHeight > 1 ? (float)y / (newHeight - 1) : 0;
            for (int x = 0; x < newWidth; x++)
            {
                // Corners map to corners: with newWidth 5 and w 3, x=2 gives u=0.5 and fx=1.0, so
                // that pixel is exactly source column 1; a width of 1 samples column 0 only.
                float u = newWidth > 1 ? (float)x / (newWidth - 1) : 0;
                float fx = u * (w - 1);
                float fy = v * (h - 1);
                int x0 = (int)fx, y0 = (int)fy;
                int x1 = Mathf.Min(x0 + 1, w - 1), y1 = Mathf.Min(y0 + 1, h - 1);
                Color bottom = Color.Lerp(src[y0 * w + x0], src[y0 * w + x1], fx - x0);
                Color top = Color.Lerp(src[y1 * w + x0], src[y1 * w + x1], fx - x0);
                dst[y * newWidth + x] = Color.Lerp(bottom, top, fy - y0);
            }
        }
        tex.Reinitialize(newWidth, newHeight);
        tex.SetPixels(dst);
    }
}
