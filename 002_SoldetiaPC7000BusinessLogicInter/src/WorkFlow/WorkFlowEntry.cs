using System;
using Soldetia.Shared.Common;
using Soldetia.Shared.WPF.Lib.Settings;

namespace Soldetia.PC7000.BusinessLogic.Interface.WorkFlow
{
	/// <summary>
	/// workflow base vars
	/// </summary>
	public class WorkflowBaseVars : GenericEnum<WorkflowBaseVars, PropDefinition>
	{
		/// <summary>
		/// The connected
		/// </summary>
		public static readonly PropDefinition Connected = new PropDefinition("Connected", typeof(bool));

		/// <summary>
		/// The connection error
		/// </summary>
		public static readonly PropDefinition ConnectionError = new PropDefinition("ConnectionError", typeof(int));

		/// <summary>
		/// The device error
		/// </summary>
		public static readonly PropDefinition DeviceError = new PropDefinition("DeviceError", typeof(System.Dynamic.ExpandoObject));

		/// <summary>
		/// The workflow started
		/// </summary>
		public static readonly PropDefinition WorkflowStarted = new PropDefinition("WorkflowStarted", typeof(bool));

		/// <summary>
		/// The moving slider
		/// </summary>
		public static readonly PropDefinition MovingSlider = new PropDefinition("MovingSlider", typeof(bool));

		/// <summary>
		/// The moving saw carriage axis
		/// </summary>
		public static readonly PropDefinition MovingSawCarriageAxis = new PropDefinition("MovingSawCarriageAxis", typeof(bool));

		/// <summary>
		/// The Simulated cut finished
		/// </summary>
		public static readonly PropDefinition SimulatedCutFinished = new PropDefinition("SimulatedCutFinished", typeof(bool));

		/// <summary>
		/// The technology data
		/// </summary>
		public static readonly PropDefinition TechData = new PropDefinition("TechData", typeof(Service.Interface.TechnologyDataBaseModel.MaterialData));

		/// <summary>
		/// The post-forming data
		/// </summary>
		public static readonly PropDefinition PostformingData = new PropDefinition("PostformingData", typeof(PostformingDataSettings));

		/// <summary>
		/// The Heartbeat
		/// </summary>
		public static readonly PropDefinition Heartbeat = new PropDefinition("Heartbeat", typeof(uint));

		/// <summary>
		/// The EMERGENCY
		/// </summary>
		public static readonly PropDefinition Emergency = new PropDefinition("Emergency", typeof(bool));

		/// <summary>
		/// The EngineHour
		/// </summary>
		public static readonly PropDefinition EngineHour = new PropDefinition("EngineHour", typeof(bool));
		
		/// <summary>
		/// The device message
		/// </summary>
		public static readonly PropDefinition DeviceMessage = new PropDefinition("DeviceMessage", typeof(byte[]));

		/// <summary>
		/// The start cutting
		/// </summary>
		public static readonly PropDefinition StartCutting = new PropDefinition("StartCutting", typeof(bool));

		/// <summary>
		/// The cutting active
		/// </summary>
		public static readonly PropDefinition CuttingActive = new PropDefinition("CuttingActive", typeof(bool));

		/// <summary>
		/// The cutting finished
		/// </summary>
		public static readonly PropDefinition CuttingFinished = new PropDefinition("CuttingFinished", typeof(bool));

		/// <summary>
		/// The trim measure
		/// </summary>
		public static readonly PropDefinition TrimMeasure = new PropDefinition("TrimMeasure", typeof(bool));

		/// <summary>
		/// The format calculation
		/// </summary>
		public static readonly PropDefinition FormatCalculation = new PropDefinition("FormatCalculation", typeof(bool));

		/// <summary>
		/// The program pause
		/// </summary>
		public static readonly PropDefinition ProgramPause = new PropDefinition("ProgramPause", typeof(bool));

