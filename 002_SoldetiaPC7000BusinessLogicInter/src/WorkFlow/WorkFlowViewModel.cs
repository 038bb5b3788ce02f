/*
 * Stores a fixed set of named values, each held by a public DynamicProperty field built from a
 * WorkflowBaseVars name and a default, and read or written through a matching typed property that
 * passes this instance to the field's Get or Set. The constructor then files those same field
 * objects in a dictionary keyed by PropDefinition, so code that only knows a definition can reach
 * a value through GetProperty, SetPropertyValue and GetPropertyValue, which hand the actual read
 * or write to Extender.Global. C# runs the field initializers before the constructor body, so
 * every object put in the dictionary already exists. AddDynamicProperty can append more entries
 * after construction. Key-based writes to the heartbeat definition are dropped, and unknown keys
 * give null on read and are ignored on write.
 */
using System.Collections.Generic;
using System.Dynamic;
using Soldetia.PC7000.Service.Interface.TechnologyDataBaseModel;
using Soldetia.Shared.Common.DynamicProperties;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.WPF.Lib.Settings;


// ReSharper disable once CheckNamespace
namespace Soldetia.PC7000.BusinessLogic.Interface.WorkFlow
{
    /// <summary>
    /// Each value appears twice: once as a public DynamicProperty field plus typed wrapper, and
    /// once as an entry in _propertyBag, so typed code and key-based code meet at the same field
    /// object.
    /// </summary>
    public class WorkFlowViewModel
    {
        /// <summary>
        /// Maps each PropDefinition to its DynamicProperty, filled in the constructor and extended
        /// by AddDynamicProperty. Lookup relies on PropDefinition's equality and hash code.
        /// Dictionary.Add throws ArgumentException when a key already present is added again, so
        /// one definition can back only one property, and a null key throws ArgumentNullException
        /// on both Add and TryGetValue.
        /// </summary>
        private readonly Dictionary<PropDefinition, DynamicProperty> _propertyBag =
            new Dictionary<PropDefinition, DynamicProperty>();

        /// <summary>
        /// Instance field, not static, so each WorkFlowViewModel builds its own DynamicProperty
        /// objects; the name comes from WorkflowBaseVars.Heartbeat.Name and the default is 0. The
        /// same shape repeats for every value below: a field created from a WorkflowBaseVars name
        /// and a default, then a typed property that forwards to it.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, uint> HeartbeatProperty = new DynamicProperty<WorkFlowViewModel, uint>(WorkflowBaseVars.Heartbeat.Name, 0);
        /// <summary>
        /// Writes by key for the heartbeat definition are discarded by SetPropertyValue, so this
        /// setter and SetPropertyValue(DynamicProperty, object) with HeartbeatProperty are the
        /// routes in this class that change the value.
        /// </summary>
        public uint Heartbeat
        {
            // Reads through the HeartbeatProperty field as it is now; the field is public and not
            // readonly, so if it is reassigned this getter follows the new object while
            // _propertyBag keeps the one registered in the constructor.
            get { return HeartbeatProperty.Get(this); }
            set { HeartbeatProperty.Set(this, value); }
        }

        /// <summary>
        /// Bool with default false; it is the first entry the constructor registers, but dictionary
        /// lookups do not depend on insertion order.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, bool> EmergencyProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.Emergency.Name, false);
        public bool Emergency
        {
            get { return EmergencyProperty.Get(this); }
            set { EmergencyProperty.Set(this, value); }
        }

        /// <summary>
        /// Held as a bool with default false, not as a number, so the typed setter accepts only
        /// true or false.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, bool> EngineHourProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.EngineHour.Name, false);
        public bool EngineHour
        {
            get { return EngineHourProperty.Get(this); }
            set { EngineHourProperty.Set(this, value); }
        }

        /// <summary>
        /// Double with default 0. When this value is written by key, the object argument reaches
        /// Extender.Global without any type check or conversion in this class.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, double> CurrentValueProperty = new DynamicProperty<WorkFlowViewModel, double>(WorkflowBaseVars.CurrentValue.Name, 0);
        public double CurrentValue
        {
            get { return CurrentValueProperty.Get(this); }
            set { CurrentValueProperty.Set(this, value); }
        }

        /// <summary>
        /// Starts at 1 rather than 0 like most doubles here, so a freshly built model reports
        /// DigitsPerResolution as 1.0 before anything writes it.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, double> DigitsPerResolutionProperty = new DynamicProperty<WorkFlowViewModel, double>(WorkflowBaseVars.DigitsPerResolution.Name, 1);
        public double DigitsPerResolution
        {
            get { return DigitsPerResolutionProperty.Get(this); }
            set { DigitsPerResolutionProperty.Set(this, value); }
        }

        /// <summary>
        /// First of five CutHeight values: this double, then three bool switches defaulting to
        /// false and a short step count.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, double> CutHeightProperty = new DynamicProperty<WorkFlowViewModel, double>(WorkflowBaseVars.CutHeight.Name, 0);
        public double CutHeight
        {
            get { return CutHeightProperty.Get(this); }
            set { CutHeightProperty.Set(this, value); }
        }

        /// <summary>
        /// CutHeightEnable and CutHeightControlEnable are separate bools with separate keys;
        /// writing one leaves the other unchanged.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, bool> CutHeightEnableProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.CutHeightEnable.Name, false);
        public bool CutHeightEnable
        {
            get { return CutHeightEnableProperty.Get(this); }
            set { CutHeightEnableProperty.Set(this, value); }
        }

        public DynamicProperty<WorkFlowViewModel, bool> CutHeightControlEnableProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.CutHeightControlEnable.Name, false);
        public bool CutHeightControlEnable
        {
            get { return CutHeightControlEnableProperty.Get(this); }
            set { CutHeightControlEnableProperty.Set(this, value); }
        }

        /// <summary>
        /// Bool default false, registered under WorkflowBaseVars.CutHeightOptimization.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, bool> CutHeightOptimizationProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.CutHeightOptimization.Name, false);
        public bool CutHeightOptimization
        {
            get { return CutHeightOptimizationProperty.Get(this); }
            set { CutHeightOptimizationProperty.Set(this, value); }
        }

        /// <summary>
        /// Short with default 1, one of the few non-zero defaults; the typed setter limits it to
        /// the short range -32768 to 32767.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, short> CutHeightStepsProperty = new DynamicProperty<WorkFlowViewModel, short>(WorkflowBaseVars.CutHeightSteps.Name, 1);
        public short CutHeightSteps
        {
            get { return CutHeightStepsProperty.Get(this); }
            set { CutHeightStepsProperty.Set(this, value); }
        }

        /// <summary>
        /// Defaults to true, so SawCarriageDown reads true on a new model until something writes
        /// false.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, bool> SawCarriageDownProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.SawCarriageDown.Name, true);
        public bool SawCarriageDown
        {
            get { return SawCarriageDownProperty.Get(this); }
            set { SawCarriageDownProperty.Set(this, value); }
        }

        /// <summary>
        /// Double default 0; its enable flag is the separate bool below, and setting one does not
        /// touch the other.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, double> SawCarriageAxisProperty = new DynamicProperty<WorkFlowViewModel, double>(WorkflowBaseVars.SawCarriageAxis.Name, 0);
        public double SawCarriageAxis
        {
            get { return SawCarriageAxisProperty.Get(this); }
            set { SawCarriageAxisProperty.Set(this, value); }
        }

