/*
 * Holds one color in CIE XYZ, Lab or LCh form, derives the other two forms on demand, and measures
 * its difference from a second coordinate with several formulas (CIE 1976, CMC, CIEDE2000, DIN
 * 6175-2). It also converts the color to an opaque WPF Color and describes a coarse
 * lighter/darker, redder/greener, yellower/bluer comparison. The constructor fills only the three
 * fields of the given form, and every other field starts at double.MinValue. Each property getter
 * computes and caches its value the first time it is read, calling other getters as needed, so
 * conversions chain from LCh to Lab to XYZ or from XYZ to Lab to LCh. The illuminant and observer
 * choose the reference white from IdealWhite that scales XYZ, and the difference methods treat
 * this object as the reference and the argument as the sample.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Media;

namespace LorlaVik
{
    public class ColorCoordinate
    {
        /// <summary>
        /// Pi/180; multiplying a hue in degrees by it gives the radians that Math.Cos and Math.Sin
        /// expect.
        /// </summary>
        private const double kDegreesToRadiansMultiplier = 0.017453292519943295;

        /// <summary>
        /// 180/pi; turns the radian result of Math.Atan2 into degrees in H.
        /// </summary>
        private const double kRadiansToDegreesMultiplier = 57.29577951308232;

        /// <summary>
        /// Divides the lightness term in GetCMCDeltaE, so a lightness difference counts half as
        /// much as it would with a weight of 1.
        /// </summary>
        private const double kCMCLightnessFactor = 2;

        /// <summary>
        /// Divides the chroma term in GetCMCDeltaE; at 1 it leaves that term unscaled.
        /// </summary>
        private const double kCMCChromaFactor = 1;

        /// <summary>
        /// Backing store for AngleLookup; stays null until the first DIN 6175 call that takes an
        /// Angle.
        /// </summary>
        private static Dictionary<Angle, int> _angleLookup;

        /// <summary>
        /// double.MinValue marks each of these eight coordinate fields as not yet known; a getter
        /// that finds it computes the value from the other coordinates and stores it for later
        /// reads.
        /// </summary>
        private double _x = double.MinValue;

        private double _y = double.MinValue;

        private double _z = double.MinValue;

        private double _l = double.MinValue;

        private double _a = double.MinValue;

        private double _b = double.MinValue;

        private double _c = double.MinValue;

        private double _h = double.MinValue;

        /// <summary>
        /// Together with _observer, picks the reference white weighting from IdealWhite that X, Y,
        /// Z, L, A, B and GetRGBColor use.
        /// </summary>
        private IlluminantType _illum;

        private ObserverType _observer;

        /// <summary>
        /// The three numbers are read as X, Y, Z; L, a, b; or L, C, h according to type, and only
        /// those fields are set. For example, type LCH with (50, 30, 90) sets _l, _c and _h, while
        /// A, B and X, Y, Z stay unknown until read. Any other type value throws before the
        /// illuminant and observer are stored.
        /// </summary>
        public ColorCoordinate(
            double XorL,
            double YorAorC,
            double ZorBorH,
            CoordinateType type,
            IlluminantType Illuminant,
            ObserverType ObserverType)
        {
            switch (type)
            {
                case CoordinateType.XYZ:
                    this._x = XorL;
                    this._y = YorAorC;
                    this._z = ZorBorH;
                    break;
                case CoordinateType.LAB:
                    this._l = XorL;
                    this._a = YorAorC;
                    this._b = ZorBorH;
                    break;
                case CoordinateType.LCH:
                    this._l = XorL;
                    this._c = YorAorC;
                    this._h = ZorBorH;
                    break;
                default:
                    throw new Exception("Type is not correct, cannot create ColorCoordinate object.");
            }

            this._illum = Illuminant;
            this._observer = ObserverType;
        }

        /// <summary>
        /// Built on first use; the getter is synchronized, so no thread sees it half built.
        /// </summary>
        private static Dictionary<Angle, int> AngleLookup
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get
            {
                // Filled only once. Several keys share a value, and the keys whose names contain
                // Neg map to positive numbers, so the Angle overload of GetDIN6175 passes only 15,
                // 25, 45, 75, 80, 105 or 110.
                if (ColorCoordinate._angleLookup == null)
                {
                    ColorCoordinate._angleLookup = new Dictionary<Angle, int>();
                    _angleLookup.Add(Angle.ang15asNeg15, 15);
                    _angleLookup.Add(Angle.ang15asNeg45, 45);
                    _angleLookup.Add(Angle.ang15as15, 15);
                    _angleLookup.Add(Angle.ang15as45, 45);
                    _angleLookup.Add(Angle.ang15as80, 80);
                    _angleLookup.Add(Angle.ang45as15, 15);
                    _angleLookup.Add(Angle.ang45as25, 25);
                    _angleLookup.Add(Angle.ang45as45, 45);
                    _angleLookup.Add(Angle.ang45as75, 75);
                    _angleLookup.Add(Angle.ang45as105, 105);
                    _angleLookup.Add(Angle.ang45as110, 110);
                    _angleLookup.Add(Angle.ang45asNeg15, 15);
                }

                return ColorCoordinate._angleLookup;
            }
        }

        public double X
        {
            get
            {
                // Computes fx = a/500 + (L+16)/116 and uses its cube when that exceeds 0.008856,
                // otherwise the linear form (116·fx − 16)/903.3, then scales the result by the
                // reference white's X weighting; A and L may themselves be derived on this read.
                if (this._x == double.MinValue)
                {
                    this._x = Math.Pow((this.A / 500) + ((this.L + 16) / 116), 3) > 0.008856
                        ? Math.Pow((this.A / 500) + ((this.L + 16) / 116), 3)
                        : (116 * ((this.A / 500) + ((this.L + 16) / 116)) - 16) / 903.3;
                    this._x *= IdealWhite.getIdealWhiteXYZWeighting(this._illum, this._observer).XWeighting;
                }

                return this._x;
            }
        }

        public double Y
        {
            get
            {
                if (this._y == double.MinValue)
                {
                    // 7.9996248 equals 0.008856 × 903.3, so the switch from the cubic to the
                    // linear branch falls at the same point as the 0.008856 test in X and Z.
                    // Example: L = 50 gives (66/116)^3 ≈ 0.1842 before the white weighting.
                    this._y = this.L > 7.99962479999999850 ? Math.Pow((this.L + 16) / 116, 3) : this.L / 903.3;
                    this._y *= IdealWhite.getIdealWhiteXYZWeighting(this._illum, this._observer).YWeighting;
                }

                return this._y;
            }
        }

        public double Z
        {
            get
            {
                if (this._z == double.MinValue)
                {
                    this._z = Math.Pow(((this.L + 16) / 116) - (this.B / 200), 3) > 0.008856
                        ? Math.Pow(((this.L + 16) / 116) - (this.B / 200), 3)
                        : ((116 * (((this.L + 16) / 116) - (this.B / 200))) - 16) / 903.3;
                    this._z *= IdealWhite.getIdealWhiteXYZWeighting(this._illum, this._observer).ZWeighting;
                }

                return this._z;
            }
        }

        public double L
        {
            get
            {
                if (this._l == double.MinValue)
                {
                    // Dividing by the Y weighting undoes the scaling applied in Y, so L depends
                    // only on the relative luminance. Example: 0.1842 has a cube root of about
                    // 0.569 and gives L ≈ 116 × 0.569 − 16 ≈ 50, the inverse of the Y example.
                    var yWeighted = this.Y / IdealWhite.getIdealWhiteXYZWeighting(this._illum, this._observer)
                                       .YWeighting;
                    var fY = yWeighted > 0.008856 ? Math.Pow(yWeighted, 1d / 3d) : 7.787 * yWeighted + 16d / 116d;
                    this._l = 116 * fY - 16;
                }

                return this._l;
            }
        }

        public double A
        {
            get
            {
                if (this._a == double.MinValue)
                {
                    // Tests the raw fields rather than the properties, so the XYZ path runs only
                    // when X, Y and Z were all given to the constructor or were already computed
                    // by earlier reads. Otherwise a is taken from polar form, a = C·cos(h), which
                    // means the path chosen can depend on which properties were read before.
                    if (this._z != double.MinValue && this._x != double.MinValue && this._y != double.MinValue)
                    {
                        var xWeighted = this.X / IdealWhite.getIdealWhiteXYZWeighting(this._illum, this._observer)
                                            .XWeighting;
                        var yWeighted = this.Y / IdealWhite.getIdealWhiteXYZWeighting(this._illum, this._observer)
                                           .YWeighting;

                        var fX = xWeighted > 0.008856 ? Math.Pow(xWeighted, 1d / 3d) : 7.787 * xWeighted + 16d / 116d;
                        var fY = yWeighted > 0.008856 ? Math.Pow(yWeighted, 1d / 3d) : 7.787 * yWeighted + 16d / 116d;

                        // fX and fY use the same cube-root or linear mapping as L, and a is 500
                        // times their difference.
                        this._a = 500 * (fX - fY);
                    }
                    else
                    {
                        this._a = this.C * Math.Cos(this.H * ColorCoordinate.kDegreesToRadiansMultiplier);
                    }
                }

                return this._a;
            }
        }

        public double B
        {
            get
            {
                if (this._b == double.MinValue)
                {
                    // Chooses its path as A does; the polar fallback uses b = C·sin(h).
                    if (this._z != double.MinValue && this._x != double.MinValue && this._y != double.MinValue)
                    {
                        var yWeighted = this.Y / IdealWhite.getIdealWhiteXYZWeighting(this._illum, this._observer)
                                           .YWeighting;
                        var zWeighted = this.Z / IdealWhite.getIdealWhiteXYZWeighting(this._illum, this._observer)
                                            .ZWeighting;

                        var fY = yWeighted > 0.008856 ? Math.Pow(yWeighted, 1d / 3d) : 7.787 * yWeighted + 16d / 116d;
                        var fZ = zWeighted > 0.008856 ? Math.Pow(zWeighted, 1d / 3d) : 7.787 * zWeighted + 16d / 116d;

                        // b is 200 times the difference of the mapped Y and Z values.
                        this._b = 200 * (fY - fZ);
                    }
                    else
                    {
                        this._b = this.C * Math.Sin(this.H * ColorCoordinate.kDegreesToRadiansMultiplier);
                    }
                }

                return this._b;
            }
        }

        public double C
        {
            get
            {
                // Chroma is the distance of (a, b) from the origin; for example, a = 3 and b = 4
                // give 5.
                if (this._c == double.MinValue) this._c = Math.Sqrt(Math.Pow(this.A, 2) + Math.Pow(this.B, 2));
                return this._c;
            }
        }

        public double H
        {
            get
            {
                if (this._h == double.MinValue)
                {
                    // The scaled Atan2 result lies between −180 and 180 degrees, and adding 360 to
                    // negatives keeps the hue in 0..360. For example, a = 0 and b = −5 give −90,
                    // which is stored as 270.
                    this._h = Math.Atan2(this.B, this.A) * ColorCoordinate.kRadiansToDegreesMultiplier;
                    if (this._h < 0) this._h += 360;
                }

                return this._h;
            }
        }

        #region CIE DELTA E 1976 stuff

        public double GetCIE1976DeltaE(ColorCoordinate Sample)
        {
            // Plain Euclidean distance in Lab built from the three signed deltas; squaring makes
            // the result the same whichever coordinate is the reference.
            return Math.Sqrt(
                Math.Pow(this.GetDeltaL(Sample), 2) + Math.Pow(this.GetDeltaA(Sample), 2) + Math.Pow(
                    this.GetDeltaB(Sample),
                    2));
        }

        #endregion

        #region CMC stuff

        public double GetCMCDeltaE(ColorCoordinate Sample)
        {
            // All weighting terms come from this object's L, C and H, not the sample's, so
            // swapping reference and sample can change the result. Below L 16 the lightness weight
            // is fixed at 0.511, while at L = 50 it is 0.040975 × 50 / 1.8825 ≈ 1.088.
            var sl = this.L < 16 ? 0.511 : (0.040975 * this.L / (1 + 0.01765 * this.L));
            var sc = (0.0638 * this.C / (1 + 0.0131 * this.C)) + 0.638;
            double f;
            // The hue band is open at both ends, so an H of exactly 164 or 345 takes the other
            // cosine formula.
            if (this.H > 164 && this.H < 345)
            {
                // between 164 and 345
                f = 0.56 + Math.Abs(0.2 * Math.Cos((this.H + 168) * ColorCoordinate.kDegreesToRadiansMultiplier));
            }
            else
            {
                f = 0.36 + Math.Abs(0.4 * Math.Cos((this.H + 35) * ColorCoordinate.kDegreesToRadiansMultiplier));
            }

            // t rises from 0 at zero chroma toward 1 at high chroma, so sh moves from sc alone
            // toward sc·f as chroma grows.
            var t = Math.Pow(Math.Pow(this.C, 4) / (Math.Pow(this.C, 4) + 1900), 0.5);
            var sh = sc * (f * t + 1 - t);

            // The lightness and chroma terms are divided by the fixed CMC weights, while the hue
            // term is divided by sh alone.
            var part1 = Math.Pow(this.GetDeltaL(Sample) / (ColorCoordinate.kCMCLightnessFactor * sl), 2);
            var part2 = Math.Pow(this.GetDeltaC(Sample) / (ColorCoordinate.kCMCChromaFactor * sc), 2);
            var part3 = Math.Pow(this.GetDeltaH(Sample) / sh, 2);

            return Math.Sqrt(part1 + part2 + part3);
        }

        #endregion

        #region CIEDE 2000 stuff

        public double GetCIE2000DeltaE(ColorCoordinate Sample)
        {
            // Parametric weights for lightness, chroma and hue, all left at 1.
            double kL = 1;
            double kC = 1;
            double kH = 1;

            var dLprime = this.GetDeltaL(Sample);

            var meanC = (this.C + Sample.C) / 2;
            var meanL = (this.L + Sample.L) / 2;
            // g rises from 0 toward 0.5 as the mean chroma falls toward zero, and it stretches a
            // before hue and chroma are recomputed. Example: a mean chroma of 25 gives sqrt(0.5) ≈
            // 0.707 inside the bracket, so g ≈ 0.146.
            var g = 0.5 * (1 - Math.Sqrt(Math.Pow(meanC, 7) / (Math.Pow(meanC, 7) + Math.Pow(25, 7))));

            // The adjusted coordinates are built as Lab, so their C and H derive from the
            // stretched a. The D65 and 10-degree settings do not affect these values, because only
            // L, A, B, C and H are read from them.
            var aPrime1 = new ColorCoordinate(
                this.L,
                this.A * (1 + g),
                this.B,
                CoordinateType.LAB,
                IlluminantType.D65,
                ObserverType.TenDegrees);
            var aPrime2 = new ColorCoordinate(
                Sample.L,
                Sample.A * (1 + g),
                Sample.B,
                CoordinateType.LAB,
                IlluminantType.D65,
                ObserverType.TenDegrees);

            var dCprime = aPrime1.GetDeltaC(aPrime2);

            // Averages hues across the 0/360 seam: if they differ by more than 180 degrees, 360 is
            // added before halving, so 350 and 10 average to 360 rather than 180.
            var meanHPrime = Math.Abs(aPrime1.H - aPrime2.H) > 180
                                 ? (aPrime1.H + aPrime2.H + 360) / 2
                                 : (aPrime1.H + aPrime2.H) / 2;
            var meanCprime = (aPrime1.C + aPrime2.C) / 2;

            double dHprime;
            // When either adjusted color has zero a, b and chroma, its hue is undefined, so the
            // hue difference is set to 0.
            if ((aPrime1.A == 0 && aPrime1.C == 0 && aPrime1.B == 0) ||
                (aPrime2.A == 0 && aPrime2.C == 0 && aPrime2.B == 0))
                dHprime = 0;
            else dHprime = aPrime1.GetDeltaH(aPrime2);

            // sl, sC and sH are weighting functions; sl is 1 at a mean lightness of 50 and grows
            // on either side of it.
            var sl = 1 + 0.015 * Math.Pow(meanL - 50, 2) / Math.Sqrt(20 + Math.Pow(meanL - 50, 2));
            var sC = 1 + 0.045 * meanCprime;
            var t = 1 - 0.17 * Math.Cos((meanHPrime - 30) * ColorCoordinate.kDegreesToRadiansMultiplier) +
                    0.24 * Math.Cos(2 * meanHPrime * ColorCoordinate.kDegreesToRadiansMultiplier) +
                    0.32 * Math.Cos((3 * meanHPrime + 6) * ColorCoordinate.kDegreesToRadiansMultiplier) -
                    0.20 * Math.Cos((4 * meanHPrime - 63) * ColorCoordinate.kDegreesToRadiansMultiplier);
            var sH = 1 + 0.015 * meanCprime * t;
            // rC and rT form the rotation term that couples the chroma and hue differences; dTheta
            // peaks at 30 degrees when the mean hue is 275 and fades away from that hue.
            var rC = 2 * Math.Sqrt(Math.Pow(meanCprime, 7) / (Math.Pow(meanCprime, 7) + Math.Pow(25, 7)));
            var dTheta = 30 * Math.Exp(-1 * Math.Pow((meanHPrime - 275) / 25, 2));
            var rT = -1 * Math.Sin(2 * dTheta * Math.PI / 180) * rC;

            return Math.Sqrt(Math.Pow(dLprime / (kL * sl), 2) + Math.Pow(dCprime / (kC * sC), 2) + Math.Pow(
                                 dHprime / (kH * sH),
                                 2) + rT * (dCprime * dHprime / (kC * sC * kH * sH)));
        }

        #endregion

        #region DIN6175-2 stuff

        public double GetDIN6175(ColorCoordinate sample, Angle angle,
            double gl = 1.0, double ga = 1.0, double gb = 1.0, double gc = 1.0, double gh = 1.0)
        {
            // Maps the enum through AngleLookup and delegates to the integer overload; an Angle
            // value with no entry throws ArgumentException.
            if (!ColorCoordinate.AngleLookup.ContainsKey(angle))
                throw new ArgumentException("Angle could not be converted to an integer.", nameof(angle));
            return this.GetDIN6175(sample, ColorCoordinate.AngleLookup[angle], gl, ga, gb, gc, gh);
        }

        public double GetDIN6175(ColorCoordinate sample, int angle,
            double gl = 1.0, double ga = 1.0, double gb = 1.0, double gc = 1.0, double gh = 1.0)
        {
            // Zero would divide 31.5, 42 and 21 by zero, so it is rejected; a negative angle is
            // used as its absolute value.
            if (angle == 0)
                throw new ArgumentException("Angle cannot be 0");
            if (angle < 0)
                angle = Math.Abs(angle);


            // Example: L = 49 at angle 45 gives 0.15 × 7 + 0.7 = 1.75. Low chroma (below 10, or
            // below 18 when L is above 27) takes the Lab-difference form and anything else takes
            // the chroma-hue form, so C = 15 with L = 50 uses the ab form while C = 15 with L = 20
            // uses the ch form.
            var sl = 0.15 * Math.Sqrt(this.L) + 31.5 / angle;
            if (this.C < 10 || (this.C < 18 && this.L > 27)) return this.GetDIN6175ab(sample, sl, gl, ga, gb);
            return this.GetDIN6175ch(sample, sl, angle, gl, gc, gh);
        }

        #endregion

        #region Delta calculation methods

        /// <summary>
        /// Each delta is sample minus this, so a positive value means the sample is higher than the
        /// reference on that axis.
        /// </summary>
        public double GetDeltaL(ColorCoordinate Sample)
        {
            return Sample.L - this.L;
        }

        public double GetDeltaA(ColorCoordinate Sample)
        {
            return Sample.A - this.A;
        }

        public double GetDeltaB(ColorCoordinate Sample)
        {
            return Sample.B - this.B;
        }

        public double GetDeltaC(ColorCoordinate Sample)
        {
            return Sample.C - this.C;
        }

        public double GetDeltaH(ColorCoordinate Sample)
        {
            // Gives a signed hue difference from a, b and chroma alone, without computing hue
            // angles. Example: this at (a 10, b 0) and the sample at (a 0, b 10) give a
            // denominator of sqrt(0.5 × 100) ≈ 7.07 and a numerator of 100, so the result is about
            // 14.14. A zero denominator, as when either chroma is zero, returns 0.
            var denominator = Math.Sqrt(0.5 * (this.C * Sample.C + this.A * Sample.A + this.B * Sample.B));
            if (denominator == 0) return 0;
            return (this.A * Sample.B - Sample.A * this.B) / denominator;
        }

        #endregion

        #region Color conversion stuff

        /* colormine.org - cool resource for info */

        public Color GetRGBColor()
        {
            // Linear transform from XYZ into linear red, green and blue, applied before gamma
            // encoding.
            double[,] transformationMatrix = {
                {
                    3.240479, -1.537150, -0.498535
                },
                {
                    -0.969256, 1.875992, 0.041556
                },
                {
                    0.055648, -0.204043, 1.057311
                }
            };

            // Divides by 100, then rescales each axis by the ratio of the D65/10-degree white
            // weighting to this color's own, so the fixed matrix is applied to values relative to
            // that white.
            var x = this.X / 100;
            var y = this.Y / 100;
            var z = this.Z / 100;
            var from = IdealWhite.getIdealWhiteXYZWeighting(this._illum, this._observer);
            var to = IdealWhite.getIdealWhiteXYZWeighting(IlluminantType.D65, ObserverType.TenDegrees);
            x *= to.XWeighting / from.XWeighting;
            y *= to.YWeighting / from.YWeighting;
            z *= to.ZWeighting / from.ZWeighting;

            var preGammaR = transformationMatrix[0, 0] * x + transformationMatrix[0, 1] * y +
                            transformationMatrix[0, 2] * z;
            var preGammaG = transformationMatrix[1, 0] * x + transformationMatrix[1, 1] * y +
                            transformationMatrix[1, 2] * z;
            var preGammaB = transformationMatrix[2, 0] * x + transformationMatrix[2, 1] * y +
                            transformationMatrix[2, 2] * z;

            // After gamma encoding each channel is scaled to 0..255 and rounded, and the next
            // lines clamp out-of-range results from the matrix. Example: a pre-gamma value of 1
            // encodes to 1.055 − 0.055 = 1 and becomes 255.
            var r = (int) Math.Round(this.GammaTransform(preGammaR) * 255);
            var g = (int) Math.Round(this.GammaTransform(preGammaG) * 255);
            var b = (int) Math.Round(this.GammaTransform(preGammaB) * 255);

            if (r > 255) r = 255;
            if (g > 255) g = 255;
            if (b > 255) b = 255;
            if (r < 0) r = 0;
            if (g < 0) g = 0;
            if (b < 0) b = 0;

            // Alpha is always 255, so the returned color is opaque.
            return Color.FromArgb(255, (byte) r, (byte) g, (byte) b);
        }

        public string GetCompareString(ColorCoordinate Sample)
        {
            // +'s are TOWARD the coordinate, -'s are AWAY FROM the coordinate
            var dL = Sample.L - this.L;
            var dA = Sample.A - this.A;
            var dB = Sample.B - this.B;
            var result = new List<ComparedToTarget>();
            // A word is added only when lightness changes by more than 2 or a or b by more than
            // 1.2, and the two opposite words of one axis cannot both appear. Example: dL 3, da
            // −1.5 and db 0.5 give "Lighter, Greener", and no change beyond the thresholds gives
            // an empty string.
            if (dL > 2) result.Add(ComparedToTarget.Lighter);
            if (dL < -2) result.Add(ComparedToTarget.Darker);
            if (dA > 1.2) result.Add(ComparedToTarget.Redder);
            if (dA < -1.2) result.Add(ComparedToTarget.Greener);
            if (dB > 1.2) result.Add(ComparedToTarget.Yellower);
            if (dB < -1.2) result.Add(ComparedToTarget.Bluer);
            var final = "";
            // Joins the enum names with a comma and space, in the fixed order lighter/darker,
            // redder/greener, yellower/bluer.
            for (var i = 0; i < result.Count; i++)
            {
                final += result[i].ToString();
                if (i != result.Count - 1) final += ", ";
            }

            return final;
        }

        private double GammaTransform(double c) // colormine.org
        {
            double G;
            // sRGB-style encoding with a linear segment below 0.0031308 and a 1/2.4 power curve
            // above it. Example: 0.002 becomes 0.0258, about 7 once scaled to 255; negative inputs
            // stay negative and are clamped to 0 by the caller.
            if (c < 0.0031308)
                G = c * 12.92;
            else
                G = 1.055 * Math.Pow(c, 1 / 2.4) - 0.055;
            return G;
        }

        private double GetDIN6175ab(ColorCoordinate sample, double sl, double gl = 1.0, double ga = 1.0, double gb = 1.0)
        {
            // Lab-difference form: the lightness delta is divided by gl·sl, and the a and b deltas
            // are each divided by a fixed 0.7 times their own weight.
            var dL = this.GetDeltaL(sample) / (gl * sl);
            var da = this.GetDeltaA(sample) / (ga * 0.7);
            var db = this.GetDeltaB(sample) / (gb * 0.7);

            return Math.Sqrt(Math.Pow(dL, 2) + Math.Pow(da, 2) + Math.Pow(db, 2));
        }

        private double GetDIN6175ch(ColorCoordinate sample, double sl, int angle, double gl = 1.0, double gc = 1.0,
            double gh = 1.0)
        {
            // Both weights are floored at 0.7. Example: C = 36, L = 49 and angle 45 give sc = 2.88
            // − 2.45 + 0.933 ≈ 1.363 and sh = 0.7 + 0.84 − 1.4 + 0.467 ≈ 0.607, which is raised to
            // 0.7.
            var sc = Math.Max(0.7, 0.48 * Math.Sqrt(this.C) - 0.35 * Math.Sqrt(this.L) + 42d / angle);
            var sh = Math.Max(0.7, 0.7 + 0.14 * Math.Sqrt(this.C) - 0.2 * Math.Sqrt(this.L) + 21d / angle);

            var dL = this.GetDeltaL(sample) / (gl * sl);
            var dC = this.GetDeltaC(sample) / (gc * sc);
            // The hue term uses the signed GetDeltaH, and squaring removes its sign.
            var dH = this.GetDeltaH(sample) / (gh * sh);

            return Math.Sqrt(Math.Pow(dL, 2) + Math.Pow(dC, 2) + Math.Pow(dH, 2));
        }

        #endregion
    }
}
