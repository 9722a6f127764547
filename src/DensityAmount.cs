/*
 * Represents a density as a decimal amount paired with a weight unit and a volume unit, with
 * arithmetic, comparison and formatting. When two operands carry different units, the right-hand
 * one is converted into the left-hand one's units through To, which delegates to
 * Conversions.ConvertDensity, and results keep the left operand's units. A zero amount with both
 * units Unknown acts as an empty value that addition and subtraction pass over. CompareTo and
 * Equals are built on the operators, and ToString formats through the unit abbreviations or
 * descriptions from EnumHelpers.
 */
using System;
using System.Linq;

namespace LorlaVik
{
	/// <summary>
	/// Amount expressed in weight/volume
	/// </summary>
	[Serializable]
	public struct DensityAmount : IComparable<DensityAmount>
	{
		private readonly decimal _amount;
		/// <summary>
		/// Amount
		/// </summary>
		public decimal Amount { get { return _amount; } }

		private readonly VolumeUnit _volumeUnit;
		/// <summary>
		/// Volume unit
		/// </summary>
		public VolumeUnit VolumeUnit { get { return _volumeUnit; } }

		private readonly WeightUnit _weightUnit;
		/// <summary>
		/// Weight unit
		/// </summary>
		public WeightUnit WeightUnit { get { return _weightUnit; } }

		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="amount">Amount</param>
		/// <param name="weightUnit">Weight unit</param>
		/// <param name="volumeUnit">Volume unit</param>
		public DensityAmount(decimal amount, WeightUnit weightUnit, VolumeUnit volumeUnit)
		{
			this._amount = amount;
			this._weightUnit = weightUnit;
			this._volumeUnit = volumeUnit;
		}

		/// <summary>
		/// Is equals to other object
		/// </summary>
		/// <param name="other">other object</param>
		/// <returns>Equals</returns>
		public bool Equals(DensityAmount other)
		{
			return this == other;
		}

		/// <summary>
		/// Is equals to other object
		/// </summary>
		/// <param name="obj">other object</param>
		/// <returns>Equals</returns>
		public override bool Equals(object obj)
		{
			// The type test also rejects null, and boxed values of any other type always compare
			// unequal.
			return obj != null && obj is DensityAmount && Equals((DensityAmount) obj);
		}

		/// <summary>
		/// Gets hash code
		/// </summary>
		/// <returns>Hash code</returns>
		public override int GetHashCode()
		{
			// Multiplying by 397 before the XOR spreads the amount's hash so it mixes with the
			// small unit values.
			return this._amount.GetHashCode() * 397
					^ (int) this.WeightUnit ^ (int) this.VolumeUnit;
		}

		/// <summary>
		/// Marks the empty value that + and - treat as an identity; an amount of zero in real units
		/// is not empty.
		/// </summary>
		private bool IsNothing()
		{
			return this.Amount == 0 &&
			       this.WeightUnit == WeightUnit.Unknown &&
			       this.VolumeUnit == VolumeUnit.Unknown;
		}

		public static DensityAmount operator -(DensityAmount d1, DensityAmount d2)
		{
			// Subtracting from the empty value negates d2 and keeps its units, so empty - 3 g/mL
			// gives -3 g/mL.
			if (d1.IsNothing())
				return d2 * (-1);
			if (d2.IsNothing())
				return d1;
			if (d1.WeightUnit != d2.WeightUnit || d1.VolumeUnit != d2.VolumeUnit)
				return new DensityAmount(d1.Amount - d2.To(d1.WeightUnit, d1.VolumeUnit).Amount, d1.WeightUnit,
					d1.VolumeUnit);
			return new DensityAmount(d1.Amount - d2.Amount, d1.WeightUnit, d1.VolumeUnit);
		}

		public static Boolean operator !=(DensityAmount d1, DensityAmount d2)
		{
			var areDifferent = true;

			// Mirror of ==: same units compare amounts, all four units known converts d2 first,
			// and any other mix, with an Unknown unit and differing units, counts as different.
			if (d1.WeightUnit == d2.WeightUnit && d1.VolumeUnit == d2.VolumeUnit)
				areDifferent = d1.Amount != d2.Amount;
			else if (d1.WeightUnit!=WeightUnit.Unknown && d2.WeightUnit != WeightUnit.Unknown &&
			         d1.VolumeUnit!=VolumeUnit.Unknown && d2.VolumeUnit!=VolumeUnit.Unknown)
				areDifferent = d1.Amount != d2.To(d1.WeightUnit, d1.VolumeUnit).Amount;
			return areDifferent;
		}

		public static DensityAmount operator *(DensityAmount d1, decimal d)
		{
			return new DensityAmount(d1.Amount * d, d1.WeightUnit, d1.VolumeUnit);
		}

		public static DensityAmount operator /(DensityAmount d1, decimal d)
		{
			// A divisor of zero throws DivideByZeroException, as decimal division does.
			return new DensityAmount(d1.Amount / d, d1.WeightUnit, d1.VolumeUnit);
		}

