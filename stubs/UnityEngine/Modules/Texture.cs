// Stands in for UnityEngine.Texture, Texture2D and RenderTexture (Unity engine rendering module).
// Texture2D keeps real pixels; EncodeToPNG writes a real PNG. Render textures hold no pixels (the
// stand-in draws nothing), so ReadPixels from one copies in a blank (clear) area.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    /// <summary>
    /// Stands in for Unity textures by holding each Texture2D's pixels in a Color array, so every
    /// read, write, byte conversion and PNG export works on that array. Apply never touches it, and
    /// the texture stays readable throughout.
    /// </summary>
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, BGRA32 = 14 }
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1, Mirror = 2, MirrorOnce = 3 }

    public class Texture : Object
    {
        protected int m_Width, m_Height;
        public virtual int width { get => m_Width; set => m_Width = value; }
        public virtual int height { get => m_Height; set => m_Height = value; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
    }

    public class Texture2D : Texture
    {
        Color[] m_Pixels;
        public TextureFormat format { get; private set; }

        // Blank placeholder (Resources.Load of art the stand-in does not hold).
        internal Texture2D() : this(2, 2) { }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            m_Width = width;
            m_Height = height;
            format = textureFormat;
            // The mipChain argument is ignored, so there is only one pixel level.
            m_Pixels = new Color[width * height];
        }

        public Color GetPixel(int x, int y)
        {
            // Out-of-range coordinates are always clamped to the edge. Unity instead repeats or
            // clamps them according to wrapMode.
            x = Mathf.Clamp(x, 0, m_Width - 1);
            y = Mathf.Clamp(y, 0, m_Height - 1);
            return m_Pixels[y * m_Width + x];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= m_Width || y >= m_Height) return;
            m_Pixels[y * m_Width + x] = color;
        }

        public Color[] GetPixels() => (Color[])m_Pixels.Clone();
        public void SetPixels(Color[] colors) => Array.Copy(colors, m_Pixels, Math.Min(colors.Length, m_Pixels.Length));

        public bool Reinitialize(int width, int height)
        {
            m_Width = width;
            m_Height = height;
            m_Pixels = new Color[width * height];
            return true;
        }

        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }

        // Copies a screen area of the active render target; nothing is ever drawn there, so it reads clear.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int j = 0; j < (int)source.height; j++)
                for (int i = 0; i < (int)source.width; i++)
                    SetPixel(destX + i, destY + j, Color.clear);
        }

        /// <summary>
        /// Every format is written as 4 bytes per pixel, with no mip levels. Unity uses the
        /// format's own pixel size (3 for RGB24, 1 for Alpha8) and appends mips.
        /// </summary>
        public byte[] GetRawTextureData()
        {
            var data = new byte[m_Pixels.Length * 4];
            for (int i = 0; i < m_Pixels.Length; i++)
            {
                Color32 c = m_Pixels[i];
                byte[] px = format == TextureFormat.ARGB32 ? new[] { c.a, c.r, c.g, c.b }
                          : format == TextureFormat.BGRA32 ? new[] { c.b, c.g, c.r, c.a }
                          : new[] { c.r, c.g, c.b, c.a };
                Array.Copy(px, 0, data, i * 4, 4);
            }
            return data;
        }

        public void LoadRawTextureData(byte[] data)
        {
            for (int i = 0; i < m_Pixels.Length && i * 4 + 3 < data.Length; i++)
            {
                byte b0 = data[i * 4], b1 = data[i * 4 + 1], b2 = data[i * 4 + 2], b3 = data[i * 4 + 3];
                m_Pixels[i] = format == TextureFormat.ARGB32 ? new Color32(b1, b2, b3, b0)
                            : format == TextureFormat.BGRA32 ? new Color32(b2, b1, b0, b3)
                            : new Color32(b0, b1, b2, b3);
            }
        }

        // A real PNG: 8-bit RGBA, rows top-down (Unity's row 0 is the bottom one).
        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            for (int y = m_Height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < m_Width; x++)
                {
                    Color32 c = m_Pixels[y * m_Width + x];
                    raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a);
                }
            }
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);

            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var ihdr = new byte[13];
            WriteBE(ihdr, 0, (uint)m_Width);
            WriteBE(ihdr, 4, (uint)m_Height);
            ihdr[8] = 8; ihdr[9] = 6;
            WriteChunk(png, "IHDR", ihdr);
            WriteChunk(png, "IDAT", z.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteBE(byte[] b, int at, uint v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

        static void WriteChunk(Stream s, string type, byte[] data)
        {
            var head = new byte[8];
            WriteBE(head, 0, (uint)data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            s.Write(head, 0, 8);
            s.Write(data, 0, data.Length);
            uint crc = Crc32(head, 4, 4, 0xFFFFFFFFu);
            crc = Crc32(data, 0, data.Length, crc) ^ 0xFFFFFFFFu;
            var c = new byte[4];
            WriteBE(c, 0, crc);
            s.Write(c, 0, 4);
        }

        static uint[] s_CrcTable;
        static uint Crc32(byte[] b, int off, int len, uint crc)
        {
            if (s_CrcTable == null)
            {
                var t = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    t[n] = c;
                }
                s_CrcTable = t;
            }
            for (int i = off; i < off + len; i++) crc = s_CrcTable[(crc ^ b[i]) & 0xFF] ^ (crc >> 8);
            return crc;
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        internal RenderTexture() : this(256, 256, 24) { }
        /// <summary>
        /// The depth argument is ignored.
        /// </summary>
        public RenderTexture(int width, int height, int depth) { m_Width = width; m_Height = height; }
    }
}