		/// <summary>
		/// The trim measure calculation
		/// </summary>
		public static readonly PropDefinition TrimMeasureCalculation = new PropDefinition("TrimMeasureCalculation", typeof(bool));

		/// <summary>
		/// The Remainder cut
		/// </summary>
		public static readonly PropDefinition RemainderCut = new PropDefinition("RemainderCut", typeof(bool));

		/// <summary>
		/// Cutting without an beth
		/// </summary>
		public static readonly PropDefinition WithoutBeth = new PropDefinition("WithoutBeth", typeof(bool));

		/// <summary>
		/// The stop button pushed from PLC
		/// </summary>
        public static readonly PropDefinition StopButtonPushedFromPLC = new PropDefinition("StopButtonPushedFromPLC", typeof(bool));

		/// <summary>
		/// The current value
		/// </summary>
		public static readonly PropDefinition CurrentValue = new PropDefinition("CurrentValue", typeof(double));

		/// <summary>
		/// The current value digits per resolution
		/// </summary>
		public static readonly PropDefinition CurrentValueDigitsPerResolution = new PropDefinition("CurrentValueDigitsPerResolution", typeof(ushort));

		/// <summary>
		/// The current value minimum
		/// </summary>
		public static readonly PropDefinition CurrentValueMinimum = new PropDefinition("CurrentValueMinimum", typeof(double));

		/// <summary>
		/// The current value maximum
		/// </summary>
		public static readonly PropDefinition CurrentValueMaximum = new PropDefinition("CurrentValueMaximum", typeof(double));

		/// <summary>
		/// The remainder cut value
		/// </summary>
		public static readonly PropDefinition RemainderCutValue = new PropDefinition("RemainderCutValue", typeof(double));

		/// <summary>
		/// The remainder cut active
		/// </summary>
		public static readonly PropDefinition RemainderCutActive = new PropDefinition("RemainderCutActive", typeof(bool));

		/// <summary>
		/// The acopos available
		/// </summary>
		public static readonly PropDefinition AcoposAvailable = new PropDefinition("AcoposAvailable", typeof(bool));

		/// <summary>
		/// The acopos error
		/// </summary>
		public static readonly PropDefinition AcoposError = new PropDefinition("AcoposError", typeof(bool));

		/// <summary>
		/// The acopos error nr
		/// </summary>
		public static readonly PropDefinition AcoposErrorNr = new PropDefinition("AcoposErrorNr", typeof(int));

		/// <summary>
		/// The acopos active
		/// </summary>
		public static readonly PropDefinition AcoposActive = new PropDefinition("AcoposActive", typeof(bool));

		/// <summary>
		/// The acopos calibrated
		/// </summary>
		public static readonly PropDefinition AcoposCalibrated = new PropDefinition("AcoposCalibrated", typeof(bool));

		/// <summary>
		/// The acopos halt
		/// </summary>
		public static readonly PropDefinition AcoposHalt = new PropDefinition("AcoposHalt", typeof(bool));

		/// <summary>
		/// The acopos minus
		/// </summary>
		public static readonly PropDefinition AcoposMinus = new PropDefinition("AcoposMinus", typeof(bool));

		/// <summary>
		/// The acopos current value
		/// </summary>
		public static readonly PropDefinition AcoposCurrentValue = new PropDefinition("AcoposCurrentValue", typeof(double));

		/// <summary>
		/// The lock material
		/// </summary>
		public static readonly PropDefinition LockMaterial = new PropDefinition("LockMaterial", typeof(bool));

		/// <summary>
		/// The automatic trimming
		/// </summary>
		public static readonly PropDefinition AutoTrimming = new PropDefinition("AutoTrimming", typeof(bool));

		/// <summary>
		/// The plate size calculated
		/// </summary>
		public static readonly PropDefinition PlateSizeCalculated = new PropDefinition("PlateSizeCalculated", typeof(bool));

		/// <summary>
		/// The material slider running yards
		/// </summary>
		public static readonly PropDefinition MaterialSliderRunningYards = new PropDefinition("MaterialSliderRunningYards", typeof(double));

