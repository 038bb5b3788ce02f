using Soldetia.Shared.WPF.Lib.Configs;
using Soldetia.Shared.WPF.Localization;

namespace Soldetia.Shared.WPF.Lib.Settings
{
    /// <summary>
    /// Machine and process parameters: saw blade geometry, lifting table, trimming, strip-remainder
    /// ejection, cut-plan control flags and the backup folder. The auto-properties raise no change
    /// notification, so a view bound to one of them does not refresh when code changes its value.
    /// </summary>
    public class ParamSettings : ISettings
    {
        /// <summary>
        /// Scheibe Schnitt Breite
        /// </summary>
        /// <remarks>
        /// Symbole: ContourSawbladeWidth
        /// </remarks>
        public double SawbladeWidth { get; set; }

        /// <summary>
        /// Scheibe Schnitt Auskragung
        /// </summary>
        /// <remarks>
        /// Symbole: ContourSawbladeOverhang
        /// </remarks>
        public double SawbladeOverhang { get; set; }

        /// <summary>
        /// Scheibe Durchmesser
        /// </summary>
        /// <remarks>
        /// Symbole: ContourSawbladeDiameter
        /// </remarks>
        public double SawbladeDiameter { get; set; }

        /// <summary>
        /// Scheibe Schnitt Höhe
        /// </summary>
        /// <remarks>
        /// Symbole: ContourSawbladeHeight
        /// </remarks>
        public double SawbladeHeight { get; set; }

        /// <summary>
        /// Winkel Scheibenkorrektur
        /// </summary>
        /// <remarks>
        /// Symbole: ScoringCorrectionAngle
        /// </remarks>
        public double GaugeCorrection { get; set; }

        /// <summary>
        /// Masse Hubtisch Kalibrierung
        /// </summary>
        /// <remarks>
        /// Symbole: LiftingTableCalibrateMass
        /// </remarks>
        public double LiftingTableCalibrateMass { get; set; }

        /// <summary>
        /// Abstand Hub Prä-Stop
        /// </summary>
        /// <remarks>
        /// Symbole: LiftingTablePreStopPoint
        /// </remarks>
        public double LiftingTablePreStopPoint { get; set; }

        /// <summary>
        /// Trim Vermass
        /// </summary>
        /// <remarks>
        /// Symbole: TrimAreaValue
        /// </remarks>
        public double TrimMeasure { get; set; }

        /// <summary>
        /// Nullpunktversatz Anlegeeinrichtung
        /// </summary>
        /// <remarks>
        /// Symbole: ZeroPointOffset
        /// </remarks>
        public double ZeroPointOffset { get; set; }

        /// <summary>
        /// Mass unterer Richtpunkt
        /// </summary>
        /// <remarks>
        /// Symbole: LowerCriticalMass
        /// </remarks>
        public double LowerCriticalMass { get; set; }

        /// <summary>
        /// Mass oberer Richtpunkt
        /// </summary>
        /// <remarks>
        /// Symbole: UpperCriticalMass
        /// </remarks>
        public double UpperCriticalMass { get; set; }

        /// <summary>
        /// Anzahl Platten nebeneinander
        /// </summary>
        /// <remarks>
        /// Symbole: NumberPlatesSideBySide
        /// </remarks>
        public double NumberPlatesSideBySide { get; set; }

        /// <summary>
        /// Anzahl Platten übereinander
        /// </summary>
        /// <remarks>
        /// Symbole: NumberPlatesOverEachOther
        /// </remarks>
        public double NumberPlatesOverEachOther { get; set; }

        /// <summary>
        /// Plattenablösung
        /// </summary>
        /// <remarks>
        /// Symbole: TensionCutOut
        /// </remarks>
        public double TensionCutOut { get; set; }

        /// <summary>
        /// Plattenablösung einrichten
        /// </summary>
        /// <remarks>
        /// Symbole: ChippingEnabled
        /// </remarks>
        public bool ChippingEnabled { get; set; }

        /// <summary>
        /// Reststreifenaustrag Typ
        /// </summary>
        /// <remarks>
        /// Symbole: TensionfreeType
        /// </remarks>
        public bool TensionfreeType { get; set; }

        /// <summary>
        /// Reststreifenaustrag Zunge
        /// </summary>
        /// <remarks>
        /// Symbole: MaxRestTensionfree
        /// </remarks>
        public double MaxRestTensionfree { get; set; }

