/*
 * Drives the cutting plan menu page. Through notification messages it asks the application which
 * of three navigation buttons to show and whether multi-feed is enabled, then binds digit and
 * numpad keys to the shown buttons in a fixed order. Manual cutting plan and plan process navigate
 * by sending SetPage with the target page name. Optimize instead sends an activate command over
 * IPC when mailslot is enabled. Plan process may first open a multi-feed mode dialog, and its
 * choice is written into the feed settings kept since initialization.
 */
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Input;
using Soldetia.PC7000.UIService.Interface;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Composition;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.UIService.Interface;
using Soldetia.Shared.WPF.Lib.Configs;
using Soldetia.Shared.WPF.Lib.IPC;
using Soldetia.Shared.WPF.Lib.Settings;
using Soldetia.Shared.WPF.Lib.ViewModel;
using Soldetia.Shared.WPF.Localization;
using GalaSoft.MvvmLight.CommandWpf;

namespace Soldetia.PC7000.WPF.CuttingPlanPage.ViewModel
{
    public class CuttingPlanViewModel : PageViewModel
    {
        /// <summary>
        /// Each button's label comes from the Description of its PageEnum member, the same string
        /// later sent with SetPage.
        /// </summary>
        private readonly ButtonViewModel _manualCuttingPlan = new ButtonViewModel(EnumUtil.GetDescription(PageEnum.ManualCuttingPlan), true);
        private readonly ButtonViewModel _optimize = new ButtonViewModel(EnumUtil.GetDescription(PageEnum.Optimize), true);
        private readonly ButtonViewModel _planProcess = new ButtonViewModel(EnumUtil.GetDescription(PageEnum.PlanProcess), true);
        /// <summary>
        /// Holds the multi-feed selection passed to the dialog; it is seeded from the feed settings
        /// during initialization.
        /// </summary>
        private readonly MultiFeedParam _multiFeedParam = new MultiFeedParam();
        private bool _feedMultiEnable;
        [Import]
        private IMultiFeedSelectionModeDialogService MultiFeedSelectionModeDialogService { get; set; }
        /// <summary>
        /// This reference is kept and later changed in place by the plan process command, so the
        /// choice reaches whoever shares this settings object.
        /// </summary>
        private FeedDataSettings _feedDataSettings;

        private enum PageEnum
        {
            [Description("ManualCuttingPlanPage")]
            ManualCuttingPlan,
            [Description("OptimizePage")]
            Optimize,
            [Description("PlanProcessPage")]
            PlanProcess
        }

        public ICommand ManualCuttingPlanCommand { get; set; }
        public ICommand OptimizeCommand { get; set; }
        public ICommand PlanProcessCommand { get; set; }

        public ButtonViewModel ManualCuttingPlan => _manualCuttingPlan;

        public ButtonViewModel Optimize => _optimize;

        public ButtonViewModel PlanProcess => _planProcess;

        protected override void InitializeProperties()
        {
            // Composition runs first so the imported dialog service is set before anything uses
            // it.
            ApplicationServices.ComposeParts(this);
            base.InitializeProperties();
            _manualCuttingPlan.IsVisible = SendNotificationMessageAction<bool>("GetManualCuttingPlanStatus");
            _optimize.IsVisible = SendNotificationMessageAction<bool>("GetOptimizeStatus");
            _planProcess.IsVisible = SendNotificationMessageAction<bool>("GetCuttingPlanStatus");
            // Visibility, multi-feed status and feed settings are read once here; later changes
            // are not picked up by this page.
            _feedMultiEnable = SendNotificationMessageAction<bool>("GetMultiFeedStatus");
            _feedDataSettings =
                SendNotificationMessageAction<FeedDataSettings>("GetFeedDataSettings");

            // Without multi-feed or settings, the selection keeps its default and the dialog is
            // never offered.
            if (_feedMultiEnable && _feedDataSettings != null)
            {
                _multiFeedParam.SelectionType = _feedDataSettings.FeedWorkflowType.Value;
            }

            SendNotificationMessage("SetPageHeaderDetail", "");
        }

