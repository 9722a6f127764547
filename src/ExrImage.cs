/*
 * Reads a scanline EXR file held in memory and exposes its header attributes and its pixels as
 * red, green, blue doubles. Parsing runs at once in the constructor: FindTags records where each
 * header attribute's value starts, ParseHeader reads the needed attributes and checks that the
 * file is large enough, and ParseHDRData decodes each half-float channel while summing all values
 * for an average. GetAsRGBImage maps HDRData through brightness, contrast and a cached gamma table
 * into a 24-bit bitmap. GetXYZData and GetIlluminance apply the parsed colour matrix, and
 * GetTextureParameter hands XYZ data to an optional library loaded by reflection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Collections.Concurrent;
using System.Reflection;

namespace LorlaVik
{
	public class ExrImage
	{
		/// <summary>
		/// Shared by all instances and filled on the first successful lookup in
		/// TextureCalculatorType.
		/// </summary>
		static Type textureCalculatorType = null;

		/// <summary>
		/// Output buffer reused across GetAsRGBImage calls, allocated on first use with one byte
		/// per channel value.
		/// </summary>
		byte[] BGRData = null;

		/// <summary>
		/// Maps each header attribute name to the file offset of its value; filled by FindTags.
		/// </summary>
		Dictionary<string, int> tags = new Dictionary<string, int>();

		int headerSize;

		double maxDataValue = Double.MinValue;
		double averageDataValue = 0.0;
		/// <summary>
		/// 10000-entry gamma table indexed by a value scaled to 0..9999; lastGamma starts as NaN,
		/// which compares unequal to every gamma, so the first GetAsRGBImage call always builds the
		/// table.
		/// </summary>
		byte[] gammaLut = new byte[10000];
		double lastGamma = Double.NaN;

		/// <summary>
		/// Raw file data
		/// </summary>
		public byte[] Data
		{
			get;
			private set;
		}

		/// <summary>
		/// Width
		/// </summary>
		public int Width
		{
			get;
			private set;
		}

		/// <summary>
		/// Height
		/// </summary>
		public int Height
		{
			get;
			private set;
		}

		/// <summary>
		/// XriteExrVersion
		/// </summary>
		public int XriteExrVersion
		{
			get;
			private set;
		}

		/// <summary>
		/// FirmwareVersion
		/// </summary>
		public string FirmwareVersion
		{
			get;
			private set;
		}

		/// <summary>
		/// Illumination
		/// </summary>
		public string Illumination
		{
			get;
			private set;
		}

		/// <summary>
		/// HardwareIds
		/// </summary>
		public string[] HardwareIds
		{
			get;
			private set;
		}

		/// <summary>
		/// DriverVersion
		/// </summary>
		public string DriverVersion
		{
			get;
			private set;
		}

		/// <summary>
		/// CalibrationCreationDate
		/// </summary>
		public DateTime CalibrationCreationDate
		{
			get;
			private set;
		}

		/// <summary>
		/// ExposureTimes
		/// </summary>
		public double[] ExposureTimes
		{
			get;
			private set;
		}

		/// <summary>
		/// HDRData
		/// </summary>
		public double[] HDRData
		{
			get;
			private set;
		}

		/// <summary>
		/// RGB2XYZMatrix
		/// </summary>
		public double[,] RGB2XYZMatrix
		{
			get;
			private set;
		}

		/// <summary>
		/// The constructor
		/// </summary>
		/// <param name="data">data</param>
		public ExrImage(byte[] data)
		{
			this.Data = data;

			// Parsing failures, such as a missing attribute or dimensions that do not fit the
			// data, surface as exceptions from this constructor.
			Parse();
		}

		/// <summary>
		/// GetAsRGBImage
		/// </summary>
		/// <param name="brightness">brightness</param>
		/// <param name="contrast">contrast</param>
		/// <param name="gamma">gamma</param>
		/// <returns>bool</returns>
		public bool GetAsRGBImage(out Bitmap bitmap, double brightness, double contrast, double gamma)
		{
			if (BGRData == null)
				BGRData = new byte[HDRData.Length];

			// Negative brightness, contrast or gamma requests an automatic value: brightness 0.5 /
			// average brings the mapped average to 0.5.
			if (brightness < 0.0)
				brightness = 0.5 / averageDataValue;

			// Automatic contrast makes brightness * contrast equal 0.5 / average.
			if (contrast < 0.0)
				contrast = (0.5 / averageDataValue) / brightness;

			double contrastFactor = brightness * contrast;
			// The mapping is out = in * brightness * contrast + brightness * (1 - contrast) *
			// average, which pivots on the average: an input equal to the average maps to
			// brightness * average whatever the contrast.
			double contrastTerm = brightness * (1.0 - contrast) * averageDataValue;

			// This equals brightness * average, the mapped value of an average input.
			double minValue = contrastFactor * averageDataValue + contrastTerm;

			if (gamma < 0.0)
				gamma = Math.Log(minValue) / Math.Log(Math.Pow(0.5, 1 / 2.2));

			// The table is rebuilt only when gamma changes, so repeated renders at one gamma reuse
			// it.
			if (gamma != lastGamma)
			{
				CreateGammaLut(gamma);
				lastGamma = gamma;
			}


			for (int PointerIndex = 0; PointerIndex < HDRData.Length; PointerIndex += 3)
				for (int BGRIndex = 0; BGRIndex < 3; BGRIndex++)
				{
					// HDRData is red, green, blue per pixel; reading index + 2 - BGRIndex writes
					// blue, green, red, the byte order Format24bppRgb uses in memory.
					double doubleByte = HDRData[PointerIndex + 2 - BGRIndex] * contrastFactor + contrastTerm;

					// Black and White values outside accepted range
					int lutOffset = (int) Math.Max(0, Math.Min(9999 * doubleByte + .5, 9999));
					// A mapped 0.5 gives 9999 * 0.5 + 0.5 = 5000 and that table entry; values at
					// or below 0 use entry 0, and values at or above 1 use entry 9999.
					BGRData[PointerIndex + BGRIndex] = gammaLut[lutOffset];
				}

			bitmap = new Bitmap(Width, Height, PixelFormat.Format24bppRgb);

			BitmapData data = bitmap.LockBits(new Rectangle(0, 0,
				bitmap.Width, bitmap.Height),
				ImageLockMode.WriteOnly,
				bitmap.PixelFormat);

			// Rows are copied one at a time because the bitmap's stride is padded to a multiple of
			// four bytes, while BGRData rows are exactly 3 * Width bytes.
			for (int ScanIndex = 0; ScanIndex < Height; ScanIndex++)
				Marshal.Copy(BGRData, ScanIndex * 3 * Width, data.Scan0 + ScanIndex * data.Stride, 3 * Width);

			bitmap.UnlockBits(data);

			// The caller owns and must dispose the returned bitmap; the method returns true
			// whenever it does not throw.
			return true;
		}

		/// <summary>
		/// GetXYZData
		/// </summary>
		/// <param name="X">X</param>
		/// <param name="Y">Y</param>
		/// <param name="Z">Z</param>
		public void GetXYZData(out double[] X, out double[] Y, out double[] Z)
		{
			int totalPixels = Width * Height;
			X = new double[totalPixels];
			Y = new double[totalPixels];
			Z = new double[totalPixels];

			// The matrix is indexed [input channel, output component], so X = m[0,0] * r + m[1,0]
			// * g + m[2,0] * b.
			double r2x = RGB2XYZMatrix[0, 0];
			double g2x = RGB2XYZMatrix[1, 0];
			double b2x = RGB2XYZMatrix[2, 0];

			double r2y = RGB2XYZMatrix[0, 1];
			double g2y = RGB2XYZMatrix[1, 1];
			double b2y = RGB2XYZMatrix[2, 1];

			double r2z = RGB2XYZMatrix[0, 2];
			double g2z = RGB2XYZMatrix[1, 2];
			double b2z = RGB2XYZMatrix[2, 2];

			for (int pixel = 0; pixel < totalPixels; pixel++)
			{
				double r = HDRData[pixel * 3 + 0];
				double g = HDRData[pixel * 3 + 1];
				double b = HDRData[pixel * 3 + 2];

				X[pixel] = r2x * r + g2x * g + b2x * b;
				Y[pixel] = r2y * r + g2y * g + b2y * b;
				Z[pixel] = r2z * r + g2z * g + b2z * b;
			}
		}

		/// <summary>
		/// GetIlluminance
		/// </summary>
		/// <param name="Y">Y</param>
		public void GetIlluminance(out double Y)
		{
			int totalPixels = Width * Height;
			Y = 0.0;

			double r2y = RGB2XYZMatrix[0, 1];
			double g2y = RGB2XYZMatrix[1, 1];
			double b2y = RGB2XYZMatrix[2, 1];

			double tempY = 0;
			for (int pixel = 0; pixel < totalPixels; pixel++)
			{
				double r = HDRData[pixel * 3 + 0];
				double g = HDRData[pixel * 3 + 1];
				double b = HDRData[pixel * 3 + 2];

				tempY += r2y * r + g2y * g + b2y * b;
			}

			// Mean Y over all pixels, using the same matrix column as GetXYZData.
			Y = tempY / totalPixels;
		}

		/// <summary>
		/// GetTextureParameter
		/// </summary>
		/// <param name="version">version</param>
		/// <param name="simpleCoarseness">simpleCoarseness</param>
		/// <param name="backgroundCoarseness">backgroundCoarseness</param>
		/// <param name="directionalCoarseness">directionalCoarseness</param>
		/// <param name="sparkleArea">sparkleArea</param>
		/// <param name="sparkleIntensity">sparkleIntensity</param>
		/// <param name="sparkleGrade">sparkleGrade</param>
		/// <param name="sparkleDensity">sparkleDensity</param> 
		/// <returns>bool</returns>
		public bool GetTextureParameter(ref string version, ref double simpleCoarseness, ref double backgroundCoarseness, ref double directionalCoarseness,
			ref double sparkleArea, ref double sparkleIntensity, ref double sparkleGrade, ref double sparkleDensity)
		{
			// Outputs are reset first so that a missing library or a failed call leaves version
			// empty and every number at -1.
			version = "";
			simpleCoarseness = -1;
			backgroundCoarseness = -1;
			directionalCoarseness = -1;
			sparkleArea = -1;
			sparkleIntensity = -1;
			sparkleGrade = -1;
			sparkleDensity = -1;

			if (TextureCalculatorType != null)
			{
				// Get data
				double[] X, Y, Z;
				GetXYZData(out X, out Y, out Z);

				// Call into the Texture library through its managed wrapper
				bool isFlop = !Illumination.ToLower().Contains("diffuse");

				object calculator = Activator.CreateInstance(TextureCalculatorType);

				try
				{
					// If the method is not found, methodInfo is null and the resulting exception
					// is swallowed by the catch, like any failure of the call itself.
					MethodInfo methodInfo = TextureCalculatorType.GetMethod("calculateTextureParameter4");
					// MethodInfo.Invoke writes the results of ref and out parameters back into
					// this array, which is why the values are read from args afterwards.
					object[] args = new object[] { X, Y, Z, isFlop, version, simpleCoarseness, backgroundCoarseness, directionalCoarseness, sparkleArea, sparkleIntensity, sparkleGrade, sparkleDensity };

					// Do the DLL call
					methodInfo.Invoke(calculator, args);

					version = args[4] as string;
					simpleCoarseness = (double) args[5];
					backgroundCoarseness = (double) args[6];
					directionalCoarseness = (double) args[7];
					sparkleArea = (double) args[8];
					sparkleIntensity = (double) args[9];
					sparkleGrade = (double) args[10];
					sparkleDensity = (double) args[11];

					return true;
				}
				catch (Exception)
				{
					// Do nothing
				}
			}
			// Reached when the library type is absent or the call threw.
			return false;
		}

		private static Type TextureCalculatorType
		{
			get
			{
				// The assembly is looked for in the application base directory on each access
				// until the type is found; after that the cached type is reused.
				if (textureCalculatorType == null)
				{
					AppDomain currentDomain = AppDomain.CurrentDomain;
					string dllDirectory = currentDomain.BaseDirectory;

					string dllFile = Path.Combine(dllDirectory, "Texture_ManagedCpp.dll");

					Assembly dll = File.Exists(dllFile) ? Assembly.LoadFile(dllFile) : null;

					if (dll != null)
					{
						textureCalculatorType = dll.GetType(@"Xrite.Texture_ManagedCpp.CTextureCalculatorManaged");
					}
				}

				return textureCalculatorType;
			}
		}

		/// <summary>
		/// Parse
		/// </summary>
		private void Parse()
		{
			// Header first: ParseHDRData needs Width, Height and headerSize, which ParseHeader
			// sets.
			ParseHeader();
			ParseHDRData();
		}

		/// <summary>
		/// ParseHeader
		/// </summary>
		private void ParseHeader()
		{
			// finds tags
			FindTags();

			// parse header data
			XriteExrVersion = ParseInt(tags["XriVersion"]);
			// dataWindow holds four ints xMin, yMin, xMax, yMax, and the size is taken as max + 1,
			// counting from 0; xMax 639 gives Width 640.
			Width = ParseInt(tags["dataWindow"] + 8) + 1;
			Height = ParseInt(tags["dataWindow"] + 12) + 1;
			// Checked before any pixel offset is used, so a short or mismatched file fails here
			// rather than partway through ParseHDRData.
			ValidateDimensions();

			// Each tags lookup throws KeyNotFoundException if the file lacks that attribute.
			FirmwareVersion = ParseString(tags["firmwareVersion"]);
			Illumination = ParseString(tags["illumination"]);
			HardwareIds = new string[2];
			HardwareIds[0] = ParseString(tags["spectralModule1Id"]);
			HardwareIds[1] = ParseString(tags["spectralModule2Id"]);
			DriverVersion = ParseString(tags["driverVersion"]);
			ParseCreationDate();
			ParseExposureTimes();

			ParseRGB2XYZMatrix();
		}

		/// <summary>
		/// Checks that the image size fits the pixel data in the file
		/// </summary>
		private void ValidateDimensions()
		{
			// each row needs an 8 byte skip table entry, an 8 byte row header and 3 halfs per pixel
			long rowBytes = 16L + 6L * Width;
			// Long arithmetic and a division instead of rowBytes * Height keep large dimensions
			// from overflowing; Width 640 needs 3856 bytes per row, so Height 480 needs at least
			// 1,850,880 bytes after the header.
			long available = (long) Data.Length - headerSize;
			if (Width <= 0 || Height <= 0 || available < 0 || available / rowBytes < Height)
				throw new InvalidDataException("Image dimensions do not match the file data.");
		}

		/// <summary>
		/// FindTags
		/// </summary>
		private void FindTags()
		{
			tags.Clear();
			// Skips the 4-byte magic number and 4-byte version field that open every EXR file.
			int offset = 8;

			// Each attribute is name, NUL, type name, NUL, a 4-byte size and then the value; a
			// zero byte where a name would start ends the header.
			while (Data[offset] > 0)
			{
				string tag = ParseString(offset);
				while (Data[offset] > 0) offset++;
				offset++;
				while (Data[offset] > 0) offset++;
				offset++;
				int length = ParseInt(offset);
				offset += 4;

				// A repeated attribute name makes Add throw ArgumentException.
				tags.Add(tag, offset);
				offset += length;
			}

			// save header size
			headerSize = offset + 1;
		}

		/// <summary>
		/// ParseHDRData
		/// </summary>
		private void ParseHDRData()
		{
			HDRData = new double[Width * Height * 3];

			// The 8-byte offset table entries are skipped, not read; rows are taken to follow it
			// in order, each with a fixed size.
			int SkipTable = Height * 8;
			int PackedRowSize = 6 * Width;
			int FullRowSize = 8 + PackedRowSize;

			int StartingPoint = headerSize + SkipTable;

			// Pointer to current row. 
			int PackedToWriteRow = StartingPoint;

			int HDRDataIndex = 0;
			// For each pixel
			for (int y = 0; y < Height; y++)
			{
				// EXR stores channels in alphabetical order of name, so each row holds 8 header
				// bytes, then all blue halfs, all green halfs and all red halfs, each run 2 *
				// Width bytes long.
				int PointerRed = PackedToWriteRow + 8 + (Width * 2) * 2;
				int PointerGreen = PackedToWriteRow + 8 + Width * 2;
				int PointerBlue = PackedToWriteRow + 8;

				for (int x = 0; x < Width; x++)
				{
					double doubleRed = ParseHalf(PointerRed);
					double doubleGreen = ParseHalf(PointerGreen);
					double doubleBlue = ParseHalf(PointerBlue);
					DoStatistics(doubleRed);
					DoStatistics(doubleGreen);
					DoStatistics(doubleBlue);

					// Pixels are stored red, green, blue, the order every reader of HDRData in
					// these files expects.
					HDRData[HDRDataIndex++] = doubleRed;
					HDRData[HDRDataIndex++] = doubleGreen;
					HDRData[HDRDataIndex++] = doubleBlue;

					PointerRed += 2;
					PointerGreen += 2;
					PointerBlue += 2;
				}
				// Advance the pointer to the next row.
				PackedToWriteRow += FullRowSize;
			}

			// averageDataValue held the sum of every channel value; this division turns it into
			// the mean.
			averageDataValue /= (Width * Height * 3);
		}

		private void DoStatistics(double value)
		{
			if (value > maxDataValue)
				maxDataValue = value;
			averageDataValue += value;
		}

		/// <summary>
		/// ParseInt
		/// </summary>
		/// <param name="offset">File offset</param>
		/// <returns>Int value</returns>
		private int ParseInt(int offset)
		{
			return BitConverter.ToInt32(Data, offset);
		}

		/// <summary>
		/// ParseString
		/// </summary>
		/// <param name="offset">offset</param>
		/// <param name="length">length</param>
		/// <returns>string</returns>
		private string ParseString(int offset, int length)
		{
			return Encoding.UTF8.GetString(Data, offset, length);
		}

		/// <summary>
		/// ParseString
		/// </summary>
		/// <param name="offset">offset</param>
		/// <returns>string</returns>
		private string ParseString(int offset)
		{
			List<byte> bytes = new List<byte>();

			int currentOffset = offset;

			while (currentOffset < Data.Length - 1 && Data[currentOffset] > 0)
			{
				bytes.Add(Data[currentOffset]);
				currentOffset++;
			}
			return Encoding.UTF8.GetString(bytes.ToArray());
		}

		/// <summary>
		/// ParseHalf
		/// </summary>
		/// <param name="pos">File offset</param>
		/// <returns>Half value</returns>
		private double ParseHalf(int pos)
		{
			UInt16 datum = BitConverter.ToUInt16(Data, pos);
			// Converts a half to float bits: the sign moves from bit 15 to bit 31, and adding
			// 0x1c000 (112 << 10) to the low 15 bits rebiases the exponent from 15 to 127 before
			// the shift by 13 lines it up with the float layout.
			uint unsigned_sign = (uint) (datum & 0x00008000);
			UInt32 shifted_sign = (unsigned_sign << 16);
			// A zero exponent field, which covers zero and subnormal halfs, becomes a signed zero.
			uint unshifted_exponent = (uint) (datum & 0x00007c00);
			uint unsigned_significand = (uint) (datum & 0x00007fff);

			// For 0x3C00, the half 1.0: 0x3C00 + 0x1C000 = 0x1FC00, and shifting by 13 gives
			// 0x3F800000, the float 1.0.
			UInt32 normalized_exp = unsigned_significand + 0x0001c000; // exponent - offset
			normalized_exp <<= 13; // shift bits

			// Get binary zero if exponent was zero
			if (unshifted_exponent == 0)
				normalized_exp = 0;

			// Set normalized exponent
			normalized_exp |= shifted_sign;

			// Reinterpret bits as float:
			return BitConverter.ToSingle(BitConverter.GetBytes(normalized_exp), 0);
		}

		/// <summary>
		/// ParseFloat
		/// </summary>
		/// <param name="offset">File offset</param>
		/// <returns>Float value</returns>
		private double ParseFloat(int offset)
		{
			return BitConverter.ToSingle(Data, offset);
		}

		/// <summary>
		/// Hack for color matrix bug
		/// </summary>
		private void AdjustRGB2XYZMatrix()
		{
			double r2x = RGB2XYZMatrix[0, 0];
			double g2x = RGB2XYZMatrix[1, 0];
			double b2x = RGB2XYZMatrix[2, 0];

			double r2y = RGB2XYZMatrix[0, 1];
			double g2y = RGB2XYZMatrix[1, 1];
			double b2y = RGB2XYZMatrix[2, 1];

			double r2z = RGB2XYZMatrix[0, 2];
			double g2z = RGB2XYZMatrix[1, 2];
			double b2z = RGB2XYZMatrix[2, 2];

			double a = 1.0020;
			double b = 0.0248;
			double c = -0.0249;
			double d = -0.0051;
			double e = 1.0524;
			double f = -0.0443;
			double g = -0.0400;
			double h = 0.1908;
			double i = 0.8575;

			// Each channel's X, Y and Z entries become a fixed linear combination of its old ones,
			// read from the local copies above so updated entries never feed into later ones.
			RGB2XYZMatrix[0, 0] = a * r2x + b * r2y + c * r2z;
			RGB2XYZMatrix[1, 0] = a * g2x + b * g2y + c * g2z;
			RGB2XYZMatrix[2, 0] = a * b2x + b * b2y + c * b2z;

			RGB2XYZMatrix[0, 1] = d * r2x + e * r2y + f * r2z;
			RGB2XYZMatrix[1, 1] = d * g2x + e * g2y + f * g2z;
			RGB2XYZMatrix[2, 1] = d * b2x + e * b2y + f * b2z;

			RGB2XYZMatrix[0, 2] = g * r2x + h * r2y + i * r2z;
			RGB2XYZMatrix[1, 2] = g * g2x + h * g2y + i * g2z;
			RGB2XYZMatrix[2, 2] = g * b2x + h * b2y + i * b2z;
		}

		/// <summary>
		/// ParseRGB2XYZMatrix
		/// </summary>
		private void ParseRGB2XYZMatrix()
		{
			RGB2XYZMatrix = new double[3, 3];

			// Nine consecutive 4-byte floats, 12 bytes per row, so entry [i, j] is at offset 12 *
			// i + 4 * j; row i is the input channel GetXYZData uses.
			for (int i = 0; i < 3; i++)
				for (int j = 0; j < 3; j++)
					RGB2XYZMatrix[i, j] = ParseFloat(tags["RGB2XYZ"] + 12 * i + 4 * j);

			// Files whose version attribute is below 2 get the fixed correction; the version is
			// parsed earlier in ParseHeader, so that order matters.
			if (XriteExrVersion < 2)
				AdjustRGB2XYZMatrix();
		}

		/// <summary>
		/// ParseExposureTimes
		/// </summary>
		private void ParseExposureTimes()
		{
			string exposureTimes = ParseString(tags["exposureTimes"]);
			// Values are separated by single spaces and parsed with the invariant culture; if any
			// part fails, including the single empty part of an empty string, ExposureTimes stays
			// null.
			string[] splitted = exposureTimes.Split(' ');

			try
			{
				ExposureTimes = Array.ConvertAll(splitted, (s => double.Parse(s, CultureInfo.InvariantCulture)));
			}
			catch (Exception)
			{
				// Do nothing
			}
		}

		/// <summary>
		/// ParseCreationDate
		/// </summary>
		private void ParseCreationDate()
		{
			// Expects six space-separated integers: year, month, day, hour, minute, second; any
			// other count gives a fixed fallback, while a non-numeric part throws from int.Parse
			// and out of the constructor.
			string creationDate = ParseString(tags["calibCreationDateYMDhms"]);

			string[] splitted = creationDate.Split(' ');

			if (splitted.Length == 6)
			{
				var dateAndTime = Array.ConvertAll(splitted, (s => int.Parse(s)));

				CalibrationCreationDate = new DateTime(dateAndTime[0], dateAndTime[1], dateAndTime[2], dateAndTime[3],
					dateAndTime[4], dateAndTime[5]);
			}
			else
			// default date
			{
				CalibrationCreationDate = new DateTime(14, 3, 6, 8, 5, 6);
			}
		}

		/// <summary>
		/// CreateGammaLut
		/// </summary>
		/// <param name="gamma">gamma</param>
		private void CreateGammaLut(double gamma)
		{
			for (int i = 0; i < 10000; i++)
			{
				// Entry i holds 255 * (i / 10000)^(1/gamma) rounded to the nearest byte; with
				// gamma 2.2, entry 5000 gives about 186.
				double a = 255 * (Math.Pow(i * 0.0001, 1 / gamma));
				gammaLut[i] = (byte) (0.5 + ((a > 0) ? (a < 255 ? a : 255) : 0));
			}
		}

		/// <summary>
		/// Save
		/// </summary>
		/// <param name="path">Path</param>
		/// <returns></returns>
		public bool Save(string path)
		{
			// FileMode.Create overwrites an existing file; the loaded bytes are written unchanged,
			// so saving reproduces the input file exactly.
			FileStream fs = new FileStream(path, FileMode.Create);
			BinaryWriter w = new BinaryWriter(fs);

			for (int i = 0; i < Data.Length; i++)
			{
				w.Write(Data[i]);
			}

			w.Close();
			fs.Close();

			return true;
		}
	}
}
