/*
 * Shared application-wide values: fixed amounts with units, numeric thresholds, image sizes, text
 * length limits and subcategory ids. Helpers list the enum members offered for selection, reading
 * them with Enum.GetValues and filtering out placeholder members, and DensityUnits yields a fixed
 * set of weight-per-volume pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LorlaVik
{
    public static class Constants
    {
        /// <summary>
        /// Given as 997 grams per liter, in the same weight-over-volume form as the pairs in
        /// DensityUnits.
        /// </summary>
        public static readonly DensityAmount DENSITY_OF_WATER = new DensityAmount(997, WeightUnit.Grams, VolumeUnit.Liters);

        /// <summary>
        /// Expressed in Parts rather than grams, unlike the other weight amounts here.
        /// </summary>
        public static readonly WeightAmount MINIMUM_MEASURABLE_COMPONENT =
            new WeightAmount(0.35m, WeightUnit.Parts);
        
        public static readonly WeightAmount MAXIMUM_WEIGHT = new WeightAmount(500000, WeightUnit.Grams);
        public static readonly WeightAmount SMALL_COMPONENT_WARN_POUR = new WeightAmount(1.00m, WeightUnit.Grams);
        public static readonly WeightAmount MINIMUM_POUR_TOLERANCE = new WeightAmount(0.15m, WeightUnit.Grams);
        public static readonly decimal MINIMUM_POUR_TOLERANCE_PERCENT = 0.005m;
        /// <summary>
        /// The only negative amount among these constants.
        /// </summary>
        public static readonly WeightAmount SCALE_REMOVED_BUFFER = new WeightAmount(-1.0m, WeightUnit.Grams);

        public static readonly decimal BINDER_FIRST_POUR_PERCENT_THRESHOLD = 0.25m;

        public static readonly int SPECTRAL_WAVELENGTH_COUNT = 31;

        public static readonly int THUMBNAIL_WIDTH = 93;
        public static readonly int THUMBNAIL_HEIGHT = 72;

        public static readonly int TEXT_LENGTH_127 = 127;
        public static readonly int TEXT_LENGTH_63 = 63;
        public static readonly int TEXT_LENGTH_4 = 4;
        public static readonly int TEXT_LENGTH_31 = 31;
        public static readonly int TEXT_LENGTH_511 = 511;
        public static readonly int TEXT_LENGTH_1023 = 1023;
        public static readonly int TEXT_LENGTH_MAX = 2147483645;

        public static readonly int MISCELLANEOUS_PRODUCT_SUBCATEGORY_ID = 25;

        /// <summary>
        ///     Product subcategory id for containers
        /// </summary>
        public static readonly int CONTAINER_PRODUCT_SUBCATEGORY_ID = 53;

        public static IEnumerable<VolumeUnit> VolumeUnits()
        {
            // Enum.GetValues returns the members sorted by underlying value, so the result follows
            // that order; Unknown and Dash are left out.
            return ((VolumeUnit[])Enum.GetValues(typeof(VolumeUnit))).Cast<VolumeUnit>()
                .Where(x => x != VolumeUnit.Unknown && x != VolumeUnit.Dash);
        }

        public static IEnumerable<WeightUnit> WeightUnits()
        {
            // Keeps only members whose value is greater than Unknown, so Unknown and any member
            // numbered below it are dropped.
            return ((WeightUnit[])Enum.GetValues(typeof(WeightUnit))).Cast<WeightUnit>().Where(x => x > WeightUnit.Unknown);
        }

        public static IEnumerable<EachUnit> EachUnits()
        {
            // Applies the same greater-than-Unknown filter as WeightUnits, here to EachUnit.
            return ((EachUnit[])Enum.GetValues(typeof(EachUnit))).Cast<EachUnit>().Where(x => x > EachUnit.Unknown);
        }

        public static IEnumerable<ComponentAmountDisplayMode> ComponentAmountDisplayModes()
        {
            // Drops Unknown and DisplayCumulative and returns every other mode.
            return ((ComponentAmountDisplayMode[])Enum.GetValues(typeof(ComponentAmountDisplayMode))).Cast<ComponentAmountDisplayMode>().Where(x => x != ComponentAmountDisplayMode.Unknown && x != ComponentAmountDisplayMode.DisplayCumulative);
        }

        public static IEnumerable<Tuple<WeightUnit, VolumeUnit>> DensityUnits()
        {
            // Written as an iterator, so the four pairs are created anew on each enumeration,
            // always in this order with grams per liter first.
            yield return new Tuple<WeightUnit, VolumeUnit>(WeightUnit.Grams, VolumeUnit.Liters);
            yield return new Tuple<WeightUnit, VolumeUnit>(WeightUnit.Grams, VolumeUnit.Milliliters);
            yield return new Tuple<WeightUnit, VolumeUnit>(WeightUnit.Kilograms, VolumeUnit.Liters);
            yield return new Tuple<WeightUnit, VolumeUnit>(WeightUnit.Pounds, VolumeUnit.Gallons);
        }
    }
}
