/*
 * Stores texture measurements keyed by angle. TextureValue holds seven doubles and an integer ID
 * that cannot be changed once constructed, plus an image and raw byte data that can be replaced at
 * any time. TextureValues keeps these in a SortedList keyed by Angle, so enumeration, Keys, Values
 * and the integer indexer all follow Angle sort order. Integer angle IDs are cast to Angle before
 * lookup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace LorlaVik {
    /// <summary>
    /// Texture values measured at a single angle, with the optional image and EXR data.
    /// </summary>
    public class TextureValue {
        public double SimpleCoarseness { get; private set; }
        public double BackgroundCoarseness { get; private set; }
        public double DirectionalCoarseness { get; private set; }
        public double SparkleArea { get; private set; }
        public double SparkleIntensity { get; private set; }
        public double SparkleGrade { get; private set; }
        public double SparkleDensity { get; private set; }
        public int TextureID { get; private set; }

        public Bitmap Image { get; set; }
        public byte[] EXRData { get; set; }

        public TextureValue(double simpleCoarseness,
			double backgroundCoarseness,
			double directionalCoarseness,
			double sparkleArea,
			double sparkleIntensity,
			double sparkleGrade,
			double sparkleDensity,
			int textureID) {
            this.SimpleCoarseness = simpleCoarseness;
            this.BackgroundCoarseness = backgroundCoarseness;
            this.DirectionalCoarseness = directionalCoarseness;
            this.SparkleArea = sparkleArea;
            this.SparkleIntensity = sparkleIntensity;
            this.SparkleGrade = sparkleGrade;
            this.SparkleDensity = sparkleDensity;
            this.TextureID = textureID;
        }

        /// <summary>
        /// Leaves TextureID at its default of 0, so by ID a value built here looks the same as one
        /// explicitly given ID 0.
        /// </summary>
        public TextureValue(double simpleCoarseness,
			double backgroundCoarseness,
			double directionalCoarseness,
			double sparkleArea,
			double sparkleIntensity,
			double sparkleGrade,
			double sparkleDensity) {
            this.SimpleCoarseness = simpleCoarseness;
            this.BackgroundCoarseness = backgroundCoarseness;
            this.DirectionalCoarseness = directionalCoarseness;
            this.SparkleArea = sparkleArea;
            this.SparkleIntensity = sparkleIntensity;
            this.SparkleGrade = sparkleGrade;
            this.SparkleDensity = sparkleDensity;
        }
    }

    //Represents samples for each angle
    public class TextureValues : IEnumerable<KeyValuePair<Angle, TextureValue>> {
        /// <summary>
        /// SortedList.Add throws ArgumentException if the angle is already present, so each angle
        /// holds at most one value.
        /// </summary>
        SortedList<Angle, TextureValue> textureValues = new SortedList<Angle, TextureValue>();

        public IEnumerator<KeyValuePair<Angle, TextureValue>> GetEnumerator() {
            return this.textureValues.GetEnumerator();
        }
        IEnumerator IEnumerable.GetEnumerator() {
            return this.textureValues.GetEnumerator();
        }

        public IList<TextureValue> Values {
            get { return textureValues.Values; }
        }

        public IList<Angle> Keys {
            get { return textureValues.Keys; }
        }

		public string FileName { get; set; }

		//Get texture value at index
		public TextureValue this[int index]
        {
            // The index is a position in Angle sort order, not an angle ID. However the angles
            // were added, index 0 returns the value of the smallest Angle. An index outside 0 to
            // Count-1 throws ArgumentOutOfRangeException from Keys.
            get { return this.textureValues[this.textureValues.Keys[index]]; }
        }

        public TextureValue this[Angle angle] { 
            // Throws KeyNotFoundException for an angle that was never added; check with Contains
            // first.
            get { return this.textureValues[angle]; }
        }

        public TextureValue TextureDataByAngleID(int angleId) {
            // Behaves like the Angle indexer after the cast, so an ID with no entry throws
            // KeyNotFoundException.
            return this.textureValues[(Angle)angleId];
        }

        public int Count {
            get { return this.textureValues.Count; }
        }

        public void Add(Angle angle, TextureValue value) {
            this.textureValues.Add(angle, value);
        }

       public bool Contains(Angle angle) {
            // Returns false instead of throwing, so it can guard the indexers.
            return this.textureValues.Keys.Contains(angle);
        }

        public bool Contains(int angleId) {
            return this.textureValues.Keys.Contains((Angle)angleId);
        }

        /// <summary>
        /// Removes every entry but leaves FileName as it was.
        /// </summary>
        public void Clear() {
            this.textureValues.Clear();
        }
    }
}
