/*
 * Holds rabbet settings: a program list path, a label list path and a cutting overlap, all set by
 * SetDefault from the constructor.
 */
using Soldetia.Shared.WPF.Lib.Configs;

namespace Soldetia.Shared.WPF.Lib.Settings
{
    public class RabbetSettings : ISettings
    {
        /// <summary>
        /// Pfadname Nutprogrammliste 
        /// </summary>
        public string NutProgListFilePathName { get; set; }

        /// <summary>
        /// Schnittüberlappung (Sichere Schnitttransparenz)
        /// </summary>
        public double CuttingOverlap { get; set; }

        /// <summary>
        /// Dateiname Beschriftungsliste
        /// </summary>
        public string LabelFilePathName { get; set; }

        public RabbetSettings()
        {
            SetDefault();
        }

        public void SetDefault()
        {
            // Default overlap is 0.1; both paths become empty strings rather than null.
            CuttingOverlap = 0.1;
            NutProgListFilePathName = string.Empty;
            LabelFilePathName = string.Empty;
        }
    }
}
