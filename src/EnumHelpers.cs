/*
 * Extension helpers that turn enum values into display text and map category types to layer types.
 * GetAbbreviation looks up a fixed symbol table and falls back to GetDescription, which reads a
 * Description attribute through reflection or else uses the member name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace LorlaVik
{
	public static class EnumHelpers
	{
		/// <summary>
		/// Unit symbols; any other value is abbreviated by its description.
		/// </summary>
		private static readonly Dictionary<Enum, string> Abbreviations = new Dictionary<Enum, string>
		{
			{ WeightUnit.Grams, "g" }, { WeightUnit.Kilograms, "kg" }, { WeightUnit.Milligrams, "mg" },
			{ WeightUnit.Ounces, "oz" }, { WeightUnit.Pounds, "lb" }, { WeightUnit.Parts, "parts" },
			{ VolumeUnit.Milliliters, "mL" }, { VolumeUnit.Liters, "L" }, { VolumeUnit.Gallons, "gal" },
			{ VolumeUnit.Quarts, "qt" }, { VolumeUnit.Pints, "pt" }, { VolumeUnit.FluidOunces, "fl oz" },
			{ VolumeUnit.OuncesAndIncrements, "oz" }, { VolumeUnit.Dash, "dash" },
			{ EachUnit.Each, "ea" }, { EachUnit.Pair, "pr" }, { EachUnit.Dozen, "dz" }, { EachUnit.Gross, "gro" }
		};

		public static string GetAbbreviation(this Enum enumeration, CultureInfo cultureInfo = null)
		{
			string abbreviation;
			// Keys are boxed enum values, and boxed enums compare by type and value, so
			// WeightUnit.Ounces and VolumeUnit.OuncesAndIncrements are distinct keys that share
			// the oz symbol; the culture argument is not used.
			return Abbreviations.TryGetValue(enumeration, out abbreviation) ? abbreviation : enumeration.GetDescription();
		}

		/// <summary>
		/// The value's [Description] where it has one, else the member's name.
		/// </summary>
		public static string GetDescription(this Enum enumeration)
		{
			// GetField returns null for a value with no named member, such as an undefined number,
			// and the ?. then leads to the ToString fallback.
			var attribute = enumeration.GetType().GetField(enumeration.ToString())?.GetCustomAttribute<DescriptionAttribute>();
			return attribute != null ? attribute.Description : enumeration.ToString();
		}

		public static string GetDescription(this Enum enumeration, CultureInfo cultureInfo = null)
		{
			// Overload resolution prefers the overload without optional parameters for this call,
			// so it does not recurse; the culture is ignored.
			return enumeration.GetDescription();
		}

		public static IEnumerable<T> GetValues<T>()
		{
			return Enum.GetValues(typeof(T)).Cast<T>();
		}

		/// <summary>
		/// Convert RFUCategoryType to FormulaLayerType
		/// </summary>
		/// <param name="categoryType">CategoryType</param>
		/// <returns>the corresponding FormulaLayerType</returns>
		public static FormulaLayerType ToFormulaLayerType(this RFUCategoryType categoryType)
		{
			if (categoryType == RFUCategoryType.Color) return FormulaLayerType.Color;
			if (categoryType == RFUCategoryType.Clear) return FormulaLayerType.Clearcoat;
			// Every category other than Color and Clear maps to Undercoat.
			return FormulaLayerType.Undercoat;
		}
	}
}
