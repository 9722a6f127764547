/*
 * Checks ColorCoordinate conversions between XYZ, Lab and LCH, including the dark linear segment.
 * It also checks the CIE76, CMC, CIEDE2000 and DIN6175 differences and the compare string against
 * fixed expected values.
 */
#pragma warning disable 612 // the Angle members are marked obsolete
using System;
using Xunit;

namespace LorlaVik.Tests
{
    public class ColorCoordinateTests
    {
        static ColorCoordinate Lab(double l, double a, double b)
        {
            return new ColorCoordinate(l, a, b, CoordinateType.LAB, IlluminantType.D65, ObserverType.TenDegrees);
        }

        [Fact]
        public void XyzGivesLabAndLch()
        {
            // sRGB red under D65 and 2 degrees.
            var red = new ColorCoordinate(41.24, 21.26, 1.93, CoordinateType.XYZ, IlluminantType.D65, ObserverType.TwoDegrees);
            // C is √(80.11² + 67.22²) ≈ 104.58, and H is the angle of (a, b) in degrees, about
            // 40.00.
            Assert.Equal(53.23, red.L, 2);
            Assert.Equal(80.11, red.A, 2);
            Assert.Equal(67.22, red.B, 2);
            Assert.Equal(104.58, red.C, 2);
            Assert.Equal(40.00, red.H, 2);
        }

        [Fact]
        public void LabGivesBackXyzAndLchGivesAB()
        {
            var red = new ColorCoordinate(53.2329, 80.1093, 67.2201, CoordinateType.LAB, IlluminantType.D65, ObserverType.TwoDegrees);
            Assert.Equal(41.24, red.X, 2);
            Assert.Equal(21.26, red.Y, 2);
            Assert.Equal(1.93, red.Z, 2);

            // L 50, C 10, H 225 gives a = 10 cos 225° and b = 10 sin 225°, both −7.0711.
            var lch = new ColorCoordinate(50, 10, 225, CoordinateType.LCH, IlluminantType.D65, ObserverType.TenDegrees);
            Assert.Equal(-7.0711, lch.A, 4);
            Assert.Equal(-7.0711, lch.B, 4);
        }

        [Fact]
        public void DarkColoursUseTheLinearSegment()
        {
            // L 5 lies below the cube-root part, so Y = 100 × 5 / 903.3; with a and b zero, X
            // scales the same way from the white's 94.781.
            var dark = Lab(5, 0, 0);
            Assert.Equal(5 / 903.3 * 100, dark.Y, 10);
            Assert.Equal(5 / 903.3 * 94.781, dark.X, 10);
            // Feeding the XYZ back must give L 5, so the inverse has to pick the same segment.
            var back = new ColorCoordinate(dark.X, dark.Y, dark.Z, CoordinateType.XYZ, IlluminantType.D65, ObserverType.TenDegrees);
            Assert.Equal(5, back.L, 2);
            Assert.Equal(0, back.A, 2);
        }

        [Fact]
        public void Ciede2000MatchesSharmaWuDalalPairOne()
        {
            Assert.Equal(2.0425, Lab(50, 2.6772, -79.7751).GetCIE2000DeltaE(Lab(50, 0, -82.7485)), 4);
        }

        [Fact]
        public void Cie1976IsTheLabDistance()
        {
            // √(3² + 4² + 0²) = 5.
            Assert.Equal(5, Lab(50, 0, 0).GetCIE1976DeltaE(Lab(53, 4, 0)), 10);
        }

        [Fact]
        public void CmcWeightsByTheReferencesHueBandAndLightness()
        {
            // Expected values from the published CMC(2:1) formula.
            Assert.Equal(3.88150, Lab(50, 20, -30).GetCMCDeltaE(Lab(52, 25, -28)), 5);
            // These two pairs differ only in the reference's lightness, 50 against 10, and they
            // give different results.
            Assert.Equal(3.8928, Lab(50, 40, 30).GetCMCDeltaE(Lab(52, 45, 28)), 4);
            Assert.Equal(4.2590, Lab(10, 40, 30).GetCMCDeltaE(Lab(12, 45, 28)), 4);
        }

        [Fact]
        public void Din6175UsesABForLowChromaAndChromaHueOtherwise()
        {
            var grey = Lab(50, 3, 4);
            var red = Lab(50, 40, 30);
            // Grey has chroma 5 and red has chroma 50, which the test name says choose between the
            // a/b terms and the chroma/hue terms.
            Assert.Equal(2.3178, grey.GetDIN6175(Lab(52, 4, 3), 45), 4);
            Assert.Equal(6.3403, red.GetDIN6175(Lab(52, 45, 28), 45), 4);
            // An angle of 15 must give the same result as ang15asNeg15 and as −15.
            Assert.Equal(red.GetDIN6175(Lab(52, 45, 28), 15), red.GetDIN6175(Lab(52, 45, 28), Angle.ang15asNeg15));
            Assert.Equal(red.GetDIN6175(Lab(52, 45, 28), 15), red.GetDIN6175(Lab(52, 45, 28), -15));

            // Angle 0 and ang45as20 are refused with ArgumentException.
            Assert.Throws<ArgumentException>(() => red.GetDIN6175(grey, 0));
            Assert.Throws<ArgumentException>(() => red.GetDIN6175(grey, Angle.ang45as20));
        }

        [Fact]
        public void CompareStringNamesEachDifferenceBeyondItsThreshold()
        {
            var reference = Lab(50, 10, 10);
            // Names come in the order lightness, red/green, yellow/blue, joined by a comma and a
            // space.
            Assert.Equal("Lighter, Redder, Yellower", reference.GetCompareString(Lab(52.5, 11.5, 11.5)));
            Assert.Equal("Darker, Greener, Bluer", reference.GetCompareString(Lab(47.5, 8.5, 8.5)));
            // 1.9 in L and 1.1 in a and b name nothing, so the thresholds lie above these values
            // and at most at 2.5 and 1.5.
            Assert.Equal("", reference.GetCompareString(Lab(51.9, 11.1, 8.9)));
        }
    }
}