		public static DensityAmount operator +(DensityAmount d1, DensityAmount d2)
		{
			if (d1.IsNothing())
				return d2;
			if (d2.IsNothing())
				return d1;
			if (d1.WeightUnit != d2.WeightUnit || d1.VolumeUnit != d2.VolumeUnit)
				return new DensityAmount(d1.Amount + d2.To(d1.WeightUnit, d1.VolumeUnit).Amount, d1.WeightUnit,
					d1.VolumeUnit);
			return new DensityAmount(d1.Amount + d2.Amount, d1.WeightUnit, d1.VolumeUnit);
		}

		public static bool operator <(DensityAmount d1, DensityAmount d2)
		{
			// Unlike == and !=, the ordering operators convert whenever units differ, without
			// checking for Unknown units first.
			if (d1.WeightUnit != d2.WeightUnit || d1.VolumeUnit != d2.VolumeUnit)
				return d1.Amount < d2.To(d1.WeightUnit, d1.VolumeUnit).Amount;
			return d1.Amount < d2.Amount;
		}

		public static bool operator <=(DensityAmount d1, DensityAmount d2)
		{
			if (d1.WeightUnit != d2.WeightUnit || d1.VolumeUnit != d2.VolumeUnit)
				return d1.Amount <= d2.To(d1.WeightUnit, d1.VolumeUnit).Amount;
			return d1.Amount <= d2.Amount;
		}

		public static bool operator ==(DensityAmount d1, DensityAmount d2)
		{
			var areEquals = false;

			// With differing units that include an Unknown, no conversion is attempted and the
			// values are unequal.
			if (d1.WeightUnit == d2.WeightUnit && d1.VolumeUnit == d2.VolumeUnit)
				areEquals = d1.Amount == d2.Amount;
			else if (d1.WeightUnit!=WeightUnit.Unknown && d2.WeightUnit!=WeightUnit.Unknown &&
			         d1.VolumeUnit!=VolumeUnit.Unknown && d2.VolumeUnit!=VolumeUnit.Unknown)
				areEquals = d1.Amount == d2.To(d1.WeightUnit, d1.VolumeUnit).Amount;
			return areEquals;
		}

		public static bool operator >(DensityAmount d1, DensityAmount d2)
		{
			if (d1.WeightUnit != d2.WeightUnit || d1.VolumeUnit != d2.VolumeUnit)
				return d1.Amount > d2.To(d1.WeightUnit, d1.VolumeUnit).Amount;
			return d1.Amount > d2.Amount;
		}

		public static bool operator >=(DensityAmount d1, DensityAmount d2)
		{
			if (d1.WeightUnit != d2.WeightUnit || d1.VolumeUnit != d2.VolumeUnit)
				return d1.Amount >= d2.To(d1.WeightUnit, d1.VolumeUnit).Amount;
			return d1.Amount >= d2.Amount;
		}

		/// <summary>
		/// Convert DensityAmount values into other units
		/// </summary>
		/// <param name="toWeightUnit"></param>
		/// <param name="toVolumeUnit"></param>
		/// <returns>The Converted DensityAmount</returns>
		public DensityAmount To(WeightUnit toWeightUnit, VolumeUnit toVolumeUnit)
		{
			// Only the amount is converted; the new value then carries exactly the requested
			// units, which the mixed-unit operators rely on.
			return new DensityAmount(Conversions.ConvertDensity(this._amount, this._weightUnit, this._volumeUnit, toWeightUnit,
				toVolumeUnit), toWeightUnit, toVolumeUnit);
		}

		public int CompareTo(DensityAmount other)
		{
			// Built on > and <, so values in different units are ordered after conversion into
			// this value's units.
			if (this > other)
				return +1;
			if (this < other)
				return -1;
			return 0;
		}

		public override string ToString()
		{
			// One fixed decimal place with rounding and abbreviated units: 1.25 in grams per
			// milliliter rounds away from zero to 1.3 and prints as 1.3 g/mL.
			return ToString(1, true, true, false, true);
		}

		public string ToString(int decimalPlaces, bool round = true, bool showUnits = true, bool unitFullName = false,
			bool fixedDecimalPlaces = true)
		{
			var roundedValue = round ? Decimal.Round(this.Amount, decimalPlaces, MidpointRounding.AwayFromZero) : this._amount;
			// Builds a composite format: two places with fixedDecimalPlaces gives {0:0.00}
			// {1}/{2}, without it {0:0.##}, and zero places gives {0:0}; no format provider is
			// passed, so the decimal separator follows the current culture.
			return string.Format("{0:0" +
			                     (decimalPlaces > 0
				                     ? string.Format(".{0}", string.Join("",
					                     Enumerable.Repeat(fixedDecimalPlaces ? "0" : "#", decimalPlaces)))
				                     : "") + "}" + (showUnits ? " {1}/{2}" : ""),
				roundedValue, unitFullName ? this.WeightUnit.GetDescription() : this.WeightUnit.GetAbbreviation(),
				unitFullName ? this.VolumeUnit.GetDescription() : this.VolumeUnit.GetAbbreviation());
		}

		public decimal ToDecimal(int decimalPlaces)
		{
			// Rounds midpoints away from zero, so 2.345 at two places becomes 2.35 rather than the
			// banker's 2.34.
			return Decimal.Round(this.Amount, decimalPlaces, MidpointRounding.AwayFromZero);
		}
	}
}
