/*
 * Checks WeightAmount and DensityAmount arithmetic, comparison, rounding, tolerance and
 * minimum-weight rules, converting between units before comparing or combining. The shared
 * kilogram and quarter-kilogram fixtures are in different units, so every operator applied to both
 * has to convert.
 */
using Xunit;

namespace LorlaVik.Tests
{
    public class AmountTests
    {
        static readonly WeightAmount OneKilogram = new WeightAmount(1m, WeightUnit.Kilograms);
        static readonly WeightAmount QuarterKilogramInGrams = new WeightAmount(250m, WeightUnit.Grams);

        /// <summary>
        /// Checks amount and unit separately, so 1.25 kg is not accepted as 1250 g.
        /// </summary>
        static void AssertWeight(decimal amount, WeightUnit unit, WeightAmount actual)
        {
            Assert.Equal(amount, actual.Amount);
            Assert.Equal(unit, actual.Unit);
        }

        [Fact]
        public void WeightArithmeticConvertsToTheFirstUnit()
        {
            // The result keeps the left operand's unit: 1 kg + 250 g is 1 + 0.25 = 1.25 kg, while
            // 250 g − 1 kg is 250 − 1000 = −750 g.
            AssertWeight(1.25m, WeightUnit.Kilograms, OneKilogram + QuarterKilogramInGrams);
            AssertWeight(-750m, WeightUnit.Grams, QuarterKilogramInGrams - OneKilogram);
            AssertWeight(2m, WeightUnit.Kilograms, OneKilogram * 2);
            AssertWeight(62.5m, WeightUnit.Grams, QuarterKilogramInGrams / 4);
            AssertWeight(-250m, WeightUnit.Grams, -QuarterKilogramInGrams);
            AssertWeight(250m, WeightUnit.Grams, OneKilogram.To(WeightUnit.Grams) / 4);
            // 1234.5 g is 1.2345 kg; expecting 1.235 at three decimals shows the midpoint rounds
            // up, not to the even 1.234.
            AssertWeight(1.235m, WeightUnit.Kilograms, new WeightAmount(1234.5m, UnitOfMeasure.WeightUnitGrams).RoundForDisplay(WeightUnit.Kilograms, 3));

            // Zero of Unknown is "nothing": it adds and subtracts as an identity.
            var nothing = new WeightAmount(0m, WeightUnit.Unknown);
            // Here the known unit wins even though Unknown is on the left, unlike the left-unit
            // rule above.
            AssertWeight(250m, WeightUnit.Grams, nothing + QuarterKilogramInGrams);
            AssertWeight(-250m, WeightUnit.Grams, nothing - QuarterKilogramInGrams);
            AssertWeight(250m, WeightUnit.Grams, QuarterKilogramInGrams - nothing);
        }

        [Fact]
        public void WeightComparisonsConvertUnits()
        {
            Assert.True(OneKilogram > QuarterKilogramInGrams);
            Assert.True(QuarterKilogramInGrams < OneKilogram);
            Assert.True(OneKilogram >= new WeightAmount(1000m, WeightUnit.Grams));
            Assert.True(OneKilogram <= new WeightAmount(1000m, WeightUnit.Grams));
            // Equality converts too: 1 kg and 1000 g are equal though their amounts and units
            // differ.
            Assert.True(OneKilogram == new WeightAmount(1000m, WeightUnit.Grams));
            Assert.True(OneKilogram != QuarterKilogramInGrams);
            Assert.Equal(1, OneKilogram.CompareTo(QuarterKilogramInGrams));
            Assert.Equal(0, OneKilogram.CompareTo(new WeightAmount(1000m, WeightUnit.Grams)));
            // An Unknown unit never equals a known one.
            Assert.False(new WeightAmount(1m, WeightUnit.Unknown) == new WeightAmount(1m, WeightUnit.Grams));
            Assert.True(new WeightAmount(1m, WeightUnit.Unknown) != new WeightAmount(1m, WeightUnit.Grams));
        }

