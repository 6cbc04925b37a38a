using System;
using System.IO;

namespace TelnoNia.Properties
{
    /// <summary>
    /// The program's embedded resources. The original cursor image is lost, so hmove is a blank
    /// placeholder: a 32x32 monochrome .cur whose AND mask makes every pixel transparent, with its
    /// hot spot in the middle.
    /// </summary>
    internal static class Resources
    {
        internal static byte[] hmove
        {
            get
            {
                const int size = 32;
                const int maskBytes = size * size / 8;          // 1 bit per pixel, rows of 4 bytes
                const int bitmapBytes = 40 + 2 * 4 + 2 * maskBytes;

                MemoryStream ms = new MemoryStream();
                BinaryWriter w = new BinaryWriter(ms);
                // ICONDIR: reserved, type 2 (cursor), one image.
                w.Write((short)0); w.Write((short)2); w.Write((short)1);
                // ICONDIRENTRY: size, colours, hot spot (16, 16), image length and offset.
                w.Write((byte)size); w.Write((byte)size); w.Write((byte)2); w.Write((byte)0);
                w.Write((short)16); w.Write((short)16);
                w.Write(bitmapBytes); w.Write(6 + 16);
                // BITMAPINFOHEADER: the height counts the XOR and AND masks together.
                w.Write(40); w.Write(size); w.Write(size * 2); w.Write((short)1); w.Write((short)1);
                w.Write(0); w.Write(2 * maskBytes); w.Write(0); w.Write(0); w.Write(0); w.Write(0);
                // Colour table: black, white.
                w.Write(0x00000000); w.Write(0x00FFFFFF);
                // XOR mask all 0, AND mask all 1: nothing is drawn.
                w.Write(new byte[maskBytes]);
                byte[] and = new byte[maskBytes];
                for (int i = 0; i < and.Length; i++) and[i] = 0xFF;
                w.Write(and);
                w.Flush();
                return ms.ToArray();
            }
        }
    }
}
