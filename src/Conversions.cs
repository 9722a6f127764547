/*
 * Converts amounts between units of one kind by multiplying by the ratio from Ratios, and between
 * weight and volume by going through a density given in its own weight and volume units. Each
 * low-level converter returns zero at once for a zero amount or density, which also keeps the
 * weight-to-volume path from dividing by zero. The public ConvertUnitOfMeasure overloads classify
 * both units with Units, map them to the matching weight, volume or each enum with the Get*Unit
 * helpers, and dispatch to these converters.
 */
using System;

namespace LorlaVik
{
    public static class Conversions
    {
        internal static decimal ConvertDensity(decimal density, WeightUnit fromWeightUnit, VolumeUnit fromVolumeUnit, WeightUnit toWeightUnit, VolumeUnit toVolumeUnit)
        {
            // The weight ratio multiplies and the volume ratio divides, because volume is in the
            // denominator. For example, with a liter-to-milliliter ratio of 1000, 997 g/L becomes
            // 0.997 g/mL.
            if (density != decimal.Zero)
            {
                return density
                     * Ratios.GetRatio(fromWeightUnit, toWeightUnit)
                     * (decimal.One / Ratios.GetRatio(fromVolumeUnit, toVolumeUnit));
            }

            return decimal.Zero;
        }

        internal static decimal ConvertEach(decimal amount, EachUnit fromUnit, EachUnit toUnit)
        {
            if (amount != decimal.Zero)
                return amount * Ratios.GetRatio(fromUnit, toUnit);
            return decimal.Zero;
        }

        internal static decimal ConvertVolume(decimal volume, VolumeUnit fromUnit, VolumeUnit toUnit)
        {
            if (volume != decimal.Zero)
                return volume * Ratios.GetRatio(fromUnit, toUnit);
            return decimal.Zero;
        }

        internal static decimal ConvertVolumeToWeight(decimal volume, VolumeUnit volumeUnit, decimal density, WeightUnit densityWeightUnit, VolumeUnit densityVolumeUnit, WeightUnit toWeightUnit)
        {
            // First expresses the volume in the density's volume unit, multiplies it by the
            // density to get a weight in the density's weight unit, then converts that weight to
            // the target unit. Example: 2 L at 997 g/L gives 1994 g before the final conversion.
            if (volume != decimal.Zero && density != decimal.Zero)
                return ConvertWeight(ConvertVolume(volume, volumeUnit, densityVolumeUnit) * density, densityWeightUnit, toWeightUnit);
            return decimal.Zero;
        }

        /// <summary>
        /// Declared as an extension on decimal, so it can also be called as
        /// weight.ConvertWeight(from, to).
        /// </summary>
        internal static decimal ConvertWeight(this decimal weight, WeightUnit fromUnit, WeightUnit toUnit)
        {
            if (weight != decimal.Zero)
                return weight * Ratios.GetRatio(fromUnit, toUnit);
            return decimal.Zero;
        }

        internal static decimal ConvertWeightToVolume(decimal weight, WeightUnit weightUnit, decimal density, WeightUnit densityWeightUnit, VolumeUnit densityVolumeUnit, VolumeUnit toVolumeUnit)
        {
            // Mirrors ConvertVolumeToWeight: the weight goes to the density's weight unit, is
            // divided by the density, and the resulting volume is converted to the target unit;
            // for example, 1994 g at 997 g/L gives 2 L.
            if (weight != decimal.Zero && density != decimal.Zero)
                return ConvertVolume(ConvertWeight(weight, weightUnit, densityWeightUnit) / density, densityVolumeUnit, toVolumeUnit);
            return decimal.Zero;
        }

        internal static bool IsSameUnitType(UnitOfMeasure unit1, UnitOfMeasure unit2)
        {
            // True only when both units fall in the same one of the three kinds, so a unit outside
            // all three never matches.
            return (Ratios.IsWeightUnit(unit1) && Ratios.IsWeightUnit(unit2))
                || (Ratios.IsVolumeUnit(unit1) && Ratios.IsVolumeUnit(unit2)) 
                || (Ratios.IsEachUnit(unit1) && Ratios.IsEachUnit(unit2));
        }

