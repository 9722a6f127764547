using System;
using System.Linq;

namespace LorlaVik
{
    /// <summary>
    /// This object represents an amount of stuff along with the unit represented by
    /// that amount, and means of handling conversion between different unit.
    /// This object is immutable.
    /// </summary>
    [Serializable]
    public struct WeightAmount : IComparable<WeightAmount>
    {
        #region Fields

        private readonly decimal _amount;
        private readonly WeightUnit _unit;
        private static int DefaultToStringPrecision = 1;

        #endregion

        #region Getters/Setters
        /// <summary>
        /// This method returns the weight of the system for the minimum tolerance to
        /// compensate against disproportionate drop in tolerance using percentages
        /// </summary>
        public WeightAmount ToleranceForWeight
        {
            get
            {
                // Must always base the tolerance off of the minimum, because using percentages alone can make it so that less than "0" is the tolerance
                WeightAmount tolerance = (this * Constants.MINIMUM_POUR_TOLERANCE_PERCENT);
                return tolerance > Constants.MINIMUM_POUR_TOLERANCE ? tolerance : Constants.MINIMUM_POUR_TOLERANCE;
            }
        }

        public decimal Amount
        {
            get { return _amount; }
        }

        public WeightUnit Unit
        {
            get { return _unit; }
        }

        #endregion

        public WeightAmount(decimal amount, WeightUnit unit)
        {
            _amount = amount;
            _unit = unit;
        }

        public WeightAmount(decimal amount, UnitOfMeasure unit)
        {
            _amount = amount;
            _unit = unit.GetWeightUnit();
        }

        /// <summary>
        /// Compares the current <see cref="WeightAmount"/> object to an optional second Object, 
        /// returning a bool value that reflects whether or not the values of the two objecst
        /// are essentially the same.
        /// </summary>
        /// <param name="other">The <see cref="WeightAmount"/> object to compare the current object to.</param>
        /// <returns>Returns true if the objects are essentially equal; otherwise false.</returns>
        public bool Equals(WeightAmount other)
        {
            return this == other;
        }

        /// <summary>
        /// Compares the current <see cref="WeightAmount"/> object to an optional second Object, 
        /// returning a bool value that reflects whether or not the values of the two objecst
        /// are essentially the same.
        /// </summary>
        /// <param name="obj">The <see cref="WeightAmount"/> object to compare the current object to.</param>
        /// <returns>Returns true if the objects are essentially equal; otherwise false.</returns>
        public override bool Equals(object obj)
        {
            return obj != null && obj is WeightAmount && Equals((WeightAmount)obj);
        }

        /// <summary>
        /// Generates a 32-bit reference to the current <see cref="WeightAmount"/> object for use in hashtables.
        /// </summary>
        /// <returns>Returns the integer hashcode value for the current <see cref="WeightAmount"/> object.</returns>
        public override int GetHashCode()
        {
            return _amount.GetHashCode() * 397 ^ ((int)_unit);
        }

        public int CompareTo(WeightAmount other)
        {
            if (this > other) return 1;
            if (this < other) return -1;
            return 0;
        }

        private bool IsNothing()
        {
            return Amount == 0 && Unit == WeightUnit.Unknown;
        }

        /// <summary>
        /// This method returns a new object that represents the value of the two passed objects
        /// obtained by subtracting weight amount 2 from weight amount 1.
        /// </summary>
        /// <param name="w1"></param>
        /// <param name="w2"></param>
        /// <returns>Return the value of weight one minus weight two.</returns>
        public static WeightAmount operator -(WeightAmount w1, WeightAmount w2)
        {
            if (w1.IsNothing()) // Nothing - K = -k
            {
                return w2 * -1;
            }
            if (w2.IsNothing()) // k - Nothing = k
            {
                return w1;
            }
            if (w1.Unit != w2.Unit)
            {
                // convert the two units always to unit one when dealing with mixed units.  
                return new WeightAmount(w1.Amount - w2.To(w1.Unit).Amount, w1.Unit);
            }

            return new WeightAmount(w1.Amount - w2.Amount, w1.Unit);
        }

        public static WeightAmount operator -(WeightAmount w)
        {
            return new WeightAmount(-w.Amount, w.Unit);
        }