		/// <summary>
		/// The digits per resolution
		/// </summary>
		public static readonly PropDefinition DigitsPerResolution = new PropDefinition("DigitsPerResolution", typeof(double));

		/// <summary>
		/// The cut height
		/// </summary>
		public static readonly PropDefinition CutHeight = new PropDefinition("CutHeight", typeof(double));

		/// <summary>
		/// The saw carriage axis
		/// </summary>
		public static readonly PropDefinition SawCarriageAxis = new PropDefinition("SawCarriageAxis", typeof(double));

		/// <summary>
		/// The saw carriage axis digits
		/// </summary>
		public static readonly PropDefinition SawCarriageAxisDigits = new PropDefinition("SawCarriageAxisDigits", typeof(ushort));

		/// <summary>
		/// The saw carriage axis enable
		/// </summary>
		public static readonly PropDefinition SawCarriageAxisEnable = new PropDefinition("SawCarriageAxisEnable", typeof(bool));

		/// <summary>
		/// The cut height enable
		/// </summary>
		public static readonly PropDefinition CutHeightEnable = new PropDefinition("CutHeightEnable", typeof(bool));

		/// <summary>
		/// The cut height control enable
		/// </summary>
		public static readonly PropDefinition CutHeightControlEnable = new PropDefinition("CutHeightControlEnable", typeof(bool));

		/// <summary>
		/// The cut height optimization
		/// </summary>
		public static readonly PropDefinition CutHeightOptimization = new PropDefinition("CutHeightOptimization", typeof(bool));

		/// <summary>
		/// The cut height steps
		/// </summary>
		public static readonly PropDefinition CutHeightSteps = new PropDefinition("CutHeightSteps", typeof(short));

		/// <summary>
		/// The saw carriage down
		/// </summary>
		public static readonly PropDefinition SawCarriageDown = new PropDefinition("SawCarriageDown", typeof(bool));

		/// <summary>
		/// The saw carriage running yards
		/// </summary>
		public static readonly PropDefinition SawCarriageRunningYards = new PropDefinition("SawCarriageRunningYards", typeof(double));

		/// <summary>
		/// The saw carriage cutting yards
		/// </summary>
		public static readonly PropDefinition SawCarriageCuttingYards = new PropDefinition("SawCarriageCuttingYards", typeof(double));

		/// <summary>
		/// The saw blade running time
		/// </summary>
		public static readonly PropDefinition SawBladeRunningTime = new PropDefinition("SawBladeRunningTime", typeof(uint));

		/// <summary>
		/// The saw blade running
		/// </summary>
		public static readonly PropDefinition SawBladeRunning = new PropDefinition("SawBladeRunning", typeof(bool));

		/// <summary>
		/// The saw carriage feed available
		/// </summary>
		public static readonly PropDefinition SawCarriageFeedAvailable = new PropDefinition("SawCarriageFeedAvailable", typeof(bool));

		/// <summary>
		/// The saw carriage feed switch
		/// </summary>
		public static readonly PropDefinition SawCarriageFeedSwitch = new PropDefinition("SawCarriageFeedSwitch", typeof(short));

		/// <summary>
		/// The saw carriage feed switch correction
		/// </summary>
		public static readonly PropDefinition SawCarriageFeedSwitchCorrection = new PropDefinition("SawCarriageFeedSwitchCorrection", typeof(short));

		/// <summary>
		/// The saw carriage feed key switch
		/// </summary>
		public static readonly PropDefinition SawCarriageFeedKeySwitch = new PropDefinition("SawCarriageFeedKeySwitch", typeof(short));

		/// <summary>
		/// The saw carriage feed sawblade motor current
		/// </summary>
		public static readonly PropDefinition SawCarriageFeedSawbladeMotorCurrent = new PropDefinition("SawCarriageFeedSawbladeMotorCurrent", typeof(uint));

