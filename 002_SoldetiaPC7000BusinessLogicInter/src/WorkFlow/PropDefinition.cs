/*
 * Lists the keys that name workflow data properties. BaseWorkflowCommand keeps one as its status
 * key, and IWorkFlowService reads, writes and watches property values by these keys. Every member
 * has an explicit number, and the declaration order doesn't follow the numbers. Only the numbers
 * count: moving a line changes nothing, but changing a number changes every cast or comparison
 * made with it. No two members share a number, so each value maps back to one name. The highest is
 * 168, and some numbers in between, such as 26 to 28 and 114 to 118, belong to no member.
 */
namespace Soldetia.PC7000.BusinessLogic.Interface.WorkFlow
{
    /// <summary>
    /// The <see langword="enum"/> definition for all workflow data properties
    /// </summary>
    public enum PropDefinition
    {
        /// <summary>
        /// MainWindow has 0, the default of an uninitialized PropDefinition field, so an unset key
        /// reads as MainWindow.
        /// </summary>
        MainWindow = 0,
        StatusbarMsg = 1,
        EnableMsgConfirm = 2,
        ViewbarMsg = 3,
        MeasureViewbarMsg = 4,
        SplashscreenState = 5,
        LoginState = 6,
        LoginAction = 7,
        LoginName = 8,
        LoginPassword = 9,
        ChangePassword = 10,
        UserRole = 11,
        UserExpire = 12,
        UserExpireNumber = 13,
        PosibileCuttings = 14,
        OptimizationResults = 15,
        Optimize = 16,
        OptimizeState = 17,
        WantedCuttings = 18,
        WorkflowStatus = 19,
        WorkflowState = 20,
        GoodPartsNumber = 21,
        ScrapNumber = 22,
        PressedKey = 23,
        NetworkActivity = 24,
        Shortcut = 25,

        /// <summary>
        /// 26, 27, 28 and 32 are skipped here. A new member must take a number not already used
        /// anywhere in the list.
        /// </summary>
        BackBtnMode = 29,
        BackBtnContent = 30,
        Workflow = 31,
        Interruption = 33,
        InterruptionClear = 34,
        WorkflowMsgMode = 35,
        DesignActive = 36,
        CheckGoodPartsNumberActive = 37,
        CheckGoodPartsNumberState = 38,
        /// <summary>
        /// Declared out of numeric order: 62 to 65 sit between 38 and 39.
        /// </summary>
        JobNameState = 62,
        JobName = 63,
        JobExchange = 64,
        JobHasErrors = 65,
        GoodPartsView = 39,
        SaveGoodPartState = 40,
        Statistics = 41,
        StatisticsPlan = 42,
        StatisticsCut = 43,
        StatisticsHourly = 44,
        TimerState = 45,
        VacuumLifterPressure = 46,
        StripControlState = 47,
        EmergencyStopState = 49,
        BarcodeReaderInstalled = 50,
        SlidePosition = 51,
        PressurePosition = 52,
        LoginCompletedCount = 53,
        OutputMaterialSlider = 54,
        /// <summary>
        /// 151 is placed among the 50s, and 55 follows it.
        /// </summary>
        MaterialNotDetected=151,
        VacuumLifterActive = 55,
        VacuumLifterState = 56,
        TopLayerPosition = 57,
        WorkflowCompleted = 58,
        WorkflowController = 59,
        MaterialSliderInUse = 60,
        FormAlignment = 61,
        MaterialManagementStatus = 66,
        VdsMode = 67,
        FeedTypeMode = 68,
        PalletMode = 69,
        SkidPalletMode = 70,
        DoubleDetectionHeightMeasure = 71,
        DuplexHeightMeasure = 72,
        DuplexLengthMeasure = 73,
        CalibrateLiftingTablePage = 74,
        CalibrateLiftingTableStep = 75,
        DuplexSawingmode = 76,
        VacuumLifterMode = 77,
        Warehouse = 78,
        WorkflowInformationMessage = 79,
        DisplayCuttingWidthDifference = 80,

