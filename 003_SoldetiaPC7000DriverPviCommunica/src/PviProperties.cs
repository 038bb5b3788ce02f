/*
 * Fills and serves a keyed collection of controller-backed properties for the PC7000 driver.
 * AddObservableProperties registers one IPviProperty per PviBaseVars definition. Each is built by
 * PviVariableFactory from the definition's type, name and initial value against the same PVI
 * Variable, and some get a Converter that turns the raw controller value into the value the rest
 * of the program sees. A few converters look up other entries of this same collection each time
 * they run, so those entries must stay registered. Find resolves a member name, folding several
 * alias names onto one entry, and the ReadAndUpdateObserver overloads read through the properties
 * and raise a caller-supplied event for each updated entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BR.AN.PviServices;
using Soldetia.PC7000.Driver.Interface;
using Soldetia.PC7000.Driver.Interface.Definitions;
using Soldetia.Shared.Common;

namespace Soldetia.PC7000.Driver.PviCommunication
{
    /// <summary>
    /// Entries are keyed by PviBaseDefinition and hold IPviProperty values, as the indexer,
    /// ContainsKey and KeyValuePair enumeration below show. The storage and Add come from
    /// PviBaseProperties, so Find and both ReadAndUpdateObserver overloads only see what has been
    /// put into it, such as by AddObservableProperties.
    /// </summary>
    public class PviProperties : PviBaseProperties
    {
        #region Public Methods and Operators

        /// <summary>
        ///     Method to add properties to dictionary
        /// </summary>
        /// <param name="variable"></param>
        public override void AddObservableProperties(Variable variable)
        {
            #region November 2016

            // actions

            Add(PviBaseVars.Emergency, PviVariableFactory.Instance.Create(PviBaseVars.Emergency.Type, PviBaseVars.Emergency.ToString(), PviBaseVars.Emergency.InitValue, variable));
            // Every registration has the same shape: the definition is both the key and the source
            // of the property's type, name and initial value, and all entries share the one
            // Variable passed in. DeviceMessage is also the target of Find's alias rule, so member
            // names DeviceMessage0 to DeviceMessage7 resolve to this single entry.
            Add(PviBaseVars.DeviceMessage, PviVariableFactory.Instance.Create(PviBaseVars.DeviceMessage.Type, PviBaseVars.DeviceMessage.ToString(), PviBaseVars.DeviceMessage.InitValue, variable));
            Add(PviBaseVars.StartCutting, PviVariableFactory.Instance.Create(PviBaseVars.StartCutting.Type, PviBaseVars.StartCutting.ToString(), PviBaseVars.StartCutting.InitValue, variable));
            Add(PviBaseVars.CuttingActive, PviVariableFactory.Instance.Create(PviBaseVars.CuttingActive.Type, PviBaseVars.CuttingActive.ToString(), PviBaseVars.CuttingActive.InitValue, variable));
            Add(PviBaseVars.CuttingFinished, PviVariableFactory.Instance.Create(PviBaseVars.CuttingFinished.Type, PviBaseVars.CuttingFinished.ToString(), PviBaseVars.CuttingFinished.InitValue, variable));
            Add(PviBaseVars.TrimMeasure, PviVariableFactory.Instance.Create(PviBaseVars.TrimMeasure.Type, PviBaseVars.TrimMeasure.ToString(), PviBaseVars.TrimMeasure.InitValue, variable));
            Add(PviBaseVars.FormatCalculation, PviVariableFactory.Instance.Create(PviBaseVars.FormatCalculation.Type, PviBaseVars.FormatCalculation.ToString(), PviBaseVars.FormatCalculation.InitValue, variable));
            Add(PviBaseVars.TrimMeasureCalculation, PviVariableFactory.Instance.Create(PviBaseVars.TrimMeasureCalculation.Type, PviBaseVars.TrimMeasureCalculation.ToString(), PviBaseVars.TrimMeasureCalculation.InitValue, variable));
            Add(PviBaseVars.ProgramPause, PviVariableFactory.Instance.Create(PviBaseVars.ProgramPause.Type, PviBaseVars.ProgramPause.ToString(), PviBaseVars.ProgramPause.InitValue, variable));
            Add(PviBaseVars.RemainderCut, PviVariableFactory.Instance.Create(PviBaseVars.RemainderCut.Type, PviBaseVars.RemainderCut.ToString(), PviBaseVars.RemainderCut.InitValue, variable));
            Add(PviBaseVars.WithoutBeth, PviVariableFactory.Instance.Create(PviBaseVars.WithoutBeth.Type, PviBaseVars.WithoutBeth.ToString(), PviBaseVars.WithoutBeth.InitValue, variable));
            Add(PviBaseVars.StopButtonPushedFromPLC, PviVariableFactory.Instance.Create(PviBaseVars.StopButtonPushedFromPLC.Type, PviBaseVars.StopButtonPushedFromPLC.ToString(), PviBaseVars.StopButtonPushedFromPLC.InitValue, variable));
            Add(PviBaseVars.RemainderCutActive, PviVariableFactory.Instance.Create(PviBaseVars.RemainderCutActive.Type, PviBaseVars.RemainderCutActive.ToString(), PviBaseVars.RemainderCutActive.InitValue, variable));
            Add(PviBaseVars.RemainderCutValue, PviVariableFactory.Instance.Create(PviBaseVars.RemainderCutValue.Type, PviBaseVars.RemainderCutValue.ToString(), PviBaseVars.RemainderCutValue.InitValue, variable));

            // positions

            Add(PviBaseVars.CurrentValue, PviVariableFactory.Instance.Create(PviBaseVars.CurrentValue.Type, PviBaseVars.CurrentValue.ToString(), PviBaseVars.CurrentValue.InitValue, variable));
            // CurrentValueMinimum and CurrentValueMaximum below divide by this entry's Val, cast
            // to short. Their converters fetch it by key each time they run rather than capturing
            // it now, so this entry must remain in the collection under this key.
            Add(PviBaseVars.CurrentValueDigitsPerResolution, PviVariableFactory.Instance.Create(PviBaseVars.CurrentValueDigitsPerResolution.Type, PviBaseVars.CurrentValueDigitsPerResolution.ToString(), PviBaseVars.CurrentValueDigitsPerResolution.InitValue, variable));
            // Raw integer divided by the current digits-per-resolution value in double arithmetic:
            // raw 12345 with a divisor of 100 gives 123.45. Because the short divisor is promoted
            // to double, a divisor of 0 yields infinity (or NaN for raw 0) instead of throwing.
            Add(PviBaseVars.CurrentValueMinimum, PviVariableFactory.Instance.Create(PviBaseVars.CurrentValueMinimum.Type, PviBaseVars.CurrentValueMinimum.ToString(), PviBaseVars.CurrentValueMinimum.InitValue, variable, new Converter<int, double>(val => (double)val / (short)this[PviBaseVars.CurrentValueDigitsPerResolution].Val)));
            // Same scaling as the minimum: raw -500 with a divisor of 10 gives -50.0.
            Add(PviBaseVars.CurrentValueMaximum, PviVariableFactory.Instance.Create(PviBaseVars.CurrentValueMaximum.Type, PviBaseVars.CurrentValueMaximum.ToString(), PviBaseVars.CurrentValueMaximum.InitValue, variable, new Converter<int, double>(val => (double)val / (short)this[PviBaseVars.CurrentValueDigitsPerResolution].Val)));
            Add(PviBaseVars.AcoposAvailable, PviVariableFactory.Instance.Create(PviBaseVars.AcoposAvailable.Type, PviBaseVars.AcoposAvailable.ToString(), PviBaseVars.AcoposAvailable.InitValue, variable));
            Add(PviBaseVars.AcoposError, PviVariableFactory.Instance.Create(PviBaseVars.AcoposError.Type, PviBaseVars.AcoposError.ToString(), PviBaseVars.AcoposError.InitValue, variable));
            Add(PviBaseVars.AcoposErrorNr, PviVariableFactory.Instance.Create(PviBaseVars.AcoposErrorNr.Type, PviBaseVars.AcoposErrorNr.ToString(), PviBaseVars.AcoposErrorNr.InitValue, variable));
            Add(PviBaseVars.AcoposActive, PviVariableFactory.Instance.Create(PviBaseVars.AcoposActive.Type, PviBaseVars.AcoposActive.ToString(), PviBaseVars.AcoposActive.InitValue, variable));
            Add(PviBaseVars.AcoposCalibrated, PviVariableFactory.Instance.Create(PviBaseVars.AcoposCalibrated.Type, PviBaseVars.AcoposCalibrated.ToString(), PviBaseVars.AcoposCalibrated.InitValue, variable));
            Add(PviBaseVars.AcoposHalt, PviVariableFactory.Instance.Create(PviBaseVars.AcoposHalt.Type, PviBaseVars.AcoposHalt.ToString(), PviBaseVars.AcoposHalt.InitValue, variable));
            Add(PviBaseVars.AcoposMinus, PviVariableFactory.Instance.Create(PviBaseVars.AcoposMinus.Type, PviBaseVars.AcoposMinus.ToString(), PviBaseVars.AcoposMinus.InitValue, variable));
            Add(PviBaseVars.AcoposCurrentValue, PviVariableFactory.Instance.Create(PviBaseVars.AcoposCurrentValue.Type, PviBaseVars.AcoposCurrentValue.ToString(), PviBaseVars.AcoposCurrentValue.InitValue, variable));

            // setting values

            Add(PviBaseVars.LockMaterial, PviVariableFactory.Instance.Create(PviBaseVars.LockMaterial.Type, PviBaseVars.LockMaterial.ToString(), PviBaseVars.LockMaterial.InitValue, variable));
            Add(PviBaseVars.AutoTrimming, PviVariableFactory.Instance.Create(PviBaseVars.AutoTrimming.Type, PviBaseVars.AutoTrimming.ToString(), PviBaseVars.AutoTrimming.InitValue, variable));
            Add(PviBaseVars.PlateSizeCalculated, PviVariableFactory.Instance.Create(PviBaseVars.PlateSizeCalculated.Type, PviBaseVars.PlateSizeCalculated.ToString(), PviBaseVars.PlateSizeCalculated.InitValue, variable));
            // CutHeight's converter reads this entry's Val on every conversion as its divisor, so
            // changing this registration also changes how cut heights come out.
            Add(PviBaseVars.DigitsPerResolution, PviVariableFactory.Instance.Create(PviBaseVars.DigitsPerResolution.Type, PviBaseVars.DigitsPerResolution.ToString(), PviBaseVars.DigitsPerResolution.InitValue, variable));
            // Subtracts 31000 from the raw value and divides by the negated digits-per-resolution
            // value. Raw 30000 with 10 digits gives (30000 - 31000) / -10 = 100.0, and raw values
            // above 31000 come out negative. Here Val is cast to double, unlike the short cast
            // used for CurrentValueMinimum.
            Add(PviBaseVars.CutHeight, PviVariableFactory.Instance.Create(PviBaseVars.CutHeight.Type, PviBaseVars.CutHeight.ToString(), PviBaseVars.CutHeight.InitValue, variable, new Converter<int, double>(val => (val - 31000) / ((double)this[PviBaseVars.DigitsPerResolution].Val * -1))));
            Add(PviBaseVars.CutHeightEnable, PviVariableFactory.Instance.Create(PviBaseVars.CutHeightEnable.Type, PviBaseVars.CutHeightEnable.ToString(), PviBaseVars.CutHeightEnable.InitValue, variable));
            Add(PviBaseVars.CutHeightControlEnable, PviVariableFactory.Instance.Create(PviBaseVars.CutHeightControlEnable.Type, PviBaseVars.CutHeightControlEnable.ToString(), PviBaseVars.CutHeightControlEnable.InitValue, variable));
            Add(PviBaseVars.CutHeightOptimization, PviVariableFactory.Instance.Create(PviBaseVars.CutHeightOptimization.Type, PviBaseVars.CutHeightOptimization.ToString(), PviBaseVars.CutHeightOptimization.InitValue, variable));
            Add(PviBaseVars.CutHeightSteps, PviVariableFactory.Instance.Create(PviBaseVars.CutHeightSteps.Type, PviBaseVars.CutHeightSteps.ToString(), PviBaseVars.CutHeightSteps.InitValue, variable));

            // sawcarriage 

            Add(PviBaseVars.SawCarriageDown, PviVariableFactory.Instance.Create(PviBaseVars.SawCarriageDown.Type, PviBaseVars.SawCarriageDown.ToString(), PviBaseVars.SawCarriageDown.InitValue, variable));
            // The raw value arrives unsigned and is reinterpreted as a signed int before widening
            // to double. In C#'s default unchecked context 4294967295 becomes -1.0 and 4294967196
            // becomes -100.0, while values up to 2147483647 pass through unchanged.
            Add(PviBaseVars.SawCarriageAxis, PviVariableFactory.Instance.Create(PviBaseVars.SawCarriageAxis.Type, PviBaseVars.SawCarriageAxis.ToString(), PviBaseVars.SawCarriageAxis.InitValue, variable, new Converter<uint, double>(val => (int)val)));
            Add(PviBaseVars.SawCarriageAxisEnable, PviVariableFactory.Instance.Create(PviBaseVars.SawCarriageAxisEnable.Type, PviBaseVars.SawCarriageAxisEnable.ToString(), PviBaseVars.SawCarriageAxisEnable.InitValue, variable));
            Add(PviBaseVars.SawCarriageFeedAvailable, PviVariableFactory.Instance.Create(PviBaseVars.SawCarriageFeedAvailable.Type, PviBaseVars.SawCarriageFeedAvailable.ToString(), PviBaseVars.SawCarriageFeedAvailable.InitValue, variable));
            Add(PviBaseVars.SawCarriageFeedSwitch, PviVariableFactory.Instance.Create(PviBaseVars.SawCarriageFeedSwitch.Type, PviBaseVars.SawCarriageFeedSwitch.ToString(), PviBaseVars.SawCarriageFeedSwitch.InitValue, variable));
            Add(PviBaseVars.SawCarriageFeedSwitchCorrection, PviVariableFactory.Instance.Create(PviBaseVars.SawCarriageFeedSwitchCorrection.Type, PviBaseVars.SawCarriageFeedSwitchCorrection.ToString(), PviBaseVars.SawCarriageFeedSwitchCorrection.InitValue, variable));
            Add(PviBaseVars.SawCarriageFeedKeySwitch, PviVariableFactory.Instance.Create(PviBaseVars.SawCarriageFeedKeySwitch.Type, PviBaseVars.SawCarriageFeedKeySwitch.ToString(), PviBaseVars.SawCarriageFeedKeySwitch.InitValue, variable));
            Add(PviBaseVars.SawCarriageFeedSawbladeMotorCurrent, PviVariableFactory.Instance.Create(PviBaseVars.SawCarriageFeedSawbladeMotorCurrent.Type, PviBaseVars.SawCarriageFeedSawbladeMotorCurrent.ToString(), PviBaseVars.SawCarriageFeedSawbladeMotorCurrent.InitValue, variable));
            Add(PviBaseVars.SawCarriageFeedSawbladeOverloaded, PviVariableFactory.Instance.Create(PviBaseVars.SawCarriageFeedSawbladeOverloaded.Type, PviBaseVars.SawCarriageFeedSawbladeOverloaded.ToString(), PviBaseVars.SawCarriageFeedSawbladeOverloaded.InitValue, variable));
            Add(PviBaseVars.SawCarriageFeedSawbladeAvaiable, PviVariableFactory.Instance.Create(PviBaseVars.SawCarriageFeedSawbladeAvaiable.Type, PviBaseVars.SawCarriageFeedSawbladeAvaiable.ToString(), PviBaseVars.SawCarriageFeedSawbladeAvaiable.InitValue, variable));
            Add(PviBaseVars.SawCarriageFeedSawbladeController, PviVariableFactory.Instance.Create(PviBaseVars.SawCarriageFeedSawbladeController.Type, PviBaseVars.SawCarriageFeedSawbladeController.ToString(), PviBaseVars.SawCarriageFeedSawbladeController.InitValue, variable));

            // status

            Add(PviBaseVars.DesktopPanel, PviVariableFactory.Instance.Create(PviBaseVars.DesktopPanel.Type, PviBaseVars.DesktopPanel.ToString(), PviBaseVars.DesktopPanel.InitValue, variable));
            // The converter mirrors the low 16 bits through ReverseBits, so bit 0 becomes bit 15:
            // raw 1 becomes 32768 and raw 3 becomes 49152.
            Add(PviBaseVars.Indicator1, PviVariableFactory.Instance.Create(PviBaseVars.Indicator1.Type, PviBaseVars.Indicator1.ToString(), PviBaseVars.Indicator1.InitValue, variable, new Converter<uint, uint>(val => ReverseBits(val, 16))));
            // Same 16-bit mirror as Indicator1; raw 0x00F0 (240) becomes 0x0F00 (3840).
            Add(PviBaseVars.Indicator2, PviVariableFactory.Instance.Create(PviBaseVars.Indicator2.Type, PviBaseVars.Indicator2.ToString(), PviBaseVars.Indicator2.InitValue, variable, new Converter<uint, uint>(val => ReverseBits(val, 16))));
            // The converter reads the first two bytes as a big-endian 16-bit signed number: {0x01,
            // 0x2C} gives 300, and {0xFF, 0x9C} gives -100 because the sum 65436 is cast to short.
            // A null array gives 0; otherwise the array must hold at least two bytes. Find maps
            // the names Counter7160 to Counter7167 onto this entry.
            Add(PviBaseVars.ForwardSpeed, PviVariableFactory.Instance.Create(PviBaseVars.ForwardSpeed.Type, PviBaseVars.ForwardSpeed.ToString(), PviBaseVars.ForwardSpeed.InitValue, variable, new Converter<byte[], double>(val => val == null ? 0 : (short)((val[0] << 8) + val[1]))));
            Add(PviBaseVars.PressureBarHeight, PviVariableFactory.Instance.Create(PviBaseVars.PressureBarHeight.Type, PviBaseVars.PressureBarHeight.ToString(), PviBaseVars.PressureBarHeight.InitValue, variable));
            Add(PviBaseVars.PressureBarDown, PviVariableFactory.Instance.Create(PviBaseVars.PressureBarDown.Type, PviBaseVars.PressureBarDown.ToString(), PviBaseVars.PressureBarDown.InitValue, variable));
            Add(PviBaseVars.ScoreAvailable, PviVariableFactory.Instance.Create(PviBaseVars.ScoreAvailable.Type, PviBaseVars.ScoreAvailable.ToString(), PviBaseVars.ScoreAvailable.InitValue, variable));
            Add(PviBaseVars.ScoreWithSpeedControl, PviVariableFactory.Instance.Create(PviBaseVars.ScoreWithSpeedControl.Type, PviBaseVars.ScoreWithSpeedControl.ToString(), PviBaseVars.ScoreWithSpeedControl.InitValue, variable));
            // Raw hundredths with an offset of one: raw 250 gives 250 * 0.01 - 1 = 1.5, and raw 0
            // gives -1.0.
            Add(PviBaseVars.ScoreAxisPosition, PviVariableFactory.Instance.Create(PviBaseVars.ScoreAxisPosition.Type, PviBaseVars.ScoreAxisPosition.ToString(), PviBaseVars.ScoreAxisPosition.InitValue, variable, new Converter<int, double>(val => val * 0.01 - 1)));
            // Raw values are offset by 100 and scaled by a quarter: raw 140 gives 10.0, raw 100
            // gives 0, and anything below 100 becomes negative.
            Add(PviBaseVars.ScoreDepthPosition, PviVariableFactory.Instance.Create(PviBaseVars.ScoreDepthPosition.Type, PviBaseVars.ScoreDepthPosition.ToString(), PviBaseVars.ScoreDepthPosition.InitValue, variable, new Converter<int, double>(val => (val - 100) * 0.25)));
            Add(PviBaseVars.EngineHour, PviVariableFactory.Instance.Create(PviBaseVars.EngineHour.Type, PviBaseVars.EngineHour.ToString(), PviBaseVars.EngineHour.InitValue, variable));
            // Only widens the unsigned raw count to double, with no scaling.
            Add(PviBaseVars.MaterialSliderRunningYards, PviVariableFactory.Instance.Create(PviBaseVars.MaterialSliderRunningYards.Type, PviBaseVars.MaterialSliderRunningYards.ToString(), PviBaseVars.MaterialSliderRunningYards.InitValue, variable, new Converter<uint, double>(val => (double)val)));
            Add(PviBaseVars.SawCarriageRunningYards, PviVariableFactory.Instance.Create(PviBaseVars.SawCarriageRunningYards.Type, PviBaseVars.SawCarriageRunningYards.ToString(), PviBaseVars.SawCarriageRunningYards.InitValue, variable));
            Add(PviBaseVars.SawCarriageCuttingYards, PviVariableFactory.Instance.Create(PviBaseVars.SawCarriageCuttingYards.Type, PviBaseVars.SawCarriageCuttingYards.ToString(), PviBaseVars.SawCarriageCuttingYards.InitValue, variable));
            // Multiplies by 100 in uint arithmetic, so the result stays unsigned. In the default
            // unchecked context a raw value above 42949672 wraps modulo 2^32 rather than throwing;
            // for example 42949673 gives 4.
            Add(PviBaseVars.SawBladeRunningTime, PviVariableFactory.Instance.Create(PviBaseVars.SawBladeRunningTime.Type, PviBaseVars.SawBladeRunningTime.ToString(), PviBaseVars.SawBladeRunningTime.InitValue, variable, new Converter<uint, uint>(val => val * 100)));
            Add(PviBaseVars.SawBladeRunning, PviVariableFactory.Instance.Create(PviBaseVars.SawBladeRunning.Type, PviBaseVars.SawBladeRunning.ToString(), PviBaseVars.SawBladeRunning.InitValue, variable));
            Add(PviBaseVars.PressureBarNumberOfStrokes, PviVariableFactory.Instance.Create(PviBaseVars.PressureBarNumberOfStrokes.Type, PviBaseVars.PressureBarNumberOfStrokes.ToString(), PviBaseVars.PressureBarNumberOfStrokes.InitValue, variable));
            Add(PviBaseVars.LoadingType, PviVariableFactory.Instance.Create(PviBaseVars.LoadingType.Type, PviBaseVars.LoadingType.ToString(), PviBaseVars.LoadingType.InitValue, variable));
            Add(PviBaseVars.LoadingCountOfSpacesWithTable, PviVariableFactory.Instance.Create(PviBaseVars.LoadingCountOfSpacesWithTable.Type, PviBaseVars.LoadingCountOfSpacesWithTable.ToString(), PviBaseVars.LoadingCountOfSpacesWithTable.InitValue, variable));
            Add(PviBaseVars.LoadingAutomaticMode, PviVariableFactory.Instance.Create(PviBaseVars.LoadingAutomaticMode.Type, PviBaseVars.LoadingAutomaticMode.ToString(), PviBaseVars.LoadingAutomaticMode.InitValue, variable));
            Add(PviBaseVars.LoadingMaxBoardWidth, PviVariableFactory.Instance.Create(PviBaseVars.LoadingMaxBoardWidth.Type, PviBaseVars.LoadingMaxBoardWidth.ToString(), PviBaseVars.LoadingMaxBoardWidth.InitValue, variable));
            Add(PviBaseVars.LoadingIsLoaded, PviVariableFactory.Instance.Create(PviBaseVars.LoadingIsLoaded.Type, PviBaseVars.LoadingIsLoaded.ToString(), PviBaseVars.LoadingIsLoaded.InitValue, variable));
            Add(PviBaseVars.LoadingPlatePutDown, PviVariableFactory.Instance.Create(PviBaseVars.LoadingPlatePutDown.Type, PviBaseVars.LoadingPlatePutDown.ToString(), PviBaseVars.LoadingPlatePutDown.InitValue, variable));
            Add(PviBaseVars.LoadingStackList, PviVariableFactory.Instance.Create(PviBaseVars.LoadingStackList.Type, PviBaseVars.LoadingStackList.ToString(), PviBaseVars.LoadingStackList.InitValue, variable));
            Add(PviBaseVars.LoadingStackReady, PviVariableFactory.Instance.Create(PviBaseVars.LoadingStackReady.Type, PviBaseVars.LoadingStackReady.ToString(), PviBaseVars.LoadingStackReady.InitValue, variable));
            Add(PviBaseVars.LoadingUnloadedPlatePutDown, PviVariableFactory.Instance.Create(PviBaseVars.LoadingUnloadedPlatePutDown.Type, PviBaseVars.LoadingUnloadedPlatePutDown.ToString(), PviBaseVars.LoadingUnloadedPlatePutDown.InitValue, variable));
            Add(PviBaseVars.LoadingUnloadedIsEmpty, PviVariableFactory.Instance.Create(PviBaseVars.LoadingUnloadedIsEmpty.Type, PviBaseVars.LoadingUnloadedIsEmpty.ToString(), PviBaseVars.LoadingUnloadedIsEmpty.InitValue, variable));
            Add(PviBaseVars.LoadingVacuumInputPlateCountManuel, PviVariableFactory.Instance.Create(PviBaseVars.LoadingVacuumInputPlateCountManuel.Type, PviBaseVars.LoadingVacuumInputPlateCountManuel.ToString(), PviBaseVars.LoadingVacuumInputPlateCountManuel.InitValue, variable));
            Add(PviBaseVars.LoadingVacuumPlateCountCurrentGet, PviVariableFactory.Instance.Create(PviBaseVars.LoadingVacuumPlateCountCurrentGet.Type, PviBaseVars.LoadingVacuumPlateCountCurrentGet.ToString(), PviBaseVars.LoadingVacuumPlateCountCurrentGet.InitValue, variable));
            Add(PviBaseVars.LoadingVacuumPlateCountManuel, PviVariableFactory.Instance.Create(PviBaseVars.LoadingVacuumPlateCountManuel.Type, PviBaseVars.LoadingVacuumPlateCountManuel.ToString(), PviBaseVars.LoadingVacuumPlateCountManuel.InitValue, variable));
            Add(PviBaseVars.LoadingPreventDataTransmission, PviVariableFactory.Instance.Create(PviBaseVars.LoadingPreventDataTransmission.Type, PviBaseVars.LoadingPreventDataTransmission.ToString(), PviBaseVars.LoadingPreventDataTransmission.InitValue, variable));
            Add(PviBaseVars.LoadingStackInterrupt, PviVariableFactory.Instance.Create(PviBaseVars.LoadingStackInterrupt.Type, PviBaseVars.LoadingStackInterrupt.ToString(), PviBaseVars.LoadingStackInterrupt.InitValue, variable));

            Add(PviBaseVars.LiftingTableAvailable, PviVariableFactory.Instance.Create(PviBaseVars.LiftingTableAvailable.Type, PviBaseVars.LiftingTableAvailable.ToString(), PviBaseVars.LiftingTableAvailable.InitValue, variable));
            Add(PviBaseVars.LiftingTableStackingSpaceAvailable, PviVariableFactory.Instance.Create(PviBaseVars.LiftingTableStackingSpaceAvailable.Type, PviBaseVars.LiftingTableStackingSpaceAvailable.ToString(), PviBaseVars.LiftingTableStackingSpaceAvailable.InitValue, variable));
            Add(PviBaseVars.LiftingTableLight, PviVariableFactory.Instance.Create(PviBaseVars.LiftingTableLight.Type, PviBaseVars.LiftingTableLight.ToString(), PviBaseVars.LiftingTableLight.InitValue, variable));
            Add(PviBaseVars.LiftingTableWithLength, PviVariableFactory.Instance.Create(PviBaseVars.LiftingTableWithLength.Type, PviBaseVars.LiftingTableWithLength.ToString(), PviBaseVars.LiftingTableWithLength.InitValue, variable));
            Add(PviBaseVars.LiftingTableCrossPlate, PviVariableFactory.Instance.Create(PviBaseVars.LiftingTableCrossPlate.Type, PviBaseVars.LiftingTableCrossPlate.ToString(), PviBaseVars.LiftingTableCrossPlate.InitValue, variable));
            Add(PviBaseVars.LiftingTablePositionControl, PviVariableFactory.Instance.Create(PviBaseVars.LiftingTablePositionControl.Type, PviBaseVars.LiftingTablePositionControl.ToString(), PviBaseVars.LiftingTablePositionControl.InitValue, variable));
            Add(PviBaseVars.LiftingTableValue, PviVariableFactory.Instance.Create(PviBaseVars.LiftingTableValue.Type, PviBaseVars.LiftingTableValue.ToString(), PviBaseVars.LiftingTableValue.InitValue, variable));

            Add(PviBaseVars.StackingPlace1, PviVariableFactory.Instance.Create(PviBaseVars.StackingPlace1.Type, PviBaseVars.StackingPlace1.ToString(), PviBaseVars.StackingPlace1.InitValue, variable));
            Add(PviBaseVars.StackingPlace2, PviVariableFactory.Instance.Create(PviBaseVars.StackingPlace2.Type, PviBaseVars.StackingPlace2.ToString(), PviBaseVars.StackingPlace2.InitValue, variable));
            Add(PviBaseVars.StackingPlace3, PviVariableFactory.Instance.Create(PviBaseVars.StackingPlace3.Type, PviBaseVars.StackingPlace3.ToString(), PviBaseVars.StackingPlace3.InitValue, variable));
            Add(PviBaseVars.StackingPlace4, PviVariableFactory.Instance.Create(PviBaseVars.StackingPlace4.Type, PviBaseVars.StackingPlace4.ToString(), PviBaseVars.StackingPlace4.InitValue, variable));
            Add(PviBaseVars.StackingPlace5, PviVariableFactory.Instance.Create(PviBaseVars.StackingPlace5.Type, PviBaseVars.StackingPlace5.ToString(), PviBaseVars.StackingPlace5.InitValue, variable));
            Add(PviBaseVars.StackingPlace6, PviVariableFactory.Instance.Create(PviBaseVars.StackingPlace6.Type, PviBaseVars.StackingPlace6.ToString(), PviBaseVars.StackingPlace6.InitValue, variable));
            Add(PviBaseVars.StackingPlace7, PviVariableFactory.Instance.Create(PviBaseVars.StackingPlace7.Type, PviBaseVars.StackingPlace7.ToString(), PviBaseVars.StackingPlace7.InitValue, variable));
            Add(PviBaseVars.StackingPlace8, PviVariableFactory.Instance.Create(PviBaseVars.StackingPlace8.Type, PviBaseVars.StackingPlace8.ToString(), PviBaseVars.StackingPlace8.InitValue, variable));
            Add(PviBaseVars.StackingPlace9, PviVariableFactory.Instance.Create(PviBaseVars.StackingPlace9.Type, PviBaseVars.StackingPlace9.ToString(), PviBaseVars.StackingPlace9.InitValue, variable));
            Add(PviBaseVars.StackingPlace10, PviVariableFactory.Instance.Create(PviBaseVars.StackingPlace10.Type, PviBaseVars.StackingPlace10.ToString(), PviBaseVars.StackingPlace10.InitValue, variable));

            Add(PviBaseVars.TurntableAvailable, PviVariableFactory.Instance.Create(PviBaseVars.TurntableAvailable.Type, PviBaseVars.TurntableAvailable.ToString(), PviBaseVars.TurntableAvailable.InitValue, variable));
            Add(PviBaseVars.PostformingAvailable, PviVariableFactory.Instance.Create(PviBaseVars.PostformingAvailable.Type, PviBaseVars.PostformingAvailable.ToString(), PviBaseVars.PostformingAvailable.InitValue, variable));
            Add(PviBaseVars.WarehouseManagementAvailable, PviVariableFactory.Instance.Create(PviBaseVars.WarehouseManagementAvailable.Type, PviBaseVars.WarehouseManagementAvailable.ToString(), PviBaseVars.WarehouseManagementAvailable.InitValue, variable));
            Add(PviBaseVars.TurntableExtAvailable, PviVariableFactory.Instance.Create(PviBaseVars.TurntableExtAvailable.Type, PviBaseVars.TurntableExtAvailable.ToString(), PviBaseVars.TurntableExtAvailable.InitValue, variable));
            Add(PviBaseVars.TurntableExtMainPlanLS, PviVariableFactory.Instance.Create(PviBaseVars.TurntableExtMainPlanLS.Type, PviBaseVars.TurntableExtMainPlanLS.ToString(), PviBaseVars.TurntableExtMainPlanLS.InitValue, variable));
            Add(PviBaseVars.TurntableExtCrossheadPlanLKS_QKS, PviVariableFactory.Instance.Create(PviBaseVars.TurntableExtCrossheadPlanLKS_QKS.Type, PviBaseVars.TurntableExtCrossheadPlanLKS_QKS.ToString(), PviBaseVars.TurntableExtCrossheadPlanLKS_QKS.InitValue, variable));
            // Identity conversion: the raw int is only widened to double, so raw 37 is exposed as
            // 37.0.
            Add(PviBaseVars.PostformingValue, PviVariableFactory.Instance.Create(PviBaseVars.PostformingValue.Type, PviBaseVars.PostformingValue.ToString(), PviBaseVars.PostformingValue.InitValue, variable, new Converter<int, double>(val => val)));
            Add(PviBaseVars.PostformingActive, PviVariableFactory.Instance.Create(PviBaseVars.PostformingActive.Type, PviBaseVars.PostformingActive.ToString(), PviBaseVars.PostformingActive.InitValue, variable));
            Add(PviBaseVars.PostformingStripeWidth, PviVariableFactory.Instance.Create(PviBaseVars.PostformingStripeWidth.Type, PviBaseVars.PostformingStripeWidth.ToString(), PviBaseVars.PostformingStripeWidth.InitValue, variable));

            Add(PviBaseVars.WarehouseReadFile, PviVariableFactory.Instance.Create(PviBaseVars.WarehouseReadFile.Type, PviBaseVars.WarehouseReadFile.ToString(), PviBaseVars.WarehouseReadFile.InitValue, variable));

            // Raw tenths to units: raw 1234 gives 123.4. The same factor applies to the diff entry
            // and to axes 1 and 2 below.
            Add(PviBaseVars.SawAxisLinealValue, PviVariableFactory.Instance.Create(PviBaseVars.SawAxisLinealValue.Type, PviBaseVars.SawAxisLinealValue.ToString(), PviBaseVars.SawAxisLinealValue.InitValue, variable, new Converter<int, double>(val => val * 0.1)));
            Add(PviBaseVars.SawAxisLinealAvailable, PviVariableFactory.Instance.Create(PviBaseVars.SawAxisLinealAvailable.Type, PviBaseVars.SawAxisLinealAvailable.ToString(), PviBaseVars.SawAxisLinealAvailable.InitValue, variable));
            // Signed like the value, so a raw difference of -25 gives -2.5.
            Add(PviBaseVars.SawAxisLinealDiff, PviVariableFactory.Instance.Create(PviBaseVars.SawAxisLinealDiff.Type, PviBaseVars.SawAxisLinealDiff.ToString(), PviBaseVars.SawAxisLinealDiff.InitValue, variable, new Converter<int, double>(val => val * 0.1)));

            Add(PviBaseVars.SawAxis1Value, PviVariableFactory.Instance.Create(PviBaseVars.SawAxis1Value.Type, PviBaseVars.SawAxis1Value.ToString(), PviBaseVars.SawAxis1Value.InitValue, variable, new Converter<int, double>(val => val * 0.1)));
            Add(PviBaseVars.SawAxis1Available, PviVariableFactory.Instance.Create(PviBaseVars.SawAxis1Available.Type, PviBaseVars.SawAxis1Available.ToString(), PviBaseVars.SawAxis1Available.InitValue, variable));
            Add(PviBaseVars.SawAxis1Diff, PviVariableFactory.Instance.Create(PviBaseVars.SawAxis1Diff.Type, PviBaseVars.SawAxis1Diff.ToString(), PviBaseVars.SawAxis1Diff.InitValue, variable, new Converter<int, double>(val => val * 0.1)));

            Add(PviBaseVars.SawAxis2Value, PviVariableFactory.Instance.Create(PviBaseVars.SawAxis2Value.Type, PviBaseVars.SawAxis2Value.ToString(), PviBaseVars.SawAxis2Value.InitValue, variable, new Converter<int, double>(val => val * 0.1)));
            Add(PviBaseVars.SawAxis2Available, PviVariableFactory.Instance.Create(PviBaseVars.SawAxis2Available.Type, PviBaseVars.SawAxis2Available.ToString(), PviBaseVars.SawAxis2Available.InitValue, variable));
            Add(PviBaseVars.SawAxis2Diff, PviVariableFactory.Instance.Create(PviBaseVars.SawAxis2Diff.Type, PviBaseVars.SawAxis2Diff.ToString(), PviBaseVars.SawAxis2Diff.InitValue, variable, new Converter<int, double>(val => val * 0.1)));
            Add(PviBaseVars.FrontLoading, PviVariableFactory.Instance.Create(PviBaseVars.FrontLoading.Type, PviBaseVars.FrontLoading.ToString(), PviBaseVars.FrontLoading.InitValue, variable));
            Add(PviBaseVars.PlatePushedThrough, PviVariableFactory.Instance.Create(PviBaseVars.PlatePushedThrough.Type, PviBaseVars.PlatePushedThrough.ToString(), PviBaseVars.PlatePushedThrough.InitValue, variable));
            #endregion November 2016
        }

        /// <summary>
        ///     Method to reverse the order of the lowest bits of a value
        /// </summary>
        /// <param name="num">value to reverse</param>
        /// <param name="numBits">number of bits to reverse</param>
        /// <returns>reversed value</returns>
        public uint ReverseBits(uint num, int numBits)
        {
            // Zero reverses to zero, so the recursion stops here for any half with no set bits and
            // skips the mask and split below.
            if (num == 0)
            {
                return num;
            }

            // Division binds tighter than shift, so this is 1 << (numBits / 2). For numBits 16 the
            // mask is 255, selecting the low half; for numBits 1 it is 0 and goes unused.
            int mask = (1 << numBits / 2) - 1;
            // A single bit is its own reversal and ends the recursion; halving from 16 reaches
            // this through 8, 4 and 2.
            if (numBits == 1)
            {
                return num;
            }

            // Reverses the high half and the low half separately and swaps them: the reversed high
            // half lands in the low bits, and the reversed low half is shifted up by numBits / 2,
            // since << binds tighter than |. Tracing ReverseBits(1, 16): the high half 0 gives 0,
            // the low half 1 reverses in 8 bits to 128, and 128 << 8 gives 32768. The halving
            // expects num to fit within numBits bits and numBits to be a power of two, as with the
            // 16 used by the indicator converters.
            return ReverseBits(num >> numBits / 2, numBits / 2) | ReverseBits(num & (uint)mask, numBits / 2) << numBits / 2;
        }

        /// <summary>
        ///     Method to finmd corresponding property
        /// </summary>
        /// <param name="s">property string to find</param>
        /// <returns>find KeyValuePair</returns>
        public KeyValuePair<PviBaseDefinition, IPviProperty> Find(string s)
        {
            // The eight counter names are aliases for ForwardSpeed: any of them is rewritten to
            // that name before the search, so a request for any counter reads and reports the
            // single ForwardSpeed entry. string.Equals compares ordinally and case-sensitively,
            // and s must not be null because Equals is called on it.
            if (s.Equals(PviBaseVars.Counter7160.ToString()) ||
                s.Equals(PviBaseVars.Counter7161.ToString()) ||
                s.Equals(PviBaseVars.Counter7162.ToString()) ||
                s.Equals(PviBaseVars.Counter7163.ToString()) ||
                s.Equals(PviBaseVars.Counter7164.ToString()) ||
                s.Equals(PviBaseVars.Counter7165.ToString()) ||
                s.Equals(PviBaseVars.Counter7166.ToString()) ||
                s.Equals(PviBaseVars.Counter7167.ToString())
            )
            {
                s = PviBaseVars.ForwardSpeed.ToString();
            }
            else if (s.Equals(PviBaseVars.DeviceMessage0.ToString()) ||
                     s.Equals(PviBaseVars.DeviceMessage1.ToString()) ||
                     s.Equals(PviBaseVars.DeviceMessage2.ToString()) ||
                     s.Equals(PviBaseVars.DeviceMessage3.ToString()) ||
                     s.Equals(PviBaseVars.DeviceMessage4.ToString()) ||
                     s.Equals(PviBaseVars.DeviceMessage5.ToString()) ||
                     s.Equals(PviBaseVars.DeviceMessage6.ToString()) ||
                     s.Equals(PviBaseVars.DeviceMessage7.ToString())
            )
            {
                // Likewise DeviceMessage0 to DeviceMessage7 all collapse onto the one
                // DeviceMessage entry.
                s = PviBaseVars.DeviceMessage.ToString();
            }

            // Linear scan that compares s with the name each property reports through
            // GetPropertyName, not with the key; the first match wins. When nothing matches,
            // FirstOrDefault returns a default pair whose Value is null, which is what callers
            // test for.
            return this.Where(property => property.Value.GetPropertyName().Equals(s)).Select(property => property).FirstOrDefault();
        }

        /// <summary>
        ///     Method to read value and execute observer event to update attribute in ViewModel
        /// </summary>
        /// <param name="updatePropertyEvent">EventHandler event</param>
        /// <param name="members">members to update, if no observer's will set all</param>
        public void ReadAndUpdateObserver(EventHandler updatePropertyEvent, string[] members = null)
        {
            // A null list means every entry is read. An empty array is not treated the same way
            // and reads and raises nothing.
            if (members == null)
            {
                // Where is evaluated lazily, so each property's ReadValue runs as the loop reaches
                // it, and its event is raised before the next entry is read. Only entries whose
                // ReadValue returns true are reported.
                foreach (KeyValuePair<PviBaseDefinition, IPviProperty> variable in this.Where(property => property.Value.ReadValue()))
                {
                    // Passes the definition key and the property wrapped in DataEventArgs, so a
                    // handler gets both the definition and the property in one call.
                    updatePropertyEvent.RaiseWith(variable.Key, new DataEventArgs<IPviProperty>(variable.Value));
                }
                // Returning here keeps the member-list path below from running after a full read.
                return;
            }

            // Names are processed in the given order; a name listed twice is looked up, read and
            // raised twice.
            foreach (string member in members)
            {
                // Aliased names are resolved here, so requests for DeviceMessage3 and
                // DeviceMessage5 each end up reading the same DeviceMessage entry.
                KeyValuePair<PviBaseDefinition, IPviProperty> variable = this.Find(member);

                // A name with no matching entry gives a null Value and is skipped without error;
                // the && keeps ReadValue from being called on it.
                if (variable.Value != null && variable.Value.ReadValue())
                {
                    updatePropertyEvent.RaiseWith(variable.Key, new DataEventArgs<IPviProperty>(variable.Value));
                }
            }
        }

        /// <summary>
        /// Raises the event for one known definition instead of looking it up by name. Unlike the
        /// member-name overload, the event fires whether or not a read happened or returned true,
        /// so a caller can re-send the value the property already holds without reading again.
        /// </summary>
        public void ReadAndUpdateObserver(EventHandler updatePropertyEvent, PviBaseDefinition propertyDefinition, bool refreshValue = false)
        {
            // An unregistered definition is ignored without error; ContainsKey is checked first so
            // the indexer is only used on a registered key.
            if (this.ContainsKey(propertyDefinition))
            {
                // Fetched once so the optional read and the event below work on the same instance.
                IPviProperty property = this[propertyDefinition];
                // An entry registered with a null property is skipped as well.
                if (property != null)
                {
                    if (refreshValue)
                    {
                        // The result of ReadValue is ignored here, so a read returning false still
                        // leads to the event below.
                        property.ReadValue();
                    }
                    // Raised with the same key and wrapped-property arguments as the other
                    // overload, so one handler serves both.
                    updatePropertyEvent.RaiseWith(propertyDefinition, new DataEventArgs<IPviProperty>(property));
                }
            }
        }
        #endregion
    }
}
