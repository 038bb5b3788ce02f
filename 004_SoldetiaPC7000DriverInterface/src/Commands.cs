/*
 * Gives integer codes to commands as named constants. Commands holds the shared codes, all from 1
 * to 99. Each derived class adds its own codes from 101 up and inherits the shared ones, so
 * MiterCutCommands.CutFinished is 22. The same number names different commands in different
 * classes: 101 is MaterialSlideSetPoint in SingleCutCommands but TrimmingMeasure in
 * StripeProgrammingCommands. A raw code can therefore only be read together with the class it
 * belongs to.
 */
namespace Soldetia.PC7000.Driver.Interface
{
    /// <summary>
    /// The shared numbers leave gaps, 26 and 35 among them. No derived class uses a value below
    /// 101, so a new shared code up to 99 cannot collide with a mode-specific one.
    /// </summary>
    public class Commands
    {
        public const int PositioningStop = 1;
        public const int ProgramBreak = 2;
        public const int ProgramEnd = 3;
        public const int DiagnosisOpened = 4;
        public const int DiagnosisClosed = 5;
        public const int CuttingheightSteps = 6;
        public const int LabelPrinter = 7;
        public const int ResetStatisticCounter1 = 8;
        public const int ResetStatisticCounter2 = 9;
        public const int ResetStatisticCounter3 = 10;
        public const int ResetStatisticCounter4 = 11;
        public const int ResetStatisticCounter5 = 12;
        public const int LiftTable = 13;
        public const int PostForming = 14;
        /// <summary>
        /// Differs from LabelPrinter (7) only in letter case. C# identifiers are case-sensitive, so
        /// these are two constants with different values, and code must use the exact spelling of
        /// the one it means.
        /// </summary>
        public const int Labelprinter = 15;
        public const int LeaveOptimization = 16;
        public const int DeleteNextMeasure = 17;
        public const int LiftTableWindow18 = 18;
        public const int LiftTableWindow19 = 19;
        public const int Generally = 20;
        public const int LabelPrinterPrintSeen = 21;
        public const int CutFinished = 22;
        public const int PressureBarDownSeen = 23;
        public const int StripeNumber = 24;
        public const int TechnologyDataBase = 25;
        public const int MaterialSliderCanNegativ = 27;
        public const int MaterialSliderErrorSeen = 28;
        public const int SawBladeDeviation = 29;
        public const int Controller30 = 30;
        public const int Controller31 = 31;
        public const int Controller32 = 32;
        public const int WatchdogDiagnosis = 33;
        public const int ActivateScoring = 34;
        public const int MiterCuts = 36;
        public const int CuttingheightStepsDigit = 39;
        public const int VacuumFeedManualSize = 41;
        public const int LiftingTableUnload = 43;
        public const int TechnologyDataBaseScoringblade = 44;
        public const int VacuumFeedManualPlateCount = 45;
        public const int VacuumFeedManualPlateCountEx = 46;
        public const int VacuumFeedManualStart = 47;
        public const int RemainderCuts = 48;
        public const int CuttingOrder = 49;
        public const int Cut = 50;
        public const int WarehouseArt = 51;
        public const int KeyPressed = 52;
        public const int AutoTieded = 53;
        public const int GaugeCorrection = 54;
        public const int TechnologyDataBaseEx = 58;
        public const int SawAxisData = 60;
        public const int SawAxisRefParams = 61;
        public const int SawAxisRefStart = 62;
        public const int SawAxisStart = 63;
        public const int LiftingTableCrosswise = 70;
        public const int WarehouseFeedManualStart = 75;

        public const int SetSawbladeParams = 80;

        public const int SetOnlyPage = 98;
        /// <summary>
        /// 99 is the largest shared code.
        /// </summary>
        public const int ShutDown = 99;
    }

    public class SingleCutCommands : Commands
    {
        public const int MaterialSlideSetPoint = 101;
        public const int LiftingTable = 102;
    }

