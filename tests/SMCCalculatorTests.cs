/*
 * Checks how SMCCalculator merges several spectrophotometer readings of one sample into a single
 * measurement. Each test builds readings with Reading, which scales a base reflectance curve and a
 * base texture per angle by one factor, passes them with per-angle tolerances from Tolerances to
 * GetSMC, and then checks the flag set through the ref argument along with the merged curves and
 * texture. A far-off reading is expected to be dropped. Differences spread over all readings are
 * expected to be averaged with the flag set. Readings within tolerance are expected to be averaged
 * with the flag cleared.
 */
#pragma warning disable 612 // the Angle members are marked obsolete
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace LorlaVik.Tests
{
    public class SMCCalculatorTests
    {
        /// <summary>
        /// The order of this array is the key order the tests expect in the merged spectral and
        /// texture maps, and its index is the angle number passed to BaseCurve and BaseTexture.
        /// </summary>
        static readonly Angle[] Angles = { Angle.ang45as15, Angle.ang45as45, Angle.ang45as110 };

        /// <summary>
        /// Gives 31 values rising evenly from 0.2 to 0.6, scaled by 1.2, 1.0 or 0.8 for angle 0, 1
        /// or 2; for example BaseCurve(1)[30] is 0.6.
        /// </summary>
        static double[] BaseCurve(int angle)
        {
            // A warm colour, lighter at the near-specular angle.
            return Enumerable.Range(0, 31).Select(i => (0.2 + 0.4 * i / 30.0) * (1.2 - 0.2 * angle)).ToArray();
        }

        /// <summary>
        /// Adds the angle number to each of seven fixed values, so each angle has its own texture.
        /// </summary>
        static double[] BaseTexture(int angle)
        {
            // Directional coarseness, sparkle area, density, grade, intensity, simple and background coarseness.
            return new[] { 3.0, 2.0, 1.0, 3.0, 10.0, 5.0, 4.0 }.Select(v => v + angle).ToArray();
        }

        static SpectroMeasurement Reading(double scale, bool withTexture, Func<int, int, double> offset = null)
        {
            var spectral = new SpectralCurves();
            var texture = new TextureValues();
            for (int a = 0; a < Angles.Length; a++)
            {
                // Each cell is the base value times scale plus the optional offset for that angle
                // and cell, so a test can push chosen cells of chosen readings apart.
                spectral.Add(Angles[a], new SpectralCurve(BaseCurve(a).Select((r, i) => r * scale + (offset == null ? 0 : offset(a, i))).ToArray(), IlluminantType.D65, ObserverType.TenDegrees));
                var t = BaseTexture(a).Select(v => v * scale).ToArray();
                // Picks the scaled values in the order the TextureValue constructor takes them,
                // which is not the order listed in BaseTexture.
                texture.Add(Angles[a], new TextureValue(t[5], t[6], t[0], t[1], t[4], t[3], t[2]));
            }
            var date = new DateTime(2026, 11, 2);
            // Only readings with texture carry ManufacturerId 7, which the first test expects to
            // find on the merged result.
            return withTexture
                ? new SpectroMeasurement(SpectroType.MA5, "SN1", "job", date, date, spectral, texture) { ManufacturerId = 7 }
                : new SpectroMeasurement(SpectroType.MA5, "SN1", "job", date, date, spectral);
        }

        static List<SMCDeviceRangeTolerance> Tolerances()
        {
            // Allows a reflectance spread of 0.05 and a texture spread of 10 at each angle.
            return Angles.SelectMany(a => new[]
            {
                new SMCDeviceRangeTolerance(SpectralToleranceType.SPECTRAL, a, 0.05),
                new SMCDeviceRangeTolerance(SpectralToleranceType.TEXTURE, a, 10)
            }).ToList();
        }

        [Fact]
        public void AFarOffReadingIsLeftOutAndTextureIsOneReadingsValues()
        {
            // Scale 1.3 puts the third reading far past the 0.05 tolerance, while the other four
            // scales differ by at most 0.04, under 0.03 of reflectance even at the largest base
            // value of 0.72.
            var readings = new[] { 0.98, 0.99, 1.3, 1.01, 1.02 }.Select(s => Reading(s, true)).ToList();
            // Starting true checks that GetSMC clears the flag rather than leaving it as it was.
            bool tryAgain = true;

            var smc = new SMCCalculator(readings, Tolerances()).GetSMC(ref tryAgain);

            Assert.False(tryAgain);
            Assert.Equal(7, smc.ManufacturerId);
            Assert.Equal(Angles, smc.Spectral.Keys.ToArray());
            for (int a = 0; a < Angles.Length; a++)
            {
                // The mean of the four close readings is the base curve; the far one would lift it by 6 %.
                var expected = BaseCurve(a);
                var actual = smc.Spectral[Angles[a]].ReflectanceMeasured;
                for (int i = 0; i < 31; i++)
                    Assert.Equal(expected[i], actual[i], 9);

                var texture = smc.Texture[Angles[a]];
                // Texture is not averaged: the result must match, field by field and exactly, the
                // texture of one of the four kept readings.
                var close = readings.Where((r, i) => i != 2).Select(r => r.Texture[Angles[a]]);
                Assert.Contains(close, t => t.SimpleCoarseness == texture.SimpleCoarseness && t.BackgroundCoarseness == texture.BackgroundCoarseness
                    && t.DirectionalCoarseness == texture.DirectionalCoarseness && t.SparkleArea == texture.SparkleArea
                    && t.SparkleIntensity == texture.SparkleIntensity && t.SparkleGrade == texture.SparkleGrade && t.SparkleDensity == texture.SparkleDensity);
            }
        }

        [Fact]
        public void ThreeReadingsBeyondTheRangeToleranceAreAveragedAndAskedAgain()
        {
            // At cell 30 of the second angle the readings are 0.48, 0.6 and 0.72, a spread of
            // 0.24.
            var readings = new[] { 0.8, 1.0, 1.2 }.Select(s => Reading(s, false)).ToList();
            bool tryAgain = false;

            var smc = new SMCCalculator(readings, Tolerances()).GetSMC(ref tryAgain);

            Assert.True(tryAgain);
            // Readings built without texture give a merged result with no texture map.
            Assert.Null(smc.Texture);
            // The expected 0.6 is the mean of all three readings, so none was left out.
            Assert.Equal(BaseCurve(1)[30], smc.Spectral[Angle.ang45as45].ReflectanceMeasured[30], 9);
        }

        [Fact]
        public void RangeFaultsSpreadOverAllReadingsAreAveragedAndAskedAgain()
        {
            // In 15 cells of the first angle the five readings differ by up to 0.08, and each reading
            // is the lowest in three of them, so no reading collects enough votes to be left out.
            var readings = Enumerable.Range(0, 5).Select(k => Reading(1, false, (a, i) => a == 0 && i < 15 ? 0.02 * ((k + i) % 5) : 0)).ToList();
            bool tryAgain = false;

            var smc = new SMCCalculator(readings, Tolerances()).GetSMC(ref tryAgain);

            Assert.True(tryAgain);
            // At cell 0 reading k is offset by 0.02 × k, so the offsets average (0 + 0.02 + 0.04 +
            // 0.06 + 0.08) / 5 = 0.04.
            Assert.Equal(BaseCurve(0)[0] + 0.04, smc.Spectral[Angles[0]].ReflectanceMeasured[0], 9);
        }

        [Fact]
        public void TwoOrTwelveReadingsWithTextureAreAveraged()
        {
            foreach (var count in new[] { 2, 12 })
            {
                // Scales alternate between 1 and 1.001, and both counts are even, so the mean
                // scale is 1.0005 and the spread of 0.001 stays within tolerance.
                var readings = Enumerable.Range(0, count).Select(k => Reading(1 + 0.001 * (k % 2), true)).ToList();
                bool tryAgain = true;

                var smc = new SMCCalculator(readings, Tolerances()).GetSMC(ref tryAgain);

                Assert.False(tryAgain);
                Assert.Equal(BaseCurve(1)[30] * 1.0005, smc.Spectral[Angle.ang45as45].ReflectanceMeasured[30], 9);
                Assert.Equal(Angles, smc.Texture.Keys.ToArray());
            }
        }
    }
}