		/// <summary>
		/// The saw carriage feed sawblade overloaded
		/// </summary>
		public static readonly PropDefinition SawCarriageFeedSawbladeOverloaded = new PropDefinition("SawCarriageFeedSawbladeOverloaded", typeof(bool));

		/// <summary>
		/// The saw carriage feed sawblade avaiable
		/// </summary>
		public static readonly PropDefinition SawCarriageFeedSawbladeAvaiable = new PropDefinition("SawCarriageFeedSawbladeAvaiable", typeof(bool));

		/// <summary>
		/// The saw carriage feed sawblade controller
		/// </summary>
		public static readonly PropDefinition SawCarriageFeedSawbladeController = new PropDefinition("SawCarriageFeedSawbladeController", typeof(uint));

		/// <summary>
		/// The desktop panel
		/// </summary>
		public static readonly PropDefinition DesktopPanel = new PropDefinition("DesktopPanel", typeof(bool));

		/// <summary>
		/// The Ident optic front
		/// </summary>
		public static readonly PropDefinition Indicator1 = new PropDefinition("Indicator1", typeof(uint));

		/// <summary>
		/// The Ident optic back
		/// </summary>
		public static readonly PropDefinition Indicator2 = new PropDefinition("Indicator2", typeof(uint));

		/// <summary>
		/// The forward speed
		/// </summary>
		public static readonly PropDefinition ForwardSpeed = new PropDefinition("ForwardSpeed", typeof(double));

		/// <summary>
		/// The pressure bar height
		/// </summary>
		public static readonly PropDefinition PressureBarHeight = new PropDefinition("PressureBarHeight", typeof(double));

		/// <summary>
		/// The pressure bar down
		/// </summary>
		public static readonly PropDefinition PressureBarDown = new PropDefinition("PressureBarDown", typeof(bool));

		/// <summary>
		/// The pressure bar number of strokes
		/// </summary>
		public static readonly PropDefinition PressureBarNumberOfStrokes = new PropDefinition("PressureBarNumberOfStrokes", typeof(uint));

		/// <summary>
		/// The score available
		/// </summary>
		public static readonly PropDefinition ScoreAvailable = new PropDefinition("ScoreAvailable", typeof(bool));

		/// <summary>
		/// The score with speed control
		/// </summary>
		public static readonly PropDefinition ScoreWithSpeedControl = new PropDefinition("ScoreWithSpeedControl", typeof(bool));

		/// <summary>
		/// The score axis position
		/// </summary>
		public static readonly PropDefinition ScoreAxisPosition = new PropDefinition("ScoreAxisPosition", typeof(double));

		/// <summary>
		/// The score depth position
		/// </summary>
		public static readonly PropDefinition ScoreDepthPosition = new PropDefinition("ScoreDepthPosition", typeof(double));



		/// <summary>
		/// The loading type
		/// </summary>
		public static readonly PropDefinition LoadingType = new PropDefinition("LoadingType", typeof(short));

		/// <summary>
		/// The count of loading spaces with table
		/// </summary>
		public static readonly PropDefinition LoadingCountOfSpacesWithTable = new PropDefinition("LoadingCountOfSpacesWithTable", typeof(short));

		/// <summary>
		/// The Stacking automatic mode
		/// </summary>
		public static readonly PropDefinition LoadingAutomaticMode = new PropDefinition("LoadingAutomaticMode", typeof(bool));

		/// <summary>
		/// The loading board width
		/// </summary>
		public static readonly PropDefinition LoadingMaxBoardWidth = new PropDefinition("LoadingMaxBoardWidth", typeof(short));

		/// <summary>
		/// The stack is loaded
		/// </summary>
		public static readonly PropDefinition LoadingIsLoaded = new PropDefinition("LoadingIsLoaded", typeof(bool));

		/// <summary>
		/// The plate put down
		/// </summary>
		public static readonly PropDefinition LoadingPlatePutDown = new PropDefinition("LoadingPlatePutDown", typeof(bool));

