/*
 * Assembles an in-memory EXR file for the ExrImage tests: fixed opening bytes, named typed
 * attributes, a zero byte, the line offset table, then each line's pixels as 16-bit halves. Build
 * takes the version, the illumination text and the colour matrix as options, so tests can vary
 * them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace LorlaVik.Tests
{
    /// <summary>
    /// Writes a small EXR in the layout that ExrImage reads: the header attributes it looks up,
    /// the line offset table, then per line y, size and the B, G and R halves.
    /// </summary>
    static class ExrFile
    {
        public static float[,] Identity = { { 1, 0, 0 }, { 0, 1, 0 }, { 0, 0, 1 } };

        /// <param name="rgb">Per line, per pixel: R, G, B.</param>
        public static byte[] Build(float[][] rgb, int xriVersion = 2, string illumination = "flop 45as15", float[,] matrix = null)
        {
            // Each line holds three floats per pixel, so 12 values give width 4.
            int width = rgb[0].Length / 3, height = rgb.Length;
            var stream = new MemoryStream();
            var w = new BinaryWriter(stream);
            w.Write(new byte[] { 0x76, 0x2f, 0x31, 0x01, 2, 0, 0, 0 });
            Attribute(w, "XriVersion", "int", BitConverter.GetBytes(xriVersion));
            var box = new MemoryStream();
            // The data window is inclusive: its corners are (0, 0) and (width − 1, height − 1).
            foreach (var v in new[] { 0, 0, width - 1, height - 1 }) box.Write(BitConverter.GetBytes(v), 0, 4);
            Attribute(w, "dataWindow", "box2i", box.ToArray());
            Text(w, "firmwareVersion", "1.2.3");
            Text(w, "illumination", illumination);
            Text(w, "spectralModule1Id", "SM-1");
            Text(w, "spectralModule2Id", "SM-2");
            Text(w, "driverVersion", "4.5");
            Text(w, "calibCreationDateYMDhms", "2025 3 6 8 5 6");
            Text(w, "exposureTimes", "0.5 2");
            var m = new MemoryStream();
            // foreach walks a two-dimensional array row by row, so the matrix is written
            // row-major.
            foreach (var v in matrix ?? Identity) m.Write(BitConverter.GetBytes(v), 0, 4);
            Attribute(w, "RGB2XYZ", "m33f", m.ToArray());
            // A zero byte ends the header.
            w.Write((byte)0);

            // Lines begin after the offset table, which holds one 8-byte offset per line; each
            // line takes 4 bytes of y, 4 of size and 6 per pixel, so width 4 gives 32 bytes.
            long lineStart = stream.Position + 8L * height;
            for (int y = 0; y < height; y++) w.Write(lineStart + y * (8L + 6 * width));
            for (int y = 0; y < height; y++)
            {
                w.Write(y);
                w.Write(6 * width);
                foreach (int channel in new[] { 2, 1, 0 })
                    for (int x = 0; x < width; x++) w.Write(Half(rgb[y][3 * x + channel]));
            }
            return stream.ToArray();
        }

        static void Text(BinaryWriter w, string name, string value)
        {
            Attribute(w, name, "string", Encoding.ASCII.GetBytes(value + "\0"));
        }

        static void Attribute(BinaryWriter w, string name, string type, byte[] value)
        {
            w.Write(Encoding.ASCII.GetBytes(name + "\0" + type + "\0"));
            w.Write(value.Length);
            w.Write(value);
        }

        /// <summary>Normal values and zero only, which is all the tests use.</summary>
        static ushort Half(float value)
        {
            // Zero needs its own case, since rebiasing its exponent would go negative.
            if (value == 0) return 0;
            int bits = BitConverter.ToInt32(BitConverter.GetBytes(value), 0);
            // Keeps the sign, moves the exponent from bias 127 to bias 15 by subtracting 112, and
            // keeps the top 10 mantissa bits: 0.25f has exponent 125, giving 13 << 10 = 0x3400.
            return (ushort)(((bits >> 16) & 0x8000) | ((((bits >> 23) & 0xff) - 112) << 10) | ((bits >> 13) & 0x3ff));
        }
    }
}
