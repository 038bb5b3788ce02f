/*
 * Sets up the plan-process page's relay commands, detaches its workflow-variable and messenger
 * subscriptions, and sends component labels to one output. InitializeCommands pairs each command
 * with its handler and, for most, a predicate that WPF polls to enable or disable the bound
 * control. UnregisterMessages releases the handlers attached to WorkFlowService variables, then
 * the addon's handlers and two messenger subscriptions, and only then the base cleanup. The two
 * PrintComponent overloads share one output choice, tested in a fixed order of file, thermal
 * printer, then the report path. Only the first enabled output in that order receives the labels.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using System.Windows.Threading;
using Soldetia.PC7000.BusinessLogic.Interface.WFCommands;
using Soldetia.PC7000.BusinessLogic.Interface.WorkFlow;
using Soldetia.PC7000.Service;
using Soldetia.PC7000.Service.Interface;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.DynamicProperties;
using Soldetia.Shared.Drawings.DrawItems;
using Soldetia.Shared.Interfaces.IO;
using Soldetia.Shared.UIService.Interface;
using Soldetia.Shared.WPF.Lib;
using Soldetia.Shared.WPF.Lib.Controls.Notifications;
using Soldetia.Shared.WPF.Lib.ViewModel;
using Soldetia.Shared.WPF.Localization;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Neodynamic.SDK.Printing;

namespace Soldetia.PC7000.WPF.PlanProcessPage.ViewModel
{
    public partial class PlanProcessPageViewModel : PageViewModel
    {
        #region InitializeCommands

        /// <summary>
        /// Base command setup runs before this page assigns its own commands.
        /// </summary>
        protected override void InitializeCommands()
        {
            base.InitializeCommands();

            // The overview zoom commands have their own predicates, separate from the main drawing
            // zoom commands below, so each view's zoom limits are checked independently.
            CommandZoomInOverview = new RelayCommand(OnCommandZoomInOverview, OnCanExecuteCommandZoomInOverview);
            CommandZoomOutOverview = new RelayCommand(OnCommandZoomOutOverview, OnCanExecuteCommandZoomOutOverview);
            CommandZoom100Overview = new RelayCommand(OnCommandZoom100Overview, OnCanExecuteCommandZoom100Overview);

            CommandZoom100 = new RelayCommand(OnCommandZoom100, OnCanExecuteCommandZoom100);
            CommandZoomIn = new RelayCommand(OnCommandZoomIn, OnCanExecuteCommandZoomIn);
            CommandZoomOut = new RelayCommand(OnCommandZoomOut, OnCanExecuteCommandZoomOut);

            // This handler and predicate don't follow the On<Command> naming, so trace this
            // command by the method names SimulateSawBlade and OnCanExecuteCommandCut.
            CommandSimulateCut = new RelayCommand(SimulateSawBlade, OnCanExecuteCommandCut);
            CommandSimulateAllCuts = new RelayCommand(OnSimulateAllCutsCommand, OnCanExecuteCommandSimulateAllCuts);
            CommandUpItem = new RelayCommand(OnCommandUpItem, OnCanExecuteCommandUpItem);
            CommandDownItem = new RelayCommand(OnCommandDownItem, OnCanExecuteCommandDownItem);

            CommandPreviousPlan = new RelayCommand(OnCommandPreviousPlan, OnCanExecuteCommandPreviousPlan);
            CommandNextPlan = new RelayCommand(OnCommandNextPlan, OnCanExecuteCommandNextPlan);

            CommandDemo = new RelayCommand(OnCommandDemo, OnCanExecuteCommandDemo);
            // Start cutting is gated by OnCanExecuteCommandDemoOff, so the button is enabled only
            // when that predicate returns true.
            CommandStartCutting = new RelayCommand(OnStartCutting, OnCanExecuteCommandDemoOff);

            CommandLoad = new RelayCommand(OnCommandLoad, OnCanExecuteCommandLoad);
            // Restart uses the OnCanExecuteCommandBeginWorkflow predicate rather than one named
            // after the restart command.
            CommandRestartPlanProcess = new RelayCommand(OnCommandRestartFromBeginning,
                OnCanExecuteCommandBeginWorkflow);

            CommandSelectLabelFile = new RelayCommand(OnCommandSelectLabelFile, OnCanExecuteCommandSelectLabelFile);

            CommandPrintLabel = new RelayCommand(OnCommandPrintLabel, CanExecuteCommandPrintLabel);

            // The chipping simulation calls OnPlateSizeCalculated directly, and
            // CanExecuteAutomaticMeasuringDone gates it.
            CommandChippingSimulate = new RelayCommand(OnPlateSizeCalculated, CanExecuteAutomaticMeasuringDone);
            CommandAutomaticDemo = new RelayCommand(OnAutomaticDemoCommand, CanExecuteAutomaticDemoCommand);

            // A RelayCommand built without a predicate is always executable, so the context-menu
            // opening commands are never disabled.
            ContextMenuOpeningTechdataToCommand = new RelayCommand(OnCommandContextMenuOpeningTechData);
            // The generic form receives the binding's CommandParameter as an object, which is how
            // the chosen menu entry reaches the handler.
            CommandSelectCurrentTechData = new RelayCommand<object>(OnCommandSelectCurrentTechData);
            CommandUseTechData = new RelayCommand(OnCommandUseTechData, CanExecuteCommandUseTechData);

            ContextMenuOpeningPostformingToCommand = new RelayCommand(OnCommandContextMenuOpeningPostforming);
            CommandSelectCurrentPostforming = new RelayCommand<object>(OnCommandSelectCurrentPostforming);
            CommandPostformingPlanParam = new RelayCommand(OnCommandPostformingPlanParam);

            CommandVacuumFeed = new RelayCommand(OnCommandVacuumFeed, CanExecuteCommandVacuumFeed);
            CommandLiftingTable = new RelayCommand(OnCommandLiftingTable, CanExecuteCommandLiftingTable);
            CommandRobotFeed = new RelayCommand(OnCommandRobotFeed, CanExecuteCommandRobotFeed);

            // Warehouse feed has no predicate, so unlike the vacuum, lifting-table, robot and
            // multi feed commands it is always enabled.
            CommandWarehouseFeed = new RelayCommand(OnCommandWarehouseFeed);
            CommandMultiFeed = new RelayCommand(OnCommandMultiFeed, CanExecuteCommandMultiFeed);

            CommandOptimization = new RelayCommand(OnCommandOptimization, CanExecuteCommandOptimization);

            CommandScanner = new RelayCommand(OnCommandScanner, CanExecuteCommandScanner);
        }

        #endregion

        #region UnregisterMessages

        /// <summary>
        /// Each call names a workflow variable, its value type and the handler. The types follow
        /// the variables: double for CurrentValue and SawCarriageAxis, short for the loading and
        /// stacking values, and bool for the flags.
        /// </summary>
        protected override void UnregisterMessages()
        {
            // When there is no workflow service, only the messenger and base cleanup below run.
            if (WorkFlowService != null)
            {
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.StartCutting, OnStartCuttingChanged);
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.CuttingFinished, OnCuttingFinishedChanged);
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.Connected, OnConnectionChanged);
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.LockMaterial, OnLockMaterialChanged);

                WorkFlowService.UnregisterOnChanged<double>(WorkflowBaseVars.CurrentValue,
                    OnCurrentValueChanged);

                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.RemainderCut,
                    OnRemainderCutChanged);
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.MovingSlider,
                    OnMovingSliderChanged);
                // The SawCarriageAxis variable is served by OnSawCarriageWagonChanged, whose name
                // differs from the variable's.
                WorkFlowService.UnregisterOnChanged<double>(WorkflowBaseVars.SawCarriageAxis,
                    OnSawCarriageWagonChanged);
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.MovingSawCarriageAxis,
                    OnMovingSawCarriageAxisChanged);
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.SimulatedCutFinished,
                    OnSimulatedCutFinishedChanged);
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.CuttingActive,
                    OnCuttingActiveChanged);
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.SawCarriageAxisEnable,
                    OnSawCarriageAxisEnableChanged);
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.PlateSizeCalculated,
                    OnPlateSizeCalculatedChanged);

                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.LoadingUnloadedIsEmpty,
                    OnLoadingUnloadedIsEmptyChanged);
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.LoadingUnloadedPlatePutDown,
                    OnLoadingUnloadedPlatePutDownChanged);
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.LoadingIsLoaded,
                    OnLoadingIsLoadedChanged);
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.LoadingPlatePutDown,
                    OnLoadingPlatePutDownChanged);
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.LoadingPreventDataTransmission,
                    OnLoadingPreventDataTransmission);
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.LoadingStackReady,
                    OnLoadingStackReady);
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.LoadingAutomaticMode,
                    OnLoadingAutomaticMode);
                WorkFlowService.UnregisterOnChanged<short>(WorkflowBaseVars.LoadingStackList,
                    OnLoadingStackList);

                WorkFlowService.UnregisterOnChanged<short>(WorkflowBaseVars.LoadingType, OnLoadingType);
                WorkFlowService.UnregisterOnChanged<short>(WorkflowBaseVars.LoadingCountOfSpacesWithTable,
                    OnLoadingCountOfSpacesWithTable);
                WorkFlowService.UnregisterOnChanged<short>(WorkflowBaseVars.LoadingMaxBoardWidth,
                    OnLoadingMaxBoardWidth);

                // Stacking places 1 to 10 each have their own handler, so every stacking place
                // needs its own line here.
                WorkFlowService.UnregisterOnChanged<short>(WorkflowBaseVars.StackingPlace1,
                    OnStackingPlace1Changed);
                WorkFlowService.UnregisterOnChanged<short>(WorkflowBaseVars.StackingPlace2,
                    OnStackingPlace2Changed);
                WorkFlowService.UnregisterOnChanged<short>(WorkflowBaseVars.StackingPlace3,
                    OnStackingPlace3Changed);
                WorkFlowService.UnregisterOnChanged<short>(WorkflowBaseVars.StackingPlace4,
                    OnStackingPlace4Changed);
                WorkFlowService.UnregisterOnChanged<short>(WorkflowBaseVars.StackingPlace5,
                    OnStackingPlace5Changed);
                WorkFlowService.UnregisterOnChanged<short>(WorkflowBaseVars.StackingPlace6,
                    OnStackingPlace6Changed);
                WorkFlowService.UnregisterOnChanged<short>(WorkflowBaseVars.StackingPlace7,
                    OnStackingPlace7Changed);
                WorkFlowService.UnregisterOnChanged<short>(WorkflowBaseVars.StackingPlace8,
                    OnStackingPlace8Changed);
                WorkFlowService.UnregisterOnChanged<short>(WorkflowBaseVars.StackingPlace9,
                    OnStackingPlace9Changed);
                WorkFlowService.UnregisterOnChanged<short>(WorkflowBaseVars.StackingPlace10,
                    OnStackingPlace10Changed);

                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.FrontLoading, OnFrontLoadingChanged);
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.PlatePushedThrough,
                    OnPlatePushedThroughChanged);
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.WarehouseReadFile,
                    OnWarehouseReadFile);

                // The addon detaches its own handlers from the same service, so this call stays
                // inside the service null check.
                if(Addon != null)
                    Addon.UnregisterOnChanged(WorkFlowService);
            }

            // Both messenger subscriptions are removed for this recipient, one for BaseItem
            // notifications and one for string notifications.
            MessengerInstance.Unregister<NotificationMessage<BaseItem>>(this, OnMessageFromWorkflow);
            MessengerInstance.Unregister<NotificationMessage<string>>(this, OnMessage);

            // Base cleanup runs last, after this page's handlers are detached.
            base.UnregisterMessages();
        }

        #endregion

        #region PrintComponent

        /// <summary>
        /// Prints an already built collection. Both the caller's flag and
        /// CanExecuteCommandPrintLabel must be true. Because canExecute defaults to false, a call
        /// that omits it returns at once; for example, canExecute true with a false predicate also
        /// prints nothing.
        /// </summary>
        private void PrintComponent(ComponentInfoCollection col, PrintJobSetupParam param, bool canExecute = false)
        {
            if (!(CanExecuteCommandPrintLabel() && canExecute))
            {
                return;
            }

            // The outputs are tested in order. If both LabelToFileEnable and LabelToPrintEnable
            // are true, only the file output is written.
            if (LabelToFileEnable)
            {
                // Passes the provider's full name when its file exists and an empty string
                // otherwise.
                var file = FileInfoProvider.Exists ? FileInfoProvider.FullName : "";
                // The page's localized phrase for "PlanProcessPage" is passed along with the
                // collection, the target path and the test flag.
                PrintDataService.PrintToFile(col, _fileToPrintPathName, param.Test, Phrase2String.GetString("PlanProcessPage", null, null), file);
            }
            else if (LabelToPrintEnable)
            {
                // On the thermal path an empty collection prints nothing, while the file and
                // report paths receive the collection whatever its size.
                if (col.Count > 0)
                {
                    // The first component alone picks the template for the whole batch. If the
                    // first item's Description is "Rest" and the second's is not, both print on
                    // the remainder label.
                    var label = col[0].Description == "Rest" ? RemainderThermalLabel : ThermalLabel;

                    // The label's data source is the whole collection and the copy count passed is
                    // 1, so the number of labels comes from the number of items.
                    label.DataSource = col;
                    PrintDataService.PrintLabel(label, param.PrinterSettings, 1, param.PrintOrientation);
                }
            }
            else if (LabelToSydevanEnable && !WithoutBeth)
            {
                // The report names are fetched through notification messages just before printing.
                // This branch is skipped when WithoutBeth is set.
                var coWinReport = SendNotificationMessageAction<string>("GetCoWinReportComponent");
                var coWinReportRemainder =
                    SendNotificationMessageAction<string>("GetCoWinReportRemainderComponent");
                // If the Display bit is set in _showErrorType, the notification manager and
                // ToasterDelay are passed. Otherwise a null manager and 3 are passed.
                if ((_showErrorType & ShowErrorType.Display) == ShowErrorType.Display)
                    PrintDataService.PrintToSydevan(col, false, 1, coWinReport, coWinReportRemainder, param.Test,
                        _notificationManager, ToasterDelay);
                else
                    PrintDataService.PrintToSydevan(col, false, 1, coWinReport, coWinReportRemainder, param.Test, null,
                        3);
            }
        }

        /// <summary>
        /// Builds the collection from the current ComponentInfo. There is no canExecute flag, so
        /// only CanExecuteCommandPrintLabel gates printing.
        /// </summary>
        private void PrintComponent(PrintJobSetupParam param)
        {
            if (!CanExecuteCommandPrintLabel())
            {
                return;
            }
            var col = new ComponentInfoCollection();
            // The loop runs from 1 to Copies inclusive: Copies 3 yields three entries, while 0 or
            // a negative value yields an empty collection that is still passed to the output.
            for (var i = 1; i <= param.Copies; i++)
            {
                // Each entry is a new object constructed from the current component, not repeated
                // references to the same instance.
                var cInfo = new ComponentInfo(ComponentInfo);
                col.Add(cInfo);
            }
            if (LabelToFileEnable)
            {
                var file = FileInfoProvider.Exists ? FileInfoProvider.FullName : "";
                PrintDataService.PrintToFile(col, _fileToPrintPathName, param.Test, Phrase2String.GetString("PlanProcessPage", null, null), file);
            }
            else if (LabelToPrintEnable)
            {
                // The template is chosen from ComponentInfo itself. There is no count check here,
                // so an empty collection is still set as the data source and printed.
                var label = ComponentInfo.Description == "Rest" ? RemainderThermalLabel : ThermalLabel;

                label.DataSource = col;
                // The copy count stays 1 because the collection already holds one entry per
                // requested copy.
                PrintDataService.PrintLabel(label, param.PrinterSettings, 1, param.PrintOrientation);
            }
            else if (LabelToSydevanEnable && !WithoutBeth)
            {
                var coWinReport = SendNotificationMessageAction<string>("GetCoWinReportComponent");
                var coWinReportRemainder =
                    SendNotificationMessageAction<string>("GetCoWinReportRemainderComponent");
                // This uses the same Display-bit choice as the other overload: the notification
                // manager and ToasterDelay when the bit is set, otherwise null and 3.
                if ((_showErrorType & ShowErrorType.Display) == ShowErrorType.Display)
                    PrintDataService.PrintToSydevan(col, false, 1, coWinReport, coWinReportRemainder, param.Test,
                        _notificationManager,
                        ToasterDelay);
                else
                    PrintDataService.PrintToSydevan(col, false, 1, coWinReport, coWinReportRemainder, param.Test, null,
                        3);
            }
        }

        #endregion
    }
}