		/// <summary>
		/// The stack list
		/// </summary>
		public static readonly PropDefinition LoadingStackList = new PropDefinition("LoadingStackList", typeof(short));

		/// <summary>
		/// The stack ready
		/// </summary>
		public static readonly PropDefinition LoadingStackReady = new PropDefinition("LoadingStackReady", typeof(bool));

		/// <summary>
		/// The unloaded plate put down
		/// </summary>
		public static readonly PropDefinition LoadingUnloadedPlatePutDown = new PropDefinition("LoadingUnloadedPlatePutDown", typeof(bool));

		/// <summary>
		/// The unloaded empty
		/// </summary>
		public static readonly PropDefinition LoadingUnloadedIsEmpty = new PropDefinition("LoadingUnloadedIsEmpty", typeof(bool));

		/// <summary>
		/// The vacuum input plate count manuel
		/// </summary>
		public static readonly PropDefinition LoadingVacuumInputPlateCountManuel = new PropDefinition("LoadingVacuumInputPlateCountManuel", typeof(bool));

		/// <summary>
		/// The vacuum input plate count current get
		/// </summary>
		public static readonly PropDefinition LoadingVacuumPlateCountCurrentGet = new PropDefinition("LoadingVacuumPlateCountCurrentGet", typeof(short));

		/// <summary>
		/// The vacuum plate count manuel
		/// </summary>
		public static readonly PropDefinition LoadingVacuumPlateCountManuel = new PropDefinition("LoadingVacuumPlateCountManuel", typeof(bool));

		/// <summary>
		/// The prevent data transmission
		/// </summary>
		public static readonly PropDefinition LoadingPreventDataTransmission = new PropDefinition("LoadingPreventDataTransmission", typeof(bool));

		/// <summary>
		/// The stack interrupt
		/// </summary>
		public static readonly PropDefinition LoadingStackInterrupt = new PropDefinition("LoadingStackInterrupt", typeof(bool));

		/// <summary>
		/// The stacking place1
		/// </summary>
		public static readonly PropDefinition StackingPlace1 = new PropDefinition("StackingPlace1", typeof(short));

		/// <summary>
		/// The stacking place2
		/// </summary>
		public static readonly PropDefinition StackingPlace2 = new PropDefinition("StackingPlace2", typeof(short));

		/// <summary>
		/// The stacking place3
		/// </summary>
		public static readonly PropDefinition StackingPlace3 = new PropDefinition("StackingPlace3", typeof(short));

		/// <summary>
		/// The stacking place4
		/// </summary>
		public static readonly PropDefinition StackingPlace4 = new PropDefinition("StackingPlace4", typeof(short));

		/// <summary>
		/// The stacking place5
		/// </summary>
		public static readonly PropDefinition StackingPlace5 = new PropDefinition("StackingPlace5", typeof(short));

		/// <summary>
		/// The stacking place6
		/// </summary>
		public static readonly PropDefinition StackingPlace6 = new PropDefinition("StackingPlace6", typeof(short));

		/// <summary>
		/// The stacking place7
		/// </summary>
		public static readonly PropDefinition StackingPlace7 = new PropDefinition("StackingPlace7", typeof(short));

		/// <summary>
		/// The stacking place8
		/// </summary>
		public static readonly PropDefinition StackingPlace8 = new PropDefinition("StackingPlace8", typeof(short));

		/// <summary>
		/// The stacking place9
		/// </summary>
		public static readonly PropDefinition StackingPlace9 = new PropDefinition("StackingPlace9", typeof(short));

		/// <summary>
		/// The stacking place10
		/// </summary>
		public static readonly PropDefinition StackingPlace10 = new PropDefinition("StackingPlace10", typeof(short));

		/// <summary>
		/// The Available
		/// </summary>
		public static readonly PropDefinition LiftingTableAvailable = new PropDefinition("LiftingTableAvailable", typeof(bool));

