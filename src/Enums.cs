/*
 * Declares the value sets used across the program for angles, color comparison, coordinates, light
 * sources, observers, instruments, product categories, finishes and units of volume, weight and
 * count; several assign explicit numbers, so each number is what a cast to or from int produces.
 */
using System;
using System.ComponentModel;

namespace LorlaVik
{
    /// <summary>
    /// Every member is marked Obsolete, so each use raises a compiler warning; the numbers skip
    /// ranges (for example 11 to 25 to 40), so casting an int that falls in a gap yields an unnamed
    /// value.
    /// </summary>
    public enum Angle
    {
        [Obsolete] ang45as15 = 4,
        [Obsolete] ang45as20 = 5,
        [Obsolete] ang45as22_5 = 6,
        [Obsolete] ang45as25 = 7,
        [Obsolete] ang45as45 = 8,
        [Obsolete] ang45as72_5 = 9,
        [Obsolete] ang45as75 = 10,
        [Obsolete] ang45as110 = 11,
        [Obsolete] ang45as0to360 = 25,
        [Obsolete] ang45as105 = 40,
        [Obsolete] ang15as46_9azNeg104_5 = 41,
        [Obsolete] ang15as38_3azNeg43 = 42,
        [Obsolete] ang15asNeg45 = 43,
        [Obsolete] ang15asNeg15 = 44,
        [Obsolete] ang15as15 = 45,
        [Obsolete] ang15as45 = 46,
        [Obsolete] ang15as80 = 47,
        [Obsolete] ang15as38_3az43 = 48,
        [Obsolete] ang15as46_9az104_5 = 49,

        [Obsolete] ang45asNeg15 = 50,
        [Obsolete] ang45as25az90 = 51,
        [Obsolete] ang45as25azNeg90 = 52,
        [Obsolete] ang45as60az125_3 = 53,
        [Obsolete] ang45as60azNeg125_3 = 54

    };

    public enum ComparedToTarget
    {
        Lighter = 0,
        Darker = 1,
        Redder = 2,
        Yellower = 3,
        Bluer = 4,
        Greener = 5
    }

    public enum ComponentAmountDisplayMode
    {
        Unknown = 0,
        Incremental = 1,
        Cumulative = 2,
        DisplayCumulative = 3 //this is a special mode for displaying the cumulative amounts that are returned by the modified component's database
    }

    public enum CoordinateType
    {
        XYZ = 0,
        LAB = 1,
        LCH = 2
    }

    public enum EachUnit
    {
        Unknown = 0,
        Each = 1,
        Pair = 2,
        Dozen = 3,
        Gross = 4,
    }

    /// <summary>
    /// The Description attributes supply display text that can differ from the member name, as with
    /// MetallicMica shown as "Metallic &amp; Mica".
    /// </summary>
    public enum FinishEffect
    {
        Unknown = 0,
        [Description("Solid")]
        Solid = 1,
        [Description("Metallic")]
        Metallic = 2,
        [Description("Mica")]
        Mica = 3,
        [Description("Metallic & Mica")]
        MetallicMica = 4
    };

    public enum FormulaLayerType
    {
        Color = 0,
        Clearcoat = 1,
        Undercoat = 2
    }

    /// <summary>
    /// Value 1 is skipped, so (IlluminantType)1 is not a named member.
    /// </summary>
    public enum IlluminantType
    {
        A = 0,
        D65 = 2,
        F2 = 3
    }

    public enum ObserverType
    {
        TwoDegrees = 0,
        TenDegrees = 1
    }
    
    public enum RFUCategoryType
    {
        All = 0,
        Color = 1,
        Clear = 2,
        Primer = 3,
        Sealer = 4,
        Surfacer = 5,
        PreCoat = 6,
        PreTreat = 7,
        Cleaner = 8,
        Speciality = 9,
        Additive = 10,
        FactoryPack = 11,
        NonCoating = 12
    }

    /// <summary>
    /// Numbering starts at 1, so default(SpectralToleranceType) is 0 and matches no member.
    /// </summary>
    public enum SpectralToleranceType
    {
        SPECTRAL = 1,
        TEXTURE = 2
    }

    public enum SpectroType
    {
        Unknown = 0,
        Jaldeno = 1,
        CM64 = 2,
        SP61 = 3,
        CI61 = 4,
        Topaz = 5,
        MA5 = 6
    }

    /// <summary>
    /// Numbers differ from the like-named members of VolumeUnit, WeightUnit and EachUnit; for
    /// example grams is 745 here but 1 in WeightUnit, so a plain cast between these enums changes
    /// the unit.
    /// </summary>
    public enum UnitOfMeasure
    {
        Unknown = 0,
        VolumeUnitGallons = 755,
        VolumeUnitQuarts = 739,
        VolumeUnitFluidOunces = 735,
        VolumeUnitPints = 737,
        VolumeUnitLiters = 731,
        VolumeUnitMilliliters = 733,
        VolumeUnitDash = 736,
        VolumeUnitOuncesAndIncrements = 738,
        WeightUnitGrams = 745,
        WeightUnitParts = 751,
        WeightUnitOunces = 754,
        WeightUnitPounds = 753,
        WeightUnitKilograms = 747,
        WeightUnitMilligrams = 14,
        EachUnitEach = 759,
        EachUnitPair = 765,
        EachUnitDozen = 761,
        EachUnitGross = 763
    };

    public enum VolumeUnit
    {
        Unknown = 0,
        Gallons = 1,
        Quarts = 2,
        FluidOunces = 3,
        Pints = 4,
        Liters = 5,
        Milliliters = 6,
        Dash = 7,
        OuncesAndIncrements = 8
    };

    /// <summary>
    /// WeightAmount treats Unknown with amount 0 as an empty operand in + and -, and its == returns
    /// false when exactly one side is Unknown.
    /// </summary>
    public enum WeightUnit
    {
        Unknown = 0,
        Grams = 1,
        Parts = 2,
        Ounces = 3,
        Pounds = 4,
        Kilograms = 5,
        Milligrams = 6
    }
}
