using System;

namespace LorlaVik
{
    /// <summary>
    /// One reading of a spectrophotometer: its spectral curves per angle and, where the device
    /// measures texture, its texture values per angle.
    /// </summary>
    public class SpectroMeasurement
    {
        public SpectroType SpectroModel { get; private set; }
        public string SpectroSerialNumber { get; private set; }
        public string SpectroJobName { get; private set; }
        public DateTime DateMeasured { get; private set; }
        public DateTime DateUploaded { get; private set; }
        public SpectralCurves Spectral { get; private set; }
        /// <summary>
        /// Null when the reading has no texture values.
        /// </summary>
        public TextureValues Texture { get; private set; }

        public int ManufacturerId { get; set; }
        public int ModelId { get; set; }
        public int Year { get; set; }

        public SpectroMeasurement(SpectroType spectroModel, string spectroSerialNumber, string spectroJobName,
            DateTime dateMeasured, DateTime dateUploaded, SpectralCurves spectral)
        {
            this.SpectroModel = spectroModel;
            this.SpectroSerialNumber = spectroSerialNumber;
            this.SpectroJobName = spectroJobName;
            this.DateMeasured = dateMeasured;
            this.DateUploaded = dateUploaded;
            this.Spectral = spectral;
        }

        public SpectroMeasurement(SpectroType spectroModel, string spectroSerialNumber, string spectroJobName,
            DateTime dateMeasured, DateTime dateUploaded, SpectralCurves spectral, TextureValues texture)
            : this(spectroModel, spectroSerialNumber, spectroJobName, dateMeasured, dateUploaded, spectral)
        {
            this.Texture = texture;
        }
    }
}