		/// <summary>
		/// The StackingSpaceAvailable
		/// </summary>
		public static readonly PropDefinition LiftingTableStackingSpaceAvailable = new PropDefinition("LiftingTableStackingSpaceAvailable", typeof(bool));

		/// <summary>
		/// The Light
		/// </summary>
		public static readonly PropDefinition LiftingTableLight = new PropDefinition("LiftingTableLight", typeof(bool));

		/// <summary>
		/// lifting table with length
		/// </summary>
		public static readonly PropDefinition LiftingTableWithLength = new PropDefinition("LiftingTableWithLength", typeof(bool));

		/// <summary>
		/// The CrossPlate
		/// </summary>
		public static readonly PropDefinition LiftingTableCrossPlate = new PropDefinition("LiftingTableCrossPlate", typeof(bool));

		/// <summary>
		/// The PositionControl
		/// </summary>
		public static readonly PropDefinition LiftingTablePositionControl = new PropDefinition("LiftingTablePositionControl", typeof(bool));

		/// <summary>
		/// The current value
		/// </summary>
		public static readonly PropDefinition LiftingTableValue = new PropDefinition("LiftingTableValue", typeof(double));



		/// <summary>
		/// The Turntable available
		/// </summary>
		public static readonly PropDefinition TurntableAvailable = new PropDefinition("TurntableAvailable", typeof(bool));

		/// <summary>
		/// Post-Forming available
		/// </summary>
		public static readonly PropDefinition PostformingAvailable = new PropDefinition("PostformingAvailable", typeof(bool));

		/// <summary>
		/// Warehouse management available
		/// </summary>
		public static readonly PropDefinition WarehouseManagementAvailable = new PropDefinition("WarehouseManagementAvailable", typeof(bool));

		/// <summary>
		/// The Turntable extensions
		/// </summary>
		public static readonly PropDefinition TurntableExtAvailable = new PropDefinition("TurntableExtAvailable", typeof(bool));
		
		/// <summary>
		/// The Turntable extensions LS
		/// </summary>
		public static readonly PropDefinition TurntableExtMainPlanLS = new PropDefinition("TurntableExtMainPlanLS", typeof(bool));	

		/// <summary>
		/// The Turntable extensions LKS_QKS
		/// </summary>
		public static readonly PropDefinition TurntableExtCrossheadPlanLKS_QKS = new PropDefinition("TurntableExtCrossheadPlanLKS_QKS", typeof(bool));

		/// <summary>
		/// The post-forming value
		/// </summary>
		public static readonly PropDefinition PostformingValue = new PropDefinition("PostformingValue", typeof(double));

		/// <summary>
		/// The post-forming active
		/// </summary>
		public static readonly PropDefinition PostformingActive = new PropDefinition("PostformingActive", typeof(bool));

		/// <summary>
		/// The post-forming stripe width in mm
		/// </summary>
		public static readonly PropDefinition PostformingStripeWidth = new PropDefinition("PostformingStripeWidth", typeof(ushort));

		/// <summary>
		/// Warehouse read file successful
		/// </summary>
		public static readonly PropDefinition WarehouseReadFile = new PropDefinition("WarehouseReadFile", typeof(bool));

		/// <summary>
		/// The saw axisl Lineal available
		/// </summary>
		public static readonly PropDefinition SawAxisLinealAvailable = new PropDefinition("SawAxisLinealAvailable", typeof(bool));

		/// <summary>
		/// The current value
		/// </summary>
		public static readonly PropDefinition SawAxisLinealValue = new PropDefinition("SawAxisLinealValue", typeof(double));

		/// <summary>
		/// The diff
		/// </summary>
		public static readonly PropDefinition SawAxisLinealDiff = new PropDefinition("SawAxisLinealDiff", typeof(double));


		/// <summary>
		/// The saw axis1 available
		/// </summary>
		public static readonly PropDefinition SawAxis1Available = new PropDefinition("SawAxis1Available", typeof(bool));

