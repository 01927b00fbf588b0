// Stand-in for UnityEngine (Unity is not here): Texture2D with an 8-bit pixel buffer (row 0 at the bottom),
// ReadPixels from the current frame (nothing is rendered here: a blank frame of the screen's size),
// and PNG encode/decode.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Texture2D : Texture
    {
        int w, h;
        // RGBA, 4 bytes a pixel; RGB24 keeps alpha at 255.
        byte[] data;

        /// <summary>
        /// The mipChain argument is ignored here and only the level-0 buffer exists, whereas Unity
        /// with mipChain true builds a full mipmap chain.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            if (width < 0 || height < 0) throw new ArgumentException("Texture size must not be negative");
            format = textureFormat;
            Resize(width, height);
        }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public TextureFormat format { get; private set; }

        public override int width { get => w; set => throw new NotSupportedException("Texture2D width is fixed"); }
        public override int height { get => h; set => throw new NotSupportedException("Texture2D height is fixed"); }

        void Resize(int width, int height)
        {
            w = width;
            h = height;
            data = new byte[w * h * 4];
            if (format == TextureFormat.RGB24)
                for (int i = 3; i < data.Length; i += 4) data[i] = 255;
        }

        static byte ToByte(float f) => (byte)MathF.Round(Mathf.Clamp01(f) * 255f);

        void Put(int i, Color c)
        {
            data[i * 4] = ToByte(c.r);
            data[i * 4 + 1] = ToByte(c.g);
            data[i * 4 + 2] = ToByte(c.b);
            data[i * 4 + 3] = format == TextureFormat.RGB24 ? (byte)255 : ToByte(c.a);
        }

        Color At(int i) => new Color(data[i * 4] / 255f, data[i * 4 + 1] / 255f, data[i * 4 + 2] / 255f, data[i * 4 + 3] / 255f);

        /// <summary>
        /// This stub throws ArgumentOutOfRangeException for any level but 0, whereas Unity's
        /// GetPixels and SetPixels accept every level in the texture's mip chain.
        /// </summary>
        static void CheckMip(int miplevel)
        {
            if (miplevel != 0) throw new ArgumentOutOfRangeException(nameof(miplevel), "Only mip level 0 is kept");
        }

        public void SetPixel(int x, int y, Color c)
        {
            if (x >= 0 && x < w && y >= 0 && y < h) Put(y * w + x, c);
        }

        public Color[] GetPixels(int miplevel)
        {
            CheckMip(miplevel);
            var r = new Color[w * h];
            for (int i = 0; i < r.Length; i++) r[i] = At(i);
            return r;
        }

        public void SetPixels(Color[] colors, int miplevel)
        {
            CheckMip(miplevel);
            if (colors == null || colors.Length != w * h) throw new ArgumentException("SetPixels needs width*height colours");
            for (int i = 0; i < colors.Length; i++) Put(i, colors[i]);
        }

        // Bilinear sample at normalized (u, v), pixel centres at (i + 0.5) / size, wrapping around (repeat).
        public Color GetPixelBilinear(float u, float v)
        {
            if (w == 0 || h == 0) return default;
            float fx = u * w - 0.5f, fy = v * h - 0.5f;
            int x0 = (int)MathF.Floor(fx), y0 = (int)MathF.Floor(fy);
            float tx = fx - x0, ty = fy - y0;
            Color c00 = WrapAt(x0, y0), c10 = WrapAt(x0 + 1, y0), c01 = WrapAt(x0, y0 + 1), c11 = WrapAt(x0 + 1, y0 + 1);
            Color bottom = c00 + (c10 - c00) * tx, top = c01 + (c11 - c01) * tx;
            return bottom + (top - bottom) * ty;
        }

        Color WrapAt(int x, int y)
        {
            x %= w; if (x < 0) x += w;
            y %= h; if (y < 0) y += h;
            return At(y * w + x);
        }

        // Uploads to the graphics card in the engine; the buffer here is already what is drawn.
        public void Apply() { }

        // Copies the part of the current frame in source (screen pixels, origin bottom-left) to (destX, destY).
        // The frame is blank: the main camera's clear colour when it has one, else opaque black.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            Color clear = FrameClearColor();
            int sw = Screen.width, sh = Screen.height;
            int sx = (int)source.x, sy = (int)source.y, rw = (int)source.width, rh = (int)source.height;
            for (int y = 0; y < rh; y++)
                for (int x = 0; x < rw; x++)
                {
                    int px = sx + x, py = sy + y, dx = destX + x, dy = destY + y;
                    if (px < 0 || py < 0 || px >= sw || py >= sh) continue;
                    SetPixel(dx, dy, clear);
                }
        }

        /// <summary>
        /// This stub always uses opaque black, so ReadPixels writes that colour over the covered
        /// area, whereas Unity's ReadPixels copies what was actually rendered into the active
        /// render target.
        /// </summary>
        static Color FrameClearColor() => Color.black;

        // PNG of the buffer: RGB for RGB24, else RGBA; 8 bits a channel, no filtering.
        public byte[] EncodeToPNG() => Png.Encode(w, h, data, format != TextureFormat.RGB24);

        // Replaces size and pixels with those of a PNG; false (texture unchanged) when data is not one it reads.
        public bool LoadImage(byte[] data)
        {
            // This stub reads only PNG data (8-bit and not interlaced), whereas Unity's LoadImage
            // also reads JPG; JPG bytes return false here and leave the texture unchanged.
            if (!Png.Decode(data, out int pw, out int ph, out byte[] rgba, out bool alpha)) return false;
            format = alpha ? TextureFormat.RGBA32 : TextureFormat.RGB24;
            w = pw;
            h = ph;
            this.data = rgba;
            return true;
        }
    }

    // PNG reading and writing for Texture2D: rows are stored top first, the buffer bottom first.
    static class Png
    {
        static readonly byte[] Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
        static uint[] crcTable;

        static uint Crc(byte[] buf, int start, int count, uint crc = 0xFFFFFFFFu)
        {
            if (crcTable == null)
            {
                var t = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    t[n] = c;
                }
                crcTable = t;
            }
            for (int i = start; i < start + count; i++) crc = crcTable[(crc ^ buf[i]) & 0xFF] ^ (crc >> 8);
            return crc;
        }

        static void WriteUInt(Stream s, uint v)
        {
            s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v);
        }

        static uint ReadUInt(byte[] b, int at) => (uint)(b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3]);

        static void Chunk(Stream s, string type, byte[] body)
        {
            WriteUInt(s, (uint)body.Length);
            var tb = new byte[4 + body.Length];
            for (int i = 0; i < 4; i++) tb[i] = (byte)type[i];
            Buffer.BlockCopy(body, 0, tb, 4, body.Length);
            s.Write(tb, 0, tb.Length);
            WriteUInt(s, Crc(tb, 0, tb.Length) ^ 0xFFFFFFFFu);
        }

        public static byte[] Encode(int w, int h, byte[] rgba, bool alpha)
        {
            int ch = alpha ? 4 : 3;
            var raw = new byte[h * (1 + w * ch)];
            int o = 0;
            for (int row = h - 1; row >= 0; row--)
            {
                raw[o++] = 0;
                for (int x = 0; x < w; x++)
                {
                    int i = (row * w + x) * 4;
                    for (int c = 0; c < ch; c++) raw[o++] = rgba[i + c];
                }
            }
            var ms = new MemoryStream();
            ms.Write(Signature, 0, 8);
            var ihdr = new MemoryStream();
            WriteUInt(ihdr, (uint)w);
            WriteUInt(ihdr, (uint)h);
            ihdr.WriteByte(8);
            ihdr.WriteByte((byte)(alpha ? 6 : 2));
            ihdr.WriteByte(0); ihdr.WriteByte(0); ihdr.WriteByte(0);
            Chunk(ms, "IHDR", ihdr.ToArray());
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) zs.Write(raw, 0, raw.Length);
            Chunk(ms, "IDAT", z.ToArray());
            Chunk(ms, "IEND", new byte[0]);
            return ms.ToArray();
        }

        // Reads 8-bit grey, grey+alpha, RGB and RGBA PNGs, not interlaced, filters 0-4.
        public static bool Decode(byte[] b, out int w, out int h, out byte[] rgba, out bool alpha)
        {
            w = h = 0; rgba = null; alpha = false;
            if (b == null || b.Length < 8) return false;
            for (int i = 0; i < 8; i++) if (b[i] != Signature[i]) return false;
            int colorType = -1;
            var idat = new MemoryStream();
            int p = 8;
            while (p + 12 <= b.Length)
            {
                int len = (int)ReadUInt(b, p);
                if (len < 0 || p + 12 + len > b.Length) return false;
                string type = System.Text.Encoding.ASCII.GetString(b, p + 4, 4);
                if ((Crc(b, p + 4, 4 + len) ^ 0xFFFFFFFFu) != ReadUInt(b, p + 8 + len)) return false;
                int d = p + 8;
                if (type == "IHDR")
                {
                    w = (int)ReadUInt(b, d);
                    h = (int)ReadUInt(b, d + 4);
                    colorType = b[d + 9];
                    if (b[d + 8] != 8 || b[d + 12] != 0) return false;
                    if (colorType != 0 && colorType != 2 && colorType != 4 && colorType != 6) return false;
                }
                else if (type == "IDAT") idat.Write(b, d, len);
                else if (type == "IEND") break;
                p += 12 + len;
            }
            if (colorType < 0 || w <= 0 || h <= 0) return false;
            int ch = colorType == 0 ? 1 : colorType == 4 ? 2 : colorType == 2 ? 3 : 4;
            int stride = w * ch;
            var raw = new byte[h * (stride + 1)];
            try
            {
                idat.Position = 0;
                using (var zs = new ZLibStream(idat, CompressionMode.Decompress))
                {
                    int got = 0, n;
                    while (got < raw.Length && (n = zs.Read(raw, got, raw.Length - got)) > 0) got += n;
                    if (got < raw.Length) return false;
                }
            }
            catch (InvalidDataException) { return false; }

            var cur = new byte[stride];
            var prev = new byte[stride];
            rgba = new byte[w * h * 4];
            alpha = colorType == 4 || colorType == 6;
            for (int row = 0; row < h; row++)
            {
                int s = row * (stride + 1);
                byte filter = raw[s];
                for (int i = 0; i < stride; i++)
                {
                    int x = raw[s + 1 + i];
                    int a = i >= ch ? cur[i - ch] : 0, up = prev[i], c = i >= ch ? prev[i - ch] : 0;
                    switch (filter)
                    {
                        case 0: break;
                        case 1: x += a; break;
                        case 2: x += up; break;
                        case 3: x += (a + up) / 2; break;
                        case 4:
                            int pp = a + up - c, pa = Math.Abs(pp - a), pb = Math.Abs(pp - up), pc = Math.Abs(pp - c);
                            x += pa <= pb && pa <= pc ? a : pb <= pc ? up : c;
                            break;
                        default: rgba = null; return false;
                    }
                    cur[i] = (byte)x;
                }
                int outRow = h - 1 - row;
                for (int px = 0; px < w; px++)
                {
                    int o = (outRow * w + px) * 4, i = px * ch;
                    if (ch <= 2)
                    {
                        rgba[o] = rgba[o + 1] = rgba[o + 2] = cur[i];
                        rgba[o + 3] = ch == 2 ? cur[i + 1] : (byte)255;
                    }
                    else
                    {
                        rgba[o] = cur[i]; rgba[o + 1] = cur[i + 1]; rgba[o + 2] = cur[i + 2];
                        rgba[o + 3] = ch == 4 ? cur[i + 3] : (byte)255;
                    }
                }
                var t = prev; prev = cur; cur = t;
            }
            return true;
        }
    }
}