        /// <summary>
        /// This method returns a bool value signifying whether or not the contents
        /// of a weight amount object one and a weight amount object two are unequal.
        /// 
        /// Two objects are considered unequal when their units are not identical or 
        /// their amounts do not match after conversion to a comparable unit.
        /// </summary>
        /// <param name="w1"></param>
        /// <param name="w2"></param>
        /// <returns>Return true if the two weights are not equal; otherwise false.</returns>
        public static bool operator !=(WeightAmount w1, WeightAmount w2)
        {
            if (w1.Unit == w2.Unit)
            {
                return w1.Amount != w2.Amount;
            }
            if (w1.Unit != WeightUnit.Unknown && w2.Unit != WeightUnit.Unknown)
            {
                return w1.Amount != w2.To(w1.Unit).Amount;
            }
            // If one is unknown arbitrarily return not equal
            return true;
        }

        public static WeightAmount operator *(WeightAmount w1, decimal d)
        {
            return new WeightAmount(w1.Amount * d, w1.Unit);
        }

        public static WeightAmount operator /(WeightAmount w1, decimal d)
        {
            return new WeightAmount(w1.Amount / d, w1.Unit);
        }

        /// <summary>
        /// This method returns a new object that represents the value of the 
        /// weight one and weight two.
        /// </summary>
        /// <param name="w1"></param>
        /// <param name="w2"></param>
        /// <returns>Return the summation of weight two and one.</returns>
        public static WeightAmount operator +(WeightAmount w1, WeightAmount w2)
        {
            if (w1.IsNothing()) // Nothing + K = k
            {
                return w2;
            }
            if (w2.IsNothing()) // k + Nothing = k
            {
                return w1;
            }
            if (w1.Unit != w2.Unit)
            {
                // If the unit do not match convert the second unit to the first.
                return new WeightAmount(w1.Amount + w2.To(w1.Unit).Amount, w1.Unit);
            }

            return new WeightAmount(w1.Amount + w2.Amount, w1.Unit);
        }

        /// <summary>
        /// This method returns a bool signifying whether weight one is lighter than weight two.
        /// </summary>
        /// <param name="w1"></param>
        /// <param name="w2"></param>
        /// <returns>Return true of weight one is less than weight two; otherwise false.</returns>
        public static bool operator <(WeightAmount w1, WeightAmount w2)
        {
            if (w1.Unit != w2.Unit)
            {
                return w1.Amount < w2.To(w1.Unit).Amount;
            }

            return w1.Amount < w2.Amount;
        }

        public static bool operator <=(WeightAmount w1, WeightAmount w2)
        {
            if (w1.Unit != w2.Unit)
            {
                return w1.Amount <= w2.To(w1.Unit).Amount;
            }

            return w1.Amount <= w2.Amount;
        }

        /// <summary>
        /// This method returns a bool value signifying whether the contents
        /// of a weight amount object one and a weight amount object two are identicalm
        /// either in multiple iterations of the same unit or through normalized unit conversion.
        /// </summary>
        /// <param name="w1"></param>
        /// <param name="w2"></param>
        /// <returns>Return true if the two weights are equal; otherwise false.</returns>
        public static bool operator ==(WeightAmount w1, WeightAmount w2)
        {
            if (w1.Unit == w2.Unit)
            {
                return w1.Amount == w2.Amount;
            }
            if (w1.Unit != WeightUnit.Unknown && w2.Unit != WeightUnit.Unknown)
            {
                return w1.Amount == w2.To(w1.Unit).Amount;
            }
            // If one is unknown arbitrarily return not equal
            return false;
        }

        /// <summary>
        /// This method returns a bool value signifying whether weight one is heavier than weight two.
        /// </summary>
        /// <param name="w1"></param>
        /// <param name="w2"></param>
        /// <returns>Return true of weight one is greater than weight two; otherwise false.</returns>
        public static bool operator >(WeightAmount w1, WeightAmount w2)
        {
            if (w1.Unit != w2.Unit)
            {
                return w1.Amount > w2.To(w1.Unit).Amount;
            }

            return w1.Amount > w2.Amount;
        }

