/*
 * Parses six invariant-culture numbers from the command line into a reference and a sample Lab
 * colour, both D65 and 10 degrees. It then prints three colour differences of the sample from the
 * reference, and a word description of how the sample differs.
 */
using System;
using System.Globalization;
using LorlaVik;

namespace LorlaVik.Example
{
    /// <summary>
    /// Compares two Lab colours (D65, 10 degrees) given as: L1 a1 b1 L2 a2 b2, reference first.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            // Any other argument count prints the usage and exits with 2.
            if (args.Length != 6)
            {
                Console.Error.WriteLine("usage: LorlaVik.Example.exe L1 a1 b1 L2 a2 b2  (reference, then sample)");
                return 2;
            }

            var v = Array.ConvertAll(args, s => double.Parse(s, CultureInfo.InvariantCulture));
            var reference = new ColorCoordinate(v[0], v[1], v[2], CoordinateType.LAB, IlluminantType.D65, ObserverType.TenDegrees);
            var sample = new ColorCoordinate(v[3], v[4], v[5], CoordinateType.LAB, IlluminantType.D65, ObserverType.TenDegrees);

            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "CIE76:     {0:0.0000}", reference.GetCIE1976DeltaE(sample)));
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "CMC(2:1):  {0:0.0000}", reference.GetCMCDeltaE(sample)));
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "CIEDE2000: {0:0.0000}", reference.GetCIE2000DeltaE(sample)));
            var compare = reference.GetCompareString(sample);
            // An empty compare string means no difference passed its threshold.
            Console.WriteLine("Sample is: " + (compare.Length > 0 ? compare : "a match"));
            return 0;
        }
    }
}
