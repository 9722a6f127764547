/*
 * Checks unit handling: Units converts amounts within the weight, volume and each families, and
 * Conversions also crosses between weight and volume through a density given as amount, weight
 * unit and volume unit. Further helpers classify UnitOfMeasure codes by family, map them to and
 * from the WeightUnit, VolumeUnit and EachUnit enums, and list units for pick lists. Every family
 * member but Unknown is expected to round-trip through its code.
 */
using System;
using System.Linq;
using Xunit;

namespace LorlaVik.Tests
{
    public class UnitTests
    {
        [Fact]
        public void ConvertsWithinEachFamilyAndThroughADensity()
        {
            Assert.Equal(1500m, Units.ConvertUnitOfMeasure(1.5m, UnitOfMeasure.WeightUnitKilograms, UnitOfMeasure.WeightUnitGrams));
            // Imperial results are compared after rounding to 12 places, leaving room for decimal
            // rounding, while 1500 g and 12 dozen are compared exactly.
            Assert.Equal(16m, Math.Round(Units.ConvertUnitOfMeasure(1m, UnitOfMeasure.WeightUnitPounds, UnitOfMeasure.WeightUnitOunces), 12));
            Assert.Equal(4m, Math.Round(Units.ConvertUnitOfMeasure(1m, UnitOfMeasure.VolumeUnitGallons, UnitOfMeasure.VolumeUnitQuarts), 12));
            Assert.Equal(12m, Units.ConvertUnitOfMeasure(1m, UnitOfMeasure.EachUnitGross, UnitOfMeasure.EachUnitDozen));

            var water = Constants.DENSITY_OF_WATER;
            // A gallon of water is expected to weigh 8.320368 pounds to six places, from the
            // density's own amount and units.
            var pounds = Conversions.ConvertUnitOfMeasure(1m, UnitOfMeasure.VolumeUnitGallons, UnitOfMeasure.WeightUnitPounds, water.Amount, water.WeightUnit, water.VolumeUnit);
            Assert.Equal(8.320368m, Math.Round(pounds, 6));
            // Converting those pounds back must give 1 gallon to 12 places.
            var gallons = Conversions.ConvertUnitOfMeasure(pounds, UnitOfMeasure.WeightUnitPounds, UnitOfMeasure.VolumeUnitGallons, water.Amount, water.WeightUnit, water.VolumeUnit);
            Assert.Equal(1m, Math.Round(gallons, 12));
            // Within the each family the density goes unused, and one dozen gives exactly 12 each.
            Assert.Equal(12m, Conversions.ConvertUnitOfMeasure(1m, UnitOfMeasure.EachUnitDozen, UnitOfMeasure.EachUnitEach, water.Amount, water.WeightUnit, water.VolumeUnit));

            // Units takes no density, so a weight to volume conversion throws.
            Assert.Throws<NotSupportedException>(() => Units.ConvertUnitOfMeasure(1m, UnitOfMeasure.WeightUnitGrams, UnitOfMeasure.VolumeUnitLiters));
        }

        [Fact]
        public void UnitsWithoutASizeThrowUnlessTheAmountIsZero()
        {
            // A dash has no size, so a non-zero amount throws, while zero converts to zero.
            Assert.Throws<NotSupportedException>(() => Units.ConvertUnitOfMeasure(1m, UnitOfMeasure.VolumeUnitDash, UnitOfMeasure.VolumeUnitLiters));
            Assert.Equal(0m, Units.ConvertUnitOfMeasure(0m, UnitOfMeasure.VolumeUnitDash, UnitOfMeasure.VolumeUnitLiters));
            // Fluid ounces and "ounces and increments" are the same amount.
            Assert.Equal(1m, Units.ConvertUnitOfMeasure(1m, UnitOfMeasure.VolumeUnitOuncesAndIncrements, UnitOfMeasure.VolumeUnitFluidOunces));
        }