        /// <summary>
        /// Thin wrappers over Ratios that map between UnitOfMeasure and the kind-specific enums;
        /// this one is also an extension method on UnitOfMeasure.
        /// </summary>
        internal static WeightUnit GetWeightUnit(this UnitOfMeasure unit)
        {
            return Ratios.GetWeightUnit(unit);
        }

        internal static VolumeUnit GetVolumeUnit(UnitOfMeasure unit)
        {
            return Ratios.GetVolumeUnit(unit);
        }

        internal static EachUnit GetEachUnit(UnitOfMeasure unit)
        {
            return Ratios.GetEachUnit(unit);
        }

        internal static UnitOfMeasure GetUnitOfMeasure(VolumeUnit unit)
        {
            return Ratios.GetUnitOfMeasure(unit);
        }

        internal static UnitOfMeasure GetUnitOfMeasure(WeightUnit unit)
        {
            return Ratios.GetUnitOfMeasure(unit);
        }

        internal static UnitOfMeasure GetUnitOfMeasure(EachUnit unit)
        {
            return Ratios.GetUnitOfMeasure(unit);
        }

        /// <summary>
        /// Converts from unit of measure to unit of measure
        /// </summary>
        public static decimal ConvertUnitOfMeasure(decimal amount, UnitOfMeasure fromUnit, UnitOfMeasure toUnit)
        {
            // Handles same-kind conversions only; a weight/volume pair, or any other mixed pair,
            // throws NotSupportedException with a message pointing to the density overload.
            if (Units.IsVolumeUnit(fromUnit) && Units.IsVolumeUnit(toUnit))
            {
                return ConvertVolume(amount, GetVolumeUnit(fromUnit), GetVolumeUnit(toUnit));
            }
            else if (Units.IsWeightUnit(fromUnit) && Units.IsWeightUnit(toUnit))
            {
                return ConvertWeight(amount, GetWeightUnit(fromUnit), GetWeightUnit(toUnit));
            }
            else if (Units.IsEachUnit(fromUnit) && Units.IsEachUnit(toUnit))
            {
                return ConvertEach(amount, GetEachUnit(fromUnit), GetEachUnit(toUnit));
            }
            else
            {
                throw new NotSupportedException(string.Format("Can't convert unit {0} to unit {1}, if you want to convert weight to volume or viceversa please provide a density", fromUnit, toUnit));
            }
        }

        /// <summary>
        /// Converts from unit of measure to unit of measure
        /// </summary>
        public static decimal ConvertUnitOfMeasure(decimal amount, UnitOfMeasure fromUnit, UnitOfMeasure toUnit, decimal density, WeightUnit densityWeightUnit, VolumeUnit densityVolumeUnit)
        {
            // A cross-kind pair goes through the density, and the outer ConvertWeight or
            // ConvertVolume is called with the target unit as both source and target.
            if ((Units.IsVolumeUnit(fromUnit) && Units.IsWeightUnit(toUnit)) || ((Units.IsWeightUnit(fromUnit) && Units.IsVolumeUnit(toUnit))))
            {
                if (Units.IsVolumeUnit(fromUnit))
                {
                    return ConvertWeight(ConvertVolumeToWeight(amount, GetVolumeUnit(fromUnit), density, densityWeightUnit, densityVolumeUnit, GetWeightUnit(toUnit)), GetWeightUnit(toUnit), GetWeightUnit(toUnit));
                }
                else
                {
                    return ConvertVolume(ConvertWeightToVolume(amount, GetWeightUnit(fromUnit), density, densityWeightUnit, densityVolumeUnit, GetVolumeUnit(toUnit)), GetVolumeUnit(toUnit), GetVolumeUnit(toUnit));
                }
            }
            else
            {
                // Pairs that are neither weight nor each reach the volume branch, where what
                // happens depends on how GetVolumeUnit handles them.
                if (Units.IsWeightUnit(fromUnit) && Units.IsWeightUnit(toUnit))
                    return ConvertWeight(amount, GetWeightUnit(fromUnit), GetWeightUnit(toUnit));
                else if (Units.IsEachUnit(fromUnit) && Units.IsEachUnit(toUnit))
                    return ConvertEach(amount, GetEachUnit(fromUnit), GetEachUnit(toUnit));
                else
                    return ConvertVolume(amount, GetVolumeUnit(fromUnit), GetVolumeUnit(toUnit));
            }
        }
    }
}
