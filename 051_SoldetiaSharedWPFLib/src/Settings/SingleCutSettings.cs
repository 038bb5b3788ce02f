/*
 * Holds single-cut input: whether measures are absolute, the entered measure and a label list
 * path, defaulted by the constructor.
 */
using Soldetia.Shared.WPF.Lib.Configs;

namespace Soldetia.Shared.WPF.Lib.Settings
{
    public class SingleCutSettings : ISettings
    {
        /// <summary>
        /// Maßbezug = absolut / inkremental
        /// </summary>
        public bool AbsoluteMeasure { get; set; }

        /// <summary>
        /// Werte der Einzelschnitteingabe
        /// </summary>
        public double SingleCutMeasureValue { get; set; }

        /// <summary>
        /// Dateiname Beschriftungsliste
        /// </summary>
        public string LabelFilePathName { get; set; }

        public SingleCutSettings()
        {
            SetDefault();
        }

        public void SetDefault()
        {
            // Defaults to absolute measuring with a zero measure and an empty, non-null label
            // path.
            AbsoluteMeasure = true;
            SingleCutMeasureValue = 0;
            LabelFilePathName = string.Empty;
        }
    }
}