        [Fact]
        public void UnitCodesMapToTheirFamilyByName()
        {
            // Parts is classed by its code as a weight unit and not a volume unit, and Unknown
            // belongs to no family.
            Assert.True(Units.IsWeightUnit(UnitOfMeasure.WeightUnitParts));
            Assert.False(Units.IsVolumeUnit(UnitOfMeasure.WeightUnitParts));
            Assert.True(Units.IsVolumeUnit(UnitOfMeasure.VolumeUnitDash));
            Assert.True(Units.IsEachUnit(UnitOfMeasure.EachUnitPair));
            Assert.False(Units.IsWeightUnit(UnitOfMeasure.Unknown) || Units.IsVolumeUnit(UnitOfMeasure.Unknown) || Units.IsEachUnit(UnitOfMeasure.Unknown));

            // Mapping a code to another family's enum gives that enum's Unknown rather than
            // throwing.
            Assert.Equal(WeightUnit.Unknown, Units.ConvertToWeightUnit(UnitOfMeasure.VolumeUnitLiters));
            Assert.Equal(VolumeUnit.Unknown, Units.ConvertToVolumeUnit(UnitOfMeasure.EachUnitEach));
            Assert.Equal(EachUnit.Unknown, Units.ConvertToEachUnit(UnitOfMeasure.Unknown));
            // Every non-Unknown member of each family enum must come back unchanged from its code,
            // so a new enum member needs a matching code.
            foreach (var unit in EnumHelpers.GetValues<WeightUnit>().Where(u => u != WeightUnit.Unknown))
                Assert.Equal(unit, Units.ConvertToWeightUnit(Units.GetUnitOfMeasure(unit)));
            foreach (var unit in EnumHelpers.GetValues<VolumeUnit>().Where(u => u != VolumeUnit.Unknown))
                Assert.Equal(unit, Units.ConvertToVolumeUnit(Units.GetUnitOfMeasure(unit)));
            foreach (var unit in EnumHelpers.GetValues<EachUnit>().Where(u => u != EachUnit.Unknown))
                Assert.Equal(unit, Units.ConvertToEachUnit(Units.GetUnitOfMeasure(unit)));
            Assert.Equal(UnitOfMeasure.Unknown, Units.GetUnitOfMeasure(WeightUnit.Unknown));
        }

        [Fact]
        public void CompatibleUnitsAreTheFamilyInCodeOrder()
        {
            // Compatible units come in code order, which for the each family differs from the
            // pick-list order checked below.
            Assert.Equal(new[] { UnitOfMeasure.EachUnitEach, UnitOfMeasure.EachUnitDozen, UnitOfMeasure.EachUnitGross, UnitOfMeasure.EachUnitPair },
                Units.GetCompatibleUnits(UnitOfMeasure.EachUnitDozen).ToArray());
            // Only the weight units among the results are counted; there are six.
            Assert.Equal(6, Units.GetCompatibleUnits(UnitOfMeasure.WeightUnitGrams).Count(Units.IsWeightUnit));
            // Unknown is compatible only with itself.
            Assert.Equal(new[] { UnitOfMeasure.Unknown }, Units.GetCompatibleUnits(UnitOfMeasure.Unknown).ToArray());
        }

        [Fact]
        public void PickListsLeaveOutUnknownDashAndDisplayCumulative()
        {
            // The volume list leaves out Unknown and Dash, so it has seven entries.
            Assert.Equal(new[] { VolumeUnit.Gallons, VolumeUnit.Quarts, VolumeUnit.FluidOunces, VolumeUnit.Pints, VolumeUnit.Liters, VolumeUnit.Milliliters, VolumeUnit.OuncesAndIncrements },
                Constants.VolumeUnits().ToArray());
            Assert.Equal(new[] { WeightUnit.Grams, WeightUnit.Parts, WeightUnit.Ounces, WeightUnit.Pounds, WeightUnit.Kilograms, WeightUnit.Milligrams },
                Constants.WeightUnits().ToArray());
            Assert.Equal(new[] { EachUnit.Each, EachUnit.Pair, EachUnit.Dozen, EachUnit.Gross }, Constants.EachUnits().ToArray());
            Assert.Equal(new[] { ComponentAmountDisplayMode.Incremental, ComponentAmountDisplayMode.Cumulative }, Constants.ComponentAmountDisplayModes().ToArray());
            // Density units are weight and volume pairs, joined here as text to compare them in
            // one step.
            Assert.Equal(new[] { "Grams/Liters", "Grams/Milliliters", "Kilograms/Liters", "Pounds/Gallons" },
                Constants.DensityUnits().Select(pair => pair.Item1 + "/" + pair.Item2));
        }
    }
}