		/// <summary>
		/// The current value
		/// </summary>
		public static readonly PropDefinition SawAxis1Value = new PropDefinition("SawAxis1Value", typeof(double));

		/// <summary>
		/// The diff
		/// </summary>
		public static readonly PropDefinition SawAxis1Diff = new PropDefinition("SawAxis1Diff", typeof(double));


		/// <summary>
		/// The saw axis2 available
		/// </summary>
		public static readonly PropDefinition SawAxis2Available = new PropDefinition("SawAxis2Available", typeof(bool));

		/// <summary>
		/// The current value
		/// </summary>
		public static readonly PropDefinition SawAxis2Value = new PropDefinition("SawAxis2Value", typeof(double));

		/// <summary>
		/// The diff
		/// </summary>
		public static readonly PropDefinition SawAxis2Diff = new PropDefinition("SawAxis2Diff", typeof(double));

		/// <summary>
		/// Loading front position
		/// </summary>
		public static readonly PropDefinition FrontLoading = new PropDefinition("FrontLoading", typeof(bool));

		/// <summary>
		/// Is last plate pushed through saw
		/// </summary>
		public static readonly PropDefinition PlatePushedThrough = new PropDefinition("PlatePushedThrough", typeof(bool));
	}

	/// <summary>
	/// Individual enum base class with property name and type
	/// </summary>
	public class PropDefinition : IEquatable<PropDefinition>, IComparable<string>, IComparable<PropDefinition>
	{
		/// <summary>
		/// Name of property
		/// </summary>
		public string Name { get; private set; }
		/// <summary>
		/// Type of property
		/// </summary>
		public Type Type { get; private set; }

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="name">Name of property</param>
		/// <param name="type">Type of property</param>
		public PropDefinition(string name, Type type)
		{
			// Neither argument is checked. A null name or type is stored, and the comparisons and
			// ToString below then work on that null.
			this.Name = name;
			this.Type = type;
		}
		
		/// <summary>
		/// Compare to string
		/// </summary>
		/// <param name="name">Name of property</param>
		/// <returns>Compare result</returns>
		public int CompareTo(string name)
		{
			// The comparison is ordinal, so case matters and the result does not depend on the
			// current culture. Only Name takes part; Type is ignored.
			return string.Compare(this.Name, name, StringComparison.Ordinal);
		}

		/// <summary>
		/// Convert name to string
		/// </summary>
		/// <returns>Name of property</returns>
		public override string ToString()
		{
			// The name alone serves as the text form, so two definitions with the same name and
			// different types print identically.
			return this.Name;
		}

		/// <summary>
		/// Equals method
		/// </summary>
		/// <param name="other">object to compare</param>
		/// <returns>Equals result</returns>
		public bool Equals(PropDefinition other)
		{
			// Both Name and Type must match. A definition named "Heartbeat" of type uint is
			// therefore not equal to one named "Heartbeat" of type int. Name matching is ordinal
			// through the string equality operator.
			return other != null && other.Name == this.Name && other.Type == this.Type;
		}

		/// <summary>
		/// CompareTo method to compare other with this object
		/// </summary>
		/// <param name="other">object to compare</param>
		/// <returns>Compare result</returns>
		public int CompareTo(PropDefinition other)
		{
			// No == operator is declared on this class, so this is a reference check. It returns 0
			// at once when an instance is compared with itself.
			if (this == other)
			{
				// This shortcut also returns 0 when both sides are null references.
				return 0;
			}
			// A non-null definition sorts after null, which matches the usual convention for
			// IComparable.
			if (other == null)
			{
				return 1;
			}

			// Ordering uses only the ordinal name, so two definitions that differ only in Type
			// compare as 0 even though Equals returns false for them. Code that relies on sorted
			// order cannot tell them apart. Code that relies on equality can.
			return string.Compare(this.Name, other.Name, StringComparison.Ordinal);
		}
	}
}
