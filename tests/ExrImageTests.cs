/*
 * Builds EXR bytes with ExrFile and checks how ExrImage handles them: reading the header and
 * pixels, deriving XYZ and illuminance, correcting version-1 matrices, refusing truncated data,
 * saving unchanged, and rendering RGB. It also checks texture values got through the calculator
 * library, which is loaded from the program folder. The last tests cover the DRAREBEXExrImage
 * luminosity figures and thumbnails.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Xrite.Texture_ManagedCpp;
using Xunit;

namespace LorlaVik.Tests
{
    public class ExrImageTests
    {
        // 4 x 2 pixels, R G B each: a red pixel first, a grey background, a white highlight.
        static readonly float[][] Pixels =
        {
            new float[] { 2, 0.125f, 0.125f, 0.25f, 0.25f, 0.25f, 0.25f, 0.25f, 0.25f, 0.5f, 0.5f, 0.5f },
            new float[] { 0.25f, 0.25f, 0.25f, 0.25f, 0.25f, 0.25f, 1, 1, 1, 0.125f, 0.25f, 0.5f }
        };

        /// <summary>
        /// The matrix is not symmetric, so a swapped row and column in the XYZ product would show.
        /// </summary>
        static readonly float[,] Matrix = { { 0.4f, 0.2f, 0.0f }, { 0.35f, 0.7f, 0.1f }, { 0.2f, 0.1f, 0.9f } };

        [Fact]
        public void ReadsHeaderAndPixels()
        {
            var image = new ExrImage(ExrFile.Build(Pixels, matrix: Matrix));

            Assert.Equal(4, image.Width);
            Assert.Equal(2, image.Height);
            Assert.Equal(2, image.XriteExrVersion);
            Assert.Equal("1.2.3", image.FirmwareVersion);
            Assert.Equal("flop 45as15", image.Illumination);
            Assert.Equal(new[] { "SM-1", "SM-2" }, image.HardwareIds);
            Assert.Equal("4.5", image.DriverVersion);
            Assert.Equal(new DateTime(2025, 3, 6, 8, 5, 6), image.CalibrationCreationDate);
            Assert.Equal(new[] { 0.5, 2 }, image.ExposureTimes);
            // The culture is restored in finally, so a failed assert does not leave de-DE, with
            // its comma decimal separator, in place for later tests.
            var culture = CultureInfo.CurrentCulture;
            try
            {
                // The file writes its times with a dot whatever the reader's culture.
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                Assert.Equal(new[] { 0.5, 2 }, new ExrImage(ExrFile.Build(Pixels, matrix: Matrix)).ExposureTimes);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
            // All pixel values are exact in half precision, so they compare equal after the round
            // trip.
            Assert.Equal(Pixels.SelectMany(line => line).Select(v => (double)v).ToArray(), image.HDRData);

            double[] x, y, z;
            image.GetXYZData(out x, out y, out z);
            // XYZ of a pixel is its RGB row vector times the file's matrix.
            Assert.Equal(2 * 0.4 + 0.125 * 0.35 + 0.125 * 0.2, x[0], 6);
            Assert.Equal(2 * 0.2 + 0.125 * 0.7 + 0.125 * 0.1, y[0], 6);
            Assert.Equal(0.125 * 0.1 + 0.125 * 0.9, z[0], 6);

            double illuminance;
            image.GetIlluminance(out illuminance);
            // Illuminance is the mean of the Y channel.
            Assert.Equal(y.Average(), illuminance, 10);
        }

        [Fact]
        public void VersionOneFilesHaveTheirMatrixCorrected()
        {
            var image = new ExrImage(ExrFile.Build(Pixels, xriVersion: 1, matrix: ExrFile.Identity));
            // The correction applied to XYZ: X' = 1.0020 X + 0.0248 Y - 0.0249 Z, Y' = -0.0051 X + 1.0524 Y - 0.0443 Z, ...
            Assert.Equal(1.0020, image.RGB2XYZMatrix[0, 0], 10);
            Assert.Equal(0.0248, image.RGB2XYZMatrix[1, 0], 10);
            Assert.Equal(-0.0051, image.RGB2XYZMatrix[0, 1], 10);
            Assert.Equal(0.8575, image.RGB2XYZMatrix[2, 2], 10);
        }

        [Fact]
        public void AFileTooShortForItsDataWindowIsRefused()
        {
            var data = ExrFile.Build(Pixels);
            // Dropping the last 10 bytes cuts into the final line's pixel data.
            Assert.Throws<InvalidDataException>(() => new ExrImage(data.Take(data.Length - 10).ToArray()));
        }

        [Fact]
        public void SaveWritesTheSameBytes()
        {
            var data = ExrFile.Build(Pixels);
            var path = Path.GetTempFileName();
            try
            {
                Assert.True(new ExrImage(data).Save(path));
                Assert.Equal(data, File.ReadAllBytes(path));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void RgbPictureShowsTheRedPixelRed()
        {
            System.Drawing.Bitmap bitmap;
            Assert.True(new ExrImage(ExrFile.Build(Pixels)).GetAsRGBImage(out bitmap, -1, -1, -1));

            Assert.Equal(4, bitmap.Width);
            Assert.Equal(2, bitmap.Height);
            var red = bitmap.GetPixel(0, 0);
            // Pixel (0, 0) is R 2 with G and B 0.125.
            Assert.True(red.R > 200 && red.G < red.R / 2 && red.B < red.R / 2, red.ToString());
            var grey = bitmap.GetPixel(1, 1);
            // Pixel (1, 1) is the second line's second pixel, 0.25 in every channel.
            Assert.True(grey.R == grey.G && grey.G == grey.B && grey.R < red.R, grey.ToString());
        }

        [Fact]
        public void TextureParametersComeFromTheCalculatorForFlopAndDiffuseImages()
        {
            // Any illumination other than Diffuse is passed to the calculator as flop.
            foreach (var illumination in new[] { "flop 45as15", "Diffuse" })
            {
                var image = new ExrImage(ExrFile.Build(Pixels, illumination: illumination, matrix: Matrix));
                string version = null;
                double simple = 0, background = 0, directional = 0, area = 0, intensity = 0, grade = 0, density = 0;
                Assert.True(image.GetTextureParameter(ref version, ref simple, ref background, ref directional, ref area, ref intensity, ref grade, ref density));

                double[] x, y, z;
                image.GetXYZData(out x, out y, out z);
                string expectedVersion = "";
                // Seeded with −1: the calculator leaves the other kind's values untouched, so the
                // equality below also requires the image to report −1 for them.
                var e = Enumerable.Repeat(-1.0, 7).ToArray();
                new CTextureCalculatorManaged().calculateTextureParameter4(x, y, z, illumination != "Diffuse", ref expectedVersion,
                    ref e[0], ref e[1], ref e[2], ref e[3], ref e[4], ref e[5], ref e[6]);

                // The version string passes through from the calculator.
                Assert.Equal(expectedVersion, version);
                Assert.Equal(e, new[] { simple, background, directional, area, intensity, grade, density });
                // Only the values of the image's kind are computed.
                Assert.Equal(illumination == "Diffuse", simple > 0);
                Assert.Equal(illumination != "Diffuse", area > 0);
            }
        }

        [Fact]
        public void TextureParametersAreRefusedWithoutTheCalculator()
        {
            // A program folder that holds the library but no Texture_ManagedCpp.dll.
            var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            foreach (var assembly in new[] { typeof(ExrImage).Assembly, typeof(ExrImageTests).Assembly })
                File.Copy(assembly.Location, Path.Combine(folder, Path.GetFileName(assembly.Location)));
            var domain = AppDomain.CreateDomain("without calculator", null, new AppDomainSetup { ApplicationBase = folder });
            try
            {
                // The callback runs inside the other domain and hands its result back through
                // SetData, which is read here with GetData.
                domain.DoCallBack(GetTextureParameterInThisDomain);
                Assert.Equal(false, domain.GetData("result"));
            }
            finally
            {
                // The domain is unloaded before its folder is deleted, since it has the copied
                // assemblies loaded from there.
                AppDomain.Unload(domain);
                Directory.Delete(folder, true);
            }
        }

        static void GetTextureParameterInThisDomain()
        {
            string version = null;
            double simple = 0, background = 0, directional = 0, area = 0, intensity = 0, grade = 0, density = 0;
            var image = new ExrImage(ExrFile.Build(Pixels, matrix: Matrix));
            AppDomain.CurrentDomain.SetData("result", image.GetTextureParameter(ref version, ref simple, ref background, ref directional, ref area, ref intensity, ref grade, ref density));
        }

        [Fact]
        public void ThumbnailLuminosityIsRoundedAndSorted()
        {
            var image = new DRAREBEXExrImage(ExrFile.Build(Pixels));
            // Luminosities 0.52, 0.25, 0.25, 0.5 / 0.25, 0.25, 1, 0.24: the 90th percentile is the 7th of 8.
            Assert.Equal(0.24, image.minLuminosity);
            Assert.Equal(1, image.maxLuminosity);
            Assert.Equal(0.52, image.ninetyPercentileLuminosity);
        }

        [Fact]
        public void ThumbnailsAreMadeForExactlyFiveImages()
        {
            // Five images whose pixels are the base pixels times 1 to 5.
            var images = Enumerable.Range(1, 5).Select(i => new DRAREBEXExrImage(ExrFile.Build(Pixels.Select(line => line.Select(v => v * i).ToArray()).ToArray()))).ToList();

            var thumbnails = DRAREBEXExrImage.GetRGBThumbnails(images);
            Assert.Equal(5, thumbnails.Count);
            // Every thumbnail is 93 by 72 pixels, whatever the 4 by 2 source.
            Assert.All(thumbnails, t => Assert.Equal(new System.Drawing.Size(93, 72), t.Size));
            // Four images give an empty list rather than thumbnails.
            Assert.Empty(DRAREBEXExrImage.GetRGBThumbnails(images.Take(4).ToList()));
        }
    }
}
