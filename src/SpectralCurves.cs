using System.Collections.Generic;

namespace LorlaVik {
    //Represents spectral curves for each angle
    public class SpectralCurves {
        /// <summary>
        /// Keyed by Angle and kept sorted by it, so Keys follows ascending angle order. Each angle
        /// holds at most one curve.
        /// </summary>
        SortedList<Angle, SpectralCurve> spectralCurves = new SortedList<Angle, SpectralCurve>();

        public IList<Angle> Keys {
            get { return spectralCurves.Keys; }
        }

        public SpectralCurve this[Angle angle] {
            // Throws KeyNotFoundException when no curve was added for the angle.
            get { return this.spectralCurves[angle]; }
        }

        public void Add(Angle angle, SpectralCurve value) {
            // A second Add for the same angle throws ArgumentException.
            this.spectralCurves.Add(angle, value);
        }

        public bool Contains(Angle angle) {
            return this.spectralCurves.Keys.Contains(angle);
        }
    }
}
