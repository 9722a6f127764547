using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace LorlaVik
{
	public static class EnumHelpers
	{
		public static string GetAbbreviation(this Enum enumeration, CultureInfo cultureInfo = null)
		{
			return "Abbreviature not available";
		}

		public static string GetDescription(this Enum enumeration)
		{
			return "Description not available";
		}

		public static string GetDescription(this Enum enumeration, CultureInfo cultureInfo = null)
		{
			return "Desc not available";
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
			return FormulaLayerType.Undercoat;
		}
	}
}
