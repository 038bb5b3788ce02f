using Soldetia.Shared.WPF.Lib.Configs;

namespace Soldetia.Shared.WPF.Lib.Settings
{
    /// <summary>
    /// Plate feed data: plate count, dimensions, plates per pallet and material type.
    /// </summary>
    public class FeedSettings : ISettings   
    {
        /// <summary>
        /// Anzahl Platten
        /// </summary>
        public int NumberOfPlates { get; set; }

        /// <summary>
        /// Plattenlänge
        /// </summary>
        public double Length { get; set; }

        /// <summary>
        /// Plattenbreite
        /// </summary>
        public double Width { get; set; }

        /// <summary>
        /// Plattenhöhe
        /// </summary>
        public double Height { get; set; }

        /// <summary>
        /// Plattendicke
        /// </summary>
        public double Thickness { get; set; }

        /// <summary>
        /// Anzahl Platten auf Palette
        /// </summary>
        public int PlatesOnPallet { get; set; }

        /// <summary>
        /// Plattenmaterial_Typ_UN
        /// </summary>
        public int MaterialTyp { get; set; }

        public FeedSettings()
        {
            SetDefault();
        }

        /// <summary>
        /// Only the plate count is reset, to 1. Dimensions, PlatesOnPallet and MaterialTyp keep
        /// their current values.
        /// </summary>
        public void SetDefault()
        {
            NumberOfPlates = 1;
        }
    
    }
}
