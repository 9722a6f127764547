/*
 * Checks SpectralCurve, which holds 31 reflectance values, turns them into colour coordinates,
 * converts between measured and internal reflectance, and can be built from absorption and
 * scattering curves. The tests use a flat curve with every cell the same and a curve rising from
 * 0.1 to 0.7, so results can be worked out by hand or compared across illuminants and observers.
 */
using System;
using System.Linq;
using Xunit;

namespace LorlaVik.Tests
{
    public class SpectralCurveTests
    {
        static double[] Flat(double r)
        {
            return Enumerable.Repeat(r, 31).ToArray();
        }

        static double[] Rising()
        {
            return Enumerable.Range(0, 31).Select(i => 0.1 + 0.6 * i / 30.0).ToArray();
        }

        [Fact]
        public void FlatHalfReflectanceIsMidGrey()
        {
            var curve = new SpectralCurve(Flat(0.5), IlluminantType.D65, ObserverType.TenDegrees);
            // A flat curve is neutral under any illuminant, so both the stored default and an F2
            // two-degree request must give Y 50 with a and b near zero.
            foreach (var grey in new[] { curve.Coordinate, curve.Coordinates(IlluminantType.F2, ObserverType.TwoDegrees) })
            {
                Assert.Equal(50, grey.Y, 6);
                Assert.Equal(0, grey.A, 3);
                Assert.Equal(0, grey.B, 3);
            }
        }

        [Fact]
        public void CoordinatesDependOnIlluminantAndObserver()
        {
            var curve = new SpectralCurve(Rising(), IlluminantType.D65, ObserverType.TenDegrees);
            var d65 = curve.Coordinates(IlluminantType.D65, ObserverType.TenDegrees);
            // Differences are checked to three decimals, so the illuminant and observer must
            // change the result by more than rounding.
            Assert.NotEqual(d65.A, curve.Coordinates(IlluminantType.A, ObserverType.TenDegrees).A, 3);
            Assert.NotEqual(d65.A, curve.Coordinates(IlluminantType.F2, ObserverType.TenDegrees).A, 3);
            Assert.NotEqual(d65.X, curve.Coordinates(IlluminantType.D65, ObserverType.TwoDegrees).X, 3);
        }

        [Fact]
        public void MeasuredAndInternalReflectanceConvertBothWays()
        {
            // k1 = 0, k2 = 0.5: an internal 0.5 is a measured 1/3.
            Assert.Equal(1 / 3.0, new SpectralCurve(Flat(0.5), IlluminantType.D65, ObserverType.TenDegrees, isInternal: true).ReflectanceMeasured[0], 12);
            Assert.Equal(0.5, new SpectralCurve(Flat(1 / 3.0), IlluminantType.D65, ObserverType.TenDegrees).ReflectanceInternal[0], 12);

            // With sphere geometry (k1 = 0.02) the two conversions are still each other's inverse.
            var measured = new SpectralCurve(Rising(), IlluminantType.D65, ObserverType.TenDegrees, isSphere: true);
            var back = new SpectralCurve(measured.ReflectanceInternal, IlluminantType.D65, ObserverType.TenDegrees, isInternal: true, isSphere: true);
            for (int i = 0; i < 31; i++)
                Assert.Equal(measured.ReflectanceMeasured[i], back.ReflectanceMeasured[i], 12);

            // A measured value at or below k1 would give an internal value of zero or less.
            Assert.Equal(0.00001, new SpectralCurve(Flat(0.01), IlluminantType.D65, ObserverType.TenDegrees, isSphere: true).ReflectanceInternal[0]);
        }

        [Fact]
        public void KAndSGiveTheKubelkaMunkReflectance()
        {
            var curve = new SpectralCurve(Flat(1), Flat(1));
            // With K = S = 1 the ratio is 1, and 1 + 1 − √(1 + 2) gives 2 − √3, about 0.268.
            Assert.Equal(2 - Math.Sqrt(3), curve.ReflectanceInternal[0], 12);
            Assert.Equal(0.5 * (2 - Math.Sqrt(3)) / (1 - 0.5 * (2 - Math.Sqrt(3))), curve.ReflectanceMeasured[0], 12);
            // Without absorption the internal value is 1, and 0.5 × 1 / (1 − 0.5) makes the
            // measured value exactly 1.
            Assert.Equal(1, new SpectralCurve(Flat(0), Flat(1)).ReflectanceMeasured[0], 12);
        }

        [Fact]
        public void CurvesOfTheWrongLengthAreRefused()
        {
            // Lengths 30 and 32 must both throw the base Exception type itself, since
            // Assert.Throws does not accept subclasses.
            Assert.Throws<Exception>(() => new SpectralCurve(new double[30], IlluminantType.D65, ObserverType.TenDegrees));
            Assert.Throws<Exception>(() => new SpectralCurve(Flat(1), new double[32]));
        }

        [Fact]
        public void BlackIsBelowOnePercentY()
        {
            // A flat 0.5 gives Y 50, so a flat curve gives Y of 100 times its value: 0.009 is Y
            // 0.9 and black, 0.011 is Y 1.1 and not.
            Assert.True(new SpectralCurve(Flat(0.009), IlluminantType.D65, ObserverType.TenDegrees).IsBlackMy);
            Assert.False(new SpectralCurve(Flat(0.011), IlluminantType.D65, ObserverType.TenDegrees).IsBlackMy);
        }

        [Fact]
        public void MetamerismIsZeroForTheSameCurveOnly()
        {
            var grey = new SpectralCurve(Flat(0.4), IlluminantType.D65, ObserverType.TenDegrees);
            var rising = new SpectralCurve(Rising(), IlluminantType.D65, ObserverType.TenDegrees);
            Assert.Equal(0, grey.getMetamerism(grey, IlluminantType.D65, IlluminantType.A, ObserverType.TenDegrees));
            // The grey and rising curves differ in shape, so their colour difference changes
            // between D65 and A; the test only asks that the index exceed 0.5.
            Assert.True(grey.getMetamerism(rising, IlluminantType.D65, IlluminantType.A, ObserverType.TenDegrees) > 0.5);
        }
    }
}
