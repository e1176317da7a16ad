// Stand-in for Unity's Texture2D: screen capture (the screen is blank) and PNG encoding.
using System;
using System.Buffers.Binary;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class Texture2D : Object
    {
        public int width;
        public int height;
        private readonly byte[] pixels;
        private static readonly uint[] crcTable = Enumerable.Range(0, 256).Select(n => Enumerable.Range(0, 8)
            .Aggregate((uint)n, (c, _) => (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1)).ToArray();

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 4];
        }

        /// <summary>
        /// The source rectangle's x and y are ignored, and each covered pixel becomes opaque black,
        /// whereas Unity copies that area of the screen.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = destY; y < Math.Min(height, destY + (int)source.height); y++)
            {
                for (int x = destX; x < Math.Min(width, destX + (int)source.width); x++)
                {
                    int i = (y * width + x) * 4;
                    pixels[i] = pixels[i + 1] = pixels[i + 2] = 0;
                    pixels[i + 3] = 255;
                }
            }
        }

        /// <summary>
        /// Empty here, while Unity's Apply uploads the pixel data to the graphics card.
        /// </summary>
        public void Apply()
        {
        }

        public byte[] EncodeToPNG()
        {
            MemoryStream data = new MemoryStream();
            using (ZLibStream z = new ZLibStream(data, CompressionLevel.Optimal, true))
            {
                for (int y = height - 1; y >= 0; y--)
                {
                    z.WriteByte(0);
                    z.Write(pixels, y * width * 4, width * 4);
                }
            }
            byte[] header = new byte[13];
            BinaryPrimitives.WriteInt32BigEndian(header, width);
            BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
            header[8] = 8;
            header[9] = 6;
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", data.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] body = new byte[data.Length + 4];
            Encoding.ASCII.GetBytes(type).CopyTo(body, 0);
            data.CopyTo(body, 4);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in body)
            {
                crc = crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            }
            byte[] num = new byte[8];
            BinaryPrimitives.WriteInt32BigEndian(num, data.Length);
            BinaryPrimitives.WriteUInt32BigEndian(num.AsSpan(4), ~crc);
            s.Write(num, 0, 4);
            s.Write(body);
            s.Write(num, 4, 4);
        }
    }
}