        public static bool operator >=(WeightAmount w1, WeightAmount w2)
        {
            if (w1.Unit != w2.Unit)
            {
                return w1.Amount >= w2.To(w1.Unit).Amount;
            }

            return w1.Amount >= w2.Amount;
        }

        /// <summary>
        /// This method performs a normalized unit conversion on two weight amounts before comparing
        /// to ensure that they are greater than the rounded values versus the straight contents of the struct.
        /// This is necessary because the precision of the weight amount alone is sometimes not sufficient to reflect 
        /// difference on a smaller scale.
        /// </summary>
        /// <param name="w1">The first weight parameter to compare.</param>
        /// <param name="w2">The second weight parameter to compare.</param>
        /// <param name="roundPrecision">The decimal places to round to perform the comparison.</param>
        /// <returns>Returns true if the first weight is greater than the second based on rounding conditions.</returns>
        public static bool GreaterThanPrecise(WeightAmount w1, WeightAmount w2, int roundPrecision = 6)
        {
            if (w1.Unit != w2.Unit)
            {
                return Math.Round(w1.Amount, roundPrecision, MidpointRounding.AwayFromZero) > Math.Round(w2.To(w1.Unit).Amount, roundPrecision, MidpointRounding.AwayFromZero);
            }

            return Math.Round(w1.Amount, roundPrecision, MidpointRounding.AwayFromZero) > Math.Round(w2.Amount, roundPrecision, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// This method performs a normalized unit conversion on two weight amounts before comparing
        /// to ensure that they are less than the rounded values versus the straight contents of the struct.
        /// This is necessary because the precision of the weight amount alone is sometimes not sufficient to reflect 
        /// difference on a smaller scale.
        /// </summary>
        /// <param name="w1">The first weight parameter to compare.</param>
        /// <param name="w2">The second weight parameter to compare.</param>
        /// <param name="roundPrecision">The decimal places to round to perform the comparison.</param>
        /// <returns>Returns true if the first weight is less than the second based on rounding conditions.</returns>
        public static bool LessThanPrecise(WeightAmount w1, WeightAmount w2, int roundPrecision = 6)
        {
            if (w1.Unit != w2.Unit)
            {
                return Math.Round(w1.Amount, roundPrecision, MidpointRounding.AwayFromZero) < Math.Round(w2.To(w1.Unit).Amount, roundPrecision, MidpointRounding.AwayFromZero);
            }

            return Math.Round(w1.Amount, roundPrecision, MidpointRounding.AwayFromZero) < Math.Round(w2.Amount, roundPrecision, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// This method performs a normalized unit conversion on two weight amounts before comparing
        /// to ensure that they are greater than the rounded values versus the straight contents of the struct.
        /// This is necessary because the precision of the weight amount alone is sometimes not sufficient to reflect 
        /// difference on a smaller scale.
        /// </summary>
        /// <param name="w2">The second weight parameter to compare.</param>
        /// <param name="roundPrecision">The decimal places to round to perform the comparison.</param>
        /// <returns>Returns true if the first weight is greater than the second based on rounding conditions.</returns>
        public bool GreaterThanPrecise(WeightAmount w2, int roundPrecision = 6)
        {
            return GreaterThanPrecise(this, w2, roundPrecision);
        }

        /// <summary>
        /// This method performs a normalized unit conversion on two weight amounts before comparing
        /// to ensure that they are less than the rounded values versus the straight contents of the struct.
        /// This is necessary because the precision of the weight amount alone is sometimes not sufficient to reflect 
        /// difference on a smaller scale.
        /// </summary>
        /// <param name="w2">The second weight parameter to compare.</param>
        /// <param name="roundPrecision">The decimal places to round to perform the comparison.</param>
        /// <returns>Returns true if the first weight is less than the second based on rounding conditions.</returns>
        public bool LessThanPrecise(WeightAmount w2, int roundPrecision = 6)
        {
            return LessThanPrecise(this, w2, roundPrecision);
        }

        /// <summary>
        /// This method returns the amount from the current weight amount struct
        /// converted in a WeightAmount struct in the requested weight unit.
        /// </summary>
        /// <param name="toUnit">The unit for the current WeightAmount struct amount to be converted in.</param>
        /// <returns>Returns the converted value.</returns>
        public WeightAmount To(WeightUnit toUnit)
        {
            return new WeightAmount(_amount.ConvertWeight(_unit, toUnit), toUnit);
        }

        /// <summary>
        /// This method returns a struct with the amount from the current weight amount struct
        /// rounded for a particular display unit and precision.
        /// </summary>
        /// <param name="displayUnit">The WeightUnit to target for the display conversion.</param>
        /// <param name="decimalPlaces">The number of decimal places to round to.</param>
        /// <returns>Returns a struct with a weight amount rounded for display.</returns>
        public WeightAmount RoundForDisplay(WeightUnit displayUnit, int decimalPlaces)
        {
            return new WeightAmount(Math.Round(this.To(displayUnit).Amount, decimalPlaces, MidpointRounding.AwayFromZero), displayUnit);
        }

        /// <summary>
        /// This method returns a human readable string value consisting of a
        /// weight amount and corresponding a unit abbreviation based on the
        /// default rounding method.
        /// </summary>
        /// <returns>Returns a string representing the weight amount and unit abbreviation according to the default rounding method.</returns>
        public override string ToString()
        {
            return ToString(DefaultToStringPrecision);
        }

        /// <summary>
        /// This method returns a human readable string value consisting of a
        /// weight amount and corresponding a unit abbreviation using a controllable
        /// rounding method.
        /// </summary>
        /// <param name="decimalPlaces"></param>
        /// <param name="round"></param>
        /// <param name="showUnits"></param>
        /// <param name="unitFullName"></param>
        /// <param name="fixedDecimalPlaces"></param>
        /// <returns>Returns a string value for the rounded amounts and units.</returns>
        public string ToString(int decimalPlaces, bool round = true, bool showUnits = true, bool unitFullName = false, bool fixedDecimalPlaces = true)
        {
            // Use Math.Round to properly deal with midpoint rounding AwayFromZero, working around the .net bug that effects ToString()
            var roundedAmount = round ? Math.Round(Amount, decimalPlaces, MidpointRounding.AwayFromZero) : Math.Truncate(Amount * (decimal)Math.Pow(10, decimalPlaces)) / (decimal)Math.Pow(10, decimalPlaces);
            return string.Format($"{{0:0{(decimalPlaces > 0 ? $".{string.Join("", Enumerable.Repeat(fixedDecimalPlaces ? "0" : "#", decimalPlaces))}" : "")}}}{(showUnits ? " {1}" : "")}", roundedAmount, unitFullName ? (Unit.GetDescription()) : (Unit.GetAbbreviation()));
        }

        public bool IsWeightLessThanMinimumMeasureable(int decimalPlacesOfPrecision = 5)
        {
            var thisParts = this.To(WeightUnit.Parts).Amount;
            var minParts = Constants.MINIMUM_MEASURABLE_COMPONENT.To(WeightUnit.Parts).Amount;
            var diffParts = thisParts - minParts;
            var ultraSmallDecimalToActLikeZero = -Convert.ToDecimal(Math.Pow(10, -decimalPlacesOfPrecision - 1));
            return diffParts <= ultraSmallDecimalToActLikeZero;
        }

        public decimal ToDecimal(int decimalPlaces)
        {
            return decimal.Round(this.Amount, decimalPlaces, MidpointRounding.AwayFromZero);
        }
    }//end class

    public class XYZWeighting
    {
        /// <summary>
        /// This property get the X weighting
        /// </summary>
        public double XWeighting { get; private set; }
        /// <summary>
        /// This property gets the Y weighting
        /// </summary>
        public double YWeighting { get; private set; }
        /// <summary>
        /// This property gets the Z weighting
        /// </summary>
        public double ZWeighting { get; private set; }

        /// <summary>
        /// This constructor initializes a new XYZWeighting object for color acuracy logic.
        /// </summary>
        /// <param name="XWeight">The X weight for the XYZ.</param>
        /// <param name="YWeight">The Y weight for the XYZ.</param>
        /// <param name="ZWeight">The Z weight for the XYZ.</param>
        public XYZWeighting(double XWeight, double YWeight, double ZWeight)
        {
            this.XWeighting = XWeight;
            this.YWeighting = YWeight;
            this.ZWeighting = ZWeight;
        }
    }//end class
}//end namespace
