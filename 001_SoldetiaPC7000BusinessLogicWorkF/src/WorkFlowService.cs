/*
 * Runs machine workflows and passes machine variables between the communication service and a
 * WorkFlowViewModel. Initialize runs from the constructor. It reads settings through MVVM Light
 * Messenger requests, links each PviBaseVars definition to a view model property, subscribes to
 * the communication events and starts a worker thread that polls a single command slot.
 * ExecuteWorkflow fills that slot; the worker runs the workflow class that matches the command's
 * exact type, then empties the slot. Incoming values go through OnUpdatePropertyChanged, which
 * updates local state and statistics before mirroring them to the view model on the UI thread.
 * Outgoing commands all go through WriteValues, mostly addressed to CurrentPage, which
 * InitializeWorkflow and PageChanged set.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Dynamic;
using System.Threading;
using System.Timers;
using System.Windows.Threading;
using Soldetia.PC7000.BusinessLogic.Interface.WFCommands;
using Soldetia.PC7000.BusinessLogic.Interface.WorkFlow;
using Soldetia.PC7000.Driver.Interface;
using Soldetia.PC7000.Driver.Interface.Definitions;
using Soldetia.PC7000.Service.Interface;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Composition;
using Soldetia.Shared.Common.DynamicProperties;
using Soldetia.Shared.Common.DynProperty;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.WPF.Lib;
using Soldetia.Shared.WPF.Lib.Settings;
using Soldetia.Shared.WPF.Lib.ViewModel;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using TechnologyDataBaseModel = Soldetia.PC7000.Service.Interface.TechnologyDataBaseModel;

namespace Soldetia.PC7000.BusinessLogic.WorkFlow
{
	/// <summary>
	/// Exported to MEF as IWorkFlowService and built through the importing constructor. Initialize
	/// runs inside that constructor, so when a communication service is supplied, the worker thread
	/// is already running by the time the instance is handed out.
	/// </summary>
	[Export(typeof(IWorkFlowService))]
	public class WorkFlowService : IWorkFlowService
	{

		/// <summary>
		/// Backing field for EngineHour; the setter also starts or stops _trackTime when the value
		/// changes.
		/// </summary>
		private bool _engineHour;

		/// <summary>
		/// Replaced in Initialize by whatever a GetMaintenanceData recipient returns; this default
		/// instance stays only if nobody answers. ErrorsChanged is attached to the instance present
		/// at that point in Initialize.
		/// </summary>
		private MaintenanceDataCollection _maintenanceData = new MaintenanceDataCollection();
		private StatisticDataCollection _statisticData = new StatisticDataCollection();

		/// <summary>
		/// Measures run time between reports. Update reads the whole seconds and resets it, so it
		/// never holds more than one reporting interval.
		/// </summary>
		private readonly Stopwatch _trackTime = new Stopwatch();

		/// <summary>
		/// Mirrored into the view model's MovingSlider on the UI thread by the OnMovingSlider
		/// setter.
		/// </summary>
		private bool _onMovingSlider;
		private readonly ICommunicationService _communicationService;
		private readonly ITechDataService _techDataService;
		/// <summary>
		/// Worker thread that runs WorkFlow; it is created only when a communication service is
		/// present.
		/// </summary>
		private Thread _workFlowThread;
		/// <summary>
		/// Single pending command slot. ExecuteWorkflow fills it only while it is empty, WorkFlow
		/// clears it after the matching workflow returns, and WorkflowInProcess reports whether it
		/// is occupied.
		/// </summary>
		private BaseWorkflowCommand _command;
		/// <summary>
		/// The workflow instance last assigned by a Do…Work method, kept so that
		/// StopCurrentWorkflow can reach it from another thread.
		/// </summary>
		private BaseWorkflow _workflow;
		/// <summary>
		/// Taken from the last InitializeWorkflow command. SetSawbladeJutout falls back on the
		/// overhang and the cutting-height flag when no technology data is found, and
		/// SetCuttingHeightSteps uses the diameter for the digit conversion.
		/// </summary>
		private double _sawbladeOverhang;
		private double _sawbladeDiameter;
		private bool _cuttingHeightEnabled;

		/// <summary>
		/// Loop condition of WorkFlow; volatile, so the worker thread sees the false written by
		/// Terminate without a lock.
		/// </summary>
		private volatile bool _workflowRunning = true;
		/// <summary>
		/// Answered by a GetDemoMode recipient during Initialize and handed on to ConnectService in
		/// Connect.
		/// </summary>
		private bool _demoMode;

		/// <summary>
		/// Receives every mirrored device variable. Writes that the UI binds to go through
		/// DispatcherHelper, because updates arrive on event, timer and worker threads.
		/// </summary>
		private readonly WorkFlowViewModel _workFlowViewModel = new WorkFlowViewModel();
		/// <summary>
		/// Its Elapsed handler flips LockMaterial every 2000 ms while the timer runs.
		/// System.Timers.Timer raises Elapsed on thread-pool threads, which is why every timer
		/// handler here marshals to the UI thread.
		/// </summary>
		private readonly System.Timers.Timer _timer = new System.Timers.Timer(2000);
		/// <summary>
		/// Last ProgramPause value received from the communication service.
		/// </summary>
		private bool _workflowBreak;
		/// <summary>
		/// The 10 ms step timers. Each Elapsed moves one view model value one step toward its
		/// target, and the handler stops its own timer once the value is within one step.
		/// </summary>
		private readonly System.Timers.Timer _timerMoveSawCarriage = new System.Timers.Timer(10);
		private readonly System.Timers.Timer _timerMoveSlider = new System.Timers.Timer(10);
		private readonly System.Timers.Timer _timerMoveSawCarriageDemo = new System.Timers.Timer(10);
		/// <summary>
		/// Targets of the slider and saw carriage animations, written by the TimerMove methods and
		/// read by their timer handlers.
		/// </summary>
		private double _targetvalue;
		private double _targetSawWagonValue;
		/// <summary>
		/// Copied from each executed command. SetSawbladeJutout uses it to decide whether the
		/// stored plan-process data is preferred over a material lookup.
		/// </summary>
		private bool _planProcessTechDataEnabled;
		/// <summary>
		/// Default for the digit conversion unless a GetSawBladeJutoutResolution recipient answers
		/// in Initialize; the answered double is truncated to int, so 750.9 becomes 750.
		/// </summary>
		private int _overhangResolution = 750;
		/// <summary>
		/// Default for the digit conversion unless a GetSawBladeJutoutAxisDistance recipient
		/// answers in Initialize.
		/// </summary>
		private double _overhangAxisDistance = 562;
		/// <summary>
		/// Material group used for the technology data lookup. It is set by InitializeWorkflow,
		/// ExecuteWorkflow and UpdateTechData(Material); that last one stores an empty string for a
		/// null material.
		/// </summary>
		private string _currentMaterial;
		/// <summary>
		/// A value of 1 makes the overhang, calibration and cutting-height methods send converted
		/// digit values as well; any other value sends millimetres only.
		/// </summary>
		private int _sawBladeJutoutType;
		private Debouncer _plcDebouncer;
		/// <summary>
		/// Answered through GetSawbladeWidth in InitializeWorkflow; it keeps the previous value,
		/// initially 0, when nobody answers.
		/// </summary>
		private double _sawbladeWidth;

		/// <summary>
		/// Assigning a new collection does not move the ErrorsChanged subscription made in
		/// Initialize, while SaveData unsubscribes from whichever collection is current at that
		/// time.
		/// </summary>
		public MaintenanceDataCollection MaintenanceData
		{
			get
			{
				return _maintenanceData;
			}

			set
			{
				_maintenanceData = value;
			}
		}

		public StatisticDataCollection StatisticData
		{
			get
			{
				return _statisticData;
			}

			set
			{
				_statisticData = value;
			}
		}

		/// <summary>
		/// Updated from incoming device values in OnUpdatePropertyChanged; the workflow and height
		/// calculations below read these latest values.
		/// </summary>
		public bool StartCuttingActive { get; set; }

		public bool CuttingActive { get; set; }

		public bool CuttingFinished { get; set; }

		public bool LiftingTableAvailable { get; set; }

		public double CurrentValue { get; set; }

		public double PressureBarHeight { get; set; }

		public double DigitsPerResolution { get; set; }

		public double ScoreAxisValue { get; set; }

		public double ScoreDepthValue { get; set; }

		public bool CutHeightEnable { get; set; }

		public bool CutHeightControlEnable { get; set; }

		public bool CutHeightOptimization { get; set; }

		/// <summary>
		/// Int16 because the incoming value is unboxed as Int16. SetSawbladeJutout may replace it
		/// with the material's StepCut, and SetCuttingHeightSteps raises values below 1 to 1.
		/// </summary>
		public Int16 CutHeightSteps { get; set; }

		public bool Emergency { get; set; }

		public bool SawCarriageAxisEnable { get; set; }

		/// <summary>
		/// Read from GeCalculatetStatisticData in Initialize. Together with SawCarriageAxisEnable
		/// it gates the local distance calculation in OnUpdatePropertyChanged.
		/// </summary>
		public bool CalculateStatisticData { get; set; }

		/// <summary>
		/// Latest axis position and last counted position; CalculateSawCarriageDistance adds their
		/// absolute difference to the yardage totals.
		/// </summary>
		public double SawCarriageAxisValue { get; set; }

		public double SawCarriageAxisOldValue { get; set; }

		/// <summary>
		/// Running totals seeded from the stored statistic data in Initialize and increased by
		/// CalculateSawCarriageDistance.
		/// </summary>
		public double SawCarriageRunningYards { get; set; }

		public double SawCarriageCuttingYards { get; set; }

		/// <summary>
		/// Setting true starts the stopwatch if it is idle. Setting false stops it and calls
		/// Update, which books the elapsed whole seconds. Repeating the same value only stores the
		/// flag.
		/// </summary>
		public bool EngineHour
		{
			get
			{
				return this._engineHour;
			}

			set
			{
				this._engineHour = value;
				if (this._engineHour)
				{
					if (!this._trackTime.IsRunning)
					{
						this._trackTime.Start();
						Loggers.GetLoggerFor(typeof(WorkFlowService)).Info.Write("Start Tracking.");
					}
				}
				else if (this._trackTime.IsRunning)
				{
					this._trackTime.Stop();
					Loggers.GetLoggerFor(typeof(WorkFlowService)).Info.Write("Stop Tracking.");
					this.Update();
				}
			}
		}

		/// <summary>
		/// The field is set on the calling thread, while the view model copy is posted to the UI
		/// thread.
		/// </summary>
		public bool OnMovingSlider
		{
			get { return this._onMovingSlider; }

			set
			{
				this._onMovingSlider = value;
				DispatcherHelper.CheckBeginInvokeOnUI(
					() =>
					{
						this._workFlowViewModel.MovingSlider = value;
					});
			}
		}

		/// <summary>
		/// Raised by the TimerMoveSawWagon methods and cleared by their timer handlers when the
		/// target is reached.
		/// </summary>
		public bool OnMovingSawCarriageWagon { get; set; }

		/// <summary>
		/// Page that WriteValues uses when page 0 is passed, and the target of most commands.
		/// InitializeWorkflow sets it per command type; Initialize and PageChanged reset it to
		/// Page.Empty.
		/// </summary>
		public uint CurrentPage { get; set; }

		/// <summary>
		/// Both services are stored before Initialize runs, because Initialize subscribes to the
		/// communication service and starts the worker thread.
		/// </summary>
		[ImportingConstructor]
		public WorkFlowService(ICommunicationService communicationService, ITechDataService techDataService)
		{
			this._communicationService = communicationService;
			this._techDataService = techDataService;
			this.Initialize();
		}

		/// <summary>
		/// The order matters here. Properties are mapped before the update events are subscribed,
		/// so every incoming definition already carries the DynamicProperty that
		/// OnUpdatePropertyChanged forwards to the view model. Each Messenger request changes a
		/// field only if some recipient invokes the callback; otherwise the defaults remain.
		/// </summary>
		public void Initialize()
		{
			// Messenger delivers to registered recipients on this thread, so a recipient that
			// calls back at once stores the value before the next step reads it.
			Messenger.Default.Send(new NotificationMessageAction<bool>("GetDemoMode", value =>
			{
				this._demoMode = value;
			}));

			if (this._communicationService != null)
			{
				this.MapPviToWorkflowProperties();

				this._communicationService.UpdatePropertyEvent += this.OnUpdatePropertyChanged;
				this._communicationService.ConnectionEvent += this.OnConnectedChanged;
				this._communicationService.ConnectionErrorEvent += this.OnCommunicationErrorChanged;
				this._communicationService.ErrorEvent += this.OnErrorChanged;

				// The worker starts before the maintenance and statistic data are fetched below,
				// and it polls _command until Terminate clears _workflowRunning.
				this._workFlowThread = new Thread(this.WorkFlow);
				this._workFlowThread.Start();
			}

			// Commands written before any workflow is initialised go to Page.Empty.
			this.CurrentPage = Page.Empty;

			Messenger.Default.Send(new NotificationMessageAction<MaintenanceDataCollection>("GetMaintenanceData", value =>
			{
				this._maintenanceData = value;
			}));

			Loggers.GetLoggerFor(typeof(WorkFlowService)).Info.Write("Maintenance. Init data: " + this._maintenanceData);

			// A recipient may answer with null, so the subscription is guarded.
			if (this._maintenanceData != null)
			{
				this._maintenanceData.ErrorsChanged += this.OnMaintenanceDataErrorsChanged;
			}

			Messenger.Default.Send(new NotificationMessageAction<StatisticDataCollection>("GetStatisticData", value =>
			{
				this._statisticData = value;
			}));

			Loggers.GetLoggerFor(typeof(WorkFlowService)).Info.Write("Statistic. Init data: " + this._statisticData);

			if (this._statisticData != null)
			{
				this._statisticData.ErrorsChanged += this.OnStatisticDataErrorsChanged;

				// Seeds the local totals from the stored values so that counting continues from
				// them. A missing item leaves the total at 0.
				var item = this._statisticData.GetData(StatisticPropertyName.SawCarriageRunningYards);
				if (item != null)
					this.SawCarriageRunningYards = item.ActualMeasure;

				item = this._statisticData.GetData(StatisticPropertyName.SawCarriageCuttingYards);
				if (item != null)
					this.SawCarriageCuttingYards = item.ActualMeasure;
			}

			Messenger.Default.Send(new NotificationMessageAction<bool>("GeCalculatetStatisticData", value =>
			{
				this.CalculateStatisticData = value;
			}));

			Loggers.GetLoggerFor(typeof(WorkFlowService)).Info.Write(String.Format("Statistic data calculation is: [{0}]", this.CalculateStatisticData ? "enabled" : "diabled"));

			this._plcDebouncer = new Debouncer(TimeSpan.FromSeconds(0.15),
				this.CalculateSawCarriageDistance
				);

			// Handlers are attached here, but the timers only tick after Start is called on them.
			this._timer.Elapsed += OnTimerChanged;
			this._timerMoveSlider.Elapsed += OnTimerMoveSlider;
			this._timerMoveSawCarriage.Elapsed += OnTimerMoveSawWagon;
			this._timerMoveSawCarriageDemo.Elapsed += OnTimerMoveSawWagonDemo;

			// These three answers feed the digit conversion used by the calibration and
			// cutting-height methods when the jutout type is 1.
			Messenger.Default.Send(new NotificationMessageAction<double>("GetSawBladeJutoutAxisDistance", value => { this._overhangAxisDistance = value; }));

			Messenger.Default.Send(new NotificationMessageAction<double>("GetSawBladeJutoutResolution", value => { this._overhangResolution = (int)value; }));

			Messenger.Default.Send(new NotificationMessageAction<int>("GetSawBladeJutoutType", value => { this._sawBladeJutoutType = value; }));
		}

		/// <summary>
		/// Adds the absolute axis movement since the last count to the running total and, while
		/// cutting is active, to the cutting total. Example: old 1000 and new 1250 add 250 to both
		/// totals if CuttingActive is set, otherwise only to the running total. A move back to 1000
		/// adds another 250, because Math.Abs ignores direction.
		/// </summary>
		private void CalculateSawCarriageDistance()
		{
			if (!Dispatcher.CurrentDispatcher.CheckAccess())
			{
				Dispatcher.CurrentDispatcher.Invoke(this.CalculateSawCarriageDistance);
				return;
			}

			var distanceL = Math.Abs(this.SawCarriageAxisValue - this.SawCarriageAxisOldValue);
			this.SawCarriageRunningYards += distanceL;
			this.StatisticData.UpdateActualMeasure(StatisticPropertyName.SawCarriageRunningYards, this.SawCarriageRunningYards);
			if (this.CuttingActive)
			{
				this.SawCarriageCuttingYards += distanceL;
				this.StatisticData.UpdateActualMeasure(StatisticPropertyName.SawCarriageCuttingYards, this.SawCarriageCuttingYards);
			}
			// Advancing the old value means each movement is counted once. The Emergency handler
			// also advances it, dropping any difference not yet counted at that moment.
			this.SawCarriageAxisOldValue = this.SawCarriageAxisValue;
		}

		/// <summary>
		/// Runs on a thread-pool thread every 2 s while _timer runs and posts the LockMaterial flip
		/// to the UI thread, so the view model sees the flag alternate.
		/// </summary>
		private void OnTimerChanged(object sender, ElapsedEventArgs e)
		{
			DispatcherHelper.CheckBeginInvokeOnUI(() =>
			{
				this._workFlowViewModel.LockMaterial = !this._workFlowViewModel.LockMaterial;
			});
		}

		/// <summary>
		/// Each tick moves SawCarriageAxis 50 units toward the target on the UI thread. Example:
		/// start 0 and target 300 add 50 per tick until the value read is within 50; then the timer
		/// stops, the axis snaps to 300 and the simulated cut is flagged as finished.
		/// </summary>
		private void OnTimerMoveSawWagonDemo(object sender, ElapsedEventArgs e)
		{
			if (this._targetSawWagonValue < this._workFlowViewModel.SawCarriageAxis)
			{
				DispatcherHelper.CheckBeginInvokeOnUI(() =>
				{
					this._workFlowViewModel.SawCarriageAxis -= 50;
				});
			}
			else
			{
				DispatcherHelper.CheckBeginInvokeOnUI(() =>
				{
					this._workFlowViewModel.SawCarriageAxis += 50;
				});
			}

			// The view model value is read on the timer thread; the snap below makes the final
			// position exact whatever the remainder of the 50 step.
			if (Math.Abs(this._workFlowViewModel.SawCarriageAxis - this._targetSawWagonValue) <= 50)
			{
				this._timerMoveSawCarriageDemo.Stop();
				DispatcherHelper.CheckBeginInvokeOnUI(() =>
				{
					this._workFlowViewModel.SawCarriageAxis = this._targetSawWagonValue;
				});

				this.OnMovingSawCarriageWagon = false;

				// Only the demo handler sets SimulatedCutFinished.
				this._workFlowViewModel.SimulatedCutFinished = true;
			}
		}

		/// <summary>
		/// Same stepping and snapping as the demo handler, without flagging a simulated cut.
		/// </summary>
		private void OnTimerMoveSawWagon(object sender, ElapsedEventArgs e)
		{
			if (this._targetSawWagonValue < this._workFlowViewModel.SawCarriageAxis)
			{
				DispatcherHelper.CheckBeginInvokeOnUI(() =>
				{
					this._workFlowViewModel.SawCarriageAxis -= 50;
				});
			}
			else
			{
				DispatcherHelper.CheckBeginInvokeOnUI(() =>
				{
					this._workFlowViewModel.SawCarriageAxis += 50;
				});
			}

			if (Math.Abs(this._workFlowViewModel.SawCarriageAxis - this._targetSawWagonValue) <= 50)
			{
				this._timerMoveSawCarriage.Stop();
				DispatcherHelper.CheckBeginInvokeOnUI(() =>
				{
					this._workFlowViewModel.SawCarriageAxis = this._targetSawWagonValue;
				});

				this.OnMovingSawCarriageWagon = false;
			}
		}

		/// <summary>
		/// Moves CurrentValue 16 units per tick toward _targetvalue. Within 16 it stops the timer,
		/// snaps to the target, clears OnMovingSlider and sets SawCarriageAxis to 0. Example: from
		/// 0 to 100 the value steps 16, 32 and so on until the gap is 16 or less, then becomes 100.
		/// </summary>
		private void OnTimerMoveSlider(object sender, ElapsedEventArgs e)
		{
			if (this._targetvalue < this._workFlowViewModel.CurrentValue)
			{
				DispatcherHelper.CheckBeginInvokeOnUI(() =>
				{
					this._workFlowViewModel.CurrentValue -= 16;
				});
			}
			else
			{
				DispatcherHelper.CheckBeginInvokeOnUI(() =>
				{
					this._workFlowViewModel.CurrentValue += 16;
				});
			}

			if (Math.Abs(this._workFlowViewModel.CurrentValue - this._targetvalue) <= 16)
			{
				this._timerMoveSlider.Stop();
				DispatcherHelper.CheckBeginInvokeOnUI(() =>
				{
					this._workFlowViewModel.CurrentValue = this._targetvalue;
				});

				this.OnMovingSlider = false;
				this._workFlowViewModel.SawCarriageAxis = 0;
			}
		}

		/// <summary>
		/// Starts the slider animation. OnMovingSlider stays true until OnTimerMoveSlider reaches
		/// the target.
		/// </summary>
		public void TimerMoveSlider(double targetvalue)
		{
			this._targetvalue = targetvalue;

			this.OnMovingSlider = true;
			this._timerMoveSlider.Start();

			this.OnMovingSlider = true;
		}

		/// <summary>
		/// With rightToLeft the axis is first placed at targetvalue and animated back to 0;
		/// otherwise it runs from its present value to targetvalue. The timer is started before
		/// OnMovingSawCarriageWagon is raised.
		/// </summary>
		public void TimerMoveSawWagonDemo(double targetvalue, bool rightToLeft)
		{
			this._targetSawWagonValue = targetvalue;
			if (rightToLeft)
			{
				this._targetSawWagonValue = 0;
				this._workFlowViewModel.SawCarriageAxis = targetvalue;
			}
			else
			{
				this._targetSawWagonValue = targetvalue;
			}

			this._timerMoveSawCarriageDemo.Start();
			this.OnMovingSawCarriageWagon = true;
		}

		/// <summary>
		/// Same setup as TimerMoveSawWagonDemo, but it drives _timerMoveSawCarriage, whose handler
		/// does not flag SimulatedCutFinished.
		/// </summary>
		public void TimerMoveSawWagon(double targetvalue, bool rightToLeft)
		{
			this._targetSawWagonValue = targetvalue;
			if (rightToLeft)
			{
				this._targetSawWagonValue = 0;
				this._workFlowViewModel.SawCarriageAxis = targetvalue;
			}
			else
			{
				this._targetSawWagonValue = targetvalue;
			}

			this._timerMoveSawCarriage.Start();
			this.OnMovingSawCarriageWagon = true;
		}

		/// <summary>
		/// Links each device variable definition to the view model dynamic property of the same
		/// name. PviBaseVars is reached through its type name, so these links are static and shared
		/// process-wide. OnUpdatePropertyChanged relies on them to know which view model property
		/// to set.
		/// </summary>
		private void MapPviToWorkflowProperties()
		{
			PviBaseVars.Emergency.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.Emergency);
			PviBaseVars.EngineHour.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.EngineHour);
			PviBaseVars.DeviceMessage.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.DeviceMessage);
			PviBaseVars.StartCutting.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.StartCutting);
			PviBaseVars.CuttingActive.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.CuttingActive);
			PviBaseVars.CuttingFinished.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.CuttingFinished);
			PviBaseVars.TrimMeasure.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.TrimMeasure);
			PviBaseVars.FormatCalculation.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.FormatCalculation);
			PviBaseVars.TrimMeasureCalculation.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.TrimMeasureCalculation);
			PviBaseVars.ProgramPause.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.ProgramPause);
			PviBaseVars.RemainderCut.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.RemainderCut);
			PviBaseVars.WithoutBeth.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.WithoutBeth);
			PviBaseVars.StopButtonPushedFromPLC.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.StopButtonPushedFromPLC);
			PviBaseVars.RemainderCutActive.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.RemainderCutActive);
			PviBaseVars.RemainderCutValue.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.RemainderCutValue);
			PviBaseVars.CurrentValue.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.CurrentValue);
			PviBaseVars.AcoposAvailable.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.AcoposAvailable);
			PviBaseVars.AcoposError.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.AcoposError);
			PviBaseVars.AcoposErrorNr.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.AcoposErrorNr);
			PviBaseVars.AcoposActive.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.AcoposActive);
			PviBaseVars.AcoposCalibrated.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.AcoposCalibrated);
			PviBaseVars.AcoposHalt.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.AcoposHalt);
			PviBaseVars.AcoposMinus.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.AcoposMinus);
			PviBaseVars.AcoposCurrentValue.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.AcoposCurrentValue);
			PviBaseVars.LockMaterial.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.LockMaterial);
			PviBaseVars.AutoTrimming.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.AutoTrimming);
			PviBaseVars.PlateSizeCalculated.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.PlateSizeCalculated);
			PviBaseVars.DigitsPerResolution.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.DigitsPerResolution);
			PviBaseVars.CutHeight.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.CutHeight);
			PviBaseVars.CutHeightEnable.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.CutHeightEnable);
			PviBaseVars.CutHeightControlEnable.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.CutHeightControlEnable);
			PviBaseVars.CutHeightOptimization.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.CutHeightOptimization);
			PviBaseVars.CutHeightSteps.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.CutHeightSteps);
			PviBaseVars.SawCarriageDown.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.SawCarriageDown);
			PviBaseVars.SawCarriageAxis.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.SawCarriageAxis);
			PviBaseVars.SawCarriageAxisEnable.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.SawCarriageAxisEnable);
			PviBaseVars.SawCarriageFeedAvailable.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.SawCarriageFeedAvailable);
			PviBaseVars.SawCarriageFeedSwitch.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.SawCarriageFeedSwitch);
			PviBaseVars.SawCarriageFeedSwitchCorrection.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.SawCarriageFeedSwitchCorrection);
			PviBaseVars.SawCarriageFeedKeySwitch.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.SawCarriageFeedKeySwitch);
			PviBaseVars.SawCarriageFeedSawbladeMotorCurrent.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.SawCarriageFeedSawbladeMotorCurrent);
			PviBaseVars.SawCarriageFeedSawbladeOverloaded.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.SawCarriageFeedSawbladeOverloaded);
			PviBaseVars.SawCarriageFeedSawbladeAvaiable.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.SawCarriageFeedSawbladeAvaiable);
			PviBaseVars.SawCarriageFeedSawbladeController.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.SawCarriageFeedSawbladeController);
			PviBaseVars.DesktopPanel.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.DesktopPanel);
			PviBaseVars.Indicator1.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.Indicator1);
			PviBaseVars.Indicator2.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.Indicator2);
			PviBaseVars.ForwardSpeed.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.ForwardSpeed);
			PviBaseVars.PressureBarHeight.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.PressureBarHeight);
			PviBaseVars.PressureBarDown.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.PressureBarDown);
			PviBaseVars.ScoreAvailable.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.ScoreAvailable);
			PviBaseVars.ScoreWithSpeedControl.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.ScoreWithSpeedControl);
			PviBaseVars.ScoreAxisPosition.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.ScoreAxisPosition);
			PviBaseVars.ScoreDepthPosition.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.ScoreDepthPosition);
			PviBaseVars.MaterialSliderRunningYards.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.MaterialSliderRunningYards);
			PviBaseVars.SawCarriageRunningYards.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.SawCarriageRunningYards);
			PviBaseVars.SawCarriageCuttingYards.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.SawCarriageCuttingYards);
			PviBaseVars.SawBladeRunningTime.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.SawBladeRunningTime);
			PviBaseVars.SawBladeRunning.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.SawBladeRunning);
			PviBaseVars.PressureBarNumberOfStrokes.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.PressureBarNumberOfStrokes);
			PviBaseVars.LoadingType.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.LoadingType);
			PviBaseVars.LoadingCountOfSpacesWithTable.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.LoadingCountOfSpacesWithTable);
			PviBaseVars.LoadingAutomaticMode.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.LoadingAutomaticMode);
			PviBaseVars.LoadingMaxBoardWidth.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.LoadingMaxBoardWidth);
			PviBaseVars.LoadingIsLoaded.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.LoadingIsLoaded);
			PviBaseVars.LoadingPlatePutDown.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.LoadingPlatePutDown);
			PviBaseVars.LoadingStackList.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.LoadingStackList);
			PviBaseVars.LoadingStackReady.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.LoadingStackReady);
			PviBaseVars.LoadingUnloadedPlatePutDown.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.LoadingUnloadedPlatePutDown);
			PviBaseVars.LoadingUnloadedIsEmpty.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.LoadingUnloadedIsEmpty);
			PviBaseVars.LoadingVacuumInputPlateCountManuel.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.LoadingVacuumInputPlateCountManuel);
			PviBaseVars.LoadingVacuumPlateCountCurrentGet.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.LoadingVacuumPlateCountCurrentGet);
			PviBaseVars.LoadingVacuumPlateCountManuel.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.LoadingVacuumPlateCountManuel);
			PviBaseVars.LoadingPreventDataTransmission.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.LoadingPreventDataTransmission);
			PviBaseVars.LoadingStackInterrupt.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.LoadingStackInterrupt);
			PviBaseVars.StackingPlace1.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.StackingPlace1);
			PviBaseVars.StackingPlace2.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.StackingPlace2);
			PviBaseVars.StackingPlace3.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.StackingPlace3);
			PviBaseVars.StackingPlace4.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.StackingPlace4);
			PviBaseVars.StackingPlace5.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.StackingPlace5);
			PviBaseVars.StackingPlace6.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.StackingPlace6);
			PviBaseVars.StackingPlace7.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.StackingPlace7);
			PviBaseVars.StackingPlace8.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.StackingPlace8);
			PviBaseVars.StackingPlace9.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.StackingPlace9);
			PviBaseVars.StackingPlace10.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.StackingPlace10);
			PviBaseVars.LiftingTableAvailable.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.LiftingTableAvailable);
			PviBaseVars.LiftingTableStackingSpaceAvailable.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.LiftingTableStackingSpaceAvailable);
			PviBaseVars.LiftingTableLight.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.LiftingTableLight);
			PviBaseVars.LiftingTableWithLength.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.LiftingTableWithLength);
			PviBaseVars.LiftingTableCrossPlate.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.LiftingTableCrossPlate);
			PviBaseVars.LiftingTablePositionControl.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.LiftingTablePositionControl);
			PviBaseVars.LiftingTableValue.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.LiftingTableValue);
			PviBaseVars.TurntableAvailable.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.TurntableAvailable);
			PviBaseVars.PostformingAvailable.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.PostformingAvailable);
			PviBaseVars.WarehouseManagementAvailable.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.WarehouseManagementAvailable);
			PviBaseVars.TurntableExtAvailable.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.TurntableExtAvailable);
			PviBaseVars.TurntableExtMainPlanLS.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.TurntableExtMainPlanLS);
			PviBaseVars.TurntableExtCrossheadPlanLKS_QKS.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.TurntableExtCrossheadPlanLKS_QKS);
			PviBaseVars.PostformingValue.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.PostformingValue);
			PviBaseVars.PostformingActive.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.PostformingActive);
			PviBaseVars.PostformingStripeWidth.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.PostformingStripeWidth);
			PviBaseVars.WarehouseReadFile.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.WarehouseReadFile);

			PviBaseVars.SawAxisLinealValue.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.SawAxisLinealValue);
			PviBaseVars.SawAxisLinealAvailable.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.SawAxisLinealAvailable);
			PviBaseVars.SawAxisLinealDiff.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.SawAxisLinealDiff);
			PviBaseVars.SawAxis1Value.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.SawAxis1Value);
			PviBaseVars.SawAxis1Available.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.SawAxis1Available);
			PviBaseVars.SawAxis1Diff.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.SawAxis1Diff);
			PviBaseVars.SawAxis2Value.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.SawAxis2Value);
			PviBaseVars.SawAxis2Available.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.SawAxis2Available);
			PviBaseVars.SawAxis2Diff.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.SawAxis2Diff);

			PviBaseVars.FrontLoading.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.FrontLoading);
			PviBaseVars.PlatePushedThrough.DynamicProperty = this._workFlowViewModel.GetProperty(WorkflowBaseVars.PlatePushedThrough);

			// Every registered IWorkflowPropertiesService may add its own properties to the same
			// view model; a null result skips this step.
			var workflowPropertiesServices = ApplicationServices.GetServices<IWorkflowPropertiesService>();
			if (workflowPropertiesServices != null)
			{
				foreach (var workflowPropertiesService in workflowPropertiesServices)
				{
					workflowPropertiesService.AddProperty(this._workFlowViewModel);
				}
			}
		}

		/// <summary>
		/// Detaches the update, connection and connection-error handlers, ends the worker loop and
		/// waits up to 1000 ms for the thread before saving. The loop checks its flag only between
		/// commands, so the join can time out while a workflow is still running.
		/// </summary>
		public void Terminate()
		{
			if (this._communicationService != null)
			{
				this._communicationService.UpdatePropertyEvent -= this.OnUpdatePropertyChanged;
				this._communicationService.ConnectionEvent -= this.OnConnectedChanged;
				this._communicationService.ConnectionErrorEvent -= this.OnCommunicationErrorChanged;
			}

			this._workflowRunning = false;

			if (this._workFlowThread != null && this._workFlowThread.IsAlive)
			{
				this._workFlowThread.Join(1000);
			}

			// Save Data
			this.SaveData();
		}

		/// <summary>
		/// Forwards Stop to the workflow instance last assigned; before the first workflow runs it
		/// does nothing.
		/// </summary>
		public void StopCurrentWorkflow()
		{
			if (this._workflow != null)
			{
				this._workflow.Stop();
			}
		}

		/// <summary>
		/// Worker thread body. It checks _command on each pass and runs the matching workflow
		/// synchronously, then clears the slot so that ExecuteWorkflow accepts the next command.
		/// Matching uses exact type equality, so subclasses of these command types are not
		/// dispatched.
		/// </summary>
		private void WorkFlow()
		{
			while (this._workflowRunning)
			{
				if (this._command != null)
				{
					if (this._command.GetType() == typeof(SingleCutWorkflowCommand))
					{
						this.DoSingleCutWork();

						// The slot is cleared only after the workflow returns, so
						// WorkflowInProcess stays true for the whole run.
						this._command = null;
					}
					else if (this._command.GetType() == typeof(MiterCutWorkflowCommand))
					{
						this.DoMiterCutWork();

						this._command = null;
					}
					else if (this._command.GetType() == typeof(StripeCuttingWorkflowCommand))
					{
						this.DoStripeCuttingWork();

						this._command = null;
					}
					else if (this._command.GetType() == typeof(PlanProcessCuttingWorkflowCommand))
					{
						this.DoPlanProcessCuttingWork();

						this._command = null;
					}
					else if (this._command.GetType() == typeof(FormatCuttingWorkflowCommand))
					{
						this.DoFormatCuttingWork();

						this._command = null;
					}
					else if (this._command.GetType() == typeof(RabbetCuttingWorkflowCommand))
					{
						this.DoRabbetCuttingWork();

						this._command = null;
					}
					else if (this._command.GetType() == typeof(CutoutsCuttingWorkflowCommand))
					{
						this.DoCutoutCuttingWork();

						this._command = null;
					}
				}
			}
		}

		/// <summary>
		/// Posts the started flag to the view model; each Do…Work method calls it with true before
		/// and false after its workflow.
		/// </summary>
		private void StartWorkflow(bool start)
		{
			if (this._workFlowViewModel != null)
			{
				DispatcherHelper.CheckBeginInvokeOnUI(() =>
				{
					this._workFlowViewModel.WorkflowStarted = start;
				});
			}
		}

		/// <summary>
		/// Handles every value pushed by the communication service. The sender is the variable
		/// definition and e carries the IProperty. Known definitions update local state first; then
		/// every value, known or not, is forwarded to its mapped view model property on the UI
		/// thread.
		/// </summary>
		private void OnUpdatePropertyChanged(object sender, EventArgs e)
		{
			// The unboxing casts below need the exact boxed type; a value boxed as any other type
			// throws InvalidCastException.
			var propertyDefinition = (PviBaseDefinition)sender;
			var prop = DataEventArgs<IProperty>.GetData(e);

			// localy
			if (propertyDefinition.Equals(PviBaseVars.StartCutting))
				this.StartCuttingActive = (bool)prop.Val;
			else if (propertyDefinition.Equals(PviBaseVars.CuttingFinished))
				this.CuttingFinished = (bool)prop.Val;
			else if (propertyDefinition.Equals(PviBaseVars.CuttingActive))
				this.CuttingActive = (bool)prop.Val;
			else if (propertyDefinition.Equals(PviBaseVars.EngineHour))
				this.EngineHour = (bool)prop.Val;
			else if (propertyDefinition.Equals(PviBaseVars.CurrentValue))
				this.CurrentValue = (double) prop.Val;
			else if (propertyDefinition.Equals(PviBaseVars.PressureBarHeight))
				this.PressureBarHeight = (double)prop.Val;
			else if (propertyDefinition.Equals(PviBaseVars.ProgramPause))
				this._workflowBreak = (bool)prop.Val;
			else if (propertyDefinition.Equals(PviBaseVars.PressureBarDown))
			{
				// Only true values trigger the acknowledgement and the cutting height calculation;
				// false is only mirrored.
				if ((bool)prop.Val)
				{
					this.OnPreassureBarDown();
				}
			}
			else if (propertyDefinition.Equals(PviBaseVars.DigitsPerResolution))
				this.DigitsPerResolution = (double)prop.Val;
			else if (propertyDefinition.Equals(PviBaseVars.ScoreAxisPosition))
				this.ScoreAxisValue = (double)prop.Val;
			else if (propertyDefinition.Equals(PviBaseVars.ScoreDepthPosition))
				this.ScoreDepthValue = (double)prop.Val;
			else if (propertyDefinition.Equals(PviBaseVars.MaterialSliderRunningYards))
				this.StatisticData.UpdateActualMeasure(StatisticPropertyName.MaterialSliderRunningYards, (double)prop.Val);
			else if (propertyDefinition.Equals(PviBaseVars.SawCarriageRunningYards))
				this.StatisticData.UpdateActualMeasure(StatisticPropertyName.SawCarriageRunningYards, (double)prop.Val);
			else if (propertyDefinition.Equals(PviBaseVars.SawCarriageCuttingYards))
				this.StatisticData.UpdateActualMeasure(StatisticPropertyName.SawCarriageCuttingYards, (double)prop.Val);
			else if (propertyDefinition.Equals(PviBaseVars.SawBladeRunningTime))
				this.StatisticData.UpdateActualMeasure(StatisticPropertyName.SawBladeRunningTime, (uint)prop.Val);
			else if (propertyDefinition.Equals(PviBaseVars.PressureBarNumberOfStrokes))
				this.StatisticData.UpdateActualMeasure(StatisticPropertyName.PressureBarNumberOfStrokes, (uint)prop.Val);
			else if (propertyDefinition.Equals(PviBaseVars.LiftingTableAvailable))
				this.LiftingTableAvailable = (bool)prop.Val;
			else if (propertyDefinition.Equals(PviBaseVars.CutHeightEnable))
				this.CutHeightEnable = (bool)prop.Val;
			else if (propertyDefinition.Equals(PviBaseVars.CutHeightControlEnable))
				this.CutHeightControlEnable = (bool)prop.Val;
			else if (propertyDefinition.Equals(PviBaseVars.CutHeightOptimization))
				this.CutHeightOptimization = (bool)prop.Val;
			else if (propertyDefinition.Equals(PviBaseVars.CutHeightSteps))
			{
				// SetSawbladeJutout may later replace this device value with the material's
				// StepCut.
				this.CutHeightSteps = (Int16)prop.Val;
				Loggers.GetLoggerFor(typeof(WorkFlowService)).Info.Write("Saegewagen.Schnitthoehe.Stufenanzahl from SPS set value to: [{0}]".FormatWith(this.CutHeightSteps));
			}
			else if (propertyDefinition.Equals(PviBaseVars.Emergency))
			{
				// On true, the counted position moves to the current axis value, dropping any
				// difference not yet counted.
				this.Emergency = (bool) prop.Val;
				if (this.Emergency)
				{
					this.SawCarriageAxisOldValue = this.SawCarriageAxisValue;
				}
			}
			else if (propertyDefinition.Equals(PviBaseVars.SawCarriageAxisEnable))
				this.SawCarriageAxisEnable = (bool) prop.Val;
			else if (propertyDefinition.Equals(PviBaseVars.SawCarriageAxis))
			{
				// Distance is counted only while the axis is enabled and statistic calculation was
				// switched on in Initialize. Otherwise the old value stays put, and the gap is
				// counted at the next enabled update.
				this.SawCarriageAxisValue = (double) prop.Val;
				if (this.SawCarriageAxisEnable && this.CalculateStatisticData)
				{
					this.CalculateSawCarriageDistance();
				}
			}

			// OnUIThread
			if (this._workFlowViewModel != null)
			{
				// CheckBeginInvokeOnUI runs the action at once on the UI thread or queues it
				// there; prop is captured, so the view model receives this update's value.
				DispatcherHelper.CheckBeginInvokeOnUI(() =>
				{
					this._workFlowViewModel.SetPropertyValue(propertyDefinition.DynamicProperty, prop.Val);
				});
			}
		}

		/// <summary>
		/// Acknowledges the pressure bar signal, then derives cutting heights from the last
		/// PressureBarHeight received; if a newer height has not arrived yet, the previous one is
		/// used.
		/// </summary>
		private void OnPreassureBarDown()
		{
			this.WriteValues(this.CurrentPage, Commands.PressureBarDownSeen, 1);
			this.SetSawbladeJutout(this.PressureBarHeight);
		}

		/// <summary>
		/// Mirrors the connection state into the view model whether the link came up or went down.
		/// </summary>
		private void OnConnectedChanged(object sender, EventArgs e)
		{
			if (this._workFlowViewModel != null)
			{
				DispatcherHelper.CheckBeginInvokeOnUI(() =>
				{
					this._workFlowViewModel.Connected = DataEventArgs<bool>.GetData(e);
				});

				// The parameter pushes run only when the event reports a connection.
				if (DataEventArgs<bool>.GetData(e))
				{
					this.SetMaterialSliderEnableNegativeValue();
					this.SetSawbladeDeviation();
					this.SetLiftingTableOrientation();
				}
			}
		}

		/// <summary>
		/// Mirrors the connection error number, delivered as an int.
		/// </summary>
		private void OnCommunicationErrorChanged(object sender, EventArgs e)
		{
			if (this._workFlowViewModel != null)
			{
				DispatcherHelper.CheckBeginInvokeOnUI(() =>
				{
					this._workFlowViewModel.ConnectionError = DataEventArgs<int>.GetData(e);
				});
			}
		}

		/// <summary>
		/// Device error details arrive as an ExpandoObject and are stored in the view model
		/// unchanged.
		/// </summary>
		private void OnErrorChanged(object sender, EventArgs e)
		{
			if (this._workFlowViewModel != null)
			{
				DispatcherHelper.CheckBeginInvokeOnUI(() =>
				{
					this._workFlowViewModel.DeviceError = DataEventArgs<ExpandoObject>.GetData(e);
				});
			}
		}

		/// <summary>
		/// Passes all settings plus the demo mode read in Initialize to the communication service.
		/// ConnectService takes configHardware before waitTimeout.
		/// </summary>
		public void Connect(short port, string ipAddress, int waitPingTime, int readRefreshTime, bool eventNotification, int writeRefreshTime, bool checkValueWritten, bool writeCommandBlock, 
			int waitTimeout, string configHardware)
		{
			if (this._communicationService != null)
			{
				this._communicationService.ConnectService(port, ipAddress, waitPingTime, readRefreshTime, eventNotification, writeRefreshTime, checkValueWritten, writeCommandBlock,
					configHardware, waitTimeout, this._demoMode);
			}
		}

		/// <summary>
		/// Disconnects first, then runs Terminate, so the worker stops and the data is saved after
		/// the link is closed.
		/// </summary>
		public void Disconnect()
		{
			if (this._communicationService != null)
			{
				this._communicationService.DisconnectService();
			}
			this.Terminate();
		}

		public void CheckConnection()
		{
			if (this._communicationService != null)
			{
				this._communicationService.CheckConnection();
			}
		}

		public void Startup()
		{
		}

		public void ShutDown()
		{
		}

		/// <summary>
		/// With async set, the message is queued on the UI dispatcher, so a caller off the UI
		/// thread does not wait for the output view. Otherwise Messenger delivers it on the calling
		/// thread.
		/// </summary>
		public virtual void SendOutputMessage(string msg, bool async = false)
		{
			if (async)
			{
				DispatcherHelper.CheckBeginInvokeOnUI(
					() => Messenger.Default.Send(new NotificationMessage<string>(this, msg, "SetOutputMessage"))
					);
			}
			else
			{
				Messenger.Default.Send(new NotificationMessage<string>(this, msg, "SetOutputMessage"));
			}
		}

		/// <summary>
		/// Central write path for all commands. Page 0 is replaced by CurrentPage, a log line is
		/// posted to the output view, then the page, the command and up to seven parameters go to
		/// the communication service. Without a communication service nothing is written or logged.
		/// </summary>
		public void WriteValues(uint page, uint command, double value, double value1 = 0, double value2 = 0, double value3 = 0, double value4 = 0, double value5 = 0, string value6 = null)
		{
			if (this._communicationService != null)
			{
				if (page == 0)
					page = this.CurrentPage;

				// The width 3 right-aligns each number; command 5, for example, shows as "Cmd:
				// 5".
				var msg = $"Page:{page,3} Cmd:{command,3} [P0]={value,3} [P1]={value1,3} [P2]={value2,3} [P3]={value3,3} [P4]={value4,3} [P5]={value5,3}";
				if (value6 != null) msg += " [P6]={0}".FormatWith(value6);

				this.SendOutputMessage(msg, true);

				this._communicationService.WriteValues(page, command, value, value1, value2, value3, value4, value5, value6);
			}
		}

		/// <summary>
		/// Sends the softkey state through Controller30. softkeyNr is shifted down by 768, so 770
		/// becomes 2, and each boolean becomes 1 or 0. Two output lines appear: this one and the
		/// one from WriteValues.
		/// </summary>
		public void SetSoftkeyValues(SoftkeyState state, int softkeyNr, bool value, bool value2 = false, bool value3 = false)
		{
			if (this._communicationService != null)
			{
				var msg = $"Command: Controller30 [P0(KeyState)]={state,3} [P1(Marker)]={softkeyNr} [P2]={value,3} [P3]={value2,3} [P4]={value3,3}";

				this.SendOutputMessage(msg, true);

				this.WriteValues(this.CurrentPage, Commands.Controller30, (int)state, softkeyNr - 768, value ? 1 : 0, value2 ? 1 : 0, value3 ? 1 : 0);
			}
		}

		public void SetTrimMeasure()
		{
			WriteValues(this.CurrentPage, 53, -1);
		}

		/// <summary>
		/// Reads the trim measure and the chipping flag from Messenger recipients (0 and false if
		/// nobody answers). On the plan process page with chipping enabled, 0 is sent instead. The
		/// value goes to the parameter page, then the current page is selected again.
		/// </summary>
		public void TrimMeasureValueUpdate()
		{
			double trimMeasure = 0;
			Messenger.Default.Send(new NotificationMessageAction<double>("GetTrimMeasure", value =>
			{
				trimMeasure = value;
			}));

			var _chipping = false;
			Messenger.Default.Send(new NotificationMessageAction<bool>("GetChippingEnabled", value =>
			{
				_chipping = value;
			}));

			// & on two bools evaluates both sides and gives the same result as && here.
			if ((this.CurrentPage == Page.PlanProcessProgram) & _chipping)
				trimMeasure = 0;

			this.WriteValues(Page.Parameter, 102, trimMeasure);
			this.WriteValues(this.CurrentPage, Commands.SetOnlyPage, 255);
		}

		public void SetAbsoluteMeasure()
		{
			WriteValues(this.CurrentPage, 50, 2);
		}

		public void SetChainMeasure()
		{
			WriteValues(this.CurrentPage, 50, 4);
		}

		public void SetMitercutCalibrate()
		{
			this.WriteValues(Page.MitercutProgram, MiterCutCommands.Calibrate, 1);
		}

		public void SetMitercutCorrection()
		{
			this.WriteValues(Page.MitercutProgram, MiterCutCommands.Correction, 1);
		}

		/// <summary>
		/// CurrentPage is reset before the writes, so both the lifting table stop and the reset
		/// command go to Page.Empty.
		/// </summary>
		public void PageChanged()
		{
			// Base page
			this.CurrentPage = Page.Empty;

			// Loading table stop
			if (this.LiftingTableAvailable)
			{
				this.LiftingTableStop();
			}

			// Reset command
			this.WriteValues(this.CurrentPage, 99, 0);
		}

		/// <summary>
		/// yes is sent as 1 and no as 0 on the current page.
		/// </summary>
		public void InitializeTensionfreeImersion(bool yes)
		{
			if (yes)
				this.WriteValues(this.CurrentPage, PlanProcessProgrammingCommands.PlanWithTensionfreeImersion, 1);
			else
				this.WriteValues(this.CurrentPage, PlanProcessProgrammingCommands.PlanWithTensionfreeImersion, 0);
		}

		public void SetBoardLengthForLateralPresser(double length)
		{
			this.WriteValues(this.CurrentPage, PlanProcessProgrammingCommands.BoardlengthOkForLateralPresser, length);
		}

		public void Break()
		{
			this.WriteValues(this.CurrentPage, Commands.ProgramBreak, 1);
		}

		/// <summary>
		/// Converts to device units: the axis as (1 + axis) × 100 and the depth as 100 + depth /
		/// 0.25, both rounded. Example: axis 0.5 and depth 1 give 150 and 104. Math.Round rounds
		/// halves to even, so 100.5 becomes 100. The one-second sleep between the writes blocks the
		/// calling thread.
		/// </summary>
		public void SetScoringUnitValues(double axis, double depth)
		{
			var axisValue = Math.Round((1 + axis)*100);

			var depthValue = Math.Round(100 + depth/0.25);

			this.WriteValues(Page.CalibrateScoringUnit, 103, axisValue);

			Thread.Sleep(1000);
			this.WriteValues(Page.CalibrateScoringUnit, 104, depthValue);
		}

		public void CalibrateScoringUnitAxis()
		{
			this.WriteValues(Page.CalibrateScoringUnit, 101, -1);
		}

		public void CalibrateScoringUnitDepth()
		{
			this.WriteValues(Page.CalibrateScoringUnit, 102, -1);
		}

		/// <summary>
		/// The gauge correction goes to the parameter page before the calibration command that
		/// carries calibrateMass.
		/// </summary>
		public void SetCalibrateMaterialSlider(double calibrateMass, double gaugeCorrection)
		{
			this.WriteValues(Page.Parameter, 101, gaugeCorrection);
			this.WriteValues(Page.CalibrateMaterialSlider, 54, -1, calibrateMass);
		}

		/// <summary>
		/// calibrate is sent as 1 or 0, with the mass as the second parameter.
		/// </summary>
		public void SetCalibrateLiftingTable(double calibrateMass, bool calibrate)
		{
			this.WriteValues(Page.CalibrateLiftingTable, 103, calibrate ? 1 : 0, calibrateMass);
		}

		/// <summary>
		/// Sends the switch-over and pre-switch-over values before the calibration command, which
		/// carries the same values as the two-argument overload.
		/// </summary>
		public void SetCalibrateLiftingTable(double calibrateMass, double switchOver, double preSwitchOver, bool calibrate)
		{
			this.WriteValues(Page.CalibrateLiftingTable, 101, switchOver);
			this.WriteValues(Page.CalibrateLiftingTable, 102, preSwitchOver);
			this.WriteValues(Page.CalibrateLiftingTable, 103, calibrate ? 1 : 0, calibrateMass);
		}

		/// <summary>
		/// For jutout type 1 the millimetre value is also converted to digits, using the stored
		/// resolution, the axis distance and the given diameter correction, and sent after a flag
		/// of 1. Other types send the flag 0 and no digits.
		/// </summary>
		public void CalibrateSawbladeOverhangUpdate(double updateValue, double sawBladeDiameter, double sawBladeDiameterCorrection)
		{
			if (this._sawBladeJutoutType==1)
			{
				var digits = this._communicationService.ConvertMmToDigits(updateValue, false, false, this.DigitsPerResolution, sawBladeDiameter, 
				this._overhangResolution, this._overhangAxisDistance, sawBladeDiameterCorrection);
				this.WriteValues(Page.Parameter, 105, -1, updateValue, 1, digits);
			}
			else
			{
				this.WriteValues(Page.Parameter, 105, -1, updateValue, 0);
				this.WriteValues(Page.Parameter, 105, -1, updateValue, 0);
			}
		}

		/// <summary>
		/// For type 1 it asks for the saw blade diameter (0 if nobody answers) and sends each value
		/// with its digit conversion. This conversion passes true as the second argument, unlike
		/// the other calibration methods. Other types send millimetres only.
		/// </summary>
		public void SetCalibrateSwitchValues(double switchOver, double switchOverNut, double preSwitchOver)
		{
			// On Page 26
			if (this._sawBladeJutoutType == 1)
			{
				double sawBladeDiameter = 0;
				Messenger.Default.Send(new NotificationMessageAction<double>("GetSawbladeDiameter", value => { sawBladeDiameter = value; }));

				var digitSO = this._communicationService.ConvertMmToDigits(switchOver, true, false, this.DigitsPerResolution, sawBladeDiameter,
					this._overhangResolution, this._overhangAxisDistance, 0);
				this.WriteValues(Page.CalibrateSawbladeOverhang, 101, switchOver, switchOverNut, 0, 0, 1, digitSO);

				var digitPSO = this._communicationService.ConvertMmToDigits(preSwitchOver, true, false, this.DigitsPerResolution, sawBladeDiameter,
					this._overhangResolution, this._overhangAxisDistance, 0);
				this.WriteValues(Page.CalibrateSawbladeOverhang, 102, preSwitchOver, 0, 0, 0, 1, digitPSO);
			}
			else
			{
				this.WriteValues(Page.CalibrateSawbladeOverhang, 101, switchOver, 0);
				this.WriteValues(Page.CalibrateSawbladeOverhang, 101, switchOver, switchOverNut);
				this.WriteValues(Page.CalibrateSawbladeOverhang, 102, preSwitchOver);
			}
		}

		/// <summary>
		/// For type 1 it sends 1, the mass and its digits, with the diameter requested fresh rather
		/// than taken from the last workflow. Other types send -1 with the mass.
		/// </summary>
		public void SetCalibrateMass(double sawOverhangCalibrateMass)
		{
			if (this._sawBladeJutoutType == 1)
			{
				double sawBladeDiameter = 0;
				Messenger.Default.Send(new NotificationMessageAction<double>("GetSawbladeDiameter", value => { sawBladeDiameter = value; }));

				var digit = this._communicationService.ConvertMmToDigits(sawOverhangCalibrateMass, false, false, this.DigitsPerResolution, sawBladeDiameter,
						this._overhangResolution, this._overhangAxisDistance, 0);

				this.WriteValues(Page.CalibrateSawbladeOverhang, 103, 1, sawOverhangCalibrateMass, 0, 0, 1, digit);
				this.WriteValues(Page.CalibrateSawbladeOverhang, 103, 1, sawOverhangCalibrateMass, 0, 0, 1, digit);
			}
			else
			{
				this.WriteValues(Page.CalibrateSawbladeOverhang, 103, -1, sawOverhangCalibrateMass);
				this.WriteValues(Page.CalibrateSawbladeOverhang, 103, -1, sawOverhangCalibrateMass);
			}
		}

		/// <summary>
		/// Writes the jutout to the parameter page; for type 1 the flag 1 and the digit value are
		/// appended.
		/// </summary>
		public void SetJutOutValue(double sawJutOutValue)
		{
			if (this._sawBladeJutoutType == 1)
			{
				double sawBladeDiameter = 0;
				Messenger.Default.Send(new NotificationMessageAction<double>("GetSawbladeDiameter", value => { sawBladeDiameter = value; }));

				var digit = this._communicationService.ConvertMmToDigits(sawJutOutValue, false, false, this.DigitsPerResolution, sawBladeDiameter,
						this._overhangResolution, this._overhangAxisDistance, 0);
				this.WriteValues(Page.Parameter, 104, sawJutOutValue, 1, digit);
			}
			else
			{
				this.WriteValues(Page.Parameter, 104, sawJutOutValue);
			}
		}

		public void SetParamScratchDepthValue(double value)
		{
			this.WriteValues(Page.Parameter, 107, value);
		}

		/// <summary>
		/// Sent as the enum's integer value on the current page.
		/// </summary>
		public void SetCutterType(CutterTyp cutterType)
		{
			// Current page
			this.WriteValues(this.CurrentPage, 135, (int)cutterType);
		}

		/// <summary>
		/// Booleans become 1 or 0, and only FeedTyp.Warehouse puts 1 into the last parameter.
		/// </summary>
		public void SetScoreAndPlateParams(ParamSelection selection, bool scorerEnable, CutterTyp cutterType, bool passThrough, FeedTyp feedTyp)
		{
			// Current page
			this.WriteValues(this.CurrentPage, PlanProcessProgrammingCommands.ScoreAndPlateParams, (int)selection, scorerEnable ? 1 : 0, (int)cutterType, passThrough ? 1 : 0, feedTyp == FeedTyp.Warehouse ? 1 : 0);
		}

		public void Update()
		{
			// Reports the whole seconds run since the last report: the stopwatch starts again from
			// zero. The statistic takes milliseconds, so the whole seconds are multiplied by 1000
			// (e.g. 125 s becomes 125000).
			int time = (int)this._trackTime.Elapsed.TotalSeconds;
			// Stopwatch.Reset also stops the watch, so tracking resumes only when EngineHour turns
			// true again.
			this._trackTime.Reset();

			this.MaintenanceData.UpdateTime(time);
			this.StatisticData.UpdateActualMeasure(StatisticPropertyName.WorkingHours, time*1000);
		}

		/// <summary>
		/// Sets or clears an output message for a maintenance item whose validation errors changed:
		/// non-null errors set it, null clears it. The message id is the enum value itself, and an
		/// item without data sends nothing.
		/// </summary>
		private void OnMaintenanceDataErrorsChanged(object sender, DataErrorsChangedEventArgs e)
		{
			var errors = this.MaintenanceData.GetErrors(e.PropertyName);
			try
			{
				// Names that GetEnumValue cannot map throw InvalidOperationException, which is
				// logged at debug level and otherwise ignored.
				var prop = e.PropertyName.GetEnumValue<MaintenancePropertyName>();
				var data = this.MaintenanceData.GetData(prop);
				if (data != null)
				{
					OutputMessage om = new OutputMessage((int)prop, data.Description);
					Messenger.Default.Send(new NotificationMessage<OutputMessage>(this, om, errors != null ? "SetOutputMessage" : "ResetOutputMessage"));
				}
			}
			catch (InvalidOperationException)
			{
				Loggers.GetLoggerFor(typeof(WorkFlowService)).Debug.Write("GetEnumValue: <{0}> not valid".FormatWith(e.PropertyName));
			}
		}

		private void OnStatisticDataErrorsChanged(object sender, DataErrorsChangedEventArgs e)
		{
			var errors = this.StatisticData.GetErrors(e.PropertyName);
			try
			{
				var prop = e.PropertyName.GetEnumValue<StatisticPropertyName>();
				var data = this.StatisticData.GetData(prop);
				if (data != null)
				{
					// Statistic ids are offset by 20, so enum value 3 becomes 23; for maintenance
					// values below 20 the two id ranges cannot meet.
					OutputMessage om = new OutputMessage((int)prop + 20, data.Description);
					Messenger.Default.Send(new NotificationMessage<OutputMessage>(this, om, errors != null ? "SetOutputMessage" : "ResetOutputMessage"));
				}
			}
			catch (InvalidOperationException)
			{
				Loggers.GetLoggerFor(typeof(WorkFlowService)).Debug.Write("GetEnumValue: <{0}> not valid".FormatWith(e.PropertyName));
			}
		}

		/// <summary>
		/// Books any running time, hands both collections to Messenger recipients under
		/// SetMaintenanceData and SetStatisticData, and detaches the error handlers. After this
		/// call, error changes no longer produce output messages.
		/// </summary>
		public void SaveData()
		{
			if (this._trackTime.IsRunning)
			{
				this._trackTime.Stop();
				this.Update();
			}

			Messenger.Default.Send(new NotificationMessage<MaintenanceDataCollection>(this.MaintenanceData, "SetMaintenanceData"));
			if (this._maintenanceData != null)
			{
				this._maintenanceData.ErrorsChanged -= this.OnMaintenanceDataErrorsChanged;
			}

			Messenger.Default.Send(new NotificationMessage<StatisticDataCollection>(this.StatisticData, "SetStatisticData"));
			if (this._statisticData != null)
			{
				this._statisticData.ErrorsChanged -= this.OnStatisticDataErrorsChanged;
			}
		}

		/// <summary>
		/// Sent as the cutting-height mode; InitializeWorkflow passes 2 for rabbet and 1 or 0 for
		/// the other programs.
		/// </summary>
		public void SetParamCuttingHeight(int cuttingHeight)
		{
			this.WriteValues(Page.Parameter, 103, cuttingHeight);
		}

		public void VacuumFeedStart(bool start)
		{
			// Current page
			this.WriteValues(this.CurrentPage, Commands.VacuumFeedManualStart, start ? 1 : 0);
		}

		/// <summary>
		/// Length is sent before width. machineNr 0 uses the plain plate count command; any other
		/// number uses the extended command, with the machine number as the third parameter.
		/// </summary>
		public void VacuumFeedSetParam(double width, double length, int numberOfPlates, int machineNr = 0)
		{
			// Current page
			this.WriteValues(this.CurrentPage, Commands.VacuumFeedManualSize, length, width);
			if (machineNr == 0)
				this.WriteValues(this.CurrentPage, Commands.VacuumFeedManualPlateCount, 1, numberOfPlates);
			else
				this.WriteValues(this.CurrentPage, Commands.VacuumFeedManualPlateCountEx, 1, numberOfPlates, machineNr);
		}

		public void VacuumFeedStop()
		{
			this.WriteValues(Page.PlanProcessProgram, 116, 1);
		}

		public void VacuumFeedAbort()
		{
			this.WriteValues(Page.PlanProcessProgram, PlanProcessProgrammingCommands.FeedControlAbort, 1);
		}

		public void VacuumFeedDeleteStack()
		{
			this.WriteValues(Page.PlanProcessProgram, PlanProcessProgrammingCommands.FeedControlDeleteStack, 1);
		}

		public void VacuumFeedPalletValue(int value)
		{
			this.WriteValues(Page.PlanProcessProgram, PlanProcessProgrammingCommands.VacuumFeedPalletCount, 1, value);
		}

		/// <summary>
		/// Sends length before width, then the plate count and thickness, on the current page.
		/// </summary>
		public void WarehouseFeedSetParam(double width, double length, int numberOfPlates, double thickness)
		{
			// Current page
			this.WriteValues(this.CurrentPage, 41, length, width, numberOfPlates, thickness);
		}

		public void WarehouseFeedStart(bool start)
		{
			// Current page
			this.WriteValues(this.CurrentPage, Commands.WarehouseFeedManualStart, start ? 1 : 0);
		}

		public void LiftingTablePalletValue(int value)
		{
			this.WriteValues(Page.PlanProcessProgram, PlanProcessProgrammingCommands.FeedControl, 0, 1, value);
		}

		/// <summary>
		/// Three FeedControl writes with the leading values 3 and 2 and then
		/// MachineTyp.MachineAutofeed; turnPlate appears in the first and in the last write.
		/// </summary>
		public void VacuumFeedSetParam(double width, double length, double thickness, int placeNr, int count, bool turnPlate)
		{
			this.WriteValues(Page.PlanProcessProgram, PlanProcessProgrammingCommands.FeedControl, 3, 1, count, length, width, turnPlate ? 1 : 0);
			this.WriteValues(Page.PlanProcessProgram, PlanProcessProgrammingCommands.FeedControl, 2, placeNr, thickness);
			this.WriteValues(Page.PlanProcessProgram, PlanProcessProgrammingCommands.FeedControl, (int)MachineTyp.MachineAutofeed, turnPlate ? 1 : 0, 0, 0, 0, 1);
		}

		/// <summary>
		/// A null or empty list sends nothing. With exactly three entries, entry 2 goes out first
		/// with leading values 5 and 4, followed by entries 0 and 1. Two or more entries send
		/// entries 0 and 1 in three writes; a fourth or later entry is never sent. A single entry
		/// is handled by its runtime type, and the first match wins.
		/// </summary>
		public void FeedSetParams(FeedParams param)
		{
			if (param != null && param.Count > 0)
			{
				if (param.Count == 3)
				{
					this.WriteValues(Page.PlanProcessProgram, PlanProcessProgrammingCommands.FeedControl, 5, param[2].StackCount, param[2].Length, param[2].Width, param[2].TurnPlate ? 1 : 0);
					this.WriteValues(Page.PlanProcessProgram, PlanProcessProgrammingCommands.FeedControl, 4, param[2].PlaceNr, param[2].Thickness);
				}

				if (param.Count > 1)
				{
					this.WriteValues(Page.PlanProcessProgram, PlanProcessProgrammingCommands.FeedControl, 3, 1, param[0].StackCount, param[0].Length, param[0].Width, param[0].TurnPlate ? 1 : 0);
					this.WriteValues(Page.PlanProcessProgram, PlanProcessProgrammingCommands.FeedControl, 2, param[0].PlaceNr, param[0].Thickness, param[1].StackCount, param[1].Length, param[1].Width);
					this.WriteValues(Page.PlanProcessProgram, PlanProcessProgrammingCommands.FeedControl, (int)MachineTyp.MachineAutofeed, param[1].TurnPlate ? 1 : 0, param[1].PlaceNr, param[1].Thickness, 0, 1);
				}
				else
				{
					// LiftingTableFeedParam, RobotFeedParam and MultiFeedParam each have their own
					// layout; any other type uses the generic three-write layout.
					if (param[0] is LiftingTableFeedParam)
					{
						var ltParam = (LiftingTableFeedParam)param[0];
						this.WriteValues(Page.PlanProcessProgram, PlanProcessProgrammingCommands.FeedControl, 4, 1, ltParam.StackCount, ltParam.LiftingHeight, ltParam.TurnPlate ? 1 : 0, ltParam.NotTurnBack ? 1 : 0);
						this.WriteValues(Page.PlanProcessProgram, PlanProcessProgrammingCommands.FeedControl, 3, ltParam.Length, ltParam.Width, ltParam.UseSliderLength ? 1 : 0);
						this.WriteValues(Page.PlanProcessProgram, PlanProcessProgrammingCommands.FeedControl, (int) MachineTyp.MachineAutofeed, ltParam.Thickness);
					}
					else if (param[0] is RobotFeedParam)
					{
						var rParam = (RobotFeedParam)param[0];
						// The robot layout puts MaterialTyp into the first parameter, where the
						// other layouts send a fixed leading value.
						this.WriteValues(Page.PlanProcessProgram, PlanProcessProgrammingCommands.FeedControl, rParam.MaterialTyp, rParam.Length, rParam.Width, rParam.Thickness, rParam.StackCount, rParam.LeftOver);
					}
					else if (param[0] is MultiFeedParam)
					{
						var rParam = (MultiFeedParam)param[0];
						// OrderNumber and, in the next write, MaterialType fill the string
						// parameter value6 of WriteValues.
						this.WriteValues(Page.PlanProcessProgram, PlanProcessProgrammingCommands.FeedControl, 2, rParam.FeedType, rParam.Length, rParam.Width, rParam.Thickness, rParam.StackCount, rParam.OrderNumber);
						this.WriteValues(Page.PlanProcessProgram, PlanProcessProgrammingCommands.FeedControl, (int)MachineTyp.MachineAutofeed, rParam.LeftOver, rParam.VacuumPressure, 0, 0, 0, rParam.MaterialType);
					}
					else
					{
						this.WriteValues(Page.PlanProcessProgram, PlanProcessProgrammingCommands.FeedControl, 3, 1, param[0].StackCount, param[0].Length, param[0].Width, param[0].TurnPlate ? 1 : 0);
						this.WriteValues(Page.PlanProcessProgram, PlanProcessProgrammingCommands.FeedControl, 2, param[0].PlaceNr, param[0].Thickness);
						this.WriteValues(Page.PlanProcessProgram, PlanProcessProgrammingCommands.FeedControl, (int)MachineTyp.MachineAutofeed, 0, 0, 0, 0, 1);

						// A pass-through entry also sends score and plate parameters, with the
						// scorer off.
						if (param[0].PassThrough)
						{
							// Gleichlauf
							this.SetScoreAndPlateParams(ParamSelection.AP, false, CutterTyp.Standard, param[0].PassThrough, FeedTyp.FrontLoading);
						}

						// A PlaceNr equal to the warehouse feed type adds only an output message
						// showing that type's description.
						if (param[0].PlaceNr == (int)FeedTyp.Warehouse)
						{
							SendOutputMessage(FeedTyp.Warehouse.GetDescription(), true);
						}
					}
				}
			}
		}

		public void LiftingTableSetParam(double height, double width, double length, double thickness = 0)
		{
			// Each program page has its own command layout; all of them start with 1 followed by
			// height and width.
			switch (this.CurrentPage)
			{
				case Page.SingleCutProgram:
					this.WriteValues(this.CurrentPage, SingleCutCommands.LiftingTable, 1, height, width, length);
					break;

				case Page.StripeProgram:
					this.WriteValues(this.CurrentPage, StripeProgrammingCommands.LiftingTable, 1, height, width, length);
					break;

				case Page.RabbetProgram:
					this.WriteValues(this.CurrentPage, 106, 1, height, width, length);
					break;

				case Page.PlanProcessProgram:
					// The plan process layout puts thickness before length.
					this.WriteValues(this.CurrentPage, PlanProcessProgrammingCommands.LiftingTable, 1, height, width, thickness, length);
					break;

				default:
					// Other pages send nothing; the request is only logged.
					Loggers.GetLoggerFor(typeof(WorkFlowService)).Warning.Write("No valid program for setting lifting table param - page:{0} height:{1} width:{2} length:{3}".FormatWith(this.CurrentPage, height, width, length));
					break;
			}
		}

		public void LiftingTableCalibratePage()
		{
			WriteValues(Page.CalibrateLiftingTable, Commands.SetOnlyPage, 255);
		}

		public void LiftingTableStop()
		{
			WriteValues(this.CurrentPage, 13, 1);
		}

		public void LiftingTableUnload()
		{
			this.WriteValues(this.CurrentPage, Commands.LiftingTableUnload, 1);
		}

		/// <summary>
		/// Sends the crosswise alignment only if a recipient reports the lifting table as present;
		/// the alignment defaults to false when unanswered.
		/// </summary>
		public void SetLiftingTableOrientation()
		{
			var liftingTableAlignmentCrosswise = false;

			var liftingTableStatus = false;
			Messenger.Default.Send(new NotificationMessageAction<bool>("GetLiftingTableStatus", value =>
			{
				liftingTableStatus = value;
			}));

			if (liftingTableStatus)
			{
				Messenger.Default.Send(new NotificationMessageAction<bool>("GetLiftingTableAlignmentCrosswise", value =>
				{
					liftingTableAlignmentCrosswise = value;
				}));

				Loggers.GetLoggerFor(typeof (WorkFlowService)).Info.Write("SPS Parameter: Hubtisch quer:{0}".FormatWith(liftingTableAlignmentCrosswise));
				this.WriteValues(Page.Empty, Commands.LiftingTableCrosswise, liftingTableAlignmentCrosswise ? 1 : 0);
			}
		}

		/// <summary>
		/// Sends 0 when nobody answers.
		/// </summary>
		public void SetMaterialSliderEnableNegativeValue()
		{
			int materialSliderCanNegativValue = 0;
			Messenger.Default.Send(new NotificationMessageAction<int>("GetMaterialSliderMinus", value =>
			{
				materialSliderCanNegativValue = value;
			}));

			Loggers.GetLoggerFor(typeof (WorkFlowService)).Info.Write("SPS Parameter: max Materialschieber-Minuswert:{0}".FormatWith(materialSliderCanNegativValue));
			WriteValues(Page.Empty, Commands.MaterialSliderCanNegativ, materialSliderCanNegativValue);
		}

		/// <summary>
		/// Sends the allowed deviation as a percentage of the blade diameter: (100 / diameter) ×
		/// value. Example: diameter 400 and value 2 give 0.5. Nothing is sent when deviation is off
		/// or the diameter is 0 or unanswered, which also keeps the division from running with
		/// zero.
		/// </summary>
		public void SetSawbladeDeviation()
		{
			double sawbladeDiameter = 0;
			Messenger.Default.Send(new NotificationMessageAction<double>("GetSawbladeDiameter", value =>
			{
				sawbladeDiameter = value;
			}));

			var sawbladeDeviation = false;
			Messenger.Default.Send(new NotificationMessageAction<bool>("GetSawBladeDeviationActivate", value =>
			{
				sawbladeDeviation = value;
			}));

			var sawbladeDeviationValue = 0;
			Messenger.Default.Send(new NotificationMessageAction<int>("GetSawBladeDeviationValue", value =>
			{
				sawbladeDeviationValue = value;
			}));

			if (sawbladeDeviation && sawbladeDiameter>0)
			{
				var maxDeviation = (100/sawbladeDiameter)*sawbladeDeviationValue;
				Loggers.GetLoggerFor(typeof(WorkFlowService)).Info.Write("SPS Parameter: max Sägeblattabweichung:{0}%".FormatWith(maxDeviation));
				WriteValues(Page.Empty, Commands.SawBladeDeviation, maxDeviation);
			}
		}

		/// <summary>
		/// Page.Current is passed on unchanged; WriteValues substitutes CurrentPage only for page
		/// 0.
		/// </summary>
		public void MoveMaterialSlider(Move move)
		{
			WriteValues(Page.Current, 52, (int)move);
		}

		/// <summary>
		/// The int is cast to StatisticPropertyName without a range check. Names without a case,
		/// such as WorkingHours, send nothing.
		/// </summary>
		public void ResetStatistics(int name)
		{
			var value = (StatisticPropertyName) name;
			switch (value)
			{
				case StatisticPropertyName.MaterialSliderRunningYards:
					WriteValues(Page.Empty, Commands.ResetStatisticCounter3, 1);
					break;
				case StatisticPropertyName.SawCarriageRunningYards:
					WriteValues(Page.Empty, Commands.ResetStatisticCounter1, 1);
					break;
				case StatisticPropertyName.SawCarriageCuttingYards:
					WriteValues(Page.Empty, Commands.ResetStatisticCounter2, 1);
					break;
				case StatisticPropertyName.SawBladeRunningTime:
					WriteValues(Page.Empty, Commands.ResetStatisticCounter4, 1);
					break;
				case StatisticPropertyName.PressureBarNumberOfStrokes:
					WriteValues(Page.Empty, Commands.ResetStatisticCounter5, 1);
					break;
			}
		}

		/// <summary>
		/// Opened and closed are sent as opposites. true gives 255 and 0 and sets the watchdog's
		/// second parameter to 255; false gives 0 and 255 and sets it to 0.
		/// </summary>
		public void SetDiagnosisActive(bool value)
		{
			WriteValues(Page.Empty, Commands.DiagnosisOpened, value ? 255 : 0);
			WriteValues(Page.Empty, Commands.DiagnosisClosed, value ? 0 : 255);
			WriteValues(Page.Empty, Commands.WatchdogDiagnosis, 0, value ? 255 : 0);
		}

		/// <summary>
		/// Null returns at once. Each value is passed through Normalize with 1000 and its
		/// configured maximum before sending. The third parameter of the first write is fixed at
		/// 100; F1 maps to 2 or 1, and F2 and F3 to 255 or 0. The three writes go to the current
		/// page in this order.
		/// </summary>
		public void SetTechData(TechData techData)
		{
			if (techData == null)
				return;

			var sawBladeSpeed = techData.SawBladeSpeed.Value.Normalize(1000, techData.SawBladeSpeedMax);
			var scoringSpeed = techData.ScoringSpeed.Value.Normalize(1000, techData.ScoringSpeedMax);
			var sawCarriage = techData.SawCarriageSpeed.Value.Normalize(1000, techData.SawCarriageSpeedMax);
			var clamp = techData.PressureClamp.Value.Normalize(1000, techData.PressureClampMax);
			var press = techData.PressurePress.Value.Normalize(1000, techData.PressurePressMax);
			this.WriteValues(this.CurrentPage, Commands.TechnologyDataBase, sawBladeSpeed, sawCarriage, 100, clamp, press, techData.F1.Value ? 2 : 1);

			this.WriteValues(this.CurrentPage, Commands.TechnologyDataBaseScoringblade, scoringSpeed);

			var bar = techData.PressureBar.Value.Normalize(1000, techData.PressureBarMax);
			var align1 = techData.PressureAlign1.Value.Normalize(1000, techData.PressureAlign1Max);
			var align2 = techData.PressureAlign2.Value.Normalize(1000, techData.PressureAlign2Max);
			this.WriteValues(this.CurrentPage, Commands.TechnologyDataBaseEx, bar, align1, align2, techData.F2.Value ? 255 : 0, techData.F3.Value ? 255 : 0, techData.StepCut.Value);
		}

		/// <summary>
		/// Both flags use 255 for true and 0 for false.
		/// </summary>
		public void LastCut(bool lastCut, bool leftOver)
		{
			this.WriteValues(this.CurrentPage, 124, lastCut ? 255 : 0, leftOver ? 255 : 0);
		}

		/// <summary>
		/// Turn and turn-back share one command: TurnTable puts its flag in the first parameter and
		/// TurnTableBack in the second, each leaving the other 0.
		/// </summary>
		public void TurnTable(bool value, double plateLengthForTable = 0, double plateWidthForTable = 0, bool lastTurning = false)
		{
			this.WriteValues(this.CurrentPage, PlanProcessProgrammingCommands.TurnTable, value ? 255 : 0, 0, plateLengthForTable, plateWidthForTable, lastTurning ? 255 : 0);
		}

		public void TurnTableBack(bool value, double plateLengthForTable, double plateWidthForTable, bool lastTurning = false)
		{
			this.WriteValues(this.CurrentPage, PlanProcessProgrammingCommands.TurnTable, 0, value ? 255 : 0, plateLengthForTable, plateWidthForTable, lastTurning ? 255 : 0);
		}

		public void OverStandingTopLayer(bool value)
		{
			this.WriteValues(this.CurrentPage, PlanProcessProgrammingCommands.OverStandingTopLayer, value ? 255 : 0);
		}

		/// <summary>
		/// Same layout as TurnTable and TurnTableBack, on the after-remainder-cut command.
		/// </summary>
		public void TurnTableRemainderCut(bool value, double plateLengthForTable = 0, double plateWidthForTable = 0, bool lastTurning = false)
		{
			this.WriteValues(this.CurrentPage, PlanProcessProgrammingCommands.TurnTableAfterRemainderCut, value ? 255 : 0, 0, plateLengthForTable, plateWidthForTable, lastTurning ? 255 : 0);
		}

		public void TurnTableBackRemainderCut(bool value, double plateLengthForTable, double plateWidthForTable, bool lastTurning = false)
		{
			this.WriteValues(this.CurrentPage, PlanProcessProgrammingCommands.TurnTableAfterRemainderCut, 0, value ? 255 : 0, plateLengthForTable, plateWidthForTable, lastTurning ? 255 : 0);
		}

		public void PushOutAfterCut(bool value)
		{
			this.WriteValues(this.CurrentPage, PlanProcessProgrammingCommands.PushOutAfterCut, value ? 255 : 0);
		}

		/// <summary>
		/// Sends 255 in the third parameter, where TurnTable puts the plate length.
		/// </summary>
		public void TurnTableAfterPlan(bool value)
		{
			this.WriteValues(this.CurrentPage, PlanProcessProgrammingCommands.TurnTable, value ? 255 : 0, 0, 255);
		}

		public void TurnTableLsQks(bool value)
		{
			this.WriteValues(this.CurrentPage, 117, value ? 255 : 0);
		}

		public void TurnTableExValue(int value)
		{
			this.WriteValues(this.CurrentPage, 149, value);
		}

		/// <summary>
		/// Each warehouse selection maps to its own command with 1 or 0; an unknown enum value is
		/// only logged.
		/// </summary>
		public void SetWarehouseCommand(Warehouse selection, bool value)
		{
			switch (selection)
			{
				case Warehouse.StopData:
					this.WriteValues(this.CurrentPage, PlanProcessProgrammingCommands.WarehouseStopData, value ? 1 : 0);
					break;
				case Warehouse.RemainderBackAfterCut:
					this.WriteValues(this.CurrentPage, PlanProcessProgrammingCommands.WarehouseRemainderBackAfterCut, value ? 1 : 0);
					break;
				case Warehouse.Active:
					this.WriteValues(this.CurrentPage, PlanProcessProgrammingCommands.WarehouseActive, value ? 1 : 0);
					break;
				case Warehouse.PlanWithRemainderBack:
					this.WriteValues(this.CurrentPage, PlanProcessProgrammingCommands.WarehousePlanWithRemainderBack, value ? 1 : 0);
					break;
				case Warehouse.StateWaitForData:
					this.WriteValues(this.CurrentPage, PlanProcessProgrammingCommands.WarehouseStateWaitForData, value ? 1 : 0);
					break;
				default:
					Loggers.GetLoggerFor(typeof(WorkFlowService)).Warning.Write(
						"No valid warehouse command: [{0}]"
						.FormatWith((int)selection));
					break;
			}
		}

		/// <summary>
		/// The value is scaled by 10 before sending, so 12.5 becomes 125; used is sent as 255 or 0.
		/// </summary>
		public void SetSawAxisData(SawAxisData selection, double value, bool used = true)
		{
			this.WriteValues(this.CurrentPage, Commands.SawAxisData, (int)selection, value*10, used ? 255 : 0);
		}

		public void SetSawAxisStart(SawAxisData selection)
		{
			this.WriteValues(this.CurrentPage, Commands.SawAxisStart, (int)selection);
		}

		/// <summary>
		/// All four measures are scaled by 10, so a tolerance of 0.3 becomes 3.
		/// </summary>
		public void SetSawAxisParameter(SawAxisData selection, double refValue, double differenceMeasure, double correctionStop, double toleranceWindow)
		{
			this.WriteValues(this.CurrentPage, Commands.SawAxisRefParams, (int)selection, refValue*10, differenceMeasure*10, correctionStop*10, toleranceWindow*10);
		}

		public void SetSawAxisReferenceStart(SawAxisData selection)
		{
			this.WriteValues(this.CurrentPage, Commands.SawAxisRefStart, (int)selection);
		}

		public void SetPlanData(double length, double width, double thickness)
		{
			this.WriteValues(this.CurrentPage, PlanProcessProgrammingCommands.SetPlanData, length, width, thickness);
		}

		/// <summary>
		/// Prepares the device for a command before ExecuteWorkflow runs it. It stores the values
		/// that SetSawbladeJutout and SetCuttingHeightSteps read later, then sends the scratch
		/// depth and blade parameters, selects the page and sets the cutting-height mode.
		/// </summary>
		public void InitializeWorkflow(BaseWorkflowCommand cmd)
		{
			this._sawbladeOverhang = cmd.SawbladeOverhang;
			this._cuttingHeightEnabled = cmd.CuttingHeightEnable;
			this._sawbladeDiameter = cmd.SawbladeDiameter;
			this._currentMaterial = cmd.CurrentMaterial;
			this.SetParamScratchDepthValue(cmd.ScoringDepth);

			// If nobody answers, the width from the previous workflow, initially 0, is sent.
			Messenger.Default.Send(new NotificationMessageAction<double>("GetSawbladeWidth", value =>
			{
				this._sawbladeWidth = value;
			}));

			this.WriteValues(Page.Empty, Commands.SetSawbladeParams, cmd.SawbladeDiameter, this._sawbladeWidth);
			// Page and cutting-height mode depend on the exact command type; a type not listed
			// leaves CurrentPage unchanged and sends no mode.
			if (cmd.GetType() == typeof(RabbetCuttingWorkflowCommand))
			{
				// Rabbet always uses mode 2, whatever CuttingHeightEnable says, and sends extra
				// setup commands. The first reset goes to Page.Empty, the last one to the rabbet
				// page.
				this.CurrentPage = Page.RabbetProgram;
				this.SetParamCuttingHeight(2);

				// Reset command
				this.WriteValues(Page.Empty, 98, 255);

				// Tensionfree immersion
				this.WriteValues(this.CurrentPage, 107, -1);

				// Chain measure to empty the field before the cutting process
				this.WriteValues(this.CurrentPage, 50, 2);

				// Reset command
				this.WriteValues(this.CurrentPage, 98, 255);
			}
			else if (cmd.GetType() == typeof(SingleCutWorkflowCommand))
			{
				this.CurrentPage = Page.SingleCutProgram;
				this.SetParamCuttingHeight(cmd.CuttingHeightEnable ? 1 : 0);

				// Reset command
				this.WriteValues(this.CurrentPage, 98, 255);
			}
			else if (cmd.GetType() == typeof(MiterCutWorkflowCommand))
			{
				this.CurrentPage = Page.MitercutProgram;
				this.SetParamCuttingHeight(cmd.CuttingHeightEnable ? 1 : 0);

				// Reset command
				this.WriteValues(this.CurrentPage, 98, 255);
			}
			else if (cmd.GetType() == typeof(StripeCuttingWorkflowCommand))
			{
				this.CurrentPage = Page.StripeProgram;
				this.SetParamCuttingHeight(cmd.CuttingHeightEnable ? 1 : 0);

				// Reset command
				this.WriteValues(this.CurrentPage, 98, 255);
			}
			else if (cmd.GetType() == typeof(PlanProcessCuttingWorkflowCommand))
			{
				this.CurrentPage = Page.PlanProcessProgram;
				this.SetParamCuttingHeight(cmd.CuttingHeightEnable ? 1 : 0);

				// Reset command
				this.WriteValues(this.CurrentPage, 98, 255);
			}
			else if (cmd.GetType() == typeof(FormatCuttingWorkflowCommand))
			{
				this.CurrentPage = Page.FormatProgram;
				this.SetParamCuttingHeight(cmd.CuttingHeightEnable ? 1 : 0);

				// Reset command
				this.WriteValues(this.CurrentPage, 98, 255);
			}
			else if (cmd.GetType() == typeof(CutoutsCuttingWorkflowCommand))
			{
				this.CurrentPage = Page.WindowcutProgram;
				this.SetParamCuttingHeight(cmd.CuttingHeightEnable ? 1 : 0);

				// Reset command
				this.WriteValues(this.CurrentPage, 98, 255);
			}

			// These extra commands are sent only when the command enables cutting height, and they
			// go to the page chosen above.
			if (cmd.CuttingHeightEnable)
			{
				// Saw carriage stroke up to the top edge of the plate
				WriteValues(this.CurrentPage, 6, 0, 23.25);

				// Roboter heben
				WriteValues(this.CurrentPage, 23, 1);
			}
		}

		/// <summary>
		/// Chooses the technology data for the current material and pressure bar height, then sends
		/// cutting heights. If data is found, it wins. Without data, or without a tech data
		/// service, heights come from the overhang stored by InitializeWorkflow, and only if that
		/// command enabled cutting height.
		/// </summary>
		private void SetSawbladeJutout(double pressureBarHeight)
		{
			if (this._techDataService != null)
			{
				Loggers.GetLoggerFor(typeof(WorkFlowService)).Info.Write("SetSawbladeJutout() _currentMaterial=[{0}] vs. _techDataService.CurrentMaterial=[{1}]".FormatWith(this._currentMaterial, this._techDataService.CurrentMaterial!=null?this._techDataService.CurrentMaterial.MaterialGroup:""));

				TechnologyDataBaseModel.MaterialData data = null;
				// With plan-process tech data on, stored plan-process data takes priority; the
				// material lookup is only the fallback.
				if (this._planProcessTechDataEnabled)
				{
					if (this._techDataService.CurrentPlanProcessData != null)
					{
						data = this._techDataService.CurrentPlanProcessData;
					}
					else
					{
						// An empty or null material skips the lookup and leaves data null.
						if (!this._currentMaterial.IsNullOrEmpty())
						{
							data = this._techDataService.GetMaterialData(this._currentMaterial, pressureBarHeight);
							if (data != null)
							{
								Loggers.GetLoggerFor(typeof(WorkFlowService)).Info.Write("GetMaterialData() TechDataEnabled = true Material=[{0}] PressureBarHeight=[{1}] SawBladeSpeed=[{2}] SawCarriageSpeed=[{3}] ScoringSpeed=[{4}] SawbladeOverhang=[{5}] Stepcut=[{6}]"
									.FormatWith(this._currentMaterial, pressureBarHeight, data.SawBladeSpeed, data.SawCarriageSpeed, data.ScoringSpeed, data.SawbladeOverhang, data.StepCut));
							}
							else
							{
								Loggers.GetLoggerFor(typeof (WorkFlowService)).Warning.Write(
									"GetMaterialData() TechDataEnabled = true - No data found for Material=[{0}] and PressureBarHeight=[{1}] Please check your database entries!"
										.FormatWith(this._currentMaterial, pressureBarHeight));
							}
						}
						else
						{
							Loggers.GetLoggerFor(typeof (WorkFlowService)).Info.Write(
								"GetMaterialData() TechDataEnabled = true - Material=[{0}] is empty use manuel settings for PressureBarHeight=[{1}]!"
									.FormatWith(this._currentMaterial,pressureBarHeight));
						}
					}
				}
				else
				{
					if (!this._currentMaterial.IsNullOrEmpty())
					{
						data = this._techDataService.GetMaterialData(this._currentMaterial, pressureBarHeight);
						if (data != null)
						{
							Loggers.GetLoggerFor(typeof (WorkFlowService)).Info.Write(
								"GetMaterialData() TechDataEnabled = false Material=[{0}] PressureBarHeight=[{1}] SawBladeSpeed=[{2}] SawCarriageSpeed=[{3}] ScoringSpeed=[{4}] SawbladeOverhang=[{5}] Stepcut=[{6}]"
									.FormatWith(this._currentMaterial, pressureBarHeight, data.SawBladeSpeed,
										data.SawCarriageSpeed, data.ScoringSpeed, data.SawbladeOverhang, data.StepCut));
						}
						else
						{
							Loggers.GetLoggerFor(typeof (WorkFlowService)).Info.Write(
								"GetMaterialData() TechDataEnabled = false - No data found for Material=[{0}] and PressureBarHeight=[{1}] please check your database entries!"
									.FormatWith(this._currentMaterial, pressureBarHeight));
						}
					}
					else
					{
						Loggers.GetLoggerFor(typeof (WorkFlowService)).Info.Write(
							"SetSawbladeJutout() TechDataEnabled = false - Material=[{0}] is empty use manuel settings for PressureBarHeight=[{1}]!"
								.FormatWith(this._currentMaterial, pressureBarHeight));
					}
				}

				// Found data replaces the device step count with StepCut and returns early, so the
				// command's own overhang is not used.
				if (data != null)
				{
					this.UpdateTechData(data);

					Loggers.GetLoggerFor(typeof (WorkFlowService)).Info.Write(
						"SetSawbladeJutout() - Material=[{0}] CutHeightSteps=[{1}] vs data.StepCut=[{2}]"
							.FormatWith(this._currentMaterial, this.CutHeightSteps, data.StepCut));
					this.CutHeightSteps = (Int16)data.StepCut;
					this.SetCuttingHeightSteps(data.SawbladeOverhang, pressureBarHeight);
					return;
				}
			}

			// Fallback without technology data: heights are sent only when the command enabled
			// cutting height, using the overhang from InitializeWorkflow.
			if (this._cuttingHeightEnabled)
			{
				this.SetCuttingHeightSteps(this._sawbladeOverhang, pressureBarHeight);
			}
		}

		/// <summary>
		/// Does nothing unless the device reported CutHeightEnable. Step counts below 1 become 1
		/// before the division, so a count of 0 gives a single height, overhang plus pressure bar
		/// height. Example: height 30, overhang 10 and 3 steps give 10, 20, 40, 0, 0.
		/// </summary>
		private void SetCuttingHeightSteps(double sawbladeOverhang, double pressureBarHeight)
		{
			if (this.CutHeightEnable)
			{
				if (this.CutHeightSteps<1)
					this.CutHeightSteps = 1;

				var step = pressureBarHeight/this.CutHeightSteps;
				var cutHeights = new double [5];
				var topHeight = sawbladeOverhang + pressureBarHeight;
				for (int i = 0; i < 5; i++)
				{
					// The last used step gets the full top height and earlier steps get equal
					// fractions of the pressure bar height. With more than 5 steps every slot gets
					// a fraction, because index steps − 1 lies beyond the array.
					if (i == this.CutHeightSteps - 1)
						cutHeights[i] = topHeight;
					else if (i < this.CutHeightSteps)
						cutHeights[i] = step * (i + 1);
					else
						cutHeights[i] = 0;
				}

				// Only the first CutHeightSteps heights, at most 5, are converted; the remaining
				// digits stay 0.
				if (this._sawBladeJutoutType==1)
				{
					var digits = new int[5];
					for (int i = 0; i < this.CutHeightSteps && i < digits.Length; i++)
					{
						digits[i] = this._communicationService.ConvertMmToDigits(cutHeights[i], false, false, this.DigitsPerResolution, this._sawbladeDiameter,
							this._overhangResolution, this._overhangAxisDistance, 0);
					}

					Loggers.GetLoggerFor(typeof (WorkFlowService)).Info.Write(
						"SetCuttingHeightSteps() PressureBarHeight=[{0}] Stepcut=[{1}] digits[0]=[{2}] digits[1]=[{3}] digits[2]=[{4}] digits[3]=[{5}] digits[4]=[{6}]"
							.FormatWith(pressureBarHeight, this.CutHeightSteps, digits[0], digits[1], digits[2], digits[3], digits[4]));
					this.WriteValues(this.CurrentPage, Commands.CuttingheightStepsDigit, 0, digits[0], digits[1], digits[2], digits[3], digits[4]);
				}
				else
				{
					Loggers.GetLoggerFor(typeof (WorkFlowService)).Info.Write(
						"SetCuttingHeightSteps() PressureBarHeight=[{0}] Stepcut=[{1}] cutHeights[0]=[{2}] cutHeights[1]=[{3}] cutHeights[2]=[{4}] cutHeights[3]=[{5}] cutHeights[4]=[{6}]"
							.FormatWith(pressureBarHeight, this.CutHeightSteps, cutHeights[0], cutHeights[1], cutHeights[2],
								cutHeights[3], cutHeights[4]));
					this.WriteValues(this.CurrentPage, Commands.CuttingheightSteps, 0, cutHeights[0], cutHeights[1], cutHeights[2], cutHeights[3], cutHeights[4]);
				}
			}
		}

		/// <summary>
		/// Logs the material data and posts it to the view model; nothing is sent to the device.
		/// </summary>
		public void UpdateTechData(TechnologyDataBaseModel.MaterialData materialData)
		{
			Loggers.GetLoggerFor(typeof(WorkFlowService)).Info.Write("UpdateTechData() Material=[{0}] PressureBarHeight=[{1}] SawBladeSpeed=[{2}] SawCarriageSpeed=[{3}] ScoringSpeed=[{4}] Stufenanzahl=[{5}]".
				FormatWith(this._currentMaterial, this.PressureBarHeight, materialData.SawBladeSpeed, materialData.SawCarriageSpeed, materialData.ScoringSpeed, materialData.StepCut));

			if (this._workFlowViewModel != null)
			{
				DispatcherHelper.CheckBeginInvokeOnUI(() =>
				{
					this._workFlowViewModel.TechData = materialData;
				});
			}
		}

		/// <summary>
		/// A null material clears the material name and leaves the view model unchanged.
		/// </summary>
		public void UpdateTechData(TechnologyDataBaseModel.Material material)
		{
			// store info
			this._currentMaterial = material != null ? material.MaterialGroup : "";

			// update viewmodel
			if (this._workFlowViewModel != null && material!=null)
			{
				// Built with MaterialData's constructor from the view model's current data, read
				// on the calling thread, and then given the material's pressures.
				TechnologyDataBaseModel.MaterialData materialData = new TechnologyDataBaseModel.MaterialData ( this._workFlowViewModel.TechData )
				{
					PressureClamp = material.PressureClamp,
					PressureBar = material.PressureBar,
					PressurePress = material.PressurePress,
					PressureAlign1 = material.PressureAlign1,
					PressureAlign2 = material.PressureAlign2,
				};

				// Only the first entry of Datas supplies flags, speeds and StepCut; with no
				// entries these fields stay as the constructor set them.
				if (material.Datas.Count > 0)
				{
					TechnologyDataBaseModel.Data data0 = material.Datas[0];
					materialData.F1 = data0.F1;
					materialData.F2 = data0.F2;
					materialData.F3 = data0.F3;
					materialData.SawBladeSpeed = data0.SawBladeSpeed;
					materialData.SawCarriageSpeed = data0.SawCarriageSpeed;
					materialData.ScoringSpeed = data0.ScoringSpeed;
					materialData.StepCut = data0.StepCut;
				}

				DispatcherHelper.CheckBeginInvokeOnUI(() =>
				{
					this._workFlowViewModel.TechData = materialData;
				});

			}
		}

		/// <summary>
		/// A null view model or null data leaves the view model unchanged.
		/// </summary>
		public void UpdatePostformingData(PostformingDataSettings postforming)
		{
			if (this._workFlowViewModel != null && postforming != null)
			{
				DispatcherHelper.CheckBeginInvokeOnUI(() =>
				{
					this._workFlowViewModel.PostformingData = postforming;
				});
			}
		}

		/// <summary>
		/// Sends the popup measure and the saw carriage speed on the current page; null sends
		/// nothing.
		/// </summary>
		public void SetPostformingData(PostformingDataSettings postforming)
		{
			if (postforming != null)
			{
				this.WriteValues(this.CurrentPage, Commands.PostForming, postforming.PopupMeasure.Value, postforming.SawCarriageSpeed.Value);
			}
		}

		/// <summary>
		/// Accepts a command only while the slot is empty; otherwise the command is dropped with a
		/// warning. The tech-data flag and material are stored before the command is published, so
		/// SetSawbladeJutout reads this command's values.
		/// </summary>
		public void ExecuteWorkflow(BaseWorkflowCommand cmd)
		{
			if (this._command == null)
			{
				this._planProcessTechDataEnabled = cmd.PlanProcessTechDataEnabled;

				this._currentMaterial = cmd.CurrentMaterial;
				Loggers.GetLoggerFor(typeof(WorkFlowService)).Info.Write("ExecuteWorkflow Type=[{0}] with _planProcessTechDataEnabled=[{1}], _currentMaterial=[{2}]".FormatWith(cmd.GetType().Name, this._planProcessTechDataEnabled, this._currentMaterial));

				this._command = cmd;
			}
			else
			{
				Loggers.GetLoggerFor(typeof(WorkFlowService)).Warning.Write("Workflow program not working.");
			}
		}

		public bool WorkflowInProcess()
		{
			// True from acceptance in ExecuteWorkflow until the worker finishes the workflow.
			return this._command != null;
		}

		/// <summary>
		/// Sets the value on the calling thread, unlike OnUpdatePropertyChanged, which marshals to
		/// the UI thread.
		/// </summary>
		public void SetPropertyValue(PropDefinition key, object val)
		{
			if (this._workFlowViewModel != null)
			{
				this._workFlowViewModel.SetPropertyValue(key, val);
			}
		}

		public object GetPropertyValue(PropDefinition key)
		{
			object val = null;

			if (this._workFlowViewModel != null)
			{
				val = this._workFlowViewModel.GetPropertyValue(key);
			}

			return val;
		}

		/// <summary>
		/// Resolves the dynamic property for the definition and registers the callback on the view
		/// model through Extender.Global, passing true.
		/// </summary>
		public void RegisterOnChanged<TPropType>(PropDefinition property, DynamicPropertyChangedCallback<WorkFlowViewModel, TPropType> callBack)
		{
			if (this._workFlowViewModel != null)
			{
				var dp = this._workFlowViewModel.GetProperty(property);

				Extender.Global.RegisterOnChanged(this._workFlowViewModel, dp, callBack, true);
			}
		}

		/// <summary>
		/// Removes a callback registered through RegisterOnChanged for the same property.
		/// </summary>
		public void UnregisterOnChanged<TPropType>(PropDefinition property, DynamicPropertyChangedCallback<WorkFlowViewModel, TPropType> callBack)
		{
			if (this._workFlowViewModel != null)
			{
				var dp = this._workFlowViewModel.GetProperty(property);

				Extender.Global.UnregisterOnChanged(this._workFlowViewModel, dp, callBack);
			}
		}

		/// <summary>
		/// Runs on the worker thread. The started flag is posted, _workflow is set so
		/// StopCurrentWorkflow can reach it, and Start, Do and End run in order before Dispose. An
		/// exception leaves the using block after Dispose and skips StartWorkflow(false).
		/// </summary>
		private void DoSingleCutWork()
		{
			this.StartWorkflow(true);

			using (this._workflow = new SingleCutWorkflow(this._communicationService))
			{
				this._workflow.Start(this._command);
				this._workflow.Do();
				this._workflow.End();
			}

			this.StartWorkflow(false);
		}

		/// <summary>
		/// Same sequence as DoSingleCutWork with a MiterCutWorkflow over the same communication
		/// service.
		/// </summary>
		private void DoMiterCutWork()
		{
			this.StartWorkflow(true);

			using (this._workflow = new MiterCutWorkflow(this._communicationService))
			{
				this._workflow.Start(this._command);
				this._workflow.Do();
				this._workflow.End();
			}

			this.StartWorkflow(false);
		}

		/// <summary>
		/// Same sequence as DoSingleCutWork with a StripeCuttingWorkflow.
		/// </summary>
		private void DoStripeCuttingWork()
		{
			this.StartWorkflow(true);

			using (this._workflow = new StripeCuttingWorkflow(this._communicationService))
			{
				this._workflow.Start(this._command);
				this._workflow.Do();
				this._workflow.End();
			}

			this.StartWorkflow(false);
		}

		/// <summary>
		/// Same sequence with a PlanProcessCuttingWorkflow; during this run SetSawbladeJutout may
		/// prefer CurrentPlanProcessData, depending on the flag stored by ExecuteWorkflow.
		/// </summary>
		private void DoPlanProcessCuttingWork()
		{
			this.StartWorkflow(true);

			using (this._workflow = new PlanProcessCuttingWorkflow(this._communicationService))
			{
				this._workflow.Start(this._command);
				this._workflow.Do();
				this._workflow.End();
			}

			this.StartWorkflow(false);
		}

		/// <summary>
		/// Same sequence as DoSingleCutWork with a FormatCuttingWorkflow.
		/// </summary>
		private void DoFormatCuttingWork()
		{
			this.StartWorkflow(true);

			using (this._workflow = new FormatCuttingWorkflow(this._communicationService))
			{
				this._workflow.Start(this._command);
				this._workflow.Do();
				this._workflow.End();
			}

			this.StartWorkflow(false);
		}

		/// <summary>
		/// Same sequence with a RabbetCuttingWorkflow, on the page and cutting-height mode 2 set by
		/// InitializeWorkflow.
		/// </summary>
		private void DoRabbetCuttingWork()
		{
			this.StartWorkflow(true);

			using (this._workflow = new RabbetCuttingWorkflow(this._communicationService))
			{
				this._workflow.Start(this._command);
				this._workflow.Do();
				this._workflow.End();
			}

			this.StartWorkflow(false);
		}

		/// <summary>
		/// Same sequence with a CutoutsCuttingWorkflow, which InitializeWorkflow pairs with
		/// Page.WindowcutProgram.
		/// </summary>
		private void DoCutoutCuttingWork()
		{
			this.StartWorkflow(true);

			using (this._workflow = new CutoutsCuttingWorkflow(this._communicationService))
			{
				this._workflow.Start(this._command);
				this._workflow.Do();
				this._workflow.End();
			}

			this.StartWorkflow(false);
		}
	}
}
