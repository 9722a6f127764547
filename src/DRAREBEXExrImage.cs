/*
 * Adds luminance statistics to the EXR image and builds a set of thumbnails from five images. Each
 * image's per-pixel luminance is computed once and sorted, and its minimum, maximum and
 * 90th-percentile values are cached behind the three properties. GetRGBThumbnails combines these
 * statistics across all five images into one score. It picks a gamma from that score and a
 * brightness and contrast pair from each image's list position. Each image is rendered through the
 * base class's GetAsRGBImage and scaled down to the thumbnail size.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;

namespace LorlaVik
{
	public class DRAREBEXExrImage : ExrImage
	{
		/// <summary>
		/// Each field uses -1 to mean not yet computed; the first read of any of the three
		/// properties fills all three at once.
		/// </summary>
		double _minLuminosity = -1;
		double _maxLuminosity = -1;
		double _ninetyPercentileLuminosity = -1;

		public double minLuminosity
		{
			get
			{
				if (_minLuminosity == -1)
					calcLuminosityVals();
				return _minLuminosity;
			}
		}

		public double maxLuminosity
		{
			get
			{
				if (_maxLuminosity == -1)
					calcLuminosityVals();
				return _maxLuminosity;
			}
		}

		public double ninetyPercentileLuminosity
		{
			get
			{
				if (_ninetyPercentileLuminosity == -1)
					calcLuminosityVals();
				return _ninetyPercentileLuminosity;
			}
		}

		public DRAREBEXExrImage(byte[] data) : base(data)
		{
		}

		private void calcLuminosityVals()
		{
			// Each pixel holds three doubles in red, green, blue order, so there is one luminance
			// value per pixel; the base constructor has already rejected a zero width or height,
			// so the array is never empty.
			double[] luminosityValueArray = new double[this.HDRData.Length / 3];
			for (int i = 0; i < this.HDRData.Length; i += 3)
			{
				double lumValue = 0;
				for (int j = 0; j < 3; j++)
				{
					// Index i + 2 - j walks the pixel backwards, so blue gets weight 0.07, green
					// 0.72 and red 0.21; for red 1, green 1, blue 1 the sum is 1.0.
					switch (j)
					{
						case 0:
							lumValue += 0.07 * this.HDRData[i + 2 - j];
							break;
						case 1:
							lumValue += 0.72 * this.HDRData[i + 2 - j];
							break;
						case 2:
							lumValue += 0.21 * this.HDRData[i + 2 - j];
							break;
					}
				}

				// Values are rounded to two decimals before sorting, so all three statistics are
				// two-decimal values too.
				luminosityValueArray[i / 3] = Math.Round(lumValue, 2);
			}

			Array.Sort(luminosityValueArray);
			_maxLuminosity = luminosityValueArray[luminosityValueArray.Length - 1];
			_minLuminosity = luminosityValueArray[0];
			// Nearest-rank percentile: with 1000 pixels the index is round(999 * 0.9) =
			// round(899.1) = 899.
			_ninetyPercentileLuminosity = luminosityValueArray[(int)Math.Round((luminosityValueArray.Length - 1) * 0.9)];
		}

		public static List<Bitmap> GetRGBThumbnails(List<DRAREBEXExrImage> images)
		{
			List<Bitmap> thumbnails = new List<Bitmap>();
			double minLuminosity = 1000;
			double maxLuminosity = 0;
			double avgMinLuminosity = 0;
			// Any list that does not hold exactly five images yields an empty list; below, list
			// position i is mapped to the i-th angle after ang15asNeg45.
			if (images.Count == 5)
			{
				for (int i = 0; i < 5; i++)
				{
					if (images[i].minLuminosity < minLuminosity)
						minLuminosity = images[i].minLuminosity;
					if (images[i].maxLuminosity > maxLuminosity)
						maxLuminosity = images[i].maxLuminosity;
					avgMinLuminosity += images[i].minLuminosity;
				}
				
				avgMinLuminosity = avgMinLuminosity / 5;
				// Worked example: a maximum of 2 and an exponent sum of 2 give 2^2 = 4, e^4 ≈ 54.6
				// and a score of about 1.83, which selects the gamma 3.7 branch; a maximum of
				// exactly 1 always gives 100 / e ≈ 36.8 and the last branch.
				double luminosityScore = 100.0 / Math.Exp(Math.Pow(maxLuminosity, images[4].ninetyPercentileLuminosity+minLuminosity+avgMinLuminosity));
				for (int i = 0; i < images.Count; i++)
				{
					ExrImage img = images[i];
					Angle angle = Angle.ang15asNeg45 + i;
					float gamma;

					Bitmap bmp = null;
					// Angles that match none of the tested values keep brightness and contrast at
					// 0.
					float thumbBrightness = 0.0f;
					float thumbContrast = 0.0f;

					// #2902 added handling for special cases
					if (luminosityScore < 0.05)
					{
						// Lower scores pick a higher gamma: below 0.05 it is 5.2, except that the
						// two ±15 angles drop to 4.2.
						gamma = 5.2f;
						if (angle == Angle.ang15asNeg45 || angle == Angle.ang15as45)
						{
							thumbBrightness = 0.75f;
							thumbContrast = 1.25f;
						}
						else if (angle == Angle.ang15asNeg15 || angle == Angle.ang15as15)
						{
							gamma = 4.2f;
							thumbBrightness = 0.6f;
							thumbContrast = 1.2f;
						}
						else if (angle == Angle.ang15as80)
						{
							thumbBrightness = 0.9f;
							thumbContrast = 1.3f;
						}
					}
					else if (luminosityScore < 0.6)
					{
						gamma = 4.2f;
						if (angle == Angle.ang15asNeg45 || angle == Angle.ang15as45)
						{
							thumbBrightness = 0.65f;
							thumbContrast = 1.10f;
						}
						else if (angle == Angle.ang15asNeg15 || angle == Angle.ang15as15)
						{
							thumbBrightness = 0.35f;
							thumbContrast = 1.15f;
						}
						else if (angle == Angle.ang15as80)
						{
							thumbBrightness = 1.0f;
							thumbContrast = 1.05f;
						}
					}
					else if (luminosityScore < 3.2)
					{
						gamma = 3.7f;
						if (angle == Angle.ang15asNeg45 || angle == Angle.ang15as45)
						{
							thumbBrightness = 0.75f;
							thumbContrast = 1.18f;
						}
						else if (angle == Angle.ang15asNeg15 || angle == Angle.ang15as15)
						{
							thumbBrightness = 0.35f;
							thumbContrast = 1.17f;
						}
						else if (angle == Angle.ang15as80)
						{
							thumbBrightness = 1.0f;
							thumbContrast = 1.2f;
						}
					}
					else
					{
						gamma = 3.2f;
						if (angle == Angle.ang15asNeg45 || angle == Angle.ang15as45)
						{
							thumbBrightness = 0.65f;
							thumbContrast = 1.25f;
						}
						else if (angle == Angle.ang15asNeg15 || angle == Angle.ang15as15)
						{
							thumbBrightness = 0.35f;
							thumbContrast = 1.20f;
						}
						else if (angle == Angle.ang15as80)
						{
							thumbBrightness = 1.0f;
							thumbContrast = 1.30f;
						}
					}

					// Brightness, contrast and gamma are all non-negative here, so none of the
					// base method's automatic choices for negative arguments take effect.
					img.GetAsRGBImage(out bmp, thumbBrightness, thumbContrast, gamma);

					//Resize the RGB image to toggle it to an 93 px x 72 px image
					System.Drawing.Image imgThumbnail = new Bitmap(Constants.THUMBNAIL_WIDTH, Constants.THUMBNAIL_HEIGHT);

					using (Graphics graphics = Graphics.FromImage(imgThumbnail))
					{
						// HighQualityBicubic resamples the full-size render down smoothly; the
						// TileFlipXY wrap mode below makes edge pixels sample mirrored neighbours
						// instead of the empty area outside the image, which avoids a faint border
						// on the thumbnail.
						graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
						using (ImageAttributes wrapMode = new ImageAttributes())
						{
							Rectangle destRect = new Rectangle(0, 0, Constants.THUMBNAIL_WIDTH, Constants.THUMBNAIL_HEIGHT);
							wrapMode.SetWrapMode(System.Drawing.Drawing2D.WrapMode.TileFlipXY);
							graphics.DrawImage(bmp, destRect, 0, 0, bmp.Width, bmp.Height, GraphicsUnit.Pixel, wrapMode);
						}
					}
					// The full-size render is only needed for this draw, so it is disposed here;
					// the returned thumbnails belong to the caller.
					bmp.Dispose();

					thumbnails.Add((Bitmap)imgThumbnail);
				}
			}
			return thumbnails;
		}
	}
}
