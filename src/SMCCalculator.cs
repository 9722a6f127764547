/*
 * Combines several instrument readings of one sample into a single measurement. Each reading is
 * wrapped in an SMCData, which has an inclusion flag. SetValues then builds, for each angle and
 * value index, the median, spread, range, mean and a value-sorted list over the readings still
 * included. A hue check, a Grubbs-style test and a range-based cull each drop at most one reading
 * per pass, recompute the statistics and call one another again until no reading is flagged or
 * only three remain. The spectral pass averages the survivors into SpectralCurves, while the
 * texture pass keeps the single most typical reading's TextureValue. The tryAgain flag tells the
 * caller when the remaining variation is still above tolerance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace LorlaVik
{
    /// <summary>
    /// Each instance is meant for one GetSMC call: _data grows on each call and is only rebuilt for
    /// the texture pass, so calling GetSMC twice would add the readings again.
    /// </summary>
    public class SMCCalculator
    {
        /// <summary>
        /// One entry per measurement in the same order as _measurements, so an index into _data is
        /// also an index into _measurements; IsIncluded on these entries is the only state the
        /// outlier steps change.
        /// </summary>
        List<SMCData> _data = new List<SMCData>();
        List<SpectroMeasurement> _measurements = new List<SpectroMeasurement>();
        /// <summary>
        /// Cached statistics keyed by angle, with one SMCAngleItemData per value index; it is stale
        /// after any IsIncluded change until SetValues runs again.
        /// </summary>
        SortedList<Angle, SMCAngleItemData[]> _summation;
        /// <summary>
        /// Looked up by type and angle; every angle of the data must have an entry for the current
        /// type, because a missing one makes FirstOrDefault return null and reading Tolerance then
        /// throws.
        /// </summary>
        List<SMCDeviceRangeTolerance> _tolerances;
        /// <summary>
        /// Smallest gap between neighbouring sorted values that CullBasedOnRange treats as a break
        /// between a reading and the rest.
        /// </summary>
        double cullAmt = 0.0002;
        /// <summary>
        /// Built on first use by CriticalValue and kept for the life of the instance.
        /// </summary>
        Dictionary<int, double> _criticalValueSpectral;
        Dictionary<int, double> _criticalValueTexture;

        public SMCCalculator(List<SpectroMeasurement> measurements, List<SMCDeviceRangeTolerance> tolerances)
        {
            _measurements = measurements;
            _tolerances = tolerances;
        }

        /// <summary>
        /// Arithmetic mean over included readings only; with none included this is 0 divided by 0,
        /// which gives NaN.
        /// </summary>
        private double GetAverageReflectance(Angle angle, int itemIndex)
        {
            double average = 0;
            for (int i = 0; i < _data.Count; i++)
            {
                if (_data[i].IsIncluded)
                {
                    average += _data[i].GetSMCValue(angle, itemIndex);
                }
            }
            return average / (IncludedCount);
        }

        /// <summary>
        /// Counted fresh on every access, so it always reflects the latest IsIncluded changes.
        /// </summary>
        private int IncludedCount
        {
            get
            {
                int count = 0;
                for (int i = 0; i < _data.Count; i++)
                {
                    if (_data[i].IsIncluded) count++;
                }
                return count;
            }
        }

        /// <summary>
        /// Grubbs critical value for the current included count, found by taking a tabled value t
        /// and applying G = (N-1)/sqrt(N) * sqrt(t²/(N-2+t²)). Spectral and texture data use
        /// separate tables, chosen by _data[0]. For example, five spectral readings give key 3, so
        /// t is 5.841, t² is about 34.117, and G ≈ 1.7889 * sqrt(34.117/37.117) ≈ 1.715.
        /// </summary>
        private double CriticalValue
        {
            get
            {
                double result;
                int N = IncludedCount;
                // A count of zero or one is treated as three, so the lookup key is 1.
                if (N <= 1) N = 3;
                if (_data[0].IsSpectral)
                {
                    if (_criticalValueSpectral == null)
                   {
                        _criticalValueSpectral = new Dictionary<int, double>();
                        _criticalValueSpectral.Add(1, 63.657);
                        _criticalValueSpectral.Add(2, 9.925);
                        _criticalValueSpectral.Add(3, 5.841);
                        _criticalValueSpectral.Add(4, 4.604);
                        _criticalValueSpectral.Add(5, 4.032);
                        _criticalValueSpectral.Add(6, 3.707);
                        _criticalValueSpectral.Add(7, 3.499);
                        _criticalValueSpectral.Add(8, 3.355);
                        _criticalValueSpectral.Add(9, 3.25);
                    }
                    // The table is keyed by N - 2 and ends at N = 11; larger counts use its last value.
                    result = _criticalValueSpectral[Math.Min(N - 2, 9)];
                }
                 else
                {
                    if (_criticalValueTexture == null)
                    {
                        _criticalValueTexture = new Dictionary<int, double>();
                        _criticalValueTexture.Add(1, 318.3);
                        _criticalValueTexture.Add(2, 22.33);
                        _criticalValueTexture.Add(3, 10.21);
                        _criticalValueTexture.Add(4, 7.173);
                        _criticalValueTexture.Add(5, 5.893);
                        _criticalValueTexture.Add(6, 5.208);
                        _criticalValueTexture.Add(7, 4.785);
                        _criticalValueTexture.Add(8, 4.501);
                        _criticalValueTexture.Add(9, 4.297);
                    }
                    result = _criticalValueTexture[Math.Min(N - 2, 9)];
                }
                    // N here is the adjusted count from above, not IncludedCount.
                    return ((N - 1) / Math.Sqrt(N))
                                   * Math.Sqrt(Math.Pow(result, 2) / (N - 2 + Math.Pow(result, 2)));
              
            }
           
        }

        /// <summary>
        /// Collects the included values at one angle and index, sorts them and takes the middle
        /// one; an even count averages the two middle values, so [1, 3, 5, 7] gives 4. An empty
        /// list fails on the index.
        /// </summary>
        private double GetMedianReflectance(Angle angle, int itemIndex)
        {
            List<double> x = new List<double>();
            for (int i = 0; i < _data.Count; i++)
            {
                if (_data[i].IsIncluded)
                {
                    x.Add(_data[i].GetSMCValue(angle, itemIndex));
                }
            }

            x.Sort();
            double result;
            if (x.Count % 2 == 0)
            {
                result = (x[x.Count / 2 - 1] + x[x.Count / 2]) / 2;
            }
            else
            {
                result = x[x.Count / 2];
            }
            return result;
        }

        /// <summary>
        /// Root-mean-square distance from the median rather than the mean, divided by N rather than
        /// N-1. For example, values 1, 2 and 6 have median 2, squared distances 1, 0 and 16, a sum
        /// of 17, and the result is sqrt(17/3) ≈ 2.38.
        /// </summary>
        private double GetStandardDeviation(Angle angle, int itemIndex)
        {
            double runningTotal = 0;
            double median = GetMedianReflectance(angle, itemIndex);

            for (int i = 0; i < _data.Count; i++)
            {
                if (_data[i].IsIncluded)
                {
                    runningTotal += Math.Pow(_data[i].GetSMCValue(angle, itemIndex) - median, 2);
                }
            }

            return Math.Sqrt(runningTotal / IncludedCount);
        }

        /// <summary>
        /// Spread of the included values, largest minus smallest; BypassGrubbsTest and CalculateSMC
        /// compare it with the device tolerance for that angle.
        /// </summary>
        private double GetRange(Angle angle, int itemIndex)
        {
            double max = double.MinValue;
            double min = double.MaxValue;
            for (int i = 0; i < _data.Count; i++)
            {
                if (_data[i].IsIncluded)
                {
                    if (_data[i].GetSMCValue(angle, itemIndex) > max)
                    {
                        max = _data[i].GetSMCValue(angle, itemIndex);
                    }
                    if (_data[i].GetSMCValue(angle, itemIndex) < min)
                    {
                        min = _data[i].GetSMCValue(angle, itemIndex);
                    }

                }
            }

            return max - min;
        }

       

        /// <summary>
        /// Rebuilds _summation from scratch over the included readings, using the angle list and
        /// ValueCount of _data[0]. It reads _data[k].Angles[i] for the same i, so every reading
        /// must list its angles in the same order. Every step that changes IsIncluded calls this
        /// before reading statistics again.
        /// </summary>
        private void SetValues()
        {
            _summation = new SortedList<Angle, SMCAngleItemData[]>();

            if (_data.Count > 0)
            {
                for (int i = 0; i < _data[0].Angles.Count; i++)
                {
                    SMCAngleItemData[] angleValue = new SMCAngleItemData[_data[0].ValueCount];
                    for (int j = 0; j < _data[0].ValueCount; j++)
                    {
                        SMCAngleItemData itemData = new SMCAngleItemData();
                        itemData.StandardDeviation = GetStandardDeviation(_data[0].Angles[i], j);
                        itemData.Median = GetMedianReflectance(_data[0].Angles[i], j);
                        itemData.Range = GetRange(_data[0].Angles[i], j);
                        itemData.Average = GetAverageReflectance(_data[0].Angles[i], j);

                        // SortedValues maps each included reading's value to its index k in _data,
                        // so its count equals IncludedCount and its keys ascend from lowest to
                        // highest value.
                        for (int k = 0; k < _data.Count; k++)
                        {
                            if (_data[k].IsIncluded)
                            {
                                if (!itemData.SortedValues.Keys.Contains(_data[k].GetSMCValue(_data[k].Angles[i], j)))
                                {
                                    itemData.SortedValues.Add(_data[k].GetSMCValue(_data[k].Angles[i], j), k);
                                }
                                else
                                {
                                    // SortedList keys must be unique, so a repeated value is
                                    // nudged up by 1e-13 until it is free; two readings of 0.5
                                    // become keys 0.5 and 0.5 + 1e-13.
                                    double val = _data[k].GetSMCValue(_data[k].Angles[i], j) + 0.0000000000001;
                                    while (itemData.SortedValues.Keys.Contains(val)) val += 0.0000000000001;
                                    itemData.SortedValues.Add(val, k);
                                }
                            }
                        }
                        angleValue[j] = itemData;
                    }

                    // Keyed by angle, so the sorted list keeps angles in Angle order whatever
                    // order the readings listed them in.
                    _summation.Add(_data[0].Angles[i], angleValue);
                }
            }
        }
        /// <summary>
        /// Finds the reading with the most cells beyond the Grubbs critical value; on a tie the
        /// earlier reading wins because the comparison is strict. If that count exceeds a share of
        /// all its cells, the reading is excluded and the test repeats while more than three
        /// readings remain. Otherwise the data moves on to the range check in CalculateSMC.
        /// </summary>
        public object PerformGrubbsTest(ref bool tryAgain)
        {
            int outlierCount = 0;
            // Starts at the first reading with a count of zero; a zero count never passes the
            // threshold below, so this default is never excluded.
            SMCData suspect = _data[0];
            for (int i = 0; i < _data.Count; i++)
            {
                int o = _data[i].GetOutlierCount(CriticalValue, _summation);
                if (o > outlierCount)
                {
                    outlierCount = o;
                    suspect = _data[i];
                }
            }
            // Share of cells that must be outliers: 30% for texture and 10% for spectral. With
            // seven texture values and five angles there are 35 cells, so the threshold is 10.5
            // and 11 outliers are needed.
            decimal c = 0.3M;
            if (_data[0].IsSpectral) c = 0.1M;
            if (outlierCount > c * suspect.Angles.Count * _data[0].ValueCount)
            {
                suspect.IsIncluded = false;
                SetValues();
                // After an exclusion, the test is only rerun while more than three readings stay
                // in; otherwise the current set is averaged.
                if (IncludedCount > 3)
                {
                    return PerformGrubbsTest(ref tryAgain);
                }
                return BypassGrubbsTest(ref tryAgain);
            }
            return CalculateSMC(ref tryAgain);
        }

        /// <summary>
        /// Averages without excluding anything further. It first counts cells whose range exceeds
        /// the tolerance for their type and angle, and sets tryAgain when that count exceeds 10% of
        /// all cells.
        /// </summary>
        private object BypassGrubbsTest(ref bool tryAgain)
        {
            int outlierCount = 0;
            for (int angle = 0; angle < _summation.Count; angle++)
            {
                for (int i = 0; i < _data[0].ValueCount; i++)
                {
                    SpectralToleranceType Type = _data[0].IsSpectral ? SpectralToleranceType.SPECTRAL : SpectralToleranceType.TEXTURE;
                    Angle RequiredAngle = _summation.Keys[angle];
                    double tolerance = _tolerances.FirstOrDefault(x => x.Type == Type && x.Angle == RequiredAngle).Tolerance;
                    if (_summation[_summation.Keys[angle]][i].Range > tolerance)
                    {
                        outlierCount++;
                    }
                }
            }
            // For example, 5 angles with 7 texture values give 35 cells, so 4 or more cells out of
            // tolerance set tryAgain.
            if (outlierCount > 0.1 * _summation.Count * _data[0].ValueCount)
            {
                tryAgain = true;
            }

            // tryAgain is only ever set to true here, never cleared, so an earlier true value
            // survives.
            return GetAverageSpectral(ref tryAgain);
        }

        /// <summary>
        /// The same out-of-tolerance count as BypassGrubbsTest, but when too many cells fail it
        /// tries to cull one reading instead of flagging tryAgain.
        /// </summary>
        private object CalculateSMC(ref bool tryAgain)
        {
            SetValues();
            int outlierCount = 0;
            for (int angle = 0; angle < _summation.Count; angle++)
            {
                for (int i = 0; i < _data[0].ValueCount; i++)
                {
                    SpectralToleranceType Type = _data[0].IsSpectral ? SpectralToleranceType.SPECTRAL : SpectralToleranceType.TEXTURE;
                    double tolerance = _tolerances.FirstOrDefault(x => x.Type == Type && x.Angle == _summation.Keys[angle]).Tolerance;
                    if (_summation[_summation.Keys[angle]][i].Range > tolerance)
                    {
                        outlierCount++;
                    }
                }
            }
            if (outlierCount > 0.1 * _summation.Count * _data[0].ValueCount)
            {
                return CullBasedOnRange(ref tryAgain);
            }

            return GetAverageSpectral(ref tryAgain);
        }

        /// <summary>
        /// Builds the final value for the current pass, typed as object: SpectralCurves for
        /// spectral data or TextureValues for texture data, matching the casts in GetSMC. If
        /// _summation has no angles, result stays null.
        /// </summary>
        private object GetAverageSpectral(ref bool tryAgain)
        {
            object result = null;
            if (_data[0].IsSpectral)
            {
                SpectralCurves smcvalues = new SpectralCurves();
                for (int angle = 0; angle < _summation.Count; angle++)
                {
                    // The per-wavelength mean over the included readings at this angle.
                    double[] reflectances = new double[_data[0].ValueCount];
                    for (int i = 0; i < _data[0].ValueCount; i++)
                    {
                        reflectances[i] = _summation[_summation.Keys[angle]][i].Average;
                    }

                    // The new curve takes the illuminant and observer that the first measurement
                    // recorded at this angle.
                    smcvalues.Add(_summation.Keys[angle], new SpectralCurve(reflectances, _measurements[0].Spectral[_summation.Keys[angle]].IllumninantType, _measurements[0].Spectral[_summation.Keys[angle]].ObserverType));
                    result = smcvalues;
                }
            }
            else
            {
                TextureValues smcvalues = new TextureValues();
                for (int angle = 0; angle < _summation.Count; angle++)
                {
                    // Sets tryAgain when, at any angle, the spread of value indexes 0 to 2
                    // (directional coarseness, sparkle area, sparkle density) is above 1.5, or the
                    // spread of index 4 (sparkle intensity) is above 15.
                    for (int i = 0; i < 3; i++)
                    {
                        if (_summation[_summation.Keys[angle]][i].StandardDeviation > 1.5)
                        {
                            tryAgain = true;
                        }
                    }
                    if (_summation[_summation.Keys[angle]][4].StandardDeviation > 15)
                    {
                        tryAgain = true;
                    }
                }
                StringBuilder sb = new StringBuilder();
                // Texture values are not averaged. For each angle, the included reading whose mean
                // absolute deviation score from GetGValueAverage is lowest is used as it stands;
                // ties keep the earlier reading.
                for (int angle = 0; angle < _summation.Count; angle++)
                {
                    double closestSum = double.MaxValue;
                    SMCData closestValue = null;
                    for (int i = 0; i < _data.Count; i++)
                    {
                        if (_data[i].IsIncluded)
                        {
                            sb.AppendLine(((int)_summation.Keys[angle]).ToString() + ": reading: " + i.ToString() + ": gAverage = " + _data[i].GetGValueAverage(_summation.Keys[angle], _summation).ToString());
                            if (_data[i].GetGValueAverage(_summation.Keys[angle], _summation) < closestSum)
                            {
                                closestSum = _data[i].GetGValueAverage(_summation.Keys[angle], _summation);
                                closestValue = _data[i];
                            }
                        }
                    }

                    // Arguments are read by GetSMCValue index in the order 5, 6, 0, 1, 4, 3, 2:
                    // simple, background and directional coarseness, then sparkle area, intensity,
                    // grade and density.
                    TextureValue closestTexture = new TextureValue(
                        closestValue.GetSMCValue(_summation.Keys[angle], 5),
                        closestValue.GetSMCValue(_summation.Keys[angle], 6),
                        closestValue.GetSMCValue(_summation.Keys[angle], 0),
                        closestValue.GetSMCValue(_summation.Keys[angle], 1),
                        closestValue.GetSMCValue(_summation.Keys[angle], 4),
                        closestValue.GetSMCValue(_summation.Keys[angle], 3),
                        closestValue.GetSMCValue(_summation.Keys[angle], 2));
                    // EXRData is copied from the chosen reading, so it matches the other values it
                    // supplies.
                    closestTexture.EXRData = closestValue.Reading.Texture[_summation.Keys[angle]].EXRData;
                    smcvalues.Add(_summation.Keys[angle], closestTexture);
                }
                result = smcvalues;
            }

            return result;
        }

        /// <summary>
        /// Takes the median hue and then measures each included reading's distance from it,
        /// treating the hue as a circle near 0 and 360. For example, a median of 355 and a hue of 3
        /// give |3 + 360 - 355| = 8 rather than 352. The farthest reading is dropped if it is more
        /// than 5 away, and the check repeats. GetSMC only calls this when the first reading's
        /// lightness is above 10.
        /// </summary>
        private object RemoveBadHueAngles(ref bool tryAgain)
        {
            double anomaly = 0;
            SMCData toRemove = null;
            List<double> hues = new List<double>();
            for (int i = 0; i < _data.Count; i++)
            {
                hues.Add(_data[i].Hue);
            }
            hues.Sort();
            double median;
            if (hues.Count % 2 == 0)
            {
                median = (hues[hues.Count / 2 - 1] + hues[hues.Count / 2]) / 2;
            }
            else
            {
                median = hues[hues.Count / 2];
            }
            for (int i = 0; i < _data.Count; i++)
            {
                if (_data[i].IsIncluded)
                {
                    double an;
                    if (median >= 340 && _data[i].Hue < 20) an = Math.Abs(_data[i].Hue + 360 - median);
                    else if (median < 20 && _data[i].Hue >= 340) an = Math.Abs(_data[i].Hue - 360 - median);
                    else an = Math.Abs(_data[i].Hue - median);

                    if (an > anomaly)
                    {
                        anomaly = an;
                        toRemove = _data[i];
                    }
                }
            }
            // With three or fewer readings left, no hue culling or Grubbs test is tried.
            if (IncludedCount <= 3)
            {
                return BypassGrubbsTest(ref tryAgain);
            }
            else if (anomaly > 5)
            {
                toRemove.IsIncluded = false;
                SetValues();
                return RemoveBadHueAngles(ref tryAgain);
            }
            // Once every hue is within 5 of the median, the Grubbs test takes over.
            return PerformGrubbsTest(ref tryAgain);
        }

        /// <summary>
        /// Each cell, meaning one angle and one value index, votes against at most one reading
        /// whose value sits apart from its neighbours by more than cullAmt. It checks the lowest
        /// pair, then the highest pair, then each end against the third value from that end. The
        /// reading with the most votes is dropped and the Grubbs test reruns, unless it has too few
        /// votes or only three readings remain. Each cell must hold at least three included values
        /// for the Keys[2] and IncludedCount - 3 lookups.
        /// </summary>
        public object CullBasedOnRange(ref bool tryAgain)
        {
            List<int> discardCount = new List<int>();
            for (int i = 0; i < _data.Count; i++)
            {
                discardCount.Add(0);
            }
            for (int angle = 0; angle < _summation.Count; angle++)
            {
                for (int i = 0; i < _data[0].ValueCount; i++)
                {
                    SortedList<double, int> sortedList = _summation[_summation.Keys[angle]][i].SortedValues;
                    // For example, sorted values 0.4000, 0.4005, 0.4006 and 0.4007 have a lowest
                    // gap of 0.0005, which is above 0.0002, so the reading at 0.4000 gets a vote.
                    if (Math.Abs(sortedList.Keys[0] - sortedList.Keys[1]) > cullAmt)
                    {
                        discardCount[sortedList.Values[0]]++;
                    }
                    else if (Math.Abs(sortedList.Keys[IncludedCount - 1] - sortedList.Keys[IncludedCount - 2]) > cullAmt)
                    {
                        discardCount[sortedList.Values[IncludedCount - 1]]++;
                    }
                    else if (Math.Abs(sortedList.Keys[0] - sortedList.Keys[2]) > cullAmt || Math.Abs(sortedList.Keys[1] - sortedList.Keys[2]) > cullAmt)
                    {
                        discardCount[sortedList.Values[0]]++;
                    }
                    else if (Math.Abs(sortedList.Keys[IncludedCount - 1] - sortedList.Keys[IncludedCount - 3]) > cullAmt || Math.Abs(sortedList.Keys[IncludedCount - 2] - sortedList.Keys[IncludedCount - 3]) > cullAmt)
                    {
                        discardCount[sortedList.Values[IncludedCount - 1]]++;
                    }
                }
            }
            // Strict comparison, so ties keep the earlier reading, and excluded readings are
            // skipped. maxIndex is still -1 only when maxVal is 0, and that case returns below
            // before maxIndex is used.
            int maxVal = 0;
            int maxIndex = -1;
            for (int i = 0; i < discardCount.Count; i++)
            {
                if (discardCount[i] > maxVal && _data[i].IsIncluded)
                {
                    maxVal = discardCount[i];
                    maxIndex = i;
                }
            }
            // The cut-off scales with ValueCount, not with the number of cells: for texture it is
            // 0.7, so a single vote is enough to pass.
            if (maxVal <= _data[0].ValueCount * .1)
            {
                // No reading is to blame, so none is dropped: the readings are averaged and the
                // caller is told the variation is too high.
                return BypassGrubbsTest(ref tryAgain);
            }
            if (IncludedCount > 3)
            {
                _data[maxIndex].IsIncluded = false;
                SetValues();
                return PerformGrubbsTest(ref tryAgain);
            }
            return BypassGrubbsTest(ref tryAgain);
        }

        /// <summary>
        /// Runs two independent passes over the same measurements and returns a new measurement
        /// that takes its device, job, date and vehicle fields from the first one. The spectral
        /// pass chooses hue culling for readings lighter than 10, the Grubbs test for three or more
        /// readings, and plain averaging otherwise. _measurements must not be empty.
        /// </summary>
        public SpectroMeasurement GetSMC(ref bool tryAgain)
        {
            tryAgain = false;
             for (int i = 0; i < _measurements.Count; i++)
            {
                _data.Add(new SMCData(_measurements[i]));
            }

            SetValues();
            SpectralCurves Spectral;
            if (_data[0].Lightness > 10)
            {
                Spectral = (SpectralCurves)RemoveBadHueAngles(ref tryAgain);
            }
            else if (_measurements.Count >= 3)
            {
                Spectral = (SpectralCurves)PerformGrubbsTest(ref tryAgain);
            }
            else
            {
                Spectral = (SpectralCurves)BypassGrubbsTest(ref tryAgain);
            }

            // Texture entries are fresh SMCData objects, so every reading starts included again
            // and readings dropped in the spectral pass can still count for texture.
            _data = new List<SMCData>();
            for (int i = 0; i < _measurements.Count; i++)
            {
                _data.Add(new SMCData(_measurements[i], false));
            }

            SpectroMeasurement result;
            if (_measurements[0].Texture != null && _measurements[0].Texture.Count > 0)
            {
                SetValues();
                // The texture pass skips hue culling and uses the Grubbs test only for three or
                // more readings; it may also set tryAgain, on top of whatever the spectral pass
                // set.
                TextureValues Texture = (TextureValues)(_measurements.Count >= 3 ? PerformGrubbsTest(ref tryAgain) : BypassGrubbsTest(ref tryAgain));
                result = new SpectroMeasurement(_measurements[0].SpectroModel, _measurements[0].SpectroSerialNumber, _measurements[0].SpectroJobName, _measurements[0].DateMeasured, _measurements[0].DateUploaded, Spectral, Texture);
            }
            else
            {
                result = new SpectroMeasurement(_measurements[0].SpectroModel, _measurements[0].SpectroSerialNumber, _measurements[0].SpectroJobName, _measurements[0].DateMeasured, _measurements[0].DateUploaded, Spectral);
            }
            if (result != null)
            {
                result.ManufacturerId = _measurements[0].ManufacturerId;
                result.ModelId = _measurements[0].ModelId;
                result.Year = _measurements[0].Year;
            }
            return result;
        }
    }

    /// <summary>
    /// Statistics for one angle and one value index across the included readings, filled by
    /// SetValues.
    /// </summary>
    public class SMCAngleItemData
    {
        public double Median { get; set; }
        public double Range { get; set; }
        public double StandardDeviation { get; set; }
        public double Average { get; set; }
        public double MedianHue { get; set; }
        public SortedList<double, int> SortedValues { get; set; }

        public SMCAngleItemData()
        {
            SortedValues = new SortedList<double, int>();
        }
    }

    /// <summary>
    /// One reading seen either as spectral data, indexed by wavelength, or as texture data, with
    /// seven named values. The calculator clears IsIncluded to leave the reading out of every
    /// statistic.
    /// </summary>
    public class SMCData
    {
        SpectroMeasurement _reading;
        public SpectroMeasurement Reading
        {
            get
            {
                return _reading;
            }
        }
        bool _isSpectral = true;
        bool _isIncluded = true;

        public bool IsIncluded
        {
            get
            {
                return _isIncluded;
            }
            set
            {
                _isIncluded = value;
            }
        }

        public bool IsSpectral
        {
            get
            {
                return _isSpectral;
            }
        }

        /// <summary>
        /// Texture data always has seven values, matching the seven cases of GetSMCValue.
        /// </summary>
        public int ValueCount
        {
            get
            {
                if (_isSpectral)
                {
                    return Constants.SPECTRAL_WAVELENGTH_COUNT;
                }
                else return 7;
            }
        }

        /// <summary>
        /// An index outside 0 to 6 on texture data falls through to directional coarseness.
        /// </summary>
        public double GetSMCValue(Angle angle, int itemIndex)
        {
            if (_isSpectral)
            {
                return _reading.Spectral[angle].ReflectanceMeasured[itemIndex];
            }
            else
            {
                TextureValue texture = _reading.Texture[angle];
                switch (itemIndex)
                {
                    case 0: return texture.DirectionalCoarseness;
                    case 1: return texture.SparkleArea;
                    case 2: return texture.SparkleDensity;
                    case 3: return texture.SparkleGrade;
                    case 4: return texture.SparkleIntensity;
                    case 5: return texture.SimpleCoarseness;
                    case 6: return texture.BackgroundCoarseness;
                }
            }
            return _reading.Texture[angle].DirectionalCoarseness;
        }

        /// <summary>
        /// Builds a new list on every access from the keys of the spectral or texture collection.
        /// </summary>
        public List<Angle> Angles
        {
            get
            {
                if (IsSpectral) return _reading.Spectral.Keys.ToList();
                else return _reading.Texture.Keys.ToList();
            }
        }


        /// <summary>
        /// Counts this reading's cells whose deviation score |value - median| / spread is above the
        /// critical value; cells with zero spread are skipped. For example, value 0.52, median 0.50
        /// and spread 0.01 give 2, which counts against a critical value of 1.715. An excluded
        /// reading always scores 0.
        /// </summary>
        public int GetOutlierCount(double criticalValue, SortedList<Angle, SMCAngleItemData[]> summation)
        {
            int result = 0;
            for (int i = 0; i < this.ValueCount; i++)
            {
                for (int j = 0; j < Angles.Count; j++)
                {
                    Angle angle = Angles[j];
                    double Median = summation[angle][i].Median;
                    double deviation = summation[angle][i].StandardDeviation;
                    if (IsIncluded && deviation > 0 && (Math.Abs((GetSMCValue(angle, i) - Median) / deviation) > criticalValue))
                    {
                        result++;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Mean absolute deviation score over all value indexes at one angle. Zero-spread indexes
        /// add nothing but still count in the divisor: seven texture scores summing to 3.5 give
        /// 0.5. An excluded reading gives 0.
        /// </summary>
        public double GetGValueAverage(Angle angle, SortedList<Angle, SMCAngleItemData[]> summation)
        {
            double result = 0;
            for (int i = 0; i < this.ValueCount; i++)
            {

                double Median = summation[angle][i].Median;
                double deviation = summation[angle][i].StandardDeviation;
                if (IsIncluded && deviation > 0)
                {
                    {
                        result += Math.Abs((GetSMCValue(angle, i) - Median) / deviation);
                    }
                }
            }
            return result / ValueCount;
        }

        /// <summary>
        /// Hue of the D65 and 10-degree coordinate at the 45-degree angle, preferring ang45as45
        /// over ang45as0to360; if neither is present it is 0.
        /// </summary>
        public double Hue
        {
            get
            {
                double result = 0;
                if (_reading.Spectral.Contains(Angle.ang45as45))
                {
                    result = _reading.Spectral[Angle.ang45as45].Coordinate.H;
                }
                else if (_reading.Spectral.Contains(Angle.ang45as0to360))
                {
                    result = _reading.Spectral[Angle.ang45as0to360].Coordinate.H;
                }
                return result;
            }
        }

        /// <summary>
        /// Read the same way as Hue. A reading with neither angle reports 0, which makes GetSMC
        /// skip hue culling.
        /// </summary>
        public double Lightness
        {
            get
            {
                double result = 0;
                if (_reading.Spectral.Contains(Angle.ang45as45))
                {
                    result = _reading.Spectral[Angle.ang45as45].Coordinate.L;
                }
                else if (_reading.Spectral.Contains(Angle.ang45as0to360))
                {
                    result = _reading.Spectral[Angle.ang45as0to360].Coordinate.L;
                }
                return result;
            }
        }
        public SMCData(SpectroMeasurement reading, bool isSpectral = true)
        {
            _reading = reading;
            _isSpectral = isSpectral;
        
        }
    }

    /// <summary>
    /// The largest allowed range of values for one tolerance type and angle.
    /// </summary>
    public class SMCDeviceRangeTolerance
    {
        public SpectralToleranceType Type { get; set; }

        public Angle Angle { get; set; }

        public double Tolerance { get; set; }

        public SMCDeviceRangeTolerance() { }

        public SMCDeviceRangeTolerance(SpectralToleranceType type, Angle angle, double tolerance)
        {
            Type = type;
            Angle = angle;
            Tolerance = tolerance;
        }
    }

    /// <summary>
    /// Reflectance at each wavelength, held both as measured and as internal values, with XYZ
    /// coordinates cached per illuminant and observer.
    /// </summary>
    public class SpectralCurve
    {
        protected const double BLACK_Y_CUTOFF = 1.0;

        /// <summary>
        /// Arrays are returned as they are by the getters, so anything written into them after
        /// Coordinates has run leaves cached coordinates based on the old contents.
        /// </summary>
        protected double[] _reflectanceMeasured = new double[Constants.SPECTRAL_WAVELENGTH_COUNT];
        protected double[] _reflectanceInternal = new double[Constants.SPECTRAL_WAVELENGTH_COUNT];

        protected Dictionary<Tuple<IlluminantType, ObserverType>, ColorCoordinate> _coordinates = new Dictionary<Tuple<IlluminantType, ObserverType>, ColorCoordinate>();

        protected IlluminantType _illuminant = IlluminantType.D65;
        protected ObserverType _observer =  ObserverType.TenDegrees;
        protected bool? _isBlackMy;
       
        /// <summary>
        /// Surface-correction constants; k1 is 0.02 only for sphere geometry and 0 otherwise.
        /// </summary>
        protected double _k1
        {
            get
            {
                double result = 0;
                if (IsSphere)
                {
                    result = 0.02;
                }
                return result;
            }
        }

        protected double _k2
        {
            get
            {
                return 0.5;
            }
        }

        public bool IsBlackMy
        {
            get
            {
                // Computed once from the D65 and 10-degree Y and then cached.
                if (_isBlackMy == null) _isBlackMy = Coordinate.Y < BLACK_Y_CUTOFF;
                return (bool)_isBlackMy;
            }
        }

        public bool IsSphere
        {
            get; protected set;
        }

        public IlluminantType IllumninantType
        {
            get
            {
                return _illuminant;
            }
        }

        public ObserverType ObserverType
        {
            get
            {
                return _observer;
            }
        }

        public double[] ReflectanceMeasured
        {
            get
            {
                return _reflectanceMeasured;
            }
        }

        public double[] ReflectanceInternal
        {
            get
            {
                return _reflectanceInternal;
            }
        }

        /// <summary>
        /// Sums the weighting table times measured reflectance, entry by entry, and caches the
        /// resulting XYZ coordinate. The weighting list must not be longer than the reflectance
        /// array.
        /// </summary>
        public ColorCoordinate Coordinates(IlluminantType IlluminantType, ObserverType ObserverType)
        {
      
            Tuple<IlluminantType, ObserverType> com = new Tuple<IlluminantType, ObserverType>(IlluminantType, ObserverType);
          
            if (!_coordinates.ContainsKey(com))
            {
                double X = 0, Y = 0, Z = 0;
                double xWeight;
                double yWeight;
                double zWeight;
                List<XYZWeighting> weight = TristimulusValues.getTristimulusValues(IlluminantType, ObserverType);
               
                for (int i = 0; i <= weight.Count - 1; i++)
                {
                    xWeight = weight[i].XWeighting;
                    yWeight = weight[i].YWeighting;
                    zWeight = weight[i].ZWeighting;
                    X = X + xWeight * _reflectanceMeasured[i];
                    Y = Y + yWeight * _reflectanceMeasured[i];
                    Z = Z + zWeight * _reflectanceMeasured[i];
                }
               
                _coordinates.Add(com, new ColorCoordinate(X, Y, Z, CoordinateType.XYZ, IlluminantType, ObserverType));
            }
            return _coordinates[com];
        }

        public ColorCoordinate Coordinate
        {
            get
            {
                return Coordinates(IlluminantType.D65, ObserverType.TenDegrees);
            }
        }

        /// <summary>
        /// IsSphere is set first because _k1 reads it during the conversion below. Measured input
        /// is turned into internal reflectance with the inverse of the Saunderson-form correction:
        /// without a sphere, 0.5 becomes 0.5 / (0.5 + 0.25) ≈ 0.667, and the forward formula
        /// returns it to 0.5.
        /// </summary>
        public SpectralCurve(double[] reflectanceData, IlluminantType Illuminant, ObserverType Observer, bool isInternal = false, bool isSphere = false)
        {
            IsSphere = isSphere;
          
            if (reflectanceData.Length != Constants.SPECTRAL_WAVELENGTH_COUNT)
            {
                throw new Exception("Reflectance Data array must have the correct length.");
            }
         
            if (isInternal)
            {
                for ( int i = 0; i <= reflectanceData.Length - 1;i++)
                {
                    _reflectanceInternal[i] = reflectanceData[i];
                    _reflectanceMeasured[i] = _k1 + ((1.0 - _k1) * (1.0 - _k2) * reflectanceData[i] / (1.0 - _k2 * reflectanceData[i]));
                }
               
            }
            else
            {
                for (int i = 0; i <= reflectanceData.Length - 1; i++)
                {
                    _reflectanceMeasured[i] = reflectanceData[i];
                    _reflectanceInternal[i] = (reflectanceData[i] - _k1) / ((1.0 - _k1) * (1.0 - _k2) + _k2 * (reflectanceData[i] - _k1));
                    // Values at or below zero are raised to 0.00001.
                    if (_reflectanceInternal[i] <= 0) _reflectanceInternal[i] = 0.00001;
                }
                
            }
           
            _illuminant = Illuminant;
            _observer = Observer;
        }

        /// <summary>
        /// Internal reflectance comes from the Kubelka-Munk relation R = 1 + K/S - sqrt((K/S)² +
        /// 2K/S); for example, K/S = 0.5 gives about 0.382. It is then corrected forward to
        /// measured reflectance. The illuminant and observer keep their D65 and 10-degree defaults.
        /// </summary>
        public SpectralCurve(double[] K, double[] S, bool isSphere = false)
        {
            IsSphere = isSphere;
         
            if ((K.Length != Constants.SPECTRAL_WAVELENGTH_COUNT) || (S.Length != Constants.SPECTRAL_WAVELENGTH_COUNT))
            {
                throw new Exception("K and S must be of the correct length to create SpectralCurve Object.");
            }
          
            double val;
            double x, y;
            for (short i = 0; i <= Constants.SPECTRAL_WAVELENGTH_COUNT - 1; i++)
            {
                val = K[i] / S[i];
                x = val * (val + 2);
                // A negative radicand happens only when K/S is between -2 and 0; R is then set to
                // 1.
                if (x < 0)
                {
                    y = 1;
                }
                else
                {
                    y = 1 + val - Math.Sqrt(x);
                }
                _reflectanceInternal[i] = y;
            }
         
            for (int i = 0; i <= _reflectanceInternal.Length - 1; i++)
            {
                _reflectanceMeasured[i] = _k1 + ((1.0 - _k1) * (1.0 - _k2) * _reflectanceInternal[i] / (1.0 - _k2 * _reflectanceInternal[i]));
            }
        }

        /// <summary>
        /// Takes the L, a and b differences from Sample under each illuminant, subtracts the two
        /// sets and returns the Euclidean length of that change. Identical differences under both
        /// illuminants give 0.
        /// </summary>
        public double getMetamerism(SpectralCurve Sample, IlluminantType illum1, IlluminantType illum2, ObserverType observer)
        {
            var del1 = Math.Pow((Coordinates(illum1, observer).GetDeltaL(Sample.Coordinates(illum1, observer)) - Coordinates(illum2, observer).GetDeltaL(Sample.Coordinates(illum2, observer))), 2);
            var del2 = Math.Pow((Coordinates(illum1, observer).GetDeltaA(Sample.Coordinates(illum1, observer)) - Coordinates(illum2, observer).GetDeltaA(Sample.Coordinates(illum2, observer))), 2);
            var del3 = Math.Pow((Coordinates(illum1, observer).GetDeltaB(Sample.Coordinates(illum1, observer)) - Coordinates(illum2, observer).GetDeltaB(Sample.Coordinates(illum2, observer))), 2);
            return Math.Sqrt(del1 + del2 + del3);
        }
    }
}