        public DynamicProperty<WorkFlowViewModel, bool> SawCarriageAxisEnableProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.SawCarriageAxisEnable.Name, false);
        public bool SawCarriageAxisEnable
        {
            get { return SawCarriageAxisEnableProperty.Get(this); }
            set { SawCarriageAxisEnableProperty.Set(this, value); }
        }

        /// <summary>
        /// Bool default false; the feed values that follow do not depend on it in this class.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, bool> SawCarriageFeedAvailableProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.SawCarriageFeedAvailable.Name, false);
        public bool SawCarriageFeedAvailable
        {
            get { return SawCarriageFeedAvailableProperty.Get(this); }
            set { SawCarriageFeedAvailableProperty.Set(this, value); }
        }

        /// <summary>
        /// The three feed switch values are shorts defaulting to 0, not bools, so each can hold
        /// more than two states; nothing here restricts them beyond the short range.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, short> SawCarriageFeedSwitchProperty = new DynamicProperty<WorkFlowViewModel, short>(WorkflowBaseVars.SawCarriageFeedSwitch.Name, 0);
        public short SawCarriageFeedSwitch
        {
            get { return SawCarriageFeedSwitchProperty.Get(this); }
            set { SawCarriageFeedSwitchProperty.Set(this, value); }
        }

        /// <summary>
        /// Short default 0, stored independently of SawCarriageFeedSwitch; this class does not
        /// apply it to that switch.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, short> SawCarriageFeedSwitchCorrectionProperty = new DynamicProperty<WorkFlowViewModel, short>(WorkflowBaseVars.SawCarriageFeedSwitchCorrection.Name, 0);
        public short SawCarriageFeedSwitchCorrection
        {
            get { return SawCarriageFeedSwitchCorrectionProperty.Get(this); }
            set { SawCarriageFeedSwitchCorrectionProperty.Set(this, value); }
        }

        /// <summary>
        /// Short default 0, a third switch value with its own key
        /// WorkflowBaseVars.SawCarriageFeedKeySwitch.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, short> SawCarriageFeedKeySwitchProperty = new DynamicProperty<WorkFlowViewModel, short>(WorkflowBaseVars.SawCarriageFeedKeySwitch.Name, 0);
        public short SawCarriageFeedKeySwitch
        {
            get { return SawCarriageFeedKeySwitchProperty.Get(this); }
            set { SawCarriageFeedKeySwitchProperty.Set(this, value); }
        }

        /// <summary>
        /// Uint, so the typed setter cannot take a negative value; default 0.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, uint> SawCarriageFeedSawbladeMotorCurrentProperty = new DynamicProperty<WorkFlowViewModel, uint>(WorkflowBaseVars.SawCarriageFeedSawbladeMotorCurrent.Name, 0);
        public uint SawCarriageFeedSawbladeMotorCurrent
        {
            get { return SawCarriageFeedSawbladeMotorCurrentProperty.Get(this); }
            set { SawCarriageFeedSawbladeMotorCurrentProperty.Set(this, value); }
        }

        /// <summary>
        /// Bool default false; it is not derived from the motor current above, each is written on
        /// its own.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, bool> SawCarriageFeedSawbladeOverloadedProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.SawCarriageFeedSawbladeOverloaded.Name, false);
        public bool SawCarriageFeedSawbladeOverloaded
        {
            get { return SawCarriageFeedSawbladeOverloadedProperty.Get(this); }
            set { SawCarriageFeedSawbladeOverloadedProperty.Set(this, value); }
        }

        /// <summary>
        /// Defaults to true. The spelling SawCarriageFeedSawbladeAvaiable must match the
        /// WorkflowBaseVars member used in the constructor, so renaming only one side stops the
        /// build.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, bool> SawCarriageFeedSawbladeAvaiableProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.SawCarriageFeedSawbladeAvaiable.Name, true);
        public bool SawCarriageFeedSawbladeAvaiable
        {
            get { return SawCarriageFeedSawbladeAvaiableProperty.Get(this); }
            set { SawCarriageFeedSawbladeAvaiableProperty.Set(this, value); }
        }

        /// <summary>
        /// Uint default 0, the last of the feed values.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, uint> SawCarriageFeedSawbladeControllerProperty = new DynamicProperty<WorkFlowViewModel, uint>(WorkflowBaseVars.SawCarriageFeedSawbladeController.Name, 0);
        public uint SawCarriageFeedSawbladeController
        {
            get { return SawCarriageFeedSawbladeControllerProperty.Get(this); }
            set { SawCarriageFeedSawbladeControllerProperty.Set(this, value); }
        }

        /// <summary>
        /// Bool default false, registered under WorkflowBaseVars.DesktopPanel.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, bool> DesktopPanelProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.DesktopPanel.Name, false);
        public bool DesktopPanel
        {
            get { return DesktopPanelProperty.Get(this); }
            set { DesktopPanelProperty.Set(this, value); }
        }

        /// <summary>
        /// Indicator1 and Indicator2 are independent uint values, each default 0, each with its own
        /// key.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, uint> Indicator1Property = new DynamicProperty<WorkFlowViewModel, uint>(WorkflowBaseVars.Indicator1.Name, 0);
        public uint Indicator1
        {
            get { return Indicator1Property.Get(this); }
            set { Indicator1Property.Set(this, value); }
        }

        public DynamicProperty<WorkFlowViewModel, uint> Indicator2Property = new DynamicProperty<WorkFlowViewModel, uint>(WorkflowBaseVars.Indicator2.Name, 0);
        public uint Indicator2
        {
            get { return Indicator2Property.Get(this); }
            set { Indicator2Property.Set(this, value); }
        }

        /// <summary>
        /// Double default 0, registered under WorkflowBaseVars.ForwardSpeed.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, double> ForwardSpeedProperty = new DynamicProperty<WorkFlowViewModel, double>(WorkflowBaseVars.ForwardSpeed.Name, 0);
        public double ForwardSpeed
        {
            get { return ForwardSpeedProperty.Get(this); }
            set { ForwardSpeedProperty.Set(this, value); }
        }

        /// <summary>
        /// Bool default false; LockMaterial is registered early in the constructor, next to
        /// CurrentValue.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, bool> LockMaterialProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.LockMaterial.Name, false);
        public bool LockMaterial
        {
            get { return LockMaterialProperty.Get(this); }
            set { LockMaterialProperty.Set(this, value); }
        }

        /// <summary>
        /// StartCutting, CuttingActive and CuttingFinished are three separate bools; nothing here
        /// keeps them mutually exclusive, so any combination of them can be stored.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, bool> StartCuttingProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.StartCutting.Name, false);
        public bool StartCutting
        {
            get { return StartCuttingProperty.Get(this); }
            set { StartCuttingProperty.Set(this, value); }
        }

        /// <summary>
        /// Bool default false; setting it does not reset StartCutting or CuttingFinished.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, bool> CuttingActiveProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.CuttingActive.Name, false);
        public bool CuttingActive
        {
            get { return CuttingActiveProperty.Get(this); }
            set { CuttingActiveProperty.Set(this, value); }
        }

        /// <summary>
        /// Bool default false, written independently of the other two cutting flags.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, bool> CuttingFinishedProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.CuttingFinished.Name, false);
        public bool CuttingFinished
        {
            get { return CuttingFinishedProperty.Get(this); }
            set { CuttingFinishedProperty.Set(this, value); }
        }

        /// <summary>
        /// Bool default false; TrimMeasureCalculation further down is a separate flag with its own
        /// key.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, bool> TrimMeasureProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.TrimMeasure.Name, false);
        public bool TrimMeasure
        {
            get { return TrimMeasureProperty.Get(this); }
            set { TrimMeasureProperty.Set(this, value); }
        }

        /// <summary>
        /// Bool default false, registered under WorkflowBaseVars.AutoTrimming.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, bool> AutoTrimmingProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.AutoTrimming.Name, false);
        public bool AutoTrimming
        {
            get { return AutoTrimmingProperty.Get(this); }
            set { AutoTrimmingProperty.Set(this, value); }
        }

        /// <summary>
        /// Bool default false; FormatCalculation further down is stored separately.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, bool> PlateSizeCalculatedProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.PlateSizeCalculated.Name, false);
        public bool PlateSizeCalculated
        {
            get { return PlateSizeCalculatedProperty.Get(this); }
            set { PlateSizeCalculatedProperty.Set(this, value); }
        }

        /// <summary>
        /// Start of the Acopos group: availability, error flag, an int error number, active,
        /// calibrated, halt and minus flags and a double current value, all starting at false or 0.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, bool> AcoposAvailableProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.AcoposAvailable.Name, false);
        public bool AcoposAvailable
        {
            get { return AcoposAvailableProperty.Get(this); }
            set { AcoposAvailableProperty.Set(this, value); }
        }

        /// <summary>
        /// Bool default false; writing it does not change AcoposErrorNr, and writing the number
        /// does not change this flag.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, bool> AcoposErrorProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.AcoposError.Name, false);
        public bool AcoposError
        {
            get { return AcoposErrorProperty.Get(this); }
            set { AcoposErrorProperty.Set(this, value); }
        }

        /// <summary>
        /// Signed int default 0, so unlike the uint values here it can hold negative numbers.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, int> AcoposErrorNrProperty = new DynamicProperty<WorkFlowViewModel, int>(WorkflowBaseVars.AcoposErrorNr.Name, 0);
        public int AcoposErrorNr
        {
            get { return AcoposErrorNrProperty.Get(this); }
            set { AcoposErrorNrProperty.Set(this, value); }
        }

        /// <summary>
        /// Bool default false, registered under WorkflowBaseVars.AcoposActive.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, bool> AcoposActiveProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.AcoposActive.Name, false);
        public bool AcoposActive
        {
            get { return AcoposActiveProperty.Get(this); }
            set { AcoposActiveProperty.Set(this, value); }
        }

        /// <summary>
        /// Bool default false; nothing in this class resets it when AcoposError is set.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, bool> AcoposCalibratedProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.AcoposCalibrated.Name, false);
        public bool AcoposCalibrated
        {
            get { return AcoposCalibratedProperty.Get(this); }
            set { AcoposCalibratedProperty.Set(this, value); }
        }

        /// <summary>
        /// Bool default false, registered under WorkflowBaseVars.AcoposHalt.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, bool> AcoposHaltProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.AcoposHalt.Name, false);
        public bool AcoposHalt
        {
            get { return AcoposHaltProperty.Get(this); }
            set { AcoposHaltProperty.Set(this, value); }
        }

        /// <summary>
        /// Bool default false, registered under WorkflowBaseVars.AcoposMinus.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, bool> AcoposMinusProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.AcoposMinus.Name, false);
        public bool AcoposMinus
        {
            get { return AcoposMinusProperty.Get(this); }
            set { AcoposMinusProperty.Set(this, value); }
        }

        /// <summary>
        /// Double default 0, stored separately from the CurrentValue property near the top of the
        /// class.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, double> AcoposCurrentValueProperty = new DynamicProperty<WorkFlowViewModel, double>(WorkflowBaseVars.AcoposCurrentValue.Name, 0);
        public double AcoposCurrentValue
        {
            get { return AcoposCurrentValueProperty.Get(this); }
            set { AcoposCurrentValueProperty.Set(this, value); }
        }

        /// <summary>
        /// Double default 0; PressureBarDown below is a separate bool that is not derived from this
        /// height.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, double> PressureBarHeightProperty = new DynamicProperty<WorkFlowViewModel, double>(WorkflowBaseVars.PressureBarHeight.Name, 0);
        public double PressureBarHeight
        {
            get { return PressureBarHeightProperty.Get(this); }
            set { PressureBarHeightProperty.Set(this, value); }
        }

        /// <summary>
        /// Bool default false, registered under WorkflowBaseVars.PressureBarDown.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, bool> PressureBarDownProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.PressureBarDown.Name, false);
        public bool PressureBarDown
        {
            get { return PressureBarDownProperty.Get(this); }
            set { PressureBarDownProperty.Set(this, value); }
        }

        /// <summary>
        /// Bool default false, registered under WorkflowBaseVars.FormatCalculation.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, bool> FormatCalculationProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.FormatCalculation.Name, false);
        public bool FormatCalculation
        {
            get { return FormatCalculationProperty.Get(this); }
            set { FormatCalculationProperty.Set(this, value); }
        }

        /// <summary>
        /// Bool default false, separate from TrimMeasure above.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, bool> TrimMeasureCalculationProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.TrimMeasureCalculation.Name, false);
        public bool TrimMeasureCalculation
        {
            get { return TrimMeasureCalculationProperty.Get(this); }
            set { TrimMeasureCalculationProperty.Set(this, value); }
        }

        /// <summary>
        /// Bool default false, registered under WorkflowBaseVars.ProgramPause.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, bool> ProgramPauseProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.ProgramPause.Name, false);
        public bool ProgramPause
        {
            get { return ProgramPauseProperty.Get(this); }
            set { ProgramPauseProperty.Set(this, value); }
        }

        /// <summary>
        /// Bool default false; the name WithoutBeth is used as is by both the field and its
        /// WorkflowBaseVars key.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, bool> WithoutBethProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.WithoutBeth.Name, false);
        public bool WithoutBeth
        {
            get { return WithoutBethProperty.Get(this); }
            set { WithoutBethProperty.Set(this, value); }
        }

        /// <summary>
        /// RemainderCut, RemainderCutActive and RemainderCutValue are stored independently; the
        /// constructor registers the active flag and the value before RemainderCut, which makes no
        /// difference to lookups.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, bool> RemainderCutProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.RemainderCut.Name, false);
        public bool RemainderCut
        {
            get { return RemainderCutProperty.Get(this); }
            set { RemainderCutProperty.Set(this, value); }
        }

        public DynamicProperty<WorkFlowViewModel, bool> RemainderCutActiveProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.RemainderCutActive.Name, false);
        public bool RemainderCutActive
        {
            get { return RemainderCutActiveProperty.Get(this); }
            set { RemainderCutActiveProperty.Set(this, value); }
        }

        /// <summary>
        /// Double default 0; setting it does not switch RemainderCutActive on.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, double> RemainderCutValueProperty = new DynamicProperty<WorkFlowViewModel, double>(WorkflowBaseVars.RemainderCutValue.Name, 0);
        public double RemainderCutValue
        {
            get { return RemainderCutValueProperty.Get(this); }
            set { RemainderCutValueProperty.Set(this, value); }
        }

        /// <summary>
        /// Default is a new eight-element byte array allocated by this instance's field
        /// initializer, so two models do not start out sharing one array. The typed setter accepts
        /// an array of any length, or null, and a stored null read by key looks the same as an
        /// unknown key.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, byte[]> DeviceMessageProperty = new DynamicProperty<WorkFlowViewModel, byte[]>(WorkflowBaseVars.DeviceMessage.Name, new byte[8]);
        public byte[] DeviceMessage
        {
            get { return DeviceMessageProperty.Get(this); }
            set { DeviceMessageProperty.Set(this, value); }
        }

        /// <summary>
        /// Bool default false; score position and depth below are kept whatever this flag says.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, bool> ScoreAvailableProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.ScoreAvailable.Name, false);
        public bool ScoreAvailable
        {
            get { return ScoreAvailableProperty.Get(this); }
            set { ScoreAvailableProperty.Set(this, value); }
        }

        /// <summary>
        /// Defaults to true, unlike ScoreAvailable, so a new model reports speed control on while
        /// score is unavailable.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, bool> ScoreWithSpeedControlProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.ScoreWithSpeedControl.Name, true);
        public bool ScoreWithSpeedControl
        {
            get { return ScoreWithSpeedControlProperty.Get(this); }
            set { ScoreWithSpeedControlProperty.Set(this, value); }
        }

        /// <summary>
        /// ScoreAxisPosition and ScoreDepthPosition are two doubles starting at 0, each with its
        /// own key.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, double> ScoreAxisPositionProperty = new DynamicProperty<WorkFlowViewModel, double>(WorkflowBaseVars.ScoreAxisPosition.Name, 0);
        public double ScoreAxisPosition
        {
            get { return ScoreAxisPositionProperty.Get(this); }
            set { ScoreAxisPositionProperty.Set(this, value); }
        }

        public DynamicProperty<WorkFlowViewModel, double> ScoreDepthPositionProperty = new DynamicProperty<WorkFlowViewModel, double>(WorkflowBaseVars.ScoreDepthPosition.Name, 0);
        public double ScoreDepthPosition
        {
            get { return ScoreDepthPositionProperty.Get(this); }
            set { ScoreDepthPositionProperty.Set(this, value); }
        }

        /// <summary>
        /// The three running or cutting yard totals are doubles starting at 0; this class only
        /// stores them and does no accumulating.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, double> MaterialSliderRunningYardsProperty = new DynamicProperty<WorkFlowViewModel, double>(WorkflowBaseVars.MaterialSliderRunningYards.Name, 0);
        public double MaterialSliderRunningYards
        {
            get { return MaterialSliderRunningYardsProperty.Get(this); }
            set { MaterialSliderRunningYardsProperty.Set(this, value); }
        }

        public DynamicProperty<WorkFlowViewModel, double> SawCarriageRunningYardsProperty = new DynamicProperty<WorkFlowViewModel, double>(WorkflowBaseVars.SawCarriageRunningYards.Name, 0);
        public double SawCarriageRunningYards
        {
            get { return SawCarriageRunningYardsProperty.Get(this); }
            set { SawCarriageRunningYardsProperty.Set(this, value); }
        }

        /// <summary>
        /// Double default 0, separate from SawCarriageRunningYards above; neither is computed from
        /// the other here.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, double> SawCarriageCuttingYardsProperty = new DynamicProperty<WorkFlowViewModel, double>(WorkflowBaseVars.SawCarriageCuttingYards.Name, 0);
        public double SawCarriageCuttingYards
        {
            get { return SawCarriageCuttingYardsProperty.Get(this); }
            set { SawCarriageCuttingYardsProperty.Set(this, value); }
        }

        /// <summary>
        /// Uint default 0; SawBladeRunning below is a separate bool, and setting it does not
        /// advance this time.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, uint> SawBladeRunningTimeProperty = new DynamicProperty<WorkFlowViewModel, uint>(WorkflowBaseVars.SawBladeRunningTime.Name, 0);
        public uint SawBladeRunningTime
        {
            get { return SawBladeRunningTimeProperty.Get(this); }
            set { SawBladeRunningTimeProperty.Set(this, value); }
        }

        /// <summary>
        /// Bool default false, registered under WorkflowBaseVars.SawBladeRunning.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, bool> SawBladeRunningProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.SawBladeRunning.Name, false);
        public bool SawBladeRunning
        {
            get { return SawBladeRunningProperty.Get(this); }
            set { SawBladeRunningProperty.Set(this, value); }
        }

        /// <summary>
        /// Uint default 0, so the typed setter accepts 0 to 4294967295.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, uint> PressureBarNumberOfStrokesProperty = new DynamicProperty<WorkFlowViewModel, uint>(WorkflowBaseVars.PressureBarNumberOfStrokes.Name, 0);
        public uint PressureBarNumberOfStrokes
        {
            get { return PressureBarNumberOfStrokesProperty.Get(this); }
            set { PressureBarNumberOfStrokesProperty.Set(this, value); }
        }

        /// <summary>
        /// Start of the Loading group: shorts for type, space count, maximum board width and stack
        /// list, bools for the rest, all defaulting to 0 or false.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, short> LoadingTypeProperty = new DynamicProperty<WorkFlowViewModel, short>(WorkflowBaseVars.LoadingType.Name, 0);
        public short LoadingType
        {
            get { return LoadingTypeProperty.Get(this); }
            set { LoadingTypeProperty.Set(this, value); }
        }

        /// <summary>
        /// Short default 0, registered under WorkflowBaseVars.LoadingCountOfSpacesWithTable.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, short> LoadingCountOfSpacesWithTableProperty = new DynamicProperty<WorkFlowViewModel, short>(WorkflowBaseVars.LoadingCountOfSpacesWithTable.Name, 0);
        public short LoadingCountOfSpacesWithTable
        {
            get { return LoadingCountOfSpacesWithTableProperty.Get(this); }
            set { LoadingCountOfSpacesWithTableProperty.Set(this, value); }
        }

        /// <summary>
        /// Bool default false, registered under WorkflowBaseVars.LoadingAutomaticMode.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, bool> LoadingAutomaticModeProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.LoadingAutomaticMode.Name, false);
        public bool LoadingAutomaticMode
        {
            get { return LoadingAutomaticModeProperty.Get(this); }
            set { LoadingAutomaticModeProperty.Set(this, value); }
        }

        /// <summary>
        /// Short, so a width set through the typed property is a whole number no larger than 32767.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, short> LoadingMaxBoardWidthProperty = new DynamicProperty<WorkFlowViewModel, short>(WorkflowBaseVars.LoadingMaxBoardWidth.Name, 0);
        public short LoadingMaxBoardWidth
        {
            get { return LoadingMaxBoardWidthProperty.Get(this); }
            set { LoadingMaxBoardWidthProperty.Set(this, value); }
        }

        /// <summary>
        /// Bool default false; LoadingPlatePutDown and the unloaded flags below are separate
        /// values.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, bool> LoadingIsLoadedProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.LoadingIsLoaded.Name, false);
        public bool LoadingIsLoaded
        {
            get { return LoadingIsLoadedProperty.Get(this); }
            set { LoadingIsLoadedProperty.Set(this, value); }
        }

        public DynamicProperty<WorkFlowViewModel, bool> LoadingPlatePutDownProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.LoadingPlatePutDown.Name, false);
        public bool LoadingPlatePutDown
        {
            get { return LoadingPlatePutDownProperty.Get(this); }
            set { LoadingPlatePutDownProperty.Set(this, value); }
        }

        /// <summary>
        /// Short default 0 despite the List in its name; it holds one number, not a collection.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, short> LoadingStackListProperty = new DynamicProperty<WorkFlowViewModel, short>(WorkflowBaseVars.LoadingStackList.Name, 0);
        public short LoadingStackList
        {
            get { return LoadingStackListProperty.Get(this); }
            set { LoadingStackListProperty.Set(this, value); }
        }

        /// <summary>
        /// Bool default false, separate from LoadingStackInterrupt declared further down.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, bool> LoadingStackReadyProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.LoadingStackReady.Name, false);
        public bool LoadingStackReady
        {
            get { return LoadingStackReadyProperty.Get(this); }
            set { LoadingStackReadyProperty.Set(this, value); }
        }

        /// <summary>
        /// LoadingUnloadedPlatePutDown and LoadingUnloadedIsEmpty are two bools with separate keys,
        /// both false on a new model.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, bool> LoadingUnloadedPlatePutDownProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.LoadingUnloadedPlatePutDown.Name, false);
        public bool LoadingUnloadedPlatePutDown
        {
            get { return LoadingUnloadedPlatePutDownProperty.Get(this); }
            set { LoadingUnloadedPlatePutDownProperty.Set(this, value); }
        }

        public DynamicProperty<WorkFlowViewModel, bool> LoadingUnloadedIsEmptyProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.LoadingUnloadedIsEmpty.Name, false);
        public bool LoadingUnloadedIsEmpty
        {
            get { return LoadingUnloadedIsEmptyProperty.Get(this); }
            set { LoadingUnloadedIsEmptyProperty.Set(this, value); }
        }

        /// <summary>
        /// LoadingVacuumInputPlateCountManuel and LoadingVacuumPlateCountManuel are distinct bools
        /// with separate WorkflowBaseVars keys, so setting one leaves the other unchanged.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, bool> LoadingVacuumInputPlateCountManuelProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.LoadingVacuumInputPlateCountManuel.Name, false);
        public bool LoadingVacuumInputPlateCountManuel
        {
            get { return LoadingVacuumInputPlateCountManuelProperty.Get(this); }
            set { LoadingVacuumInputPlateCountManuelProperty.Set(this, value); }
        }

        /// <summary>
        /// Short default 0 despite the Get suffix; it has a setter and is written like any other
        /// value.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, short> LoadingVacuumPlateCountCurrentGetProperty = new DynamicProperty<WorkFlowViewModel, short>(WorkflowBaseVars.LoadingVacuumPlateCountCurrentGet.Name, 0);
        public short LoadingVacuumPlateCountCurrentGet
        {
            get { return LoadingVacuumPlateCountCurrentGetProperty.Get(this); }
            set { LoadingVacuumPlateCountCurrentGetProperty.Set(this, value); }
        }

        public DynamicProperty<WorkFlowViewModel, bool> LoadingVacuumPlateCountManuelProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.LoadingVacuumPlateCountManuel.Name, false);
        public bool LoadingVacuumPlateCountManuel
        {
            get { return LoadingVacuumPlateCountManuelProperty.Get(this); }
            set { LoadingVacuumPlateCountManuelProperty.Set(this, value); }
        }

        /// <summary>
        /// Bool default false, registered under WorkflowBaseVars.LoadingPreventDataTransmission;
        /// this class does not consult it before any write.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, bool> LoadingPreventDataTransmissionProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.LoadingPreventDataTransmission.Name, false);
        public bool LoadingPreventDataTransmission
        {
            get { return LoadingPreventDataTransmissionProperty.Get(this); }
            set { LoadingPreventDataTransmissionProperty.Set(this, value); }
        }

        /// <summary>
        /// StackingPlace1 through StackingPlace10 are ten separate short fields rather than an
        /// array, each with its own key, so code working over the places names each one, for
        /// example StackingPlace3 with WorkflowBaseVars.StackingPlace3.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, short> StackingPlace1Property = new DynamicProperty<WorkFlowViewModel, short>(WorkflowBaseVars.StackingPlace1.Name, 0);
        public short StackingPlace1
        {
            get { return StackingPlace1Property.Get(this); }
            set { StackingPlace1Property.Set(this, value); }
        }

        public DynamicProperty<WorkFlowViewModel, short> StackingPlace2Property = new DynamicProperty<WorkFlowViewModel, short>(WorkflowBaseVars.StackingPlace2.Name, 0);
        public short StackingPlace2
        {
            get { return StackingPlace2Property.Get(this); }
            set { StackingPlace2Property.Set(this, value); }
        }

        public DynamicProperty<WorkFlowViewModel, short> StackingPlace3Property = new DynamicProperty<WorkFlowViewModel, short>(WorkflowBaseVars.StackingPlace3.Name, 0);
        public short StackingPlace3
        {
            get { return StackingPlace3Property.Get(this); }
            set { StackingPlace3Property.Set(this, value); }
        }

        public DynamicProperty<WorkFlowViewModel, short> StackingPlace4Property = new DynamicProperty<WorkFlowViewModel, short>(WorkflowBaseVars.StackingPlace4.Name, 0);
        public short StackingPlace4
        {
            get { return StackingPlace4Property.Get(this); }
            set { StackingPlace4Property.Set(this, value); }
        }

        public DynamicProperty<WorkFlowViewModel, short> StackingPlace5Property = new DynamicProperty<WorkFlowViewModel, short>(WorkflowBaseVars.StackingPlace5.Name, 0);
        public short StackingPlace5
        {
            get { return StackingPlace5Property.Get(this); }
            set { StackingPlace5Property.Set(this, value); }
        }

        public DynamicProperty<WorkFlowViewModel, short> StackingPlace6Property = new DynamicProperty<WorkFlowViewModel, short>(WorkflowBaseVars.StackingPlace6.Name, 0);
        public short StackingPlace6
        {
            get { return StackingPlace6Property.Get(this); }
            set { StackingPlace6Property.Set(this, value); }
        }

        public DynamicProperty<WorkFlowViewModel, short> StackingPlace7Property = new DynamicProperty<WorkFlowViewModel, short>(WorkflowBaseVars.StackingPlace7.Name, 0);
        public short StackingPlace7
        {
            get { return StackingPlace7Property.Get(this); }
            set { StackingPlace7Property.Set(this, value); }
        }

        public DynamicProperty<WorkFlowViewModel, short> StackingPlace8Property = new DynamicProperty<WorkFlowViewModel, short>(WorkflowBaseVars.StackingPlace8.Name, 0);
        public short StackingPlace8
        {
            get { return StackingPlace8Property.Get(this); }
            set { StackingPlace8Property.Set(this, value); }
        }

        public DynamicProperty<WorkFlowViewModel, short> StackingPlace9Property = new DynamicProperty<WorkFlowViewModel, short>(WorkflowBaseVars.StackingPlace9.Name, 0);
        public short StackingPlace9
        {
            get { return StackingPlace9Property.Get(this); }
            set { StackingPlace9Property.Set(this, value); }
        }

        public DynamicProperty<WorkFlowViewModel, short> StackingPlace10Property = new DynamicProperty<WorkFlowViewModel, short>(WorkflowBaseVars.StackingPlace10.Name, 0);
        public short StackingPlace10
        {
            get { return StackingPlace10Property.Get(this); }
            set { StackingPlace10Property.Set(this, value); }
        }

        /// <summary>
        /// Declared after the stacking places but registered before them in the constructor; order
        /// has no effect on lookups.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, bool> LoadingStackInterruptProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.LoadingStackInterrupt.Name, false);
        public bool LoadingStackInterrupt
        {
            get { return LoadingStackInterruptProperty.Get(this); }
            set { LoadingStackInterruptProperty.Set(this, value); }
        }

        /// <summary>
        /// Start of the LiftingTable group: six bools defaulting to false and a double value
        /// defaulting to 0.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, bool> LiftingTableAvailableProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.LiftingTableAvailable.Name, false);
        public bool LiftingTableAvailable
        {
            get { return LiftingTableAvailableProperty.Get(this); }
            set { LiftingTableAvailableProperty.Set(this, value); }
        }

        /// <summary>
        /// Bool default false, separate from LiftingTableAvailable above.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, bool> LiftingTableStackingSpaceAvailableProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.LiftingTableStackingSpaceAvailable.Name, false);
        public bool LiftingTableStackingSpaceAvailable
        {
            get { return LiftingTableStackingSpaceAvailableProperty.Get(this); }
            set { LiftingTableStackingSpaceAvailableProperty.Set(this, value); }
        }

        public DynamicProperty<WorkFlowViewModel, bool> LiftingTableLightProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.LiftingTableLight.Name, false);
        public bool LiftingTableLight
        {
            get { return LiftingTableLightProperty.Get(this); }
            set { LiftingTableLightProperty.Set(this, value); }
        }

        /// <summary>
        /// LiftingTableWithLength and LiftingTableCrossPlate are independent bools; nothing here
        /// stops both from being true.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, bool> LiftingTableWithLengthProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.LiftingTableWithLength.Name, false);
        public bool LiftingTableWithLength
        {
            get { return LiftingTableWithLengthProperty.Get(this); }
            set { LiftingTableWithLengthProperty.Set(this, value); }
        }

        public DynamicProperty<WorkFlowViewModel, bool> LiftingTableCrossPlateProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.LiftingTableCrossPlate.Name, false);
        public bool LiftingTableCrossPlate
        {
            get { return LiftingTableCrossPlateProperty.Get(this); }
            set { LiftingTableCrossPlateProperty.Set(this, value); }
        }

        /// <summary>
        /// Bool default false; LiftingTableValue below is stored whether or not this flag is set.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, bool> LiftingTablePositionControlProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.LiftingTablePositionControl.Name, false);
        public bool LiftingTablePositionControl
        {
            get { return LiftingTablePositionControlProperty.Get(this); }
            set { LiftingTablePositionControlProperty.Set(this, value); }
        }

        /// <summary>
        /// Double default 0, the only non-bool value of the lifting table group.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, double> LiftingTableValueProperty = new DynamicProperty<WorkFlowViewModel, double>(WorkflowBaseVars.LiftingTableValue.Name, 0);
        public double LiftingTableValue
        {
            get { return LiftingTableValueProperty.Get(this); }
            set { LiftingTableValueProperty.Set(this, value); }
        }

        /// <summary>
        /// The availability flags for turntable, postforming, warehouse management and the extended
        /// turntable are each bools defaulting to false.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, bool> TurntableAvailableProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.TurntableAvailable.Name, false);
        public bool TurntableAvailable
        {
            get { return TurntableAvailableProperty.Get(this); }
            set { TurntableAvailableProperty.Set(this, value); }
        }

        public DynamicProperty<WorkFlowViewModel, bool> PostformingAvailableProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.PostformingAvailable.Name, false);
        public bool PostformingAvailable
        {
            get { return PostformingAvailableProperty.Get(this); }
            set { PostformingAvailableProperty.Set(this, value); }
        }

        public DynamicProperty<WorkFlowViewModel, bool> WarehouseManagementAvailableProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.WarehouseManagementAvailable.Name, false);
        public bool WarehouseManagementAvailable
        {
            get { return WarehouseManagementAvailableProperty.Get(this); }
            set { WarehouseManagementAvailableProperty.Set(this, value); }
        }

        /// <summary>
        /// Bool default false; the two TurntableExt plan flags below have their own keys and are
        /// not cleared when this is false.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, bool> TurntableExtAvailableProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.TurntableExtAvailable.Name, false);
        public bool TurntableExtAvailable
        {
            get { return TurntableExtAvailableProperty.Get(this); }
            set { TurntableExtAvailableProperty.Set(this, value); }
        }

        /// <summary>
        /// Bool default false; the name TurntableExtMainPlanLS is used as is by field and key.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, bool> TurntableExtMainPlanLSProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.TurntableExtMainPlanLS.Name, false);
        public bool TurntableExtMainPlanLS
        {
            get { return TurntableExtMainPlanLSProperty.Get(this); }
            set { TurntableExtMainPlanLSProperty.Set(this, value); }
        }

        /// <summary>
        /// Bool default false; the underscore in TurntableExtCrossheadPlanLKS_QKS is part of both
        /// the field and the WorkflowBaseVars member name.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, bool> TurntableExtCrossheadPlanLKS_QKSProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.TurntableExtCrossheadPlanLKS_QKS.Name, false);
        public bool TurntableExtCrossheadPlanLKS_QKS
        {
            get { return TurntableExtCrossheadPlanLKS_QKSProperty.Get(this); }
            set { TurntableExtCrossheadPlanLKS_QKSProperty.Set(this, value); }
        }

        /// <summary>
        /// Double default 0; PostformingActive and PostformingStripeWidth below are stored
        /// independently of it.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, double> PostformingValueProperty = new DynamicProperty<WorkFlowViewModel, double>(WorkflowBaseVars.PostformingValue.Name, 0);
        public double PostformingValue
        {
            get { return PostformingValueProperty.Get(this); }
            set { PostformingValueProperty.Set(this, value); }
        }

        /// <summary>
        /// Bool default false, registered under WorkflowBaseVars.PostformingActive.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, bool> PostformingActiveProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.PostformingActive.Name, false);
        public bool PostformingActive
        {
            get { return PostformingActiveProperty.Get(this); }
            set { PostformingActiveProperty.Set(this, value); }
        }

        /// <summary>
        /// Int, unlike the double PostformingValue, so a stripe width set through the typed
        /// property holds whole numbers only.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, int> PostformingStripeWidthProperty = new DynamicProperty<WorkFlowViewModel, int>(WorkflowBaseVars.PostformingStripeWidth.Name, 0);
        public int PostformingStripeWidth
        {
            get { return PostformingStripeWidthProperty.Get(this); }
            set { PostformingStripeWidthProperty.Set(this, value); }
        }

        /// <summary>
        /// Bool default false, registered under WorkflowBaseVars.WarehouseReadFile.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, bool> WarehouseReadFileProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.WarehouseReadFile.Name, false);
        public bool WarehouseReadFile
        {
            get { return WarehouseReadFileProperty.Get(this); }
            set { WarehouseReadFileProperty.Set(this, value); }
        }

        /// <summary>
        /// SawAxisLineal, SawAxis1 and SawAxis2 each come as an Available bool, a Value double and
        /// a Diff double; Diff is stored, not computed from Value, so nothing here keeps the two
        /// consistent.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, bool> SawAxisLinealAvailableProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.SawAxisLinealAvailable.Name, false);
        public bool SawAxisLinealAvailable
        {
            get { return SawAxisLinealAvailableProperty.Get(this); }
            set { SawAxisLinealAvailableProperty.Set(this, value); }
        }

        public DynamicProperty<WorkFlowViewModel, double> SawAxisLinealValueProperty = new DynamicProperty<WorkFlowViewModel, double>(WorkflowBaseVars.SawAxisLinealValue.Name, 0);
        public double SawAxisLinealValue
        {
            get { return SawAxisLinealValueProperty.Get(this); }
            set { SawAxisLinealValueProperty.Set(this, value); }
        }

        public DynamicProperty<WorkFlowViewModel, double> SawAxisLinealDiffProperty = new DynamicProperty<WorkFlowViewModel, double>(WorkflowBaseVars.SawAxisLinealDiff.Name, 0);
        public double SawAxisLinealDiff
        {
            get { return SawAxisLinealDiffProperty.Get(this); }
            set { SawAxisLinealDiffProperty.Set(this, value); }
        }

        /// <summary>
        /// Second axis set, same three-value shape as the lineal set, with its own keys.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, bool> SawAxis1AvailableProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.SawAxis1Available.Name, false);
        public bool SawAxis1Available
        {
            get { return SawAxis1AvailableProperty.Get(this); }
            set { SawAxis1AvailableProperty.Set(this, value); }
        }

        public DynamicProperty<WorkFlowViewModel, double> SawAxis1ValueProperty = new DynamicProperty<WorkFlowViewModel, double>(WorkflowBaseVars.SawAxis1Value.Name, 0);
        public double SawAxis1Value
        {
            get { return SawAxis1ValueProperty.Get(this); }
            set { SawAxis1ValueProperty.Set(this, value); }
        }

        public DynamicProperty<WorkFlowViewModel, double> SawAxis1DiffProperty = new DynamicProperty<WorkFlowViewModel, double>(WorkflowBaseVars.SawAxis1Diff.Name, 0);
        public double SawAxis1Diff
        {
            get { return SawAxis1DiffProperty.Get(this); }
            set { SawAxis1DiffProperty.Set(this, value); }
        }

        /// <summary>
        /// Third axis set; all three values start at false or 0.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, bool> SawAxis2AvailableProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.SawAxis2Available.Name, false);
        public bool SawAxis2Available
        {
            get { return SawAxis2AvailableProperty.Get(this); }
            set { SawAxis2AvailableProperty.Set(this, value); }
        }

        public DynamicProperty<WorkFlowViewModel, double> SawAxis2ValueProperty = new DynamicProperty<WorkFlowViewModel, double>(WorkflowBaseVars.SawAxis2Value.Name, 0);
        public double SawAxis2Value
        {
            get { return SawAxis2ValueProperty.Get(this); }
            set { SawAxis2ValueProperty.Set(this, value); }
        }

        public DynamicProperty<WorkFlowViewModel, double> SawAxis2DiffProperty = new DynamicProperty<WorkFlowViewModel, double>(WorkflowBaseVars.SawAxis2Diff.Name, 0);
        public double SawAxis2Diff
        {
            get { return SawAxis2DiffProperty.Get(this); }
            set { SawAxis2DiffProperty.Set(this, value); }
        }

        /// <summary>
        /// Bool default false, registered under WorkflowBaseVars.FrontLoading.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, bool> FrontLoadingProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.FrontLoading.Name, false);
        public bool FrontLoading
        {
            get { return FrontLoadingProperty.Get(this); }
            set { FrontLoadingProperty.Set(this, value); }
        }

        /// <summary>
        /// Bool default false, registered under WorkflowBaseVars.PlatePushedThrough.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, bool> PlatePushedThroughProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.PlatePushedThrough.Name, false);
        public bool PlatePushedThrough
        {
            get { return PlatePushedThroughProperty.Get(this); }
            set { PlatePushedThroughProperty.Set(this, value); }
        }

        /// <summary>
        /// Bool default false; ConnectionError below is a separate int and is not cleared when this
        /// becomes true.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, bool> ConnectedProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.Connected.Name, false);
        public bool Connected
        {
            get { return ConnectedProperty.Get(this); }
            set { ConnectedProperty.Set(this, value); }
        }

        /// <summary>
        /// Signed int default 0, separate from DeviceError further down.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, int> ConnectionErrorProperty = new DynamicProperty<WorkFlowViewModel, int>(WorkflowBaseVars.ConnectionError.Name, 0);
        public int ConnectionError
        {
            get { return ConnectionErrorProperty.Get(this); }
            set { ConnectionErrorProperty.Set(this, value); }
        }

        /// <summary>
        /// Default is an ExpandoObject made by CreateExpando from an anonymous object with Device,
        /// ErrorText and ErrorNumber. The typed setter accepts any ExpandoObject, whatever members
        /// it carries.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, ExpandoObject> DeviceErrorProperty = new DynamicProperty<WorkFlowViewModel, ExpandoObject>(WorkflowBaseVars.DeviceError.Name, new { Device = "", ErrorText = "", ErrorNumber = 0 }.CreateExpando());
        public ExpandoObject DeviceError
        {
            get { return DeviceErrorProperty.Get(this); }
            set { DeviceErrorProperty.Set(this, value); }
        }

        /// <summary>
        /// Bool default false, registered under WorkflowBaseVars.WorkflowStarted.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, bool> WorkflowStartedProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.WorkflowStarted.Name, false);
        public bool WorkflowStarted
        {
            get { return WorkflowStartedProperty.Get(this); }
            set { WorkflowStartedProperty.Set(this, value); }
        }

        /// <summary>
        /// MovingSlider and MovingSawCarriageAxis are two separate bools, both false on a new
        /// model.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, bool> MovingSliderProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.MovingSlider.Name, false);
        public bool MovingSlider
        {
            get { return MovingSliderProperty.Get(this); }
            set { MovingSliderProperty.Set(this, value); }
        }

        public DynamicProperty<WorkFlowViewModel, bool> MovingSawCarriageAxisProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.MovingSawCarriageAxis.Name, false);
        public bool MovingSawCarriageAxis
        {
            get { return MovingSawCarriageAxisProperty.Get(this); }
            set { MovingSawCarriageAxisProperty.Set(this, value); }
        }

        /// <summary>
        /// Bool default false, separate from CuttingFinished above; neither is set from the other
        /// here.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, bool> SimulatedCutFinishedProperty = new DynamicProperty<WorkFlowViewModel, bool>(WorkflowBaseVars.SimulatedCutFinished.Name, false);
        public bool SimulatedCutFinished
        {
            get { return SimulatedCutFinishedProperty.Get(this); }
            set { SimulatedCutFinishedProperty.Set(this, value); }
        }

        /// <summary>
        /// Default is a new MaterialData from its parameterless constructor, created once per model
        /// by this field initializer.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, MaterialData> TechDataProperty = new DynamicProperty<WorkFlowViewModel, MaterialData>(WorkflowBaseVars.TechData.Name,new MaterialData());
        public MaterialData TechData
        {
            get { return TechDataProperty.Get(this); }
            set { TechDataProperty.Set(this, value); }
        }

        /// <summary>
        /// Default is a new PostformingDataSettings, likewise created per model; it is stored
        /// separately from the PostformingValue and PostformingActive values.
        /// </summary>
        public DynamicProperty<WorkFlowViewModel, PostformingDataSettings> PostformingDataProperty = new DynamicProperty<WorkFlowViewModel, PostformingDataSettings>(WorkflowBaseVars.PostformingData.Name, new PostformingDataSettings());
        public PostformingDataSettings PostformingData
        {
            get { return PostformingDataProperty.Get(this); }
            set { PostformingDataProperty.Set(this, value); }
        }

        /// <summary>
        /// Registers the typed fields under their WorkflowBaseVars definitions. Field initializers
        /// have already run when this body starts, so no value added here is null. Two equal
        /// definitions in this list make Add throw ArgumentException, and the model then cannot be
        /// constructed. A field declared above but left out of this list still works through its
        /// typed property, yet GetProperty returns null for its key.
        /// </summary>
        public WorkFlowViewModel()
        {
            // Registration order differs from declaration order; dictionary lookups do not depend
            // on it.
            _propertyBag.Add(WorkflowBaseVars.Emergency, EmergencyProperty);
            _propertyBag.Add(WorkflowBaseVars.EngineHour, EngineHourProperty);
            // Heartbeat is registered like the others, so GetProperty and GetPropertyValue do find
            // it even though SetPropertyValue by key skips it.
            _propertyBag.Add(WorkflowBaseVars.Heartbeat, HeartbeatProperty);
            _propertyBag.Add(WorkflowBaseVars.DeviceMessage, DeviceMessageProperty);
            _propertyBag.Add(WorkflowBaseVars.CurrentValue, CurrentValueProperty);
            _propertyBag.Add(WorkflowBaseVars.LockMaterial, LockMaterialProperty);
            _propertyBag.Add(WorkflowBaseVars.AutoTrimming, AutoTrimmingProperty);
            _propertyBag.Add(WorkflowBaseVars.RemainderCutActive, RemainderCutActiveProperty);
            _propertyBag.Add(WorkflowBaseVars.RemainderCutValue, RemainderCutValueProperty);
            _propertyBag.Add(WorkflowBaseVars.PlateSizeCalculated, PlateSizeCalculatedProperty);
            _propertyBag.Add(WorkflowBaseVars.AcoposAvailable, AcoposAvailableProperty);
            _propertyBag.Add(WorkflowBaseVars.AcoposError, AcoposErrorProperty);
            _propertyBag.Add(WorkflowBaseVars.AcoposErrorNr, AcoposErrorNrProperty);
            _propertyBag.Add(WorkflowBaseVars.AcoposActive, AcoposActiveProperty);
            _propertyBag.Add(WorkflowBaseVars.AcoposCalibrated, AcoposCalibratedProperty);
            _propertyBag.Add(WorkflowBaseVars.AcoposHalt, AcoposHaltProperty);
            _propertyBag.Add(WorkflowBaseVars.AcoposMinus, AcoposMinusProperty);
            _propertyBag.Add(WorkflowBaseVars.AcoposCurrentValue, AcoposCurrentValueProperty);
            _propertyBag.Add(WorkflowBaseVars.DigitsPerResolution, DigitsPerResolutionProperty);
            _propertyBag.Add(WorkflowBaseVars.CutHeight, CutHeightProperty);
            _propertyBag.Add(WorkflowBaseVars.CutHeightEnable, CutHeightEnableProperty);
            _propertyBag.Add(WorkflowBaseVars.CutHeightControlEnable, CutHeightControlEnableProperty);
            _propertyBag.Add(WorkflowBaseVars.CutHeightOptimization, CutHeightOptimizationProperty);
            _propertyBag.Add(WorkflowBaseVars.CutHeightSteps, CutHeightStepsProperty);
            _propertyBag.Add(WorkflowBaseVars.SawCarriageDown, SawCarriageDownProperty);
            _propertyBag.Add(WorkflowBaseVars.SawCarriageAxis, SawCarriageAxisProperty);
            _propertyBag.Add(WorkflowBaseVars.SawCarriageAxisEnable, SawCarriageAxisEnableProperty);
            _propertyBag.Add(WorkflowBaseVars.SawCarriageFeedAvailable, SawCarriageFeedAvailableProperty);
            _propertyBag.Add(WorkflowBaseVars.SawCarriageFeedSwitch, SawCarriageFeedSwitchProperty);
            _propertyBag.Add(WorkflowBaseVars.SawCarriageFeedSwitchCorrection, SawCarriageFeedSwitchCorrectionProperty);
            _propertyBag.Add(WorkflowBaseVars.SawCarriageFeedKeySwitch, SawCarriageFeedKeySwitchProperty);
            _propertyBag.Add(WorkflowBaseVars.SawCarriageFeedSawbladeMotorCurrent, SawCarriageFeedSawbladeMotorCurrentProperty);
            _propertyBag.Add(WorkflowBaseVars.SawCarriageFeedSawbladeOverloaded, SawCarriageFeedSawbladeOverloadedProperty);
            _propertyBag.Add(WorkflowBaseVars.SawCarriageFeedSawbladeAvaiable, SawCarriageFeedSawbladeAvaiableProperty);
            _propertyBag.Add(WorkflowBaseVars.SawCarriageFeedSawbladeController, SawCarriageFeedSawbladeControllerProperty);
            _propertyBag.Add(WorkflowBaseVars.DesktopPanel, DesktopPanelProperty);
            _propertyBag.Add(WorkflowBaseVars.Indicator1, Indicator1Property);
            _propertyBag.Add(WorkflowBaseVars.Indicator2, Indicator2Property);
            _propertyBag.Add(WorkflowBaseVars.ForwardSpeed, ForwardSpeedProperty);
            _propertyBag.Add(WorkflowBaseVars.StartCutting, StartCuttingProperty);
            _propertyBag.Add(WorkflowBaseVars.CuttingActive, CuttingActiveProperty);
            _propertyBag.Add(WorkflowBaseVars.CuttingFinished, CuttingFinishedProperty);
            _propertyBag.Add(WorkflowBaseVars.TrimMeasure, TrimMeasureProperty);
            _propertyBag.Add(WorkflowBaseVars.PressureBarHeight, PressureBarHeightProperty);
            _propertyBag.Add(WorkflowBaseVars.PressureBarDown, PressureBarDownProperty);
            _propertyBag.Add(WorkflowBaseVars.FormatCalculation, FormatCalculationProperty);
            _propertyBag.Add(WorkflowBaseVars.TrimMeasureCalculation, TrimMeasureCalculationProperty);
            _propertyBag.Add(WorkflowBaseVars.ProgramPause, ProgramPauseProperty);
            _propertyBag.Add(WorkflowBaseVars.RemainderCut, RemainderCutProperty);
            _propertyBag.Add(WorkflowBaseVars.WithoutBeth, WithoutBethProperty);
            _propertyBag.Add(WorkflowBaseVars.ScoreAvailable, ScoreAvailableProperty);
            _propertyBag.Add(WorkflowBaseVars.ScoreWithSpeedControl, ScoreWithSpeedControlProperty);
            _propertyBag.Add(WorkflowBaseVars.ScoreAxisPosition, ScoreAxisPositionProperty);
            _propertyBag.Add(WorkflowBaseVars.ScoreDepthPosition, ScoreDepthPositionProperty);
            _propertyBag.Add(WorkflowBaseVars.MaterialSliderRunningYards, MaterialSliderRunningYardsProperty);
            _propertyBag.Add(WorkflowBaseVars.SawCarriageRunningYards, SawCarriageRunningYardsProperty);
            _propertyBag.Add(WorkflowBaseVars.SawCarriageCuttingYards, SawCarriageCuttingYardsProperty);
            _propertyBag.Add(WorkflowBaseVars.SawBladeRunningTime, SawBladeRunningTimeProperty);
            _propertyBag.Add(WorkflowBaseVars.SawBladeRunning, SawBladeRunningProperty);
            _propertyBag.Add(WorkflowBaseVars.PressureBarNumberOfStrokes, PressureBarNumberOfStrokesProperty);
            _propertyBag.Add(WorkflowBaseVars.LoadingType, LoadingTypeProperty);
            _propertyBag.Add(WorkflowBaseVars.LoadingCountOfSpacesWithTable, LoadingCountOfSpacesWithTableProperty);
            _propertyBag.Add(WorkflowBaseVars.LoadingAutomaticMode, LoadingAutomaticModeProperty);
            _propertyBag.Add(WorkflowBaseVars.LoadingMaxBoardWidth, LoadingMaxBoardWidthProperty);
            _propertyBag.Add(WorkflowBaseVars.LoadingIsLoaded, LoadingIsLoadedProperty);
            _propertyBag.Add(WorkflowBaseVars.LoadingPlatePutDown, LoadingPlatePutDownProperty);
            _propertyBag.Add(WorkflowBaseVars.LoadingStackList, LoadingStackListProperty);
            _propertyBag.Add(WorkflowBaseVars.LoadingStackReady, LoadingStackReadyProperty);
            _propertyBag.Add(WorkflowBaseVars.LoadingUnloadedPlatePutDown, LoadingUnloadedPlatePutDownProperty);
            _propertyBag.Add(WorkflowBaseVars.LoadingUnloadedIsEmpty, LoadingUnloadedIsEmptyProperty);
            _propertyBag.Add(WorkflowBaseVars.LoadingVacuumInputPlateCountManuel, LoadingVacuumInputPlateCountManuelProperty);
            _propertyBag.Add(WorkflowBaseVars.LoadingVacuumPlateCountCurrentGet, LoadingVacuumPlateCountCurrentGetProperty);
            _propertyBag.Add(WorkflowBaseVars.LoadingVacuumPlateCountManuel, LoadingVacuumPlateCountManuelProperty);
            _propertyBag.Add(WorkflowBaseVars.LoadingPreventDataTransmission, LoadingPreventDataTransmissionProperty);
            _propertyBag.Add(WorkflowBaseVars.LoadingStackInterrupt, LoadingStackInterruptProperty);
            _propertyBag.Add(WorkflowBaseVars.StackingPlace1, StackingPlace1Property);
            _propertyBag.Add(WorkflowBaseVars.StackingPlace2, StackingPlace2Property);
            _propertyBag.Add(WorkflowBaseVars.StackingPlace3, StackingPlace3Property);
            _propertyBag.Add(WorkflowBaseVars.StackingPlace4, StackingPlace4Property);
            _propertyBag.Add(WorkflowBaseVars.StackingPlace5, StackingPlace5Property);
            _propertyBag.Add(WorkflowBaseVars.StackingPlace6, StackingPlace6Property);
            _propertyBag.Add(WorkflowBaseVars.StackingPlace7, StackingPlace7Property);
            _propertyBag.Add(WorkflowBaseVars.StackingPlace8, StackingPlace8Property);
            _propertyBag.Add(WorkflowBaseVars.StackingPlace9, StackingPlace9Property);
            _propertyBag.Add(WorkflowBaseVars.StackingPlace10, StackingPlace10Property);
            _propertyBag.Add(WorkflowBaseVars.LiftingTableAvailable, LiftingTableAvailableProperty);
            _propertyBag.Add(WorkflowBaseVars.LiftingTableStackingSpaceAvailable, LiftingTableStackingSpaceAvailableProperty);
            _propertyBag.Add(WorkflowBaseVars.LiftingTableLight, LiftingTableLightProperty);
            _propertyBag.Add(WorkflowBaseVars.LiftingTableWithLength, LiftingTableWithLengthProperty);
            _propertyBag.Add(WorkflowBaseVars.LiftingTableCrossPlate, LiftingTableCrossPlateProperty);
            _propertyBag.Add(WorkflowBaseVars.LiftingTablePositionControl, LiftingTablePositionControlProperty);
            _propertyBag.Add(WorkflowBaseVars.LiftingTableValue, LiftingTableValueProperty);
            _propertyBag.Add(WorkflowBaseVars.TurntableAvailable, TurntableAvailableProperty);
            _propertyBag.Add(WorkflowBaseVars.PostformingAvailable, PostformingAvailableProperty);
            _propertyBag.Add(WorkflowBaseVars.WarehouseManagementAvailable, WarehouseManagementAvailableProperty);
            _propertyBag.Add(WorkflowBaseVars.TurntableExtAvailable, TurntableExtAvailableProperty);
            _propertyBag.Add(WorkflowBaseVars.TurntableExtMainPlanLS, TurntableExtMainPlanLSProperty);
            _propertyBag.Add(WorkflowBaseVars.TurntableExtCrossheadPlanLKS_QKS, TurntableExtCrossheadPlanLKS_QKSProperty);
            _propertyBag.Add(WorkflowBaseVars.PostformingValue, PostformingValueProperty);
            _propertyBag.Add(WorkflowBaseVars.PostformingActive, PostformingActiveProperty);
            _propertyBag.Add(WorkflowBaseVars.PostformingStripeWidth, PostformingStripeWidthProperty);
            _propertyBag.Add(WorkflowBaseVars.WarehouseReadFile, WarehouseReadFileProperty);
            _propertyBag.Add(WorkflowBaseVars.SawAxisLinealAvailable, SawAxisLinealAvailableProperty);
            _propertyBag.Add(WorkflowBaseVars.SawAxisLinealValue, SawAxisLinealValueProperty);
            _propertyBag.Add(WorkflowBaseVars.SawAxisLinealDiff, SawAxisLinealDiffProperty);
            _propertyBag.Add(WorkflowBaseVars.SawAxis1Available, SawAxis1AvailableProperty);
            _propertyBag.Add(WorkflowBaseVars.SawAxis1Value, SawAxis1ValueProperty);
            _propertyBag.Add(WorkflowBaseVars.SawAxis1Diff, SawAxis1DiffProperty);
            _propertyBag.Add(WorkflowBaseVars.SawAxis2Available, SawAxis2AvailableProperty);
            _propertyBag.Add(WorkflowBaseVars.SawAxis2Value, SawAxis2ValueProperty);
            _propertyBag.Add(WorkflowBaseVars.SawAxis2Diff, SawAxis2DiffProperty);
            _propertyBag.Add(WorkflowBaseVars.FrontLoading, FrontLoadingProperty);
            _propertyBag.Add(WorkflowBaseVars.PlatePushedThrough, PlatePushedThroughProperty);
            _propertyBag.Add(WorkflowBaseVars.Connected, ConnectedProperty);
            _propertyBag.Add(WorkflowBaseVars.ConnectionError, ConnectionErrorProperty);
            // Registered with its ExpandoObject field, so GetPropertyValue for this key returns an
            // ExpandoObject typed as object.
            _propertyBag.Add(WorkflowBaseVars.DeviceError, DeviceErrorProperty);
            _propertyBag.Add(WorkflowBaseVars.WorkflowStarted, WorkflowStartedProperty);
            _propertyBag.Add(WorkflowBaseVars.MovingSlider, MovingSliderProperty);
            _propertyBag.Add(WorkflowBaseVars.MovingSawCarriageAxis, MovingSawCarriageAxisProperty);
            _propertyBag.Add(WorkflowBaseVars.SimulatedCutFinished, SimulatedCutFinishedProperty);
            // TechData and PostformingData are registered last; key-based readers must cast the
            // object result to MaterialData or PostformingDataSettings.
            _propertyBag.Add(WorkflowBaseVars.TechData, TechDataProperty);
            _propertyBag.Add(WorkflowBaseVars.PostformingData, PostformingDataProperty);
        }

        /// <summary>
        /// Registers an extra definition after construction. Throws ArgumentException if the
        /// definition is already present, including the ones added in the constructor. The property
        /// has no typed accessor, so only the key-based methods or the DynamicProperty overloads
        /// reach it. A null property can be added; its key then behaves like an unknown key for
        /// reads and writes.
        /// </summary>
        public void AddDynamicProperty(PropDefinition propDefinition, DynamicProperty property)
        {
            _propertyBag.Add(propDefinition, property);
        }

        /// <summary>
        /// TryGetValue leaves tmp at null when the key is absent, so the result is either the
        /// registered DynamicProperty or null; a null key throws ArgumentNullException from the
        /// dictionary instead of returning null.
        /// </summary>
        public DynamicProperty GetProperty(PropDefinition key)
        {
            // Left unassigned because TryGetValue assigns its out argument in both the found and
            // the not-found case.
            DynamicProperty tmp;
            _propertyBag.TryGetValue(key, out tmp);
            return tmp;
        }

        /// <summary>
        /// Writes val through Extender.Global for the property registered under key, with three
        /// outcomes: the heartbeat key returns at once, an unregistered key does nothing and
        /// reports nothing, and otherwise val is handed on as object. Example:
        /// SetPropertyValue(WorkflowBaseVars.Connected, true) finds ConnectedProperty and passes
        /// the boxed true, while SetPropertyValue(WorkflowBaseVars.Heartbeat, 5u) leaves Heartbeat
        /// unchanged.
        /// </summary>
        public void SetPropertyValue(PropDefinition key, object val)
        {
            // Uses ==, so the match follows however PropDefinition defines ==; it runs before the
            // lookup, so the dictionary is not consulted for heartbeat.
            if (key == WorkflowBaseVars.Heartbeat)
            {
                // ignore heartbeat
                return;
            }

            // Null here means the key was never registered; the write is then skipped without an
            // error, so an unregistered definition fails silently.
            var prop = GetProperty(key);
            if (prop != null)
                Extender.Global.SetProperty<WorkFlowViewModel, object>(this, prop, val);
        }

        /// <summary>
        /// Takes the DynamicProperty directly, skipping both the dictionary lookup and the
        /// heartbeat filter, so passing HeartbeatProperty does change Heartbeat. The property need
        /// not be registered in _propertyBag, and a null prop is ignored.
        /// </summary>
        public void SetPropertyValue(DynamicProperty prop, object val)
        {
            if (prop != null)
                Extender.Global.SetProperty<WorkFlowViewModel, object>(this, prop, val);
        }
        
        /// <summary>
        /// Returns the value typed as object, so a value-type result arrives boxed and must be
        /// unboxed to the field's exact type: CutHeightSteps must be read back as (short), because
        /// casting the boxed short straight to int throws InvalidCastException. Returns null for an
        /// unknown key, which looks the same as a stored null.
        /// </summary>
        public object GetPropertyValue(PropDefinition key)
        {
            var prop = GetProperty(key);
            // Reads through Extender.Global rather than a typed getter, so it also works for
            // properties added by AddDynamicProperty that have no typed accessor.
            if (prop != null)
                return Extender.Global.GetProperty<WorkFlowViewModel>(this, prop);
            return null;
        }

        /// <summary>
        /// Same read without the lookup. Neither read overload has a heartbeat case, and a null
        /// prop gives null.
        /// </summary>
        public object GetPropertyValue(DynamicProperty prop)
        {
            if (prop != null)
                return Extender.Global.GetProperty<WorkFlowViewModel>(this, prop);
            return null;
        }
    }
}
