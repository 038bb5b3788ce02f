using Soldetia.Shared.WPF.Lib.Configs;

namespace Soldetia.Shared.WPF.Lib.Settings
{
    /// <summary>
    /// Strip job settings: where the remainder lies, its measure, and the program and label list
    /// files.
    /// </summary>
    public class StripSettings : ISettings
    {
        /// <summary>
        ///True = Reststück vorne  <br/>
        ///Flase = Reststück hinten
        /// </summary>
        public bool LeftOverInFront { get; set; }

        /// <summary>
        /// Reststückmaß 
        /// </summary>
        public double LeftOverMeasureValue { get; set; } 

        /// <summary>
        /// Pfadname Stripprogrammliste 
        /// </summary>
        public string StripProgListFilePathName { get; set; }

        /// <summary>
        /// Dateiname Beschriftungsliste
        /// </summary>
        public string LabelFilePathName { get; set; }

        public StripSettings()
        {
            SetDefault();
        }

        public void SetDefault()
        {
            // The remainder defaults to the front (true) with a measure of 0. Both path names
            // start as empty strings, not null.
            LeftOverInFront = true;
            LeftOverMeasureValue = 0;
            StripProgListFilePathName = string.Empty;
            LabelFilePathName = string.Empty;
        }
    }
}