    public class StripeProgrammingCommands : Commands
    {
        public const int TrimmingMeasure = 101;
        public const int MaterialSlideSetPoint = 102;
        public const int LiftingTable = 103;
        /// <summary>
        /// Same value as BoardlengthOkForLateralPresser in PlanProcessProgrammingCommands.
        /// </summary>
        public const int Boardlength = 119;
        /// <summary>
        /// CutFinishedSeen is 201 here, as in PlanProcessProgrammingCommands and
        /// FormatProgrammingCommands. MiterCutCommands and CutoutCommands give 201 the name
        /// XPressureBarDownSeen instead.
        /// </summary>
        public const int CutFinishedSeen = 201;
    }

    public class MiterCutCommands : Commands
    {
        /// <summary>
        /// MaterialSlideSetPoint is 101 here and in SingleCutCommands, CutoutCommands and
        /// PlanProcessProgrammingCommands, but 102 in StripeProgrammingCommands.
        /// </summary>
        public const int MaterialSlideSetPoint = 101;
        public const int Calibrate = 102;
        public const int Correction = 103;
        public const int XPressureBarDownSeen = 201;

        /// <summary>
        /// 254 is CorrectionAxis here and in CutoutCommands, and CorrectAxis in
        /// FormatProgrammingCommands.
        /// </summary>
        public const int CorrectionAxis = 254;
    }

    public class CutoutCommands : Commands
    {
        public const int MaterialSlideSetPoint = 101;
        public const int IncrementCorrection = 102;
        public const int Interrupt = 103;
        public const int SawbladeDiameter = 104;
        public const int ChangeDirection = 105;
        public const int AbsolutCorrection = 106;
        public const int XPressureBarDownSeen = 201;

        public const int CorrectionAxis = 254;
    }

    /// <summary>
    /// Constants are not in numeric order: 204 and 205 are declared after 208.
    /// </summary>
    public class PlanProcessProgrammingCommands : Commands
    {
        public const int MaterialSlideSetPoint = 101;
        public const int StripeSequenceEnd = 103;
        /// <summary>
        /// LiftingTable has a different value in each class that declares it: 102 for single cut,
        /// 103 for stripe programming and 105 here.
        /// </summary>
        public const int LiftingTable = 105;
        public const int WasteElement = 106;
        public const int PlanProcessingStart = 108;
        public const int FeedControl = 113;
        public const int TurnTable = 114;
        public const int FeedControlDeleteStack = 115;
        public const int FeedControlCancelFromInput = 116;
        public const int TurnTableLsQks = 117;
        public const int PlanProcessingEnd = 118;
        public const int BoardlengthOkForLateralPresser = 119;
        public const int ChippingCut = 122;
        public const int LastCut = 124;
        public const int NextMeasure = 125;
        public const int CuttingLength = 126;
        public const int PreLastCut = 127;
        public const int ScoreAndPlateParams = 134;
        public const int CutterTyp = 135;
        public const int StripeDimension = 137;
        /// <summary>
        /// Shares 126 with CuttingLength. The two cannot both be case labels in one switch, because
        /// the compiler rejects a duplicate label, and an incoming 126 matches either name.
        /// </summary>
        public const int ForPLCPlateLength = 126;
        public const int WarehouseStopData = 145;
        public const int TurnTableExValue = 149;
        public const int WarehouseRemainderBackAfterCut = 150;
        public const int WarehouseActive = 153;
        public const int TrimmMeasureWidth = 154;
        public const int WarehousePlanWithRemainderBack = 155;
        public const int PostProcessing = 160;
        public const int FeedControlAbort = 161;
        public const int TrimmingItem = 162;
        public const int SetPlanData = 170;
        public const int WasteFlipOpen = 171;
        public const int OverStandingTopLayer = 180;
        public const int TurnTableAfterRemainderCut = 181;
        public const int PushOutAfterCut = 182;
        public const int CutFinishedSeen = 201;

        public const int TensionfreeCutType1 = 203;
        public const int VacuumFeedPalletCount = 207;
        public const int LastTensionCut = 208;

        public const int LastTensionImersion = 204;
        public const int PlanWithTensionfreeImersion = 205;
        public const int WarehouseStateWaitForData = 218;
    }

}