        /// <summary>
        /// Reststreifenaustrag Abtauchkante
        /// </summary>
        /// <remarks>
        /// Symbole: EdgeOfTensionfreeImersion
        /// </remarks>
        public double EdgeOfTensionfreeImersion { get; set; }

        /// <summary>
        /// Sägen mit Höhensteuerung
        /// </summary>
        /// <remarks>
        /// Symbole: CuttingHeightController
        /// </remarks>
        public bool CuttingHeightController { get; set; }

        /// <summary>
        /// Einheit ist Millimeter
        /// </summary>
        /// <remarks>
        /// Symbole: UnitIsMillimeter
        /// </remarks>
        public bool UnitIsMillimeter { get; set; }

        /// <summary>
        /// Schnittplansteuerung sichert den Pressplattennullpunkt
        /// </summary>
        /// <remarks>
        /// Symbole: CutPlansSetZeroPoint
        /// </remarks>
        public bool CutPlansSetZeroPoint { get; set; }

        /// <summary>
        /// Schnittplansteuerung beendet mit Reststückentnahme
        /// </summary>
        /// <remarks>
        /// Symbole: CutPlansRemainingPieceBack
        /// </remarks>
        public bool CutPlansRemainingPieceBack { get; set; }

        /// <summary>
        /// IDS Messung wird nicht bestätigt
        /// </summary>
        /// <remarks>
        /// Symbole: NotConfirm
        /// </remarks>
        public bool NotConfirm { get; set; }

        /// <summary>
        /// Drucker ist vorhanden
        /// </summary>
        /// <remarks>
        /// Symbole: PrinterEnable
        /// </remarks>
        public bool PrinterEnable { get; set; }

        /// <summary>
        /// Optimierer ist vorhanden
        /// </summary>
        /// <remarks>
        /// Symbole: OptimizerEnable
        /// </remarks>
        public bool OptimizerEnable { get; set; }

        /// <summary>
        /// Testdruck aller Einzelstickermodi
        /// </summary>
        /// <remarks>
        /// Symbole: PrintingTest
        /// </remarks>
        public bool PrintingTest { get; set; }

        /// <summary>
        /// Stripbearbeitungsreihenfolge
        /// </summary>
        /// <remarks>
        /// Symbole: OrderOfStripProcessing
        /// </remarks>
        public bool OrderOfStripProcessing { get; set; }

        /// <summary>
        /// Querschnittbearbeitungsreihenfolge
        /// </summary>
        /// <remarks>
        /// Symbole: OrderOfCrossheadProcessing
        /// </remarks>
        public bool OrderOfCrossheadProcessing { get; set; }

        /// <summary>
        /// Iconauswahl einblenden
        /// </summary>
        /// <remarks>
        /// Symbole: ShowSizer
        /// </remarks>
        public bool ShowSizer { get; set; }

        /// <summary>
        /// Automatischer Sprung zum nächsten Schnittplan
        /// </summary>
        /// <remarks>
        /// Symbole: AutomaticJumpToNextPlan
        /// </remarks>
        public bool AutomaticJumpToNextPlan { get; set; }

        /// <summary>
        /// Pfadname Beschriftungsliste Querschnitteinheit
        /// </summary>
        /// <remarks>
        /// Symbole: ScoringUnitInfoFilePathName
        /// </remarks>
        public string ScoringUnitInfoFilePathName { get; set; }

        /// <summary>
        /// Master selektiertes Material
        /// </summary>
        public string CurrentMaterial { get; set; }

        /// <summary>
        /// 0-->Materialauswahl inaktiv, 1-->Materialauswahl aktiv
        /// </summary>
        public bool TechdataSelection { get; set; }

        /// <summary>
        /// Pfadname Sicherungsordner
        /// </summary>
        /// <remarks>
        /// Symbole: BackupPath
        /// </remarks>
        public string BackupPath { get; set; }

        /// <summary>
        /// Imprägnierung
        /// </summary>
        public string CurrentPostforming { get; set; }

        /// <summary>
        /// Imprägnierung Materialauswahl
        /// </summary>
        public bool PostformingDataSelection { get; set; }

        /// <summary>
        /// Eindringtiefe des Querschnittschnittes
        /// </summary>
        public double ScoringDepth { get; set; }

        /// <summary>
        /// Minmale Streifenbreite für automatischen Drehtisch
        /// </summary>
        public double MinimumWidthForAutoTurnTable { get; set; }

        /// <summary>
        /// Wegwerfeinheit 
        /// </summary>
        public double WasteFlapWidth { get; set; }