        protected override void InitializeCommands()
        {
            ManualCuttingPlanCommand = new RelayCommand(OnManualCuttingPlanCommand, canExecuteManualCuttingPlanCommand);
            OptimizeCommand = new RelayCommand(OnOptimizeCommand, canExecuteOptimizeCommand);
            PlanProcessCommand = new RelayCommand(OnPlanProcessCommand, canExecutePlanProcessCommand);

            // Keys are handed out from 1 upward to visible buttons only, so shortcuts stay
            // contiguous. For example, with manual hidden, plan process gets D1/NumPad1 and Id 1,
            // and optimize gets D2/NumPad2 and Id 2.
            var keyOffset = Key.D0;
            var numPadOffset = Key.NumPad0;

            // Order here is manual, then plan process, then optimize, not the enum order.
            // Visibility must already be set by InitializeProperties or every Id and count is
            // wrong.
            if (_manualCuttingPlan.IsVisible)
            {
                Commands.Add(++keyOffset, ManualCuttingPlanCommand);
                Commands.Add(++numPadOffset, ManualCuttingPlanCommand);
                _manualCuttingPlan.Id = keyOffset - Key.D0;
            }

            if (_planProcess.IsVisible)
            {
                Commands.Add(++keyOffset, PlanProcessCommand);
                Commands.Add(++numPadOffset, PlanProcessCommand);
                _planProcess.Id = keyOffset - Key.D0;
            }

            if (_optimize.IsVisible)
            {
                Commands.Add(++keyOffset, OptimizeCommand);
                Commands.Add(++numPadOffset, OptimizeCommand);
                _optimize.Id = keyOffset - Key.D0;
            }

            // Equals the number of visible buttons, 0 to 3.
            VisualCount = keyOffset - Key.D0;
        }

        private void OnManualCuttingPlanCommand()
        {
            SendNotificationMessage("SetPage", EnumUtil.GetDescription(PageEnum.ManualCuttingPlan));
        }

        private bool canExecuteManualCuttingPlanCommand()
        {
            return true;
        }

        private void OnOptimizeCommand()
        {
            // The communication settings and the data path are fetched fresh on each press.
            var communicationConfigs = SendNotificationMessageAction<CommunicationConfigs>("GetCommunication");
            var cowinDataPath = SendNotificationMessageAction<string>("GetPathCoWinData");

            if (communicationConfigs.MailslotEnable)
            {
                // On failure the last IPC error is logged with the message. A warning with only an
                // accept button is shown if a message box service is available.
                if (COIPC.Send("activate", cowinDataPath))
                {
                    var message = "Command '{0} {1}' is sent to COWIN".FormatWith("activate", cowinDataPath);
                    this.SendOutputMessage(message, false);
                    Loggers.GetLoggerFor(typeof(CuttingPlanViewModel)).Info.Write(message);
                }
                else
                {
                    var message = "Error sending IPC command: {0} {1}".FormatWith("activate", cowinDataPath);
                    Loggers.GetLoggerFor(typeof(CuttingPlanViewModel)).Error.Write(message, COIPC.LastErrorMessage);

                    var msgService = ApplicationServices.GetService<IMessageBoxService>();
                    msgService?.ShowMessageDialog(new MessageDialogInfo
                    {
                        Title = Phrase2String.GetString("MailslotErrorTitle"),
                        Text = message,
                        Icon = MessageBoxImage.Warning,
                        AcceptButton = Phrase2String.GetString("ButtonYes"),
                        DefaultResult = MessageDialogResult.AcceptButton
                    });
                }
            }
            else
            {
                // With mailslot disabled the failure is only logged; the operator sees nothing.
                Loggers.GetLoggerFor(typeof(CuttingPlanViewModel)).Error.Write("Activate SYDEVAN could not be send, " +
                                                                "because mailslot is not enabled");
            }
        }

        private bool canExecuteOptimizeCommand()
        {
            return true;
        }

        private void OnPlanProcessCommand()
        {
            // With multi-feed the operator chooses the feed mode first; plan processing reads it
            // from the feed settings.
            if (_feedMultiEnable && _feedDataSettings != null && MultiFeedSelectionModeDialogService != null
                && MultiFeedSelectionModeDialogService.OpenDialog(_multiFeedParam))
            {
                _feedDataSettings.FeedWorkflowType.Value = _multiFeedParam.SelectionType;
            }

            // All three plan source flags are cleared before the page switch, so plan process
            // opens with none of them set.
            SendNotificationMessage("SetFromSydevanPlansBool", false);
            SendNotificationMessage("SetFromTransferPlansBool", false);
            SendNotificationMessage("SetFromManualCuttingPlansBool", false);
            SendNotificationMessage("SetPage", EnumUtil.GetDescription(PageEnum.PlanProcess));
        }

        private bool canExecutePlanProcessCommand()
        {
            return true;
        }
    }
}
