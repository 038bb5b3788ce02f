using Soldetia.PC7000.BusinessLogic.Interface.WFCommands;
using Soldetia.PC7000.Service.Interface;
using Soldetia.Shared.Common.DynamicProperties;
using Soldetia.Shared.WPF.Lib.Settings;
using Soldetia.Shared.WPF.Lib.ViewModel;
using TechnologyDataBaseModel = Soldetia.PC7000.Service.Interface.TechnologyDataBaseModel;

namespace Soldetia.PC7000.BusinessLogic.Interface.WorkFlow
{
    /// <summary>
    /// The application's entry point to the machine workflow. It handles the connection,
    /// calibration, feeding, turntable and saw-axis commands, and the shared property store.
    /// </summary>
    public interface IWorkFlowService
    {
        void Initialize();
        void Terminate();

        void StopCurrentWorkflow();

        /// <summary>
        /// Connects to the machine controller at the given address; the refresh, wait and timeout
        /// values are passed on as they are.
        /// </summary>
        void Connect(short port, string ipAddress, int waitPingTime, int readRefreshTime, bool eventNotification, int writeRefreshTime, bool checkValueWritten,bool writeCommandBlock, int waitTimeout, string configHardware);
        void Disconnect();
        void CheckConnection();

        void Startup();
        void ShutDown();

        void SetAbsoluteMeasure();
        void SetChainMeasure();
        
        void SendOutputMessage(string msg, bool async = false);
        /// <summary>
        /// A raw write of a page and command with up to six numeric values and one string; any
        /// value not passed is sent as 0 or null.
        /// </summary>
        void WriteValues(uint page, uint command, double value, double value1 = 0, double value2 = 0, double value3 = 0, double value4 = 0, double value5 = 0, string value6 = null);



        /// <summary>
        /// Set States for bottom Softkeys in cutting pages
        /// </summary>
        /// <param name="state">Toggle, 2-State or 3-State for embedded button groups
        ///                     if more than one button is Checked the groupstate will be undefined/invalid.</param>
        /// <param name="softkeyNr">Unique Name of a bottom Button in a cutting page</param>
        /// <param name="value">IsChecked state for button1 </param>
        void SetSoftkeyValues(SoftkeyState state, int softkeyNr, bool value = false, bool value2 = false, bool value3 = false);

        void SetTrimMeasure();
        void TrimMeasureValueUpdate();

        void SetMitercutCalibrate();
        void SetMitercutCorrection();
        void PageChanged();

        void SetCalibrateMaterialSlider(double calibrateMass, double gaugeCorrection);
        void SetCalibrateLiftingTable(double calibrateMass, bool calibrate);
        void SetCalibrateLiftingTable(double calibrateMass, double switchOver, double preSwitchOver, bool calibrate);
        void SetCalibrateSwitchValues(double switchOver, double switchOverNut, double preSwitchOver);
        void SetCalibrateMass(double sawOverhangCalibrateMass);
        void CalibrateSawbladeOverhangUpdate(double updateValue, double sawBladeDiameter, double sawBladeDiameterCorrection);
        void SetScoringUnitValues(double axis, double depth);
        void CalibrateScoringUnitDepth();
        void CalibrateScoringUnitAxis();
        void SetBoardLengthForLateralPresser(double length);
        void InitializeTensionfreeImersion(bool yes);
        void Break();
        void SetParamCuttingHeight(int cuttingHeight);
        void SetJutOutValue(double sawJutOutValue);
        void SetParamScratchDepthValue(double value);
        void SetCutterType(CutterTyp cutterType);
        void SetScoreAndPlateParams(ParamSelection selection, bool scorerEnable, CutterTyp cutterType, bool passThrough, FeedTyp feedTyp);

        void VacuumFeedSetParam(double width, double length, double thickness, int placeNr, int count, bool turnPlate);
        void VacuumFeedSetParam(double width, double length, int numberOfPlates, int machineNr = 0);
        void FeedSetParams(FeedParams param);
        void VacuumFeedStart(bool start);
        void VacuumFeedStop();
        void VacuumFeedAbort();
        void VacuumFeedDeleteStack();
        void VacuumFeedPalletValue(int value);

        void WarehouseFeedSetParam(double width, double length, int numberOfPlates, double thickness);
        void WarehouseFeedStart(bool start);

        void LiftingTablePalletValue(int value);

        void LiftingTableCalibratePage();

        void LiftingTableStop();

        void LiftingTableUnload();

        void LiftingTableSetParam(double height, double width, double length, double thickness = 0);

        void MoveMaterialSlider(Move move);

        void TimerMoveSlider(double targetvalue);
        /// <summary>
        /// Movetime calculation for sawwagon to the targetvalue with elapsed time.
        /// </summary>
        /// <param name="targetsawwagonvalue"></param>
        /// <param name="rightToLeft">if right moved "true" when left or forward moved "false"</param>
        void TimerMoveSawWagon(double targetsawwagonvalue, bool rightToLeft);