        /// <summary>
        /// Entstapelförderer
        /// </summary>
        /// <remarks>
        /// Symbole: DestackingConveyorWidth
        /// </remarks>
        public double DestackingConveyorWidth { get; set; }

        /// <summary>
        /// Reststreifen Schreddern aktiv
        /// </summary>
        /// <remarks>
        /// Symbole: WasteShreddingActive
        /// </remarks>
        public bool WasteShreddingActive { get; set; }

        /// <summary>
        /// Trimmung auch bei erkanntem Einzelschnitt durchführen
        /// </summary>
        /// <remarks>
        /// Symbole: TrimmingMustAlwaysIsUsed
        /// </remarks>
        public bool ForceTrimming { get; set; }

        /// <summary>
        /// Defaults to true in SetDefault, while most flags in this class start false.
        /// </summary>
        public bool PlanCopyEnable { get; set; }

        /// <summary>
        /// Schneideverzögerung
        /// </summary>
        /// <remarks>
        /// Symbole: ToasterDelay
        /// </remarks>
        public int ToasterDelay { get; set; }

        /// <summary>
        /// Technologie auf Manual setzen
        /// </summary>
        /// <remarks>
        /// Symbole: bResetTechDataToManual
        /// </remarks>
        public bool ResetTechDataToManual { get; set; }

        /// <summary>
        /// Runs SetDefault, so a new instance already holds the defaults and a BackupPath.
        /// Constructing this type therefore needs ConfigHelper.Instance and the "AppName" phrase to
        /// be usable.
        /// </summary>
        public ParamSettings()
        {
            SetDefault();
        }

        /// <summary>
        /// A new instance and a reset get the same values, because the constructor calls this
        /// method. Properties not assigned here keep their current value on a reset.
        /// </summary>
        public void SetDefault()
        {
            // Blade width 5.0 and diameter 100.0 are the only nonzero length defaults. All other
            // lengths, offsets and plate counts start at 0.0.
            SawbladeWidth = 5.0;
            SawbladeOverhang = 0.0;
            SawbladeDiameter = 100.0;
            SawbladeHeight = 0.0;
            GaugeCorrection = 0.0;
            LiftingTableCalibrateMass = 0.0;
            LiftingTablePreStopPoint = 0.0;
            TrimMeasure = 0.0;
            ZeroPointOffset = 0.0;
            LowerCriticalMass = 0.0;
            UpperCriticalMass = 0.0;
            NumberPlatesSideBySide = 0.0;
            NumberPlatesOverEachOther = 0.0;
            TensionCutOut= 0.0;         
            ChippingEnabled = false;    
            TensionfreeType = false;    
            MaxRestTensionfree = 0.0;   
            EdgeOfTensionfreeImersion = 0.0;
            CuttingHeightController = false;
            // Units default to millimetres.
            UnitIsMillimeter = true;
            CutPlansSetZeroPoint = false;
            CutPlansRemainingPieceBack = false;
            NotConfirm = false;
            // PrinterEnable, ShowSizer, TechdataSelection, PostformingDataSelection,
            // PlanCopyEnable, WasteShreddingActive and ResetTechDataToManual default to true.
            // Every other flag defaults to false.
            PrinterEnable = true;
            OptimizerEnable = false;
            PrintingTest = false;
            OrderOfStripProcessing = false;
            OrderOfCrossheadProcessing = false;
            ShowSizer = true;
            AutomaticJumpToNextPlan = false;
            ScoringUnitInfoFilePathName = "";
            CurrentMaterial = "";
            // Material selection starts active while CurrentMaterial is an empty string rather
            // than null. CurrentPostforming and PostformingDataSelection below follow the same
            // pattern.
            TechdataSelection = true;
            CurrentPostforming = "";
            PostformingDataSelection = true;
            PlanCopyEnable = true;
            MinimumWidthForAutoTurnTable = 0.0;
            WasteFlapWidth = 0.0;
            WasteShreddingActive = true;
            ForceTrimming = false;
            ToasterDelay = 10;
            this.ResetTechDataToManual = true;

            // SpecialFolder.Personal is the current user's Documents folder, so the default backup
            // folder differs per Windows user.
            string myDocumentsPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            // Built once, at reset time, by joining three parts with backslashes:
            // <Documents>\<Manufacturer>\<AppName>. The folder is not created here. A later change
            // to the manufacturer or the phrase does not update this value until the next reset.
            this.BackupPath = $"{myDocumentsPath}\\{ConfigHelper.Instance.Manufacturer}\\{Phrase2String.GetString("AppName")}";
        }
    }
}
