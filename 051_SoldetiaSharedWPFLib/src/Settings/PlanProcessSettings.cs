using System;
using Soldetia.Shared.WPF.Lib.Configs;

namespace Soldetia.Shared.WPF.Lib.Settings
{
    /// <summary>
    /// State of the cut-plan run: source files, the index of the plan being processed, weight and
    /// density values, and the folders that plan files pass through.
    /// </summary>
    public class PlanProcessSettings : ISettings
    {
        /// <summary>
        /// Pfadname Schnittplandatei
        /// </summary>
        public string PlanProcessFilePathName { get; set; }

        /// <summary>
        /// Pfadname Ardisdatei
        /// </summary>
        public string SydevanFilePathName { get; set; }

        /// <summary>
        /// Informationen der markierten Teilmengen
        /// </summary>
        public string SelectedComponentInfo { get; set; }

        /// <summary>
        /// Dateiname Beschriftungsliste
        /// </summary>
        public string LabelFilePathName { get; set; }


        /// <summary>
        /// Streifen der Liste vorwärts zuführen
        /// </summary>
        public bool StripeStacking { get; set; }

        /// <summary>
        /// Mit Trimsägen durchführen
        /// </summary>
        public bool TrimAfterCut { get; set; }

        /// <summary>
        /// Plattengröße Notieren
        /// </summary>
        public bool NotePlateSize { get; set; }

        /// <summary>
        /// Lfd. Index des aktuell bearbeiteten Schnittplanes
        /// </summary>
        public int PlanIndex { get; set; }

        /// <summary>
        /// Maximales Gewicht im Hubtisch für den aktuellen Schnittplan
        /// </summary>
        public double MaximumWeight { get; set; }

        /// <summary>
        /// Maximaler sonstiger Restbedarf
        /// </summary>
        public double MaximumUndefinedRest { get; set; }

        /// <summary>
        /// Dichte des im Schnittplan geplanten Materials
        /// </summary>
        public double MaterialDensity { get; set; }

        /// <summary>
        /// True wenn Schnittplan vom manuellen Schnittplaneditor
        /// </summary>
        public bool FromManualCuttingPlansBool { get; set; }

        /// <summary>
        /// True wenn Schnittplan von SYDEVAN
        /// </summary>
        public bool FromSydevanPlansBool { get; set; }

        public string PlanProcessFileOriginalFolder { get; set; }

        public string PlanProcessFileWorkingFolder { get; set; }

        public string PlanProcessFileFinishedFolder { get; set; }

        public string PlanProcessFileTransferFolder { get; set; }

        public string PlanProcessFileScannerFolder { get; set; }

        public string PlanProcessFileDelimiter { get; set; }

        /// <summary>
        /// Calls SetDefault, so a new instance has empty paths, plan index 0 and zeroed limits.
        /// </summary>
        public PlanProcessSettings()
        {
            SetDefault();
        }

        /// <summary>
        /// StripeStacking, TrimAfterCut and NotePlateSize are not assigned here and keep their
        /// current value on a reset.
        /// </summary>
        public void SetDefault()
        {
            PlanProcessFilePathName = "";
            SydevanFilePathName = "";
            SelectedComponentInfo = "";
            LabelFilePathName = "";
            PlanIndex = 0;
            FromManualCuttingPlansBool = false;
            FromSydevanPlansBool = false;


            // An unset plan folder is an empty string, never null, after a reset.
            PlanProcessFileOriginalFolder = "";
            PlanProcessFileWorkingFolder = "";
            PlanProcessFileFinishedFolder = "";
            PlanProcessFileTransferFolder = "";
            PlanProcessFileScannerFolder = "";
            // The default delimiter is the two-character string "§§", so a split on it must match
            // both characters.
            PlanProcessFileDelimiter = "§§";
            MaximumWeight = 0;
            MaximumUndefinedRest = 0;
            MaterialDensity = 0;

        }
    }
}
