// Stand-in for Unity's textures (Unity engine): Texture, Texture2D and RenderTexture keep their
// size and pixels; nothing is drawn. LoadImage reads the size of a PNG or JPEG and keeps the bytes
// (the pixels of a plain 8-bit PNG too); EncodeToPNG writes a real PNG that LoadImage reads back.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Texture : Object
    {
        internal int widthValue, heightValue;

        public virtual int width { get { return widthValue; } set { widthValue = value; } }
        public virtual int height { get { return heightValue; } set { heightValue = value; } }
    }

    public class Texture2D : Texture
    {
        Color32[] pixels = new Color32[0];
        byte[] encoded;

        Texture2D() : this(0, 0, TextureFormat.RGBA32, true) {}

        /// <summary>
        /// The mipmap argument is ignored here; in Unity it decides whether the texture gets a mip
        /// chain.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.format = format;
            Resize(width, height);
        }

        public TextureFormat format { get; private set; }

        public bool Resize(int width, int height)
        {
            widthValue = Math.Max(width, 0);
            heightValue = Math.Max(height, 0);
            pixels = new Color32[widthValue * heightValue];
            encoded = null;
            return true;
        }

        // --- image files

        /// <summary>Reads a PNG or JPEG: its size always, its pixels for a plain 8-bit PNG; false for other bytes.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24) return false;
            if (ImageFiles.TryReadPng(data, out int w, out int h, out Color32[] decoded))
            {
                Resize(w, h);
                if (decoded != null) pixels = decoded;
            }
            else if (ImageFiles.TryReadJpegSize(data, out w, out h))
            {
                // Unlike Unity, which decodes a JPEG's pixels, this leaves the texture blank at
                // the JPEG's size; only its bytes are kept, for EncodeToJPG.
                Resize(w, h);
            }
            else
            {
                return false;
            }
            encoded = data;
            return true;
        }

        public byte[] EncodeToPNG() { return ImageFiles.WritePng(widthValue, heightValue, pixels); }

        /// <summary>The JPEG this texture was loaded from, else its pixels as an image LoadImage reads back (PNG).</summary>
        public byte[] EncodeToJPG() { return encoded ?? EncodeToPNG(); }
    }

    /// <summary>A render target; nothing renders into it.</summary>
    public class RenderTexture : Texture
    {
        /// <summary>
        /// With only this private constructor the stub cannot be created with new, whereas Unity's
        /// RenderTexture has public constructors taking a size.
        /// </summary>
        RenderTexture() {}
    }

    public enum TextureFormat { RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }

    /// <summary>The PNG and JPEG reading and writing that Texture2D needs.</summary>
    internal static class ImageFiles
    {
        static readonly byte[] PngSignature = { 137, 80, 78, 71, 13, 10, 26, 10 };

        internal static bool TryReadPng(byte[] data, out int width, out int height, out Color32[] pixels)
        {
            width = height = 0;
            pixels = null;
            for (int i = 0; i < 8; i++) if (data[i] != PngSignature[i]) return false;
            width = BigEndian(data, 16);
            height = BigEndian(data, 20);
            int bitDepth = data[24], colorType = data[25], interlace = data[28];
            int channels = colorType == 6 ? 4 : colorType == 2 ? 3 : colorType == 0 ? 1 : colorType == 4 ? 2 : 0;
            if (bitDepth != 8 || channels == 0 || interlace != 0) return true;
            try
            {
                var idat = new MemoryStream();
                for (int pos = 8; pos + 8 <= data.Length;)
                {
                    int length = BigEndian(data, pos);
                    string type = System.Text.Encoding.ASCII.GetString(data, pos + 4, 4);
                    if (type == "IDAT") idat.Write(data, pos + 8, length);
                    if (type == "IEND") break;
                    pos += 12 + length;
                }
                idat.Position = 0;
                var raw = new MemoryStream();
                using (var z = new ZLibStream(idat, CompressionMode.Decompress)) z.CopyTo(raw);
                pixels = Unfilter(raw.ToArray(), width, height, channels);
            }
            catch (Exception)
            {
                pixels = null;
            }
            return true;
        }

        static Color32[] Unfilter(byte[] raw, int width, int height, int channels)
        {
            int stride = width * channels;
            var prev = new byte[stride];
            var line = new byte[stride];
            var result = new Color32[width * height];
            for (int y = 0; y < height; y++)
            {
                int start = y * (stride + 1);
                byte filter = raw[start];
                for (int x = 0; x < stride; x++)
                {
                    int a = x >= channels ? line[x - channels] : 0;
                    int b = prev[x];
                    int c = x >= channels ? prev[x - channels] : 0;
                    int v = raw[start + 1 + x];
                    switch (filter)
                    {
                        case 1: v += a; break;
                        case 2: v += b; break;
                        case 3: v += (a + b) / 2; break;
                        case 4: v += Paeth(a, b, c); break;
                    }
                    line[x] = (byte)v;
                }
                // PNG rows run top to bottom; Unity's rows run bottom to top.
                int row = (height - 1 - y) * width;
                for (int x = 0; x < width; x++)
                {
                    int k = x * channels;
                    byte r = line[k], g = channels >= 3 ? line[k + 1] : line[k], bl = channels >= 3 ? line[k + 2] : line[k];
                    byte al = channels == 4 ? line[k + 3] : channels == 2 ? line[k + 1] : (byte)255;
                    result[row + x] = new Color32(r, g, bl, al);
                }
                Array.Copy(line, prev, stride);
            }
            return result;
        }

        static int Paeth(int a, int b, int c)
        {
            int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
            return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
        }

        internal static bool TryReadJpegSize(byte[] data, out int width, out int height)
        {
            width = height = 0;
            if (data[0] != 0xFF || data[1] != 0xD8) return false;
            int pos = 2;
            while (pos + 9 < data.Length)
            {
                if (data[pos] != 0xFF) { pos++; continue; }
                byte marker = data[pos + 1];
                if (marker == 0xFF) { pos++; continue; }
                int length = (data[pos + 2] << 8) | data[pos + 3];
                bool frame = marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC;
                if (frame)
                {
                    height = (data[pos + 5] << 8) | data[pos + 6];
                    width = (data[pos + 7] << 8) | data[pos + 8];
                    return true;
                }
                pos += 2 + length;
            }
            return true;
        }

        internal static byte[] WritePng(int width, int height, Color32[] pixels)
        {
            var raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++)
                {
                    Color32 p = pixels[y * width + x];
                    raw.WriteByte(p.r);
                    raw.WriteByte(p.g);
                    raw.WriteByte(p.b);
                    raw.WriteByte(p.a);
                }
            }
            var packed = new MemoryStream();
            using (var z = new ZLibStream(packed, CompressionLevel.Optimal, true)) raw.WriteTo(z);
            var png = new MemoryStream();
            png.Write(PngSignature, 0, 8);
            var header = new byte[13];
            PutBigEndian(header, 0, width);
            PutBigEndian(header, 4, height);
            header[8] = 8;
            header[9] = 6;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", packed.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Chunk(Stream s, string type, byte[] body)
        {
            var head = new byte[8];
            PutBigEndian(head, 0, body.Length);
            System.Text.Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
            s.Write(head, 0, 8);
            s.Write(body, 0, body.Length);
            uint crc = Crc(head, 4, 4, 0xFFFFFFFFu);
            crc = Crc(body, 0, body.Length, crc) ^ 0xFFFFFFFFu;
            var tail = new byte[4];
            PutBigEndian(tail, 0, (int)crc);
            s.Write(tail, 0, 4);
        }

        static uint Crc(byte[] data, int offset, int count, uint crc)
        {
            for (int i = offset; i < offset + count; i++)
            {
                crc ^= data[i];
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
            }
            return crc;
        }

        static int BigEndian(byte[] d, int i) { return (d[i] << 24) | (d[i + 1] << 16) | (d[i + 2] << 8) | d[i + 3]; }

        static void PutBigEndian(byte[] d, int i, int v)
        {
            d[i] = (byte)(v >> 24);
            d[i + 1] = (byte)(v >> 16);
            d[i + 2] = (byte)(v >> 8);
            d[i + 3] = (byte)v;
        }
    }
}
