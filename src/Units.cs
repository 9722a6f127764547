using System;
using System.Collections.Generic;
using System.Linq;

namespace LorlaVik {
    /// <summary>
    /// A static class containing helper methods for dealing with units.
    /// Recipe editors should use the helpers instead of trying to work with unit of measure enums directly to
    /// ensure conversions happen when changing base units.
    /// </summary>
    public static class Units {
        /// <summary>
        /// Provdes a check for volume units.
        /// </summary>
        /// <param name="uom">The unit of measurement to check.</param>
        /// <returns>True if this is a volume unit of measurement;false otherwise.</returns>
        public static bool IsVolumeUnit(UnitOfMeasure uom) {
            // These wrappers only delegate to Ratios, so family membership is decided there, not
            // here.
            return Ratios.IsVolumeUnit(uom);
        }

        /// <summary>
        /// Provdes a check for weight units.
        /// </summary>
        /// <param name="uom">The unit of measurement to check.</param>
        /// <returns>True if this is a weight unit of measurement;false otherwise.</returns>
        public static bool IsWeightUnit(UnitOfMeasure uom) {
            return Ratios.IsWeightUnit(uom);
        }

        /// <summary>
        /// Provdes a check for each units.
        /// </summary>
        /// <param name="uom">The unit of measurement to check.</param>
        /// <returns>True if this is an each unit of measurement;false otherwise.</returns>
        public static bool IsEachUnit(UnitOfMeasure uom) {
            return Ratios.IsEachUnit(uom);
        }

        /// <summary>
        /// Converts a unit of measurement to a weighting unit of measurement.
        /// </summary>
        /// <param name="uom">The unit of measurement to convert.</param>
        /// <returns>The corresponding weighting unit of measurement.</returns>
        public static WeightUnit ConvertToWeightUnit(UnitOfMeasure uom) {
            // Because of this guard, Ratios.GetWeightUnit is only reached for units that pass
            // IsWeightUnit. Volume, each and Unknown units come back as WeightUnit.Unknown.
            if(!IsWeightUnit(uom)) {
                return WeightUnit.Unknown;
            }

            return Ratios.GetWeightUnit(uom);
        }

        /// <summary>
        /// Converts a unit of measurement to a volume unit of measurement.
        /// </summary>
        /// <param name="uom">The unit of measurement to convert.</param>
        /// <returns>The corresponding volume unit of measurement.</returns>
        public static VolumeUnit ConvertToVolumeUnit(UnitOfMeasure uom) {
            // Same guard as for weight: any non-volume unit maps to VolumeUnit.Unknown.
            if(!IsVolumeUnit(uom)) {
                return VolumeUnit.Unknown;
            }

            return Ratios.GetVolumeUnit(uom);
        }

        /// <summary>
        /// Converts a unit of measurement to an each unit of measurement.
        /// </summary>
        /// <param name="uom">The unit of measurement to convert.</param>
        /// <returns>The corresponding each unit of measurement.</returns>
        public static EachUnit ConvertToEachUnit(UnitOfMeasure uom) {
            // Same guard again: any non-each unit maps to EachUnit.Unknown.
            if(!IsEachUnit(uom)) {
                return EachUnit.Unknown;
            }

            return Ratios.GetEachUnit(uom);
        }

        /// <summary>
        /// Converts an amount of a specific unit of measurement to another unit of measurement.
        /// </summary>
        /// <param name="amount">The amount of the from unit to convert.</param>
        /// <param name="fromUnit">The unit of measurement of the from amount.</param>
        /// <param name="toUnit">The target unit of measurement of the conversion.</param>
        /// <returns>The amount of the from unit measurement converted to the target unit of measurement.</returns>
        public static decimal ConvertUnitOfMeasure(decimal amount, UnitOfMeasure fromUnit, UnitOfMeasure toUnit) {
            // No family check is made here. What happens when fromUnit and toUnit belong to
            // different families is left to Conversions.
            return Conversions.ConvertUnitOfMeasure(amount, fromUnit, toUnit);
        }

        /// <summary>
        /// Converts a volume unit enum into a unit of measurement enum.
        /// </summary>
        /// <param name="unit">The volume unit to convert.</param>
        /// <returns>The corresponding unit of measurement.</returns>
        public static UnitOfMeasure GetUnitOfMeasure(VolumeUnit unit) {
            return Conversions.GetUnitOfMeasure(unit);
        }

        /// <summary>
        /// Converts a weight unit enum into a unit of measurement enum.
        /// </summary>
        /// <param name="unit">The weight unit to convert.</param>
        /// <returns>The corresponding unit of measurement.</returns>
        public static UnitOfMeasure GetUnitOfMeasure(WeightUnit unit) {
            return Conversions.GetUnitOfMeasure(unit);
        }

        /// <summary>
        /// Converts a each unit enum into a unit of measurement enum.
        /// </summary>
        /// <param name="unit">The each unit to convert.</param>
        /// <returns>The corresponding unit of measurement.</returns>
        public static UnitOfMeasure GetUnitOfMeasure(EachUnit unit) {
            return Conversions.GetUnitOfMeasure(unit);
        }

        /// <summary>
        /// Gets a list of compatible units of measurement for display purposes.
        /// </summary>
        /// <returns>A list of compatible units of measurement for display purposes.</returns>
        public static IEnumerable<UnitOfMeasure> GetCompatibleUnits(UnitOfMeasure uom) {
            // This is an iterator, so nothing below runs until the sequence is enumerated, and it
            // runs again on each enumeration. For Unknown the sequence always starts with Unknown,
            // so it is never empty, and the filter below still runs.
            if(uom == UnitOfMeasure.Unknown) {
                yield return UnitOfMeasure.Unknown;
            }

            // Computed once so the filter does not re-query the input unit for every enum value.
            var isVolume = IsVolumeUnit(uom);
            var isWeight = IsWeightUnit(uom);
            var isEach = IsEachUnit(uom);

            // Each enum value is tested once, so a unit is yielded at most once even if it matches
            // several families. Order follows Enum.GetValues, which sorts by underlying value. A
            // defined input unit is itself included.
            foreach(var unit in Enum.GetValues(typeof(UnitOfMeasure)).Cast<UnitOfMeasure>().Where(unit => (isEach && IsEachUnit(unit)) || (isVolume && IsVolumeUnit(unit)) || (isWeight && IsWeightUnit(unit)))) {
                yield return unit;
            }
        }

        /// <summary>
        /// Gets the number of digits to display after the decimal.
        /// </summary>
        /// <param name="unit">The weight unit to get display decimal count for.</param>
        public static int GetDisplayDecimals(WeightUnit unit) {
            // Since we are going to display decimal grams, we need at least 3 decimal points
            return 3;
        }

        /// <summary>
        /// Gets the number of digits to display after the decimal.
        /// </summary>
        /// <param name="unit">The volume unit to get display decimal count for.</param>
        public static int GetDisplayDecimals(VolumeUnit unit) {
            // Since we are going to display decimal gallons, we need at least 3 decimal points
            return 3;
        }
    }
}
