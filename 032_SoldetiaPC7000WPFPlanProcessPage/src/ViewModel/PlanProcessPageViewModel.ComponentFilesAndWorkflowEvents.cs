/*
 * Loads a plan file, a component-info file and two label-printer files into the process page view
 * model, and copies workflow machine variables into page properties. LoadOldComponentFile reads
 * plans through PlanProcessModelService and runs the enabled feed-mode checks. It then fills the
 * panel fields through GetPlanInfo before it sets FileOk, clamps the plan index, builds the items
 * panel and jumps to the plan. Drawing selection events pass through OnChanged and
 * SetSelectionInfo, which look up the selected component and broadcast it in notification
 * messages. The other handlers each store a WorkFlowViewModel value in a property; most feed
 * handlers also write the value to the output and the log, and the pallet-related ones keep
 * PlatesOnPallet and PlatesOnTable current.
 */
namespace Soldetia.PC7000.WPF.PlanProcessPage.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using Soldetia.PC7000.BusinessLogic.Interface.WorkFlow;
    using Soldetia.PC7000.Model.Interface.PlanProcessModel;
    using Soldetia.PC7000.Service.Interface;
    using Soldetia.Shared.Common;
    using Soldetia.Shared.Common.DynamicProperties;
    using Soldetia.Shared.Common.Extensions;
    using Soldetia.Shared.Common.IO;
    using Soldetia.Shared.Drawings.DrawItems.ViewModel;
    using Soldetia.Shared.UIService.Interface;
    using Soldetia.Shared.WPF.Lib;
    using Soldetia.Shared.WPF.Lib.FileHandler;
    using Soldetia.Shared.WPF.Lib.ViewModel;
    using GalaSoft.MvvmLight.Threading;
    using CommonServiceLocator;
    using Action = System.Action;

    public partial class PlanProcessPageViewModel : PageViewModel
    {
        /// <summary>
        /// Sets Plaene on every path, to the service result or to null, and the second half of the
        /// method derives FileOk, the plan index, the workflow info and the items panel from it;
        /// stack is passed to ReadData unchanged.
        /// </summary>
        private void LoadOldComponentFile(string filePathName, int stack = 0)
        {
                if (!string.IsNullOrEmpty(filePathName))
                {
                    FileInfoProvider.Init(filePathName);
                    if (FileInfoProvider.Exists)
                    {
                        if (PlanProcessModelService != null)
                        {
                            // The saw blade width is pushed into the service before ReadData, so
                            // the width current at this call is the one in effect when the file is
                            // read.
                            PlanProcessModelService.SawBladeWidth = _sawBladeWidth;
                            Plaene = PlanProcessModelService.ReadData(filePathName, stack);

                            if (RobotFeedStatusEnable)
                            {

                                // A positive result from the robot check drops the whole plan set,
                                // so everything below behaves as if no file had been read: FileOk
                                // becomes false and the workflow info is set to 0 of 0.
                                if (CheckPlanForRobotMode() > 0)
                                {
                                    Plaene = null; // file is not correct for robot usage
                                }
                            }

                            if (_multiFeedStatusEnable)
                            {
                                CheckPlanForMultiFeed();
                            }

                            if (_automaticTurnTableStatus)
                            {
                                CheckPlanForAutoTurntable();
                            }

                            // This runs before the index clamp below, so _currentPlanIndex may
                            // still be out of range here; GetPlanInfo handles that by clearing its
                            // fields. For example, index 3 with two plans clears the fields here,
                            // and only afterwards is the index reset to 0.
                            GetPlanInfo(Plaene, _currentPlanIndex);
                        }
                        else
                        {
                            Plaene = null;
                        }
                    }
                    else
                    {
                        Plaene = null;
                    }
                }
                else
                {
                    Plaene = null;
                }

                // A file counts as usable only when plans were read and at least one component
                // exists; an empty or null component list gives false even if plans were read.
                FileOk = Plaene != null && Plaene.Components != null && Plaene.Components.Count != 0;
                if (Plaene != null)
                {
                    // An index left over from a previously loaded, longer file is reset to the
                    // first plan. For example, index 4 with three plans becomes 0.
                    if (Plaene.PlanList.Count() <= _currentPlanIndex)
                    {
                        _currentPlanIndex = 0;
                    }

                    ActualFilename = filePathName;
                    // The workflow info takes a 1-based position and the plan count, so index 0 of
                    // three plans gives (1, 3). When FileOk is false, the else branch below
                    // overwrites this with (0, 0).
                    UpdatePlanWorkflowInfo(_currentPlanIndex + 1, Plaene.PlanList.Count());

                    if (FileOk)
                    {
                        // Both indices must be in range here. _currentPlanIndex was clamped above, but
                        // Plaene.AktPlanNr is used as it comes from the service. FileOk only
                        // guarantees that components exist, not that this nested plan list is long
                        // enough.
                        var workingPlan = Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr];
                        var sidebySide = workingPlan.StripeSidebySideCount;
                        // Stack was set from Plattendaten.Stapel inside GetPlanInfo above, so that
                        // call must come first. With StripeStackingCount 2 and Stack 3, the panel
                        // shows 6 layers.
                        var stackCount = workingPlan.StripeStackingCount * this.Stack;
                        var length = workingPlan.Plattendaten.Laenge;
                        var thickness = workingPlan.Plattendaten.Dicke;
                        this.ItemsPanelInfo = new ItemsPanelInfo(sidebySide, stackCount, length, thickness);
                        // GoToPlan is called with a 1-based plan number, matching the position
                        // passed to UpdatePlanWorkflowInfo.
                        GoToPlan(_currentPlanIndex + 1, false);
                    }
                    else
                    {
                        this.ItemsPanelInfo = new ItemsPanelInfo(0, 0, 0, 0);
                        UpdatePlanWorkflowInfo(0, 0);
                    }
                }
                else
                {
                    UpdatePlanWorkflowInfo(0, 0);
                }

                // Runs on every path, including an empty path or a missing file, so a fresh load
                // never leaves the page marked as modified.
                Modified = false;
        }

        /// <summary>
        /// Copies the material, size, quantity and stack data of the plan at currentPlan into the
        /// page properties, or resets them all when that plan cannot be reached.
        /// </summary>
        private void GetPlanInfo(IPlaene plans, int currentPlan)
        {
            // The checks short-circuit left to right, so the list is indexed only after it is
            // known to be non-null and long enough.
            if (plans is null || plans.PlanList is null || (plans.PlanList.Count <= currentPlan) || plans.PlanList[currentPlan] is null)
            {
                this.MaterialCode = "";
                this.Length = 0;
                this.Width = 0;
                this.TargetQuantity = 0;
                this.RemainingQuantity = 0;
                // The backing field is written directly and the change is raised by hand, so the
                // Stack setter is bypassed on reset.
                this._stack = 0;
                this.OnPropertyChanged(nameof(Stack));
                this.PanelInfo = new PanelInfo { Unit = this.Unit };
                this.ItemsPanelInfo = new ItemsPanelInfo(0, 0, 0, 0);
            }
            else
            {
                var aktPlan = plans.PlanList[currentPlan];
                if (aktPlan != null)
                {
                    if (aktPlan.Freischnitt)
                    {
                        // For a tension-free cut, the width is taken from the first stripe's data
                        // and written back into the shared plan object, so later readers of
                        // Plattendaten see it too; with no stripes it becomes 0.
                        aktPlan.Plattendaten.Tensionfreecut = aktPlan.StreifenList != null && aktPlan.StreifenList.Count > 0
                            ? aktPlan.StreifenList[0].Streifendaten.Freischnittbreite
                            : 0;
                    }

                    this.MaterialCode = aktPlan.Plattendaten.Materialart;
                    this.Length = aktPlan.Plattendaten.Breite;
                    this.Width = aktPlan.Plattendaten.Laenge;
                    this.TargetQuantity = aktPlan.Plattendaten.SollStueck;
                    this.RemainingQuantity = aktPlan.Plattendaten.Reststueck;

                    // The flag is true only while the Stack setter runs for a loaded value, and it
                    // is cleared right after that assignment.
                    _isLoading = true;
                    this.Stack = aktPlan.Plattendaten.Stapel;
                    _isLoading = false;

                    // The panel info is built from the plan's plate data and carries the page's
                    // current Unit, as the reset branch does.
                    this.PanelInfo = new PanelInfo(aktPlan.Plattendaten) 
                    {
                        Unit = this.Unit,
                    };
                }
            }

            // Raised on both branches, so listeners watching this name are told after every
            // refresh or reset.
            OnPropertyChanged("GetPlanInfo");
        }

        /// <summary>
        /// An empty or null path does nothing, which leaves ComponentInfoCol and Modified
        /// unchanged. Otherwise the provider is pointed at the path and the component file is
        /// loaded from what FileExists returns.
        /// </summary>
        private void LoadComponentFile(string filePathName)
        {
                if (!string.IsNullOrEmpty(filePathName))
                {
                    this.FileComponentProvider.Init(filePathName);
                    this._componentInfoFile.FileInfo = this.FileComponentProvider.FileExists();
                    var result = this._componentInfoFile.Load();
                    this.ComponentInfoCol = result.FileContent;
                    this.Modified = false;
                }
        }

        /// <summary>
        /// Handles the normal label and the remainder label in two parallel halves with the same
        /// logic. With a path given, the provider is set to it before loading. Without one, the
        /// label file loads with the FileInfo it already holds, and the provider is then set to the
        /// file name the load reports, so the displayed name matches the file that was actually
        /// read.
        /// </summary>
        private void LoadSettingsLabelFile(string filePathName, string remainderFilePathName)
        {
            if (!string.IsNullOrEmpty(filePathName))
            {
                this.FileLabelProvider.Init(filePathName);
                this._labelPrinterFile.FileInfo = this.FileLabelProvider.FileExists();
            }

            // Load runs even when filePathName is empty, so ThermalLabel is always refreshed from
            // the label file's current FileInfo.
            var result = this._labelPrinterFile.Load();
            this.ThermalLabel = result.FileContent.ThermalLabel;
            if (string.IsNullOrEmpty(filePathName))
            {
                filePathName = result.FileName;
                this.FileLabelProvider.Init(filePathName);
            }

            this.LabelFileName = this.FileLabelProvider.Name;

            if (!string.IsNullOrEmpty(remainderFilePathName))
            {
                this.RemainderFileLabelProvider.Init(remainderFilePathName);
                this._remainderLabelPrinterFile.FileInfo = this.RemainderFileLabelProvider.FileExists();
            }

            // Same sequence as above for the remainder label, with its own provider and file
            // object, so the two labels never share state.
            var remainderResult = this._remainderLabelPrinterFile.Load();
            this.RemainderThermalLabel = remainderResult.FileContent.ThermalLabel;
            if (string.IsNullOrEmpty(remainderFilePathName))
            {
                remainderFilePathName = remainderResult.FileName;
                this.RemainderFileLabelProvider.Init(remainderFilePathName);
            }

            this.RemainderLabelFileName = this.RemainderFileLabelProvider.Name;
        }

        /// <summary>
        /// Reacts only to IsSelected changes on a DrawingPropertiesViewModel; all other property
        /// names and sender types are ignored.
        /// </summary>
        private void OnChanged(object sender, DrawingPropertiesChangedEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(DrawingPropertiesViewModel.IsSelected)))
            {
                if (sender is DrawingPropertiesViewModel dpVm)
                {
                    var isSelected = dpVm.IsSelected;
                    this.IsToolTipOpen = isSelected;
                    if (isSelected)
                    {
                        // The selected name is broadcast before SelectedVM and the component info
                        // are set, and the cutting info message follows later from
                        // SetSelectionInfo.
                        this.SendNotificationMessage("SetSelectedComponentInfo", dpVm.Name);

                        this.SelectedVM = dpVm;

                        this.SetSelectionInfo(dpVm);
                    }
                    else
                    {
                        // On deselection both messages are still sent, one with an empty name and
                        // one with a null ComponentInfo, so receivers can clear what they show.
                        this.SendNotificationMessage("SetSelectedComponentInfo", "");
                        this.SelectedVM = null;
                        this.ComponentInfo = null;
                        this.SendNotificationMessage("SetCuttingInfoMessage", ComponentInfo);
                    }
                }
            }
        }

        /// <summary>
        /// When no model service is present, nothing changes and no cutting info message is sent;
        /// otherwise a message is sent whether or not the component was found.
        /// </summary>
        private void SetSelectionInfo(DrawingPropertiesViewModel vm)
        {
            if (PlanProcessModelService != null)
            {
                var component = PlanProcessModelService.GetComponent(vm.Guid);
                if (component != null)
                {
                    // Height and width come from the drawing view model, and the remaining data is
                    // then copied from the component the service returns for that Guid.
                    this.ComponentInfo = new ComponentInfo(vm.Height, vm.Width);
                    this.ComponentInfo.CopyFrom(component);
                    this.ComponentInfo.Info = Unit;
                }
                else
                {
                    this.ComponentInfo = null;
                }

                this.SendNotificationMessage("SetCuttingInfoMessage", ComponentInfo);
            }
        }

        private void OnRemainderCutChanged(object target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
        {
            // This handler and the ones below it copy a changed WorkFlowViewModel value into the
            // matching page property; only the ones with extra steps have further comments.
            this.RemainderCut = args.NewValue;
        }

        private void OnCurrentValueChanged(object target, DynamicPropertyChangedParams<WorkFlowViewModel, double> args)
        {
            this.CurrentValue = args.NewValue;
            if (!this.DemoMode)
            {
                // The real material slider value is recorded only outside demo mode, so demo
                // changes never overwrite it.
                _actRealMaterialSliderValue = this.CurrentValue;
            }
        }

        private void OnSawCarriageAxisEnableChanged(object target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
        {
            this.IsSawCarriageAxisEnabled = args.NewValue;
        }

        private void OnMovingSliderChanged(object target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
        {
            this.OnMovingSlider = args.NewValue;
        }

        private void OnMovingSawCarriageAxisChanged(object target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
        {                                                                                                     
            this.OnMovingSawCarriageWagon = args.NewValue;
        }

        private void OnSawCarriageWagonChanged(object target, DynamicPropertyChangedParams<WorkFlowViewModel, double> args)
        {
            this.SawCarriageAxis = args.NewValue;
        }

        /// <summary>
        /// Only a true value acts: the simulate-cut command is queued on the UI thread, and the
        /// workflow variable is reset to false so that a later true shows up as a new change.
        /// </summary>
        private void OnSimulatedCutFinishedChanged(object target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
        {
            if (args.NewValue)
            {
                DispatcherHelper.CheckBeginInvokeOnUI(OnSimulateCutCommand);
                this.WorkFlowService.SetPropertyValue(WorkflowBaseVars.SimulatedCutFinished, false);
            }
        }

        private void OnStartCuttingChanged(object target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
        {
            // In demo mode a start signal runs the demo command first, and only then is
            // StartCuttingActive updated.
            if (args.NewValue && DemoMode)
            {
                OnCommandDemo();
            }

            this.StartCuttingActive = args.NewValue;
        }

        private void OnPlateSizeCalculatedChanged(object target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
        {
            this.PlateSizeCalculated = args.NewValue;
        }

        private void OnCuttingActiveChanged(object target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
        {
            this.CuttingActive = args.NewValue;
        }

        private void OnWithoutBethChanged(object target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
        {
            this.WithoutBeth = args.NewValue;
        }

        private void OnCuttingFinishedChanged(object target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
        {
            this.CuttingFinished = args.NewValue;
        }

        private void OnLockMaterialChanged(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
        {
            this.LockMaterialActive = args.NewValue;
            // Detail components are locked only when the lock turns on and _dpvmDetail holds more
            // than 8 entries; turning the lock off unlocks nothing here.
            if (LockMaterialActive && _dpvmDetail.Count > 8)
            {
                LockDetailComponents(_dpvmDetail);
            }
        }

        private void OnConnectionChanged(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
        {
            this.Connected = args.NewValue;
        }

        private void OnSawAxisLinealDiffChanged(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, double> args)
        {
            this.SawAxisLinealDiff = args.NewValue;
            // The axis difference handlers each store the value, then write the same text to the
            // info log and to the output panel.
            var message = "Lineal Differenz: {0}".FormatWith(SawAxisLinealDiff);
            Loggers.GetLoggerFor(typeof(PlanProcessPageViewModel)).Info.Write(message);
            this.SendOutputMessage(message);
        }

        private void OnSawAxis1DiffChanged(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, double> args)
        {
            this.SawAxis1Diff = args.NewValue;
            var message = "Saege 1 Differenz: {0}".FormatWith(SawAxis1Diff);
            Loggers.GetLoggerFor(typeof(PlanProcessPageViewModel)).Info.Write(message);
            this.SendOutputMessage(message);
        }

        private void OnSawAxis2DiffChanged(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, double> args)
        {
            this.SawAxis2Diff = args.NewValue;
            var message = "Saege 2 Differenz: {0}".FormatWith(SawAxis2Diff);
            Loggers.GetLoggerFor(typeof(PlanProcessPageViewModel)).Info.Write(message);
            this.SendOutputMessage(message);
        }

        private void OnLoadingPlatePutDownChanged(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
        {
            this.LoadingPlatePutDown = args.NewValue;
            this.SendOutputMessage("Beschickung Platte abgelegt: [{0}]".FormatWith(LoadingPlatePutDown));
            Loggers.GetLoggerFor(typeof(PlanProcessPageViewModel)).Info.Write("Beschickung Platte abgelegt: [{0}]".FormatWith(LoadingPlatePutDown));

            // A plate put down moves one plate from pallet to table, but only with vacuum feed on,
            // a positive pallet count and a pallet count other than 999. For example, pallet 5 and
            // table 0 become 4 and 1, and the edit field is locked.
            if ((this.PlatesOnPallet != 999) && (this.PlatesOnPallet > 0) && LoadingPlatePutDown && this.VacuumFeedStatusEnable)
            {
                this.PlatesOnPallet -= 1;
                this.PlatesOnTable += 1;
                this.VacuumEditIsReadOnly = true;
            }
        }

        private void OnLoadingIsLoadedChanged(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
        {
            LoadingIsLoaded = args.NewValue;
            this.SendOutputMessage("Beschickung soeben beladen: [{0}]".FormatWith(LoadingIsLoaded));
            Loggers.GetLoggerFor(typeof(PlanProcessPageViewModel)).Info.Write("Beschickung soeben beladen: [{0}]".FormatWith(LoadingIsLoaded));
        }

        private void OnLoadingUnloadedIsEmptyChanged(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
        {
            LoadingUnloadedIsEmpty = args.NewValue;
            this.SendOutputMessage("Beschickung entladen ist leer: [{0}]".FormatWith(LoadingUnloadedIsEmpty));
            Loggers.GetLoggerFor(typeof(PlanProcessPageViewModel)).Info.Write("Beschickung entladen ist leer [{0}]".FormatWith(LoadingUnloadedIsEmpty));
        }

        private void OnLoadingUnloadedPlatePutDownChanged(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
        {
            LoadingUnloadedPlatePutDown = args.NewValue;
            this.SendOutputMessage("Beschickung entladen Platte ist abgelegt: [{0}]".FormatWith(LoadingUnloadedPlatePutDown));
            Loggers.GetLoggerFor(typeof(PlanProcessPageViewModel)).Info.Write("Beschickung entladen Platte ist abgelegt [{0}]".FormatWith(LoadingUnloadedPlatePutDown));
        }

        private void OnLoadingPreventDataTransmission(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
        {
            // The workflow value is inverted: a true prevent-transmission signal disables vacuum
            // feed, and the logged value equals args.NewValue.
            this.VacuumFeedEnable = !args.NewValue;
            this.SendOutputMessage("Beschickung keine Daten senden: [{0}]".FormatWith(!VacuumFeedEnable));
            Loggers.GetLoggerFor(typeof(PlanProcessPageViewModel)).Info.Write("Beschickung keine Daten senden [{0}]".FormatWith(!VacuumFeedEnable));
        }

        private void OnLoadingStackList(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, short> args)
        {
            LoadingStackList = args.NewValue;
            this.SendOutputMessage("Beschickung Stapel ist: [{0}]".FormatWith(LoadingStackList));
            Loggers.GetLoggerFor(typeof(PlanProcessPageViewModel)).Info.Write("Beschickung Stapel ist: [{0}]".FormatWith(LoadingStackList));

            // The whole stack count is subtracted at once, only with a lifting table or robot
            // feed, a positive pallet count other than 999 and a nonzero stack. For example, 10
            // plates and a stack of 3 give 7.
            if ((this.PlatesOnPallet != 999) && (this.PlatesOnPallet > 0))
                if (LoadingStackList != 0)
                {
                    if (LiftingTableStatusEnable || RobotFeedStatusEnable)
                    {
                        this.PlatesOnPallet -= LoadingStackList;
                    }
                }
        }

        private void OnLoadingStackReady(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
        {
            LoadingStackBuild = args.NewValue;
            // Shares VacuumFeedEnable with OnLoadingPreventDataTransmission, so whichever of the
            // two events arrives last decides its value.
            this.VacuumFeedEnable = !LoadingStackBuild;
            this.SendOutputMessage("Stapel gebildet: [{0}]".FormatWith(LoadingStackBuild));
            Loggers.GetLoggerFor(typeof(PlanProcessPageViewModel)).Info.Write("Stapel gebildet: [{0}]".FormatWith(LoadingStackBuild));
        }

        private void OnLoadingAutomaticMode(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
        {
            LoadingAutomaticMode = args.NewValue;
            this.SendOutputMessage("Beschickung Automatik: [{0}]".FormatWith(LoadingAutomaticMode));
            Loggers.GetLoggerFor(typeof(PlanProcessPageViewModel)).Info.Write("Beschickung Automatik: [{0}]".FormatWith(LoadingAutomaticMode));
        }

        private void OnLoadingType(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, short> args)
        {
            // The short value is cast straight to FeedType, and FeedInfo.GetInfo supplies the text
            // that is logged.
            _feedType = (FeedType)args.NewValue;
            var strFeedType = FeedInfo.GetInfo(_feedType);
            this.SendOutputMessage("Beschickung Art: [{0}]".FormatWith(strFeedType));
            Loggers.GetLoggerFor(typeof(PlanProcessPageViewModel)).Info.Write("Beschickung Art: [{0}]".FormatWith(strFeedType));
        }

        private void OnLoadingCountOfSpacesWithTable(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, short> args)
        {
            LoadingCountOfSpacesWithTable = args.NewValue;
            this.SendOutputMessage("Beschickung Anzahl der Ablageplaetze mit Tisch: [{0}]".FormatWith(LoadingCountOfSpacesWithTable));
            Loggers.GetLoggerFor(typeof(PlanProcessPageViewModel)).Info.Write("Beschickung Anzahl der Ablageplaetze mit Tisch: [{0}]".FormatWith(LoadingCountOfSpacesWithTable));
        }

        private void OnLoadingMaxBoardWidth(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, short> args)
        {
            LoadingMaxBoardWidth = args.NewValue;
            this.SendOutputMessage("Beschickung max. Plattenbreite: [{0} mm]".FormatWith(LoadingMaxBoardWidth));
            Loggers.GetLoggerFor(typeof(PlanProcessPageViewModel)).Info.Write("Beschickung max. Plattenbreite: [{0} mm]".FormatWith(LoadingMaxBoardWidth));
        }

        /// <summary>
        /// Only the sum across all places is taken, so each stacking-place handler can call this
        /// after changing a single place.
        /// </summary>
        private void UpdatePlatesOnPallet()
        {
            // PlatesOnPallet is set to the sum of the stacking-place values. This happens only
            // with multi or vacuum feed and more than one place.
            if (MultiFeedStatusEnable || VacuumFeedStatusEnable)
            {
                // With one place or fewer, PlatesOnPallet is left as it was. With places holding
                // 3, 4, 0 and 2, it becomes 9.
                if (VacuumFeedPlaceCount > 1)
                {
                    var platesOnPallet = 0;
                    foreach (var stackingPlace in this.StackingPlaces)
                    {
                        platesOnPallet += stackingPlace.Value;
                    }
                    PlatesOnPallet = platesOnPallet;
                }
            }
        }

        /// <summary>
        /// Each stacking-place handler writes to a fixed index from 0 to 3, so StackingPlaces must
        /// hold at least four entries before the fourth place reports.
        /// </summary>
        private void OnStackingPlace1Changed(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, short> args)
        {
            StackingPlaces[0].Value = args.NewValue;
            this.SendOutputMessage("Beschickung Stapelplatz 1: [{0}]".FormatWith(StackingPlaces[0].Value));
            Loggers.GetLoggerFor(typeof(PlanProcessPageViewModel)).Info.Write("Beschickung Stapelplatz 1: [{0}]".FormatWith(StackingPlaces[0].Value));

            UpdatePlatesOnPallet();
        }

        private void OnStackingPlace2Changed(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, short> args)
        {
            // The pallet total is recomputed from the updated places after the value has been
            // stored.
            StackingPlaces[1].Value = args.NewValue;
            this.SendOutputMessage("Beschickung Stapelplatz 2: [{0}]".FormatWith(StackingPlaces[1].Value));

            UpdatePlatesOnPallet();

            Loggers.GetLoggerFor(typeof(PlanProcessPageViewModel)).Info.Write("Beschickung Stapelplatz 2: [{0}]".FormatWith(StackingPlaces[1].Value));
        }

        private void OnStackingPlace3Changed(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, short> args)
        {
            StackingPlaces[2].Value = args.NewValue;
            this.SendOutputMessage("Beschickung Stapelplatz 3: [{0}]".FormatWith(StackingPlaces[2].Value));
            Loggers.GetLoggerFor(typeof(PlanProcessPageViewModel)).Info.Write("Beschickung Stapelplatz 3: [{0}]".FormatWith(StackingPlaces[2].Value));

            UpdatePlatesOnPallet();
        }

        private void OnStackingPlace4Changed(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, short> args)
        {
            StackingPlaces[3].Value = args.NewValue;
            this.SendOutputMessage("Beschickung Stapelplatz 4: [{0}]".FormatWith(StackingPlaces[3].Value));
            Loggers.GetLoggerFor(typeof(PlanProcessPageViewModel)).Info.Write("Beschickung Stapelplatz 4: [{0}]".FormatWith(StackingPlaces[3].Value));

            UpdatePlatesOnPallet();
        }
    }
}
