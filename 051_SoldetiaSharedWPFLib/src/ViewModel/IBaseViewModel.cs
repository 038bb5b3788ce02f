/*
 * Defines name enums for machine maintenance tasks and statistics counters, plus the event and
 * command contract a ViewModel offers its View. Every enum member carries a Description attribute
 * whose text equals the member's own name. The ViewModel raises request events for activation,
 * closing, loading and unloading. It also exposes get-only commands that map to the same window
 * lifecycle points.
 */
using System;

namespace Soldetia.Shared.WPF.Lib.ViewModel
{
    /// <summary>
    /// Each Description string repeats the member name exactly, so reading the attribute gives the
    /// same text as calling ToString() on the value.
    /// </summary>
    public enum MaintenancePropertyName
    {
        [System.ComponentModel.Description("CleanMachineBody")]
        CleanMachineBody,

        [System.ComponentModel.Description("LubricateRollers")]
        LubricateRollers,

        [System.ComponentModel.Description("LubricatePressureBeamGuides")]
        LubricatePressureBeamGuides,

        [System.ComponentModel.Description("CheckDriveBeltsMainSaw")]
        CheckDriveBeltsMainSaw,

        [System.ComponentModel.Description("CheckDriveBeltsScoringSaw")]
        CheckDriveBeltsScoringSaw,

        [System.ComponentModel.Description("CheckGuidesSawCarriage")]
        CheckGuidesSawCarriage,

        [System.ComponentModel.Description("CheckCuttingLips")]
        CheckCuttingLips,

        [System.ComponentModel.Description("CheckLaminateCompleteness")]
        CheckLaminateCompleteness,

        [System.ComponentModel.Description("CheckEmergencyStopSwitch")]
        CheckEmergencyStopSwitch,

        [System.ComponentModel.Description("CheckDustChannel")]
        CheckDustChannel,
    }

    /// <summary>
    /// Follows the same rule as MaintenancePropertyName: each Description text mirrors its member
    /// name.
    /// </summary>
    public enum StatisticPropertyName
    {
        [System.ComponentModel.Description("WorkingHours")]
        WorkingHours,

        [System.ComponentModel.Description("MaterialSliderRunningYards")]
        MaterialSliderRunningYards,

        [System.ComponentModel.Description("SawCarriageRunningYards")]
        SawCarriageRunningYards,

        [System.ComponentModel.Description("SawCarriageCuttingYards")]
        SawCarriageCuttingYards,

        [System.ComponentModel.Description("SawBladeRunningTime")]
        SawBladeRunningTime,

        [System.ComponentModel.Description("PressureBarNumberOfStrokes")]
        PressureBarNumberOfStrokes,
    }

    /// <summary>
    /// Interface describing the request-based communication between a ViewModel and a View.
    /// The ViewModel raises the event, and the View (or a ViewModel above) registers them.
    /// </summary>
    public interface IBaseViewModel
    {
        event EventHandler<EventArgs> ActivateRequest;

        /// <summary>
        /// Of the request events, only closing carries CloseRequestEventArgs; the others pass plain
        /// EventArgs.
        /// </summary>
        event EventHandler<CloseRequestEventArgs> CloseRequest;

        event EventHandler<EventArgs> ClosingRequest;

        event EventHandler<EventArgs> LoadedRequest;

        event EventHandler<EventArgs> UnloadedRequest;

        /// <summary>
        /// A Func-typed event: each handler takes a string and returns an object. When several
        /// handlers are attached, invoking it returns only the last handler's result.
        /// </summary>
        event Func<string, object> GetUIElements;

        /// <summary>
        /// Get-only, so bindings can read these commands but cannot replace them.
        /// </summary>
        System.Windows.Input.ICommand ActivatedToCommand { get; }

        System.Windows.Input.ICommand CloseToCommand { get; }

        System.Windows.Input.ICommand ClosingToCommand { get; }

        System.Windows.Input.ICommand DeactivatedToCommand { get; }

        System.Windows.Input.ICommand LoadedToCommand { get; }

        System.Windows.Input.ICommand UnloadedToCommand { get; }

        /// <summary>
        /// Lets code raise LoadedRequest and handle activation directly, without going through the
        /// commands.
        /// </summary>
        void RaiseLoadedRequest();
        void OnWindowActivated();
    }
}