        /// <summary>
        /// 86 and 93 are skipped in this block.
        /// </summary>
        TestList = 81,
        TopBoilerJobState = 82,
        BottomBoilerJobState = 83,
        TopMatSaveJobState = 84,
        BottomMatSaveJobState = 85,
        GoodPartsCountSW = 87,
        BufferJobExecute = 88,
        MaterialHeightMeasurementJobState = 89,
        BoilerSwLs = 90,
        BoilerSwTs = 91,
        FeedingState = 92,
        PusherState = 94,
        SawTableState = 95,
        CuttingUnitState = 96,
        ShuttleState = 97,
        HeightMeasureActive = 98,
        MinimumFormatWidth = 99,

        TurnTableActive = 100,
        TurnTablePosition = 101,
        TurnTableValue = 102,
        TurnTableRemainderCutActive = 103, 

        SawAxisData = 104,
        SawAxisRefValue = 105,
        SawAxisDifferenceMeasure = 106,
        SawAxisCorrectionStop = 107,
        SawAxisToleranceWindow = 108,
        PlanData = 109,
        RoundingOffMode = 110,
        SawAxisRefStart = 111,
        DesignModeActive = 112,
        FolderChanged = 113,

        /// <summary>
        /// From here to 126, each value key comes one number after its Show key, from 119/120 up to
        /// 125/126.
        /// </summary>
        ShowMinimumFormatWidthAdjustment = 119,
        MinimumFormatWidthAdjustment = 120,
       
        ShowMinimumFormatLengthAdjustment = 121,
        MinimumFormatLengthAdjustment = 122,

        ShowMaximumFormatWidthAdjustment = 123,
        MaximumFormatWidthAdjustment = 124,

        ShowMaximumFormatLengthAdjustment = 125,
        MaximumFormatLengthAdjustment = 126,

        LowerMinimumParameterEnabled = 127,
        LowerMaximumParameterEnabled = 128,

        TimeAdjustmentParameterEnabled = 129,
        AutomaticTimeAdjustmentToMoreExact = 130,

        Filter = 131,

        Language = 132,

        AutoMeasureItem = 133,
        //Transferbox im Menü anzeigen
        IsTransferboxEnabled = 134,

        IsDisplayMaxMeasureForLateralPresserEnabled = 135,
        MaxMeasureforLateralPresserEnabled = 136,
        /// <summary>
        /// 138 is declared before 137, and 139 follows 137.
        /// </summary>
        BoardLengthForLateralPresserEnabled = 138,

        IsPressButtonVisible = 137,
        PressButton =139 ,
        PressSpeed = 140,
        IsPressSpeedVisible = 141,

        UnloadAllPlatesAutomatically = 142,

        SkidHasErrors = 143,
        PusherLiftingNotChangeHeight = 144,

        IsCheckGoodPartsCountVisible = 145,

        IsDuoGoodPartsDeactivated = 146,
        GoodPartScanStarted = 147,
        GoodPartScanMode = 148,
        LastGoodPartsInSix = 149,

        //Calibrate lifting Table 
        MachineNumber = 150,

        // Statistical data  
        ChartDataPointVisibility = 152,
        /// <summary>
        /// 153 is followed by 156; no member has 154 or 155.
        /// </summary>
        ProductivityMode=153,

        MachineCameraUnloadItems = 156,

        TurnTableThreshold1 = 157,
        TurnTableThreshold2 = 158,

        MinimumIntervention = 159,
        FullCapabilityCutting = 160,

        TopLayerSkidCount = 161,

        ShowMinimumPushingPressure = 162,
        MinimumPushingPressure = 163,

        FeedingSpeed = 164,
        ShowFeedingSpeed = 165,
        WarehouseStatus = 166,

        TopLayerTwist = 167,
        /// <summary>
        /// The highest value in use; the next free number above all members is 169.
        /// </summary>
        BottomLayerTwist = 168,
    }
}
