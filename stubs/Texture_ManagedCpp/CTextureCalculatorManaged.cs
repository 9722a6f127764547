// STAND-IN: a plain replacement for the texture analysis library of the measuring device, which
// cannot be had here. It is not that analysis: it derives simple texture figures from the spread
// of the luminance Y and from the share of bright pixels, so that different images give different
// values. ExrImage.GetTextureParameter loads it from the program's folder and calls it by reflection.
using System;
using System.Linq;

namespace Xrite.Texture_ManagedCpp
{
    public class CTextureCalculatorManaged
    {
        /// <summary>
        /// A flop (directional) image gives the sparkle values, a diffuse one the coarseness
        /// values; the others are left as they come in.
        /// </summary>
        public void calculateTextureParameter4(double[] X, double[] Y, double[] Z, bool isFlop, ref string version,
            ref double simpleCoarseness, ref double backgroundCoarseness, ref double directionalCoarseness,
            ref double sparkleArea, ref double sparkleIntensity, ref double sparkleGrade, ref double sparkleDensity)
        {
            version = "stand-in 1";
            double mean = Y.Average();
            double deviation = Deviation(Y, mean);
            double threshold = mean + 2 * deviation;
            bool[] bright = Y.Select(y => y > threshold).ToArray();

            if (isFlop)
            {
                int brightCount = bright.Count(b => b);
                // A sparkle is a run of bright pixels in scan order.
                int sparkles = Enumerable.Range(0, Y.Length).Count(i => bright[i] && (i == 0 || !bright[i - 1]));
                sparkleArea = 100.0 * brightCount / Y.Length;
                sparkleIntensity = brightCount == 0 ? 0 : Y.Where((y, i) => bright[i]).Average() / mean;
                sparkleDensity = 1000.0 * sparkles / Y.Length;
                sparkleGrade = Math.Sqrt(sparkleArea * sparkleIntensity);
            }
            else
            {
                double[] background = Y.Where((y, i) => !bright[i]).ToArray();
                double backgroundMean = background.Average();
                simpleCoarseness = 10 * deviation / mean;
                backgroundCoarseness = 10 * Deviation(background, backgroundMean) / backgroundMean;
                // Neighbours in scan order: mostly the same line.
                directionalCoarseness = 10 * Enumerable.Range(1, Y.Length - 1).Average(i => Math.Abs(Y[i] - Y[i - 1])) / mean;
            }
        }

        static double Deviation(double[] values, double mean)
        {
            return Math.Sqrt(values.Sum(v => (v - mean) * (v - mean)) / values.Length);
        }
    }
}