        [Fact]
        public void PreciseComparisonsIgnoreDifferencesBelowTheRounding()
        {
            // 1000.0000001 g exceeds 1 kg by 0.0000001 g: the plain operator sees that,
            // GreaterThanPrecise at its default rounding does not, and at 9 decimals it does.
            var slightlyMore = new WeightAmount(1000.0000001m, WeightUnit.Grams);
            Assert.True(slightlyMore > OneKilogram);
            Assert.False(slightlyMore.GreaterThanPrecise(OneKilogram));
            Assert.True(slightlyMore.GreaterThanPrecise(OneKilogram, 9));
            Assert.False(WeightAmount.LessThanPrecise(OneKilogram, slightlyMore));
            Assert.True(WeightAmount.LessThanPrecise(QuarterKilogramInGrams, OneKilogram));
        }

        [Fact]
        public void ToleranceNeverFallsBelowTheMinimumPourTolerance()
        {
            // 100 g gets 0.5 g, but 10 g gets 0.15 g rather than a tenth of 0.5 g, which the test
            // name treats as the floor.
            AssertWeight(0.15m, WeightUnit.Grams, new WeightAmount(10m, WeightUnit.Grams).ToleranceForWeight);
            AssertWeight(0.5m, WeightUnit.Grams, new WeightAmount(100m, WeightUnit.Grams).ToleranceForWeight);
        }

        [Fact]
        public void WeightsBelowThePointThirtyFivePartMinimumAreNotMeasurable()
        {
            // The limit is 0.35 g; 0.00034 kg is 0.34 g and falls below it, while 1 oz is about
            // 28.35 g.
            Assert.True(new WeightAmount(0.34m, WeightUnit.Grams).IsWeightLessThanMinimumMeasureable());
            Assert.False(new WeightAmount(0.35m, WeightUnit.Grams).IsWeightLessThanMinimumMeasureable());
            Assert.True(new WeightAmount(0.00034m, WeightUnit.Kilograms).IsWeightLessThanMinimumMeasureable());
            Assert.False(new WeightAmount(1m, WeightUnit.Ounces).IsWeightLessThanMinimumMeasureable());
        }

        [Fact]
        public void DensityConvertsAndComparesAcrossUnits()
        {
            var gramsPerMilliliter = new DensityAmount(1m, WeightUnit.Grams, VolumeUnit.Milliliters);
            var water = Constants.DENSITY_OF_WATER;

            var converted = gramsPerMilliliter.To(WeightUnit.Grams, VolumeUnit.Liters);
            Assert.Equal(1000m, converted.Amount);
            Assert.Equal(VolumeUnit.Liters, converted.VolumeUnit);
            // Water is 997 g/L, and 997 × 3.785411784 / 453.59237 ≈ 8.320368 lb/gal.
            Assert.Equal(8.320368m, decimal.Round(water.To(WeightUnit.Pounds, VolumeUnit.Gallons).Amount, 6));

            Assert.True(gramsPerMilliliter > water);
            Assert.True(water < gramsPerMilliliter);
            Assert.True(water == new DensityAmount(0.997m, WeightUnit.Kilograms, VolumeUnit.Liters));
            Assert.True(water != gramsPerMilliliter);
            // 0.997 g/mL is also 997 g/L, so <= holds by equality.
            Assert.True(water <= new DensityAmount(0.997m, WeightUnit.Grams, VolumeUnit.Milliliters));
            Assert.Equal(1, gramsPerMilliliter.CompareTo(water));
            Assert.Equal(-1, water.CompareTo(gramsPerMilliliter));
            Assert.Equal(0, water.CompareTo(new DensityAmount(0.997m, WeightUnit.Kilograms, VolumeUnit.Liters)));

            // 0.003 kg/L is 3 g/L, and 997 + 3 = 1000 in water's g/L; subtracting keeps the left
            // units, so 1 − 0.997 = 0.003 g/mL.
            Assert.Equal(1000m, (water + new DensityAmount(0.003m, WeightUnit.Kilograms, VolumeUnit.Liters)).Amount);
            Assert.Equal(0.003m, (gramsPerMilliliter - water).Amount);
            // 997 × 2 and 997 / 2 show that water's amount is held in g/L.
            Assert.Equal(1994m, (water * 2).Amount);
            Assert.Equal(498.5m, (water / 2).Amount);
            // A zero density converts even between units with no ratio.
            Assert.Equal(0m, new DensityAmount(0m, WeightUnit.Unknown, VolumeUnit.Unknown).To(WeightUnit.Grams, VolumeUnit.Liters).Amount);
        }
    }
}