        /// <summary>
        /// Movetime calculation for sawwagon to the targetvalue with elapsed time. Sawwagon action is simulated by timer to avoid time based tests
        /// </summary>
        /// <param name="targetsawwagonvalue"></param>
        /// <param name="rightToLeft">if right moved "true" when left or forward moved "false"</param>
        void TimerMoveSawWagonDemo(double targetsawwagonvalue, bool rightToLeft);

        bool OnMovingSlider { get; set; }

        void ResetStatistics(int name);

        void SetDiagnosisActive(bool value);

        void SetTechData(TechData techData);

        void UpdateTechData(TechnologyDataBaseModel.MaterialData materialData);

        void UpdateTechData(TechnologyDataBaseModel.Material material);

        void SetPostformingData(PostformingDataSettings postforming);

        void UpdatePostformingData(PostformingDataSettings postforming);

        void LastCut(bool lastCut, bool leftOver);

        /// <summary>
        /// The plate length and width default to 0 when the caller does not pass the plate size.
        /// </summary>
        void TurnTable(bool value, double plateLengthForTable =0, double plateWidthForTable = 0.0, bool lastTurning = false);

        /// <summary>
        /// Turn table back side movement when move forward switch deactivated.
        /// </summary>
        /// <param name="value">On when true</param>
        /// <param name="lastTurning">Last turning when true</param>
        void TurnTableBack(bool value, double plateLengthForTable = 0, double plateWidthForTable = 0.0, bool lastTurning = false);

        /// <summary>
        /// Turn table back side movement when move forward switch deactivated SYSTEM REMAINDER CUT.
        /// </summary>
        /// <param name="value">On when true.</param>
        /// <param name="lastTurning">Last turning when true.</param>
        /// <param name="plateLengthForTable">The length of plate for the turntable</param>
        /// <param name="plateWidthForTable">The width of plate for the turntable</param>
        void TurnTableBackRemainderCut(bool value, double plateLengthForTable = 0, double plateWidthForTable = 0.0, bool lastTurning = false);

        /// <summary>
        /// Turn table back side movement when move forward switch deactivated in Remainder Cut when Systemwise is not activated
        /// </summary>
        /// <param name="value">On when true</param>
        /// <param name="plateLengthForTable">The length of plate for the turntable</param>
        /// <param name="plateWidthForTable">The width of plate for the turntable</param>
        /// <param name="lastTurning">Last turning when true.</param>
        void TurnTableRemainderCut(bool value, double plateLengthForTable = 0, double plateWidthForTable = 0.0, bool lastTurning = false);

        void PushOutAfterCut(bool value);

        void OverStandingTopLayer(bool value);

        void TurnTableAfterPlan(bool value);

        void TurnTableLsQks(bool value);

        void TurnTableExValue(int value);

        void SetWarehouseCommand(Warehouse selection, bool value);
            
        void SetSawAxisData(SawAxisData selection, double value, bool used = true);

        void SetSawAxisStart(SawAxisData selection);

        void SetSawAxisParameter(SawAxisData selection, double refValue, double differenceMeasure, double correctionStop, double toleranceWindow);

        void SetSawAxisReferenceStart(SawAxisData selection);

        void SetPlanData(double length, double width, double thickness);


        /// <summary>
        /// InitializeWorkflow prepares the command and ExecuteWorkflow runs it; the concrete
        /// command type decides which workflow is used.
        /// </summary>
        void InitializeWorkflow(BaseWorkflowCommand cmd);
        void ExecuteWorkflow(BaseWorkflowCommand cmd);

        bool WorkflowInProcess();

        /// <summary>
        /// Values are untyped objects, so a caller that reads one must cast it to the type that was
        /// written under the same key.
        /// </summary>
        void SetPropertyValue(PropDefinition key,object val);
        object GetPropertyValue(PropDefinition key);

        /// <summary>
        /// The callback type must match the stored value type for the key, or the registration does
        /// not apply.
        /// </summary>
        void RegisterOnChanged<TPropType>(PropDefinition property, DynamicPropertyChangedCallback<WorkFlowViewModel, TPropType> callBack);
        void UnregisterOnChanged<TPropType>(PropDefinition property, DynamicPropertyChangedCallback<WorkFlowViewModel, TPropType> callBack);
    }

    public enum Move
    {
        Stop = 0,
        Forward,
        Backward,
        FastBackward,
        FastForward
    };

    /// <summary>
    /// Bit flags; SawAxisAll combines all three axes as 7.
    /// </summary>
    public enum SawAxisData
    {
        SawAxisLineal = 1,
        SawAxis1 = 2,
        SawAxis2 = 4,
        SawAxisAll = (SawAxisLineal | SawAxis1 | SawAxis2)
    };

    public enum SoftkeyState
    {
        Toggle = 1,
        TwoState = 2,
        ThreeState = 3,
    }

    public enum Warehouse
    {
        StopData = 0,
        RemainderBackAfterCut = 1,
        Active = 2,
        PlanWithRemainderBack = 3,
        StateWaitForData = 4,
    }
}
