using System;
using System.Collections.Generic;

namespace LorlaVik
{
    /// <summary>
    /// Unit sizes and the mapping between UnitOfMeasure codes and the weight, volume and each
    /// enums. The codes map by name: WeightUnitGrams is WeightUnit.Grams.
    /// </summary>
    internal static class Ratios
    {
        /// <summary>
        /// Sizes in grams; one part weighs one gram. Unknown has no size.
        /// </summary>
        private static readonly Dictionary<WeightUnit, decimal> WeightSizes = new Dictionary<WeightUnit, decimal>
        {
            { WeightUnit.Grams, 1m },
            { WeightUnit.Parts, 1m },
            { WeightUnit.Ounces, 28.349523125m },
            { WeightUnit.Pounds, 453.59237m },
            { WeightUnit.Kilograms, 1000m },
            { WeightUnit.Milligrams, 0.001m }
        };

        /// <summary>
        /// Sizes in milliliters (US units); OuncesAndIncrements is an amount in fluid ounces.
        /// Unknown and Dash have no size.
        /// </summary>
        private static readonly Dictionary<VolumeUnit, decimal> VolumeSizes = new Dictionary<VolumeUnit, decimal>
        {
            { VolumeUnit.Gallons, 3785.411784m },
            { VolumeUnit.Quarts, 946.352946m },
            { VolumeUnit.FluidOunces, 29.5735295625m },
            { VolumeUnit.Pints, 473.176473m },
            { VolumeUnit.Liters, 1000m },
            { VolumeUnit.Milliliters, 1m },
            { VolumeUnit.OuncesAndIncrements, 29.5735295625m }
        };

        private static readonly Dictionary<EachUnit, decimal> EachSizes = new Dictionary<EachUnit, decimal>
        {
            { EachUnit.Each, 1m },
            { EachUnit.Pair, 2m },
            { EachUnit.Dozen, 12m },
            { EachUnit.Gross, 144m }
        };

        /// <summary>
        /// The factor that turns an amount in fromUnit into one in toUnit.
        /// </summary>
        internal static decimal GetRatio(WeightUnit fromUnit, WeightUnit toUnit)
        {
            return GetRatio(WeightSizes, fromUnit, toUnit);
        }

        internal static decimal GetRatio(VolumeUnit fromUnit, VolumeUnit toUnit)
        {
            return GetRatio(VolumeSizes, fromUnit, toUnit);
        }

        internal static decimal GetRatio(EachUnit fromUnit, EachUnit toUnit)
        {
            return GetRatio(EachSizes, fromUnit, toUnit);
        }

        private static decimal GetRatio<T>(Dictionary<T, decimal> sizes, T fromUnit, T toUnit)
        {
            decimal fromSize, toSize;
            if (!sizes.TryGetValue(fromUnit, out fromSize) || !sizes.TryGetValue(toUnit, out toSize))
                throw new NotSupportedException(string.Format("No ratio is defined from unit {0} to unit {1}", fromUnit, toUnit));
            return fromSize / toSize;
        }

        internal static bool IsWeightUnit(UnitOfMeasure unit)
        {
            return GetWeightUnit(unit) != WeightUnit.Unknown;
        }

        internal static bool IsVolumeUnit(UnitOfMeasure unit)
        {
            return GetVolumeUnit(unit) != VolumeUnit.Unknown;
        }

        internal static bool IsEachUnit(UnitOfMeasure unit)
        {
            return GetEachUnit(unit) != EachUnit.Unknown;
        }

        internal static WeightUnit GetWeightUnit(UnitOfMeasure unit)
        {
            return FromUnitOfMeasure<WeightUnit>(unit);
        }

        internal static VolumeUnit GetVolumeUnit(UnitOfMeasure unit)
        {
            return FromUnitOfMeasure<VolumeUnit>(unit);
        }

        internal static EachUnit GetEachUnit(UnitOfMeasure unit)
        {
            return FromUnitOfMeasure<EachUnit>(unit);
        }

        internal static UnitOfMeasure GetUnitOfMeasure(VolumeUnit unit)
        {
            return ToUnitOfMeasure(unit);
        }

        internal static UnitOfMeasure GetUnitOfMeasure(WeightUnit unit)
        {
            return ToUnitOfMeasure(unit);
        }

        internal static UnitOfMeasure GetUnitOfMeasure(EachUnit unit)
        {
            return ToUnitOfMeasure(unit);
        }

        /// <summary>
        /// A code of another family, or Unknown, gives the enum's Unknown (its zero value).
        /// </summary>
        private static T FromUnitOfMeasure<T>(UnitOfMeasure unit) where T : struct
        {
            string name = unit.ToString(), family = typeof(T).Name;
            T result;
            return name.StartsWith(family) && Enum.TryParse(name.Substring(family.Length), out result) ? result : default(T);
        }

        private static UnitOfMeasure ToUnitOfMeasure(Enum unit)
        {
            UnitOfMeasure result;
            return Enum.TryParse(unit.GetType().Name + unit, out result) ? result : UnitOfMeasure.Unknown;
        }
    }
}
