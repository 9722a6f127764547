/*
 * Checks the text helpers: amount strings, enum descriptions and abbreviations, listing an enum's
 * values, and mapping RFU categories to formula layers.
 */
using System.Linq;
using Xunit;

namespace LorlaVik.Tests
{
    public class EnumHelpersTests
    {
        [Fact]
        public void AmountsShowTheirUnitSymbolOrName()
        {
            // By default an amount shows one decimal and the unit symbol, so 1.25 shows as 1.3;
            // with 2 decimals and unitFullName, the unit's name is written instead.
            Assert.Equal("1.3 g", new WeightAmount(1.25m, WeightUnit.Grams).ToString());
            Assert.Equal("1.25 Grams", new WeightAmount(1.25m, WeightUnit.Grams).ToString(2, unitFullName: true));
            Assert.Equal("997.0 g/L", Constants.DENSITY_OF_WATER.ToString());
        }

        [Fact]
        public void DescriptionsComeFromTheAttributeElseTheName()
        {
            // The description comes from the attribute, and a null argument gives the same result.
            Assert.Equal("Metallic & Mica", FinishEffect.MetallicMica.GetDescription());
            Assert.Equal("Metallic & Mica", FinishEffect.MetallicMica.GetDescription(null));
            // A value without a description attribute falls back to its name.
            Assert.Equal("OuncesAndIncrements", VolumeUnit.OuncesAndIncrements.GetDescription());
            // Values outside the unit table are abbreviated by their description.
            Assert.Equal("Metallic & Mica", FinishEffect.MetallicMica.GetAbbreviation());
            Assert.Equal("fl oz", VolumeUnit.FluidOunces.GetAbbreviation());
            Assert.Equal("dz", EachUnit.Dozen.GetAbbreviation());
        }

        [Fact]
        public void ValuesAndLayerTypes()
        {
            Assert.Equal(new[] { FormulaLayerType.Color, FormulaLayerType.Clearcoat, FormulaLayerType.Undercoat }, EnumHelpers.GetValues<FormulaLayerType>().ToArray());
            Assert.Equal(FormulaLayerType.Color, RFUCategoryType.Color.ToFormulaLayerType());
            Assert.Equal(FormulaLayerType.Clearcoat, RFUCategoryType.Clear.ToFormulaLayerType());
            // Primer maps to Undercoat and Clear to Clearcoat, so the mapping is not by matching
            // names.
            Assert.Equal(FormulaLayerType.Undercoat, RFUCategoryType.Primer.ToFormulaLayerType());
        }
    }
}
