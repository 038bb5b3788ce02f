/*
 * Integer command codes for each machine page, grouped into one class per page, all but one
 * deriving from Commands. Numbering restarts at 101 in every command class, so the same number
 * means different things in different classes and only makes sense together with the page it is
 * written for. ProgrammingValue stands apart as a set of single-bit values that can be ORed
 * together without overlapping.
 */
namespace Soldetia.PC7000.Driver.Interface.Definitions
{
    public class NutProgrammingCommands : Commands
    {
        public const int TrimmingMeasure = 101;
        public const int MaterialSlideSetPointWithCut = 102;
        public const int MaterialSlideSetPoint = 103;
        public const int MaterialSlideSetPointWithRabbet = 104; //Falzvorgabe
        public const int Scrolling = 105;
        public const int LiftingTable = 106;
        public const int ProgramChanged = 107;
        public const int NextStepIsCut = 108;

        //page 16 Halbautomatik
        public const int CutFinishedSeen = 201;
        /// <summary>
        /// A second block starting at 201 keeps these codes apart from the 101–108 range above in
        /// the same class.
        /// </summary>
        public const int ScrollingFinished = 202; // weiterdirigieren
        public const int PressureBarDown = 203;
    }

    public class GrooveProgrammingCommands : Commands
    {
        public const int TrimmingMeasure = 101;
    }

    public class ParamProgrammingCommands : Commands
    {
        public const int GaugeCorrectionValue = 101;
        public const int TrimmingMeasureValue = 102;
        public const int CuttingHeightEnable = 103; // Schnitthöhe manuell/automatisch
        public const int SawbladeJutout = 104;
        public const int CalibrateSawblade = 105; // Sägeblattüberstand eingelernt
        /// <summary>
        /// 106 is not assigned in this class; the numbering jumps from 105 to 107.
        /// </summary>
        public const int CalibrateSawbladeCutouts = 107; // Sägeblattüberstand mit Ausklinkungen eingelernt
        

    }

    /// <summary>
    /// Each value is a distinct power of two, so combinations stay decodable: AbsoluteMeasure |
    /// ReCut gives 2 + 8 = 10, and 10 &amp; ChainMeasure gives 0.
    /// </summary>
    public class ProgrammingValue
    {
        public const int SeparationCut = 1;
        public const int AbsoluteMeasure = 2;
        public const int ChainMeasure = 4;
        public const int ReCut = 8;
    }

    public class CalibrateMaterialSliderCommands : Commands
    {
        public const int CalMaterialSlider = 101;
        public const int CalGaugeCorrection = 102;
        public const int CalMasterAxis = 103; // Kalibrierung Anlagemesser Master
        public const int CalSlaveAxis = 104; // Kalibrierung Anlagemesser Slave
        
    }

    public class CalibrateSawbladeOverhangCommands : Commands
    {
        public const int CalSwitchOver = 101; // Messersystem anwählen
        public const int CalCutOffPoint = 102; // Schnittbeginn festlegen
        public const int CalAxisParameter = 103; // X-Achsparameter einlernen
        public const int CalAxisParameterRadius = 104; // X-Achsparameter einlernen Radius
    }

    public class CalibrateLiftingTableCommands : Commands
    {
        /// <summary>
        /// Names and values match CalibrateSawbladeOverhangCommands one for one, so which
        /// calibration a code reaches depends on the page it is sent with.
        /// </summary>
        public const int CalSwitchOver = 101; // Messersystem anwählen
        public const int CalCutOffPoint = 102; // Schnittbeginn festlegen
        public const int CalAxisParameter = 103; // Palette auflegen
    }

    public class CalibrateScoringUnitCommands : Commands
    {
        public const int CalScoringAxis = 101; // Kalibrierung X-Achse
        public const int CalScoringDepth = 102; // Kalibrierung Eindringtiefe
        public const int SetAxisParameter = 103; // X-Achsparameter einlernen
        public const int SetDepthParameter = 104; // Eindringtiefe einlernen
    }
}
