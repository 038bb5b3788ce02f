using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Composition;
using Soldetia.Shared.Common.DynamicProperties;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.Interfaces.IO;
using Soldetia.Shared.UIService.Interface;
using Soldetia.Shared.WPF.Lib.Configs;
using Soldetia.Shared.WPF.Lib.Properties;
using Soldetia.Shared.WPF.Lib.Settings;
using Soldetia.Shared.WPF.Lib.ViewModel;
using Soldetia.Shared.WPF.Localization;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Soldetia.PC7000.BusinessLogic.Interface.WorkFlow;

namespace Soldetia.PC7000.WPF.ParamPage.ViewModel
{
    /// <summary>
    /// This class contains properties that a View can data bind to.
    /// <para>
    /// See http://www.galasoft.ch/mvvm
    /// </para>
    /// </summary>
    [Guid("080708FB-88C6-48EF-965B-60810DCA51BD")]
    public class ParamPageViewModel : PageViewModel
    {
        #region Resources String

        /// <summary>
        /// The label printer file filter
        /// </summary>
        private const string LabelPrinterFileFilter = "LabelPrinterFileFilter";

        public const string OriginalPlanProcessPath = "PlanProcessOriginalPath";

        public const string WorkingPlanProcessPath = "PlanProcessWorkingPath";

        public const string FinishPlanProcessPath = "PlanProcessFinishPath";

        public const string TransferPlanProcessPath = "PlanProcessTransferPath";

        public const string ScannerPlanProcessPath = "PlanProcessScannerPath"; 

        #endregion

        #region Import/Export

        /// <summary>
        /// Gets sets the WorkFlowService.
        /// </summary>
        [Import]
        private IWorkFlowService WorkFlowService { get; set; }

        /// <summary>
        /// Gets sets the LabelSetupDialogService.
        /// </summary>
        [Import]
        private ILabelSetupDialogService LabelSetupDialogService { get; set; }

        /// <summary>
        /// Gets sets the FileLabelProvider.
        /// </summary>
        [Import]
        private IFileInfoProvider FileLabelProvider { get; set; }
        
        /// <summary>
        /// Gets sets the FolderDialogService.
        /// </summary>
        [Import]
        private IFileDialogService FolderDialogService { get; set; } 

        #endregion

        #region Root

        /// <summary>
        /// The button is created with the "Save" text and true, the same form used for the label
        /// print button.
        /// </summary>
        private readonly ButtonViewModel _save = new ButtonViewModel("Save", true);
        /// <summary>
        /// Gets save.
        /// </summary>
        /// <value>
        /// The save.
        /// </value>
        public ButtonViewModel Save { get { return _save; } }

        /// <summary>
        /// The cut height is kept current by the workflow change handler and serves as the
        /// recalibration base while connected.
        /// </summary>
        private readonly ControlViewModel<double> _cutHeight = new ControlViewModel<double>(WorkflowBaseVars.CutHeight.Name, 0);
        /// <summary>
        /// Gets CutHeight.
        /// </summary>
        /// <value>
        /// The CutHeight.
        /// </value>
        public ControlViewModel<double> CutHeight { get { return _cutHeight; } }

        #endregion

        #region Page Labelprint

        private readonly ButtonViewModel _labelPrint = new ButtonViewModel(EnumUtil.GetDescription(PageEnum.LabelPrint), true);
        /// <summary>
        /// The label print.
        /// </summary>
        /// <value>
        /// The label print.
        /// </value>
        public ButtonViewModel LabelPrint { get { return _labelPrint; } }

        private enum PageEnum
        {
            /// <summary>
            /// The description text is used as the label print button's name.
            /// </summary>
            [Description("LabelPrintPage")]
            LabelPrint,
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the ParamPageViewModel class.
        /// </summary>
        public ParamPageViewModel()
        {
            
        }

        #region Common


        /// <summary>
        /// This is the guard for leaving the page. It returns true to allow leaving. With unsaved
        /// changes, the user chooses Yes (save, then leave), No (discard and leave) or Cancel
        /// (stay).
        /// </summary>
        protected override bool OnCanChanged()
        {
            if (Modified)
            {
                // Without a message box service the user cannot be asked, so leaving is refused
                // while changes are pending.
                var msgService = ApplicationServices.GetService<IMessageBoxService>();
                if (msgService == null) return false;

                switch (msgService.ShowMessageDialog(new MessageDialogInfo
                {
                    Title = Phrase2String.GetString("SaveModifiedTitle"),
                    Text = Phrase2String.GetString("SaveModifiedDetail"),
                    Icon = MessageBoxImage.Warning,
                    AcceptButton = Phrase2String.GetString("ButtonYes"),
                    DeclineButton = Phrase2String.GetString("ButtonNo"),
                    CancelButton = Phrase2String.GetString("ButtonCancel"),
                    DefaultResult = MessageDialogResult.Cancel
                }))
                {
                    case MessageDialogResult.Accept:
                        // Saving clears Modified before the page is left.
                        OnSaveCommand();
                        return true;
                    case MessageDialogResult.Cancel:
                        return false;
                    case MessageDialogResult.Decline:
                        return true;
                    // Any result other than the three handled ones keeps the page open, just like
                    // Cancel, which is also the dialog default.
                    default:
                        return false;
                }
            }

            // With nothing modified, the page is left without asking.
            return true;
        }

        protected override void InitializePropertiesForDesigner()
        {
            base.InitializePropertiesForDesigner();

            // These are sample values for the designer only. The runtime path loads real values in
            // GetSettingsValue.
            _sawbladeWidth = 8.5;
            _gaugeCorrection = 2.0;
            _trimMeasure = 3.0;
            _cuttingHeightController = true;
            _sawbladeOverhang = 0.0;
            _sawbladeDiameter = 0.0;
            _sawbladeHeight = 0.0;
            _zeroPointOffset = 0.0;

            _unitIsMillimeter = true;
        }

        protected override void InitializeProperties()
        {
            base.InitializeProperties();

            // Imports must be composed before anything below uses WorkFlowService,
            // FileLabelProvider or the dialog services.
            ApplicationServices.ComposeParts(this);

            _automaticPlanProcess = SendNotificationMessageAction<bool>("GetAutomaticPlanProcess");
            _scannerPlanProcess = SendNotificationMessageAction<bool>("GetBarcodeScannerAvailable");
            _robotFeedEnabled = SendNotificationMessageAction<bool>("GetRobotFeedStatus");
            _automaticTurnTableEnabled = SendNotificationMessageAction<bool>("GetAutomaticTurnTableStatus");
            // These two assignments go through setters that can clear ChippingEnabled or
            // TensionfreeType and set Modified. GetSettingsValue below then assigns those fields
            // directly, and Modified is reset at the end.
            ChippingAvailable = SendNotificationMessageAction<bool>("GetChippingAvailable");
            TensionfreeImersionAvailable = SendNotificationMessageAction<bool>("GetTensionfreeImersion");
            var printerType = (PrinterType)SendNotificationMessageAction<int>("GetPrinterType");

            ((TextViewModel)_labelPrint).IsVisible = SendNotificationMessageAction<bool>("GetLabelPrintStatus");
            // A template can only be chosen when label printing is on and the printer type is a
            // label printer. The button visibility above depends only on the label print status.
            LabelPrintTemplateEnable = SendNotificationMessageAction<bool>("GetLabelPrintStatus") && printerType == PrinterType.LabelPrinter;
            var sawAxisConfigs = SendNotificationMessageAction<SawAxisConfigs>("GetSawAxisData");
            if (sawAxisConfigs != null)
            {
                // This indexes items 0 to 2, so the axis configuration must contain at least three
                // items whenever it is returned.
                SawbladeWidthAxis1Enable = sawAxisConfigs.Items[0].Enable;
                SawbladeWidthAxis2Enable = sawAxisConfigs.Items[1].Enable;
                SawbladeWidthAxis3Enable = sawAxisConfigs.Items[2].Enable;
            }

            // The calibrate button is hidden only for jut-out type 2. Every other type shows it.
            _calibrateSawbladeOverhangVisible = SendNotificationMessageAction<int>("GetSawBladeJutoutType") != 2;
            var saw = (SawBladeType)SendNotificationMessageAction<int>("GetSawBladeType");
            // The label changes with the blade type: V-notch blades show the bevel depth text, and
            // all others show the scoring depth text.
            _scoringDepthText = Soldetia.Shared.WPF.Localization.Localization.Instance.GetLocalizedString(saw == SawBladeType.VNotch ? "BevelDepth" : "ScoringDepth");
            SendNotificationMessage("SetPageHeaderDetail",string.Empty);

            // Values are loaded into the backing fields directly, so no setter runs, no change
            // notification is raised and Modified stays untouched for them.
            GetSettingsValue();
            // The change handlers are only registered when the service was imported.
            // UnregisterMessages removes the same two handlers.
            if (WorkFlowService != null)
            {
                WorkFlowService.RegisterOnChanged<double>(WorkflowBaseVars.CutHeight, OnCutHeightChanged);
                WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.Connected, OnConnectionChanged);
            }
            // Derives the display units from the loaded flag. This must come after
            // GetSettingsValue, because _unitIsMillimeter is only known from that point.
            CurrentMeasureUnitType = UnitIsMillimeter ? MeasureUnitType.Metric : MeasureUnitType.Imperial;
            // This needs to run after the settings are loaded. It also leaves Modified false.
            CalibrateSawbladeOverhangInit(_currentCalibrateMass);

            // This reset must stay last. The unit assignment and the calibration reference above
            // both set Modified through their setters, and without it the page would open as dirty
            // and ask to save on leaving.
            Modified = false;
        }

        protected override void UnregisterMessages()
        {
            // Removes the handlers registered in InitializeProperties, using the same variables
            // and delegates.
            WorkFlowService.UnregisterOnChanged<double>(WorkflowBaseVars.CutHeight, OnCutHeightChanged);
            WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.Connected, OnConnectionChanged);

            base.UnregisterMessages();
        }

        private void GetSettingsValue()
        {
            _sawbladeWidth = SendNotificationMessageAction<double>("GetSawbladeWidth");
            _sawbladeOverhang = SendNotificationMessageAction<double>("GetSawbladeOverhang");
            _sawbladeDiameter = SendNotificationMessageAction<double>("GetSawbladeDiameter");

            var maintenanceSettings = SendNotificationMessageAction<MaintenanceSettings>("GetMaintenanceSettings");
            // The maintenance settings object is dereferenced without a null check, so the query
            // must return one.
            _currentCalibrateMass = maintenanceSettings.SawOverhangCalibrateMass;

            _sawbladeHeight = SendNotificationMessageAction<double>("GetSawbladeHeight");
            _gaugeCorrection = SendNotificationMessageAction<double>("GetGaugeCorrection");
            _trimMeasure = SendNotificationMessageAction<double>("GetTrimMeasure");
            _zeroPointOffset = SendNotificationMessageAction<double>("GetZeroPointOffset");
            _lowerCriticalMass = SendNotificationMessageAction<double>("GetLowerCriticalMass");
            _upperCriticalMass = SendNotificationMessageAction<double>("GetUpperCriticalMass");
            _chippingEnabled = SendNotificationMessageAction<bool>("GetChippingEnabled");
            _maxRestTensionfree = SendNotificationMessageAction<double>("GetMaxRestTensionfree");
            _edgeForTensionfreeImersion = SendNotificationMessageAction<double>("GetEdgeForTensionfreeImersion");
            _numberPlatesSideBySide = SendNotificationMessageAction<double>("GetNumberPlatesSideBySide");
            _numberPlatesOverEachOther = SendNotificationMessageAction<double>("GetNumberPlatesOverEachOther");
            _tensionCutOut = SendNotificationMessageAction<double>("GetTensionCutOut");
            _scoringDepth = SendNotificationMessageAction<double>("GetScoringDepth");
            _cuttingOverlap = SendNotificationMessageAction<double>("GetCuttingOverlap");
            _cuttingHeightController = SendNotificationMessageAction<bool>("GetCuttingHeightController");
            _unitIsMillimeter = SendNotificationMessageAction<bool>("GetUnitIsMillimeter");
            _cutPlansSetZeroPoint = SendNotificationMessageAction<bool>("GetCutPlansSetZeroPoint");
            _plancopyEnable = SendNotificationMessageAction<bool>("GetPlanCopyEnable");
            _minimumWidthForAutoTurnTable = SendNotificationMessageAction<double>("GetMinimumWidthForAutoTurnTable");
            if (_chippingEnabled)
            {
                // With chipping on, the remaining piece is always returned, so the stored setting
                // is not even queried. This matches the rule enforced in the
                // CutPlansRemainingPieceBack setter.
                _cutPlansRemainingPieceBack = true;
            }
            else
            {
                _cutPlansRemainingPieceBack = SendNotificationMessageAction<bool>("GetCutPlansRemainingPieceBack");
            }
            _tensionfreeType = SendNotificationMessageAction<bool>("GetTensionfreeType");
            _notConfirm = SendNotificationMessageAction<bool>("GetNotConfirm");
            _printerEnable = SendNotificationMessageAction<bool>("GetPrinterEnable");
            var printerType = (PrinterType)SendNotificationMessageAction<int>("GetPrinterType");
            // The optimizer flag is derived from the printer type rather than loaded. It is true
            // only for a logo printer, and Save sends this derived value.
            _optimizerEnable = printerType == PrinterType.LogoPrinter;

            _orderOfStripProcessing = SendNotificationMessageAction<bool>("GetOrderOfStripProcessing");
            _orderOfHeadProcessing = SendNotificationMessageAction<bool>("GetOrderOfCrossheadProcessing");
            _showSizer = SendNotificationMessageAction<bool>("GetShowSizer");
            _stripeStackingEnabled = SendNotificationMessageAction<bool>("GetStripeStacking");
            _trimAfterCut = SendNotificationMessageAction<bool>("GetTrimAfterCut");
            _notePlateSize = SendNotificationMessageAction<bool>("GetNotePlateSize");
            _ipAddress = SendNotificationMessageAction<string>("GetIpAddress");
            _ipPort = SendNotificationMessageAction<int>("GetIpPort");
            _automaticallyJumpToNextPlan = SendNotificationMessageAction<bool>("GetAutomaticJumpToNextPlan");
            _planProcessMaxPackageWeight = SendNotificationMessageAction<double>("GetMaximumWeight");
            _planProcessMaxUndefinedRest = SendNotificationMessageAction<double>("GetMaximumUndefinedRest");
            _planProcessMaterialDensity = SendNotificationMessageAction<double>("GetMaterialDensity");

            _wasteFlapWidth = SendNotificationMessageAction<double>("GetWasteFlapWidth");
            _destackingConveyorWidth = SendNotificationMessageAction<double>("GetDestackingConveyorWidth");
            _wasteShreddingActive = SendNotificationMessageAction<bool>("GetWasteShreddingActive");
            _forceTrimming = SendNotificationMessageAction <bool>("GetForceTrimming");
            // The remainder label file takes priority. The general label layout path is only used
            // when that setting is empty.
            _printerTemplatePath = SendNotificationMessageAction<string>("GetRemainderLabelFilePathName");
			if (string.IsNullOrEmpty(_printerTemplatePath))
			{
				_printerTemplatePath = SendNotificationMessageAction<string>("GetPathLabelLayout");
			}
            // The label provider is only initialized when some template path exists. Otherwise the
            // template name stays unset.
            if (!string.IsNullOrEmpty(_printerTemplatePath))
            {
                FileLabelProvider.Init(_printerTemplatePath);
                _printerTemplateName = FileLabelProvider.Name;
            }
            _planProcessFileOriginalPath = SendNotificationMessageAction<string>("GetPlanProcessFileOriginalFolder");
            _planProcessFileWorkingPath = SendNotificationMessageAction<string>("GetPlanProcessFileWorkingFolder");
            _planProcessFileFinishPath = SendNotificationMessageAction<string>("GetPlanProcessFileFinishedFolder");
            _planProcessFileTransferPath = SendNotificationMessageAction<string>("GetPlanProcessFileTransferFolder");
            _planProcessFileScannerPath = SendNotificationMessageAction<string>("GetPlanProcessFileScannerFolder");
            _planProcessFileDelimiter = SendNotificationMessageAction<string>("GetPlanProcessFileDelimiter");

            // This is the default root for plan folders: the user's Documents folder, then
            // manufacturer, application name and cutting plan folder. The trailing backslash keeps
            // it a folder, so each Combine below appends a subfolder.
            var planProcessPath = Path.Combine(Environment.GetFolderPath(
                Environment.SpecialFolder.Personal),
                string.Format("{0}\\{1}\\{2}\\", ConfigHelper.Instance.Manufacturer, Resource.AppName,
                            Resource.CuttingPlanPath));
            // Each empty plan folder falls back to its own subfolder under that root. Folders that
            // are configured are kept unchanged.
            if (string.IsNullOrEmpty(_planProcessFileOriginalPath))
            {
                _planProcessFileOriginalPath = Path.Combine(planProcessPath, Resource.CuttingPlanOriginalPath);
            }
            if (string.IsNullOrEmpty(_planProcessFileWorkingPath))
            {
                _planProcessFileWorkingPath = Path.Combine(planProcessPath, Resource.CuttingPlanLaboringPath);
            }
            if (string.IsNullOrEmpty(_planProcessFileFinishPath))
            {
                _planProcessFileFinishPath = Path.Combine(planProcessPath, Resource.CuttingPlanFinishedPath);
            }
            if (string.IsNullOrEmpty(_planProcessFileTransferPath))
            {
                _planProcessFileTransferPath = Path.Combine(planProcessPath, Resource.CuttingPlanTransferPath);
            }
            if (string.IsNullOrEmpty(_planProcessFileScannerPath))
            {
                _planProcessFileScannerPath = Path.Combine(planProcessPath, Resource.CuttingPlanScannerPath);
            }

            var sawAxisSettings = SendNotificationMessageAction<SawAxisDataSettings>("GetSawAxisDataSettings");
            // These assignments go through setters and set Modified. The reset at the end of
            // InitializeProperties clears it again.
            if (sawAxisSettings != null)
            {
                SawbladeWidthAxis1 = sawAxisSettings.SawAxisLineal.Value.Value;
                SawbladeWidthAxis2 = sawAxisSettings.SawAxis1.Value.Value;
                SawbladeWidthAxis3 = sawAxisSettings.SawAxis2.Value.Value;
            }
            // The stored integers are cast to enums without a range check, so an unknown number
            // produces an undefined enum value.
            _printCountType = (PrintCount)SendNotificationMessageAction<int>("GetLabelPrintCount");
            _printTimeType = (PrintTime)SendNotificationMessageAction<int>("GetLablePrintTime");
            _toasterDelay = SendNotificationMessageAction<int>("GetToasterDelay");
            _resetTechDataToManual = SendNotificationMessageAction<bool>("GetResetTechDataToManual");
            _showErrorType = (ShowErrorType)SendNotificationMessageAction<int>("GetShowErrorMsgType");
        }

        #endregion

        #region Commands

        protected override void InitializeCommands()
        {
            base.InitializeCommands();

            // Save can run only while Modified is true. All other commands can always run.
            SaveCommand = new RelayCommand(OnSaveCommand, canExecuteSaveCommand);
            SelectLabelFileCommand = new RelayCommand(OnCommandSelectLabelFile, CanExecuteCommandSelectLabelFile);
            SelectPlanProcessOriginalPathCommand = new RelayCommand(OnCommandSelectPlanProcessOriginalPath,
                                                                    CanExecuteSelectPlanProcessOriginalPathCommand);
            SelectPlanProcessWorkingPathCommand = new RelayCommand(OnCommandSelectPlanProcessWorkingPath,
                                                                    CanExecuteSelectPlanProcessWorkingPathCommand);
            SelectPlanProcessFinishPathCommand = new RelayCommand(OnCommandSelectPlanProcessFinishPath,
                                                                    CanExecuteSelectPlanProcessFinishPathCommand);
            SelectPlanProcessTransferPathCommand = new RelayCommand(OnCommandSelectPlanProcessTransferPath,
                                                                    CanExecuteSelectPlanProcessTransferPathCommand);
            SelectPlanProcessScannerPathCommand = new RelayCommand(OnCommandSelectPlanProcessScannerPath,
                                                                    CanExecuteSelectPlanProcessScannerPathCommand);  
        }

        /// <summary>
        /// Gets RelayCommand save Settings.
        /// </summary>
        /// <value>
        /// The save command.
        /// </value>
        public ICommand SaveCommand { get; set; }

        /// <summary>
        /// Gets Selected Label Path.
        /// </summary>
        public ICommand SelectLabelFileCommand { get; set; }

        /// <summary>
        /// Gets the select plan process original path command.
        /// </summary>
        /// <value>
        /// The select plan process original path command.
        /// </value>
        public ICommand SelectPlanProcessOriginalPathCommand { get; set; }
        /// <summary>
        /// Gets the select plan process working path command.
        /// </summary>
        /// <value>
        /// The select plan process working path command.
        /// </value>
        public ICommand SelectPlanProcessWorkingPathCommand { get; set; }
        /// <summary>
        /// Gets the select plan process finish path command.
        /// </summary>
        /// <value>
        /// The select plan process finish path command.
        /// </value>
        public ICommand SelectPlanProcessFinishPathCommand { get; set; }
        /// <summary>
        /// Gets the select plan process transfer path command.
        /// </summary>
        /// <value>
        /// The select plan process transfer path command.
        /// </value>
        public ICommand SelectPlanProcessTransferPathCommand { get; set; }

        /// <summary>
        /// Gets the select plan process scanner path command.
        /// </summary>
        /// <value>
        /// The select plan process scanner path command.
        /// </value>
        public ICommand SelectPlanProcessScannerPathCommand { get; set; }        

        #endregion

        #region EventHandler

        /// <summary>
        /// The RelayCommand to save the settings method.
        /// </summary>
        private void OnSaveCommand()
        {
            // Modified is cleared first, so a save triggered from the leave dialog already counts
            // as done.
            Modified = false;
            SendNotificationMessage("SetSawbladeWidth", _sawbladeWidth);
            SendNotificationMessage("SetSawbladeOverhang", _sawbladeOverhang);
            SendNotificationMessage("SetSawbladeDiameter", _sawbladeDiameter);
            SendNotificationMessage("SetSawbladeHeight", _sawbladeHeight);
            SendNotificationMessage("SetGaugeCorrection", _gaugeCorrection);
            SendNotificationMessage("SetTrimMeasure", _trimMeasure);
            SendNotificationMessage("SetZeroPointOffset", _zeroPointOffset);
            SendNotificationMessage("SetLowerCriticalMass", _lowerCriticalMass);
            SendNotificationMessage("SetUpperCriticalMass", _upperCriticalMass);
            SendNotificationMessage("SetChippingEnabled", _chippingEnabled);
            SendNotificationMessage("SetTensionfreeType", _tensionfreeType);
            SendNotificationMessage("SetMaxRestTensionfree", _maxRestTensionfree);
            SendNotificationMessage("SetNumberPlatesOverEachOther", _numberPlatesOverEachOther);
            SendNotificationMessage("SetNumberPlatesSideBySide", _numberPlatesSideBySide);
            SendNotificationMessage("SetTensionCutOut", _tensionCutOut);
            SendNotificationMessage("SetEdgeForTensionfreeImersion", _edgeForTensionfreeImersion);
            SendNotificationMessage("SetScoringDepth", _scoringDepth);
            SendNotificationMessage("SetCuttingOverlap", _cuttingOverlap);
            SendNotificationMessage("SetCuttingHeightController", _cuttingHeightController);
            SendNotificationMessage("SetUnitIsMillimeter", _unitIsMillimeter);
            SendNotificationMessage("SetCutPlansSetZeroPoint", _cutPlansSetZeroPoint);
            SendNotificationMessage("SetCutPlansRemainingPieceBack", _cutPlansRemainingPieceBack);
            SendNotificationMessage("SetNotConfirm", _notConfirm);
            SendNotificationMessage("SetPrinterEnable", _printerEnable);
            SendNotificationMessage("SetOptimizerEnable", _optimizerEnable);
            SendNotificationMessage("SetOrderOfStripProcessing", _orderOfStripProcessing);
            SendNotificationMessage("SetOrderOfCrossheadProcessing", _orderOfHeadProcessing);
            SendNotificationMessage("SetShowSizer", _showSizer);
            SendNotificationMessage("SetStripeStacking", _stripeStackingEnabled);
            SendNotificationMessage("SetTrimAfterCut", _trimAfterCut);
            SendNotificationMessage("SetNotePlateSize", _notePlateSize);
            SendNotificationMessage("SetIpAddress", _ipAddress);
            SendNotificationMessage("SetIpPort", _ipPort);
            SendNotificationMessage("SetAutomaticJumpToNextPlan", _automaticallyJumpToNextPlan);
            // The template path is always saved as the remainder label file, even when it was
            // loaded from the label layout fallback.
            SendNotificationMessage("SetRemainderLabelFilePathName", _printerTemplatePath);
            SendNotificationMessage("SetPlanProcessFileOriginalFolder", _planProcessFileOriginalPath);
            SendNotificationMessage("SetPlanProcessFileWorkingFolder", _planProcessFileWorkingPath);
            SendNotificationMessage("SetPlanProcessFileFinishedFolder", _planProcessFileFinishPath);
            SendNotificationMessage("SetPlanProcessFileTransferFolder", _planProcessFileTransferPath);
            SendNotificationMessage("SetPlanProcessFileScannerFolder", _planProcessFileScannerPath);
            SendNotificationMessage("SetMaximumUndefinedRest", _planProcessMaxUndefinedRest);
            SendNotificationMessage("SetMaximumWeight", _planProcessMaxPackageWeight);
            SendNotificationMessage("SetMaterialDensity", _planProcessMaterialDensity);
            SendNotificationMessage("SetLabelPrintCount", (int)_printCountType);
            SendNotificationMessage("SetLabelPrintTime", (int)_printTimeType);
            SendNotificationMessage("SetPlanCopyEnable", _plancopyEnable);
            SendNotificationMessage("SetMinimumWidthForAutoTurnTable", _minimumWidthForAutoTurnTable);
            SendNotificationMessage("SetWasteFlapWidth", _wasteFlapWidth);
            SendNotificationMessage("SetDestackingConveyorWidth", _destackingConveyorWidth);
            SendNotificationMessage("SetWasteShreddingActive", _wasteShreddingActive);
            SendNotificationMessage("SetForceTrimming", _forceTrimming);
            SendNotificationMessage("SetToasterDelay", _toasterDelay);
            SendNotificationMessage("SetResetTechDataToManual", _resetTechDataToManual);
            SendNotificationMessage("SetShowErrorMsgType", (int)_showErrorType);
            // An empty delimiter is replaced with the default before sending, and that default is
            // kept in the field. A loaded non-empty delimiter is passed through unchanged.
            if (_planProcessFileDelimiter.IsNullOrEmpty())
            {
                _planProcessFileDelimiter = "§§";
            }
            SendNotificationMessage("SetPlanProcessFileDelimiter", _planProcessFileDelimiter);

            // The axis widths are written into the settings object returned for the query. No
            // separate Set message is sent for them.
            var sawAxisSettings = SendNotificationMessageAction<SawAxisDataSettings>("GetSawAxisDataSettings");
            if (sawAxisSettings != null)
            {
                sawAxisSettings.SawAxisLineal.Value.Value = SawbladeWidthAxis1;
                sawAxisSettings.SawAxis1.Value.Value = SawbladeWidthAxis2;
                sawAxisSettings.SawAxis2.Value.Value = SawbladeWidthAxis3;
            }
            // This is sent last, so all Set messages above, including the axis values, come before
            // the request to persist.
            Messenger.Default.Send(new NotificationMessage("SaveSettings"));
        }

        private bool canExecuteSaveCommand()
        {
            // Save stays disabled until some setting has been edited.
            return Modified;
        }

        /// <summary>
        /// Called when on Command Select Label File.
        /// </summary>
        private void OnCommandSelectLabelFile()
        {
            // Without the dialog service the command does nothing.
            if (LabelSetupDialogService != null)
            {
                // The dialog starts in the folder of the current template when it is valid.
                // Otherwise it starts in a fixed temp folder.
                var oldpath = FileLabelProvider.ValidFileInfo ? FileLabelProvider.Directory.FullName : "c:\\temp";

                string path = LabelSetupDialogService.GetNameOfFileToOpen(Phrase2String.GetString(LabelPrinterFileFilter), oldpath);
                // An empty result means the dialog was cancelled, and the current template is
                // kept.
                if (string.IsNullOrEmpty(path)) return;

                // The provider is re-initialized before the name is read, so the name belongs to
                // the newly chosen file.
                FileLabelProvider.Init(path);
                PrinterTemplatePath = path;
                PrinterTemplateName = FileLabelProvider.Name;
            }
        }
        // Can select the File?
        private bool CanExecuteCommandSelectLabelFile() { return true; }

        /// <summary>
        /// Called when on Command Select PlanProcess Original Path.
        /// </summary>
        private void OnCommandSelectPlanProcessOriginalPath()
        {
            if (FolderDialogService != null)
            {
                // The browser starts at the current folder, or at the drive root when none is set.
                var oldpath = _planProcessFileOriginalPath.IsNullOrEmpty() ? "C:\\" : _planProcessFileOriginalPath;

                string path = FolderDialogService.OpenFolderBrowserDialog(Phrase2String.GetString(OriginalPlanProcessPath), oldpath);
                // A cancelled dialog returns empty and leaves the folder unchanged. Assigning
                // through the property marks the page modified.
                if (string.IsNullOrEmpty(path)) return;
                PlanProcessFileOriginalPath = path;
            }
        }

        // Can select the File?
        private bool CanExecuteSelectPlanProcessOriginalPathCommand() { return true; }

        /// <summary>
        /// Called when on Command Select PlanProcess Working Path.
        /// </summary>
        private void OnCommandSelectPlanProcessWorkingPath()
        {
            if (FolderDialogService != null)
            {
                // The browser starts at the current folder, or at the drive root when none is set.
                var oldpath = _planProcessFileWorkingPath.IsNullOrEmpty() ? "C:\\" : _planProcessFileWorkingPath;

                string path = FolderDialogService.OpenFolderBrowserDialog(Phrase2String.GetString(WorkingPlanProcessPath), oldpath);
                // Cancelling keeps the current working folder.
                if (string.IsNullOrEmpty(path)) return;
                PlanProcessFileWorkingPath = path;
            }
        }

        // Can select the File?
        private bool CanExecuteSelectPlanProcessWorkingPathCommand() { return true; }

        /// <summary>
        /// Called when on Command Select PlanProcess Finish Path.
        /// </summary>
        private void OnCommandSelectPlanProcessFinishPath()
        {
            if (FolderDialogService != null)
            {
                // The browser starts at the current folder, or at the drive root when none is set.
                var oldpath = _planProcessFileFinishPath.IsNullOrEmpty() ? "C:\\" : _planProcessFileFinishPath;

                string path = FolderDialogService.OpenFolderBrowserDialog(Phrase2String.GetString(FinishPlanProcessPath), oldpath);
                // Cancelling keeps the current finish folder.
                if (string.IsNullOrEmpty(path)) return;
                PlanProcessFileFinishPath = path;
            }
        }

        // Can select the File?
        private bool CanExecuteSelectPlanProcessFinishPathCommand() { return true; }

        /// <summary>
        /// Called when on Command Select PlanProcess Transfer Path.
        /// </summary>
        private void OnCommandSelectPlanProcessTransferPath()
        {
            if (FolderDialogService != null)
            {
                // The browser starts at the current folder, or at the drive root when none is set.
                var oldpath = _planProcessFileTransferPath.IsNullOrEmpty() ? "C:\\" : _planProcessFileTransferPath;

                string path = FolderDialogService.OpenFolderBrowserDialog(Phrase2String.GetString(TransferPlanProcessPath), oldpath);
                // Cancelling keeps the current transfer folder.
                if (string.IsNullOrEmpty(path)) return;
                PlanProcessFileTransferPath = path;
            }
        }

        // Can select the File?
        private bool CanExecuteSelectPlanProcessTransferPathCommand() { return true; }

        /// <summary>
        /// Called when on Command Select PlanProcess Scanner Path.
        /// </summary>
        private void OnCommandSelectPlanProcessScannerPath()
        {
            if (FolderDialogService != null)
            {
                // The browser starts at the current folder, or at the drive root when none is set.
                var oldpath = _planProcessFileScannerPath.IsNullOrEmpty() ? "C:\\" : _planProcessFileScannerPath;

                string path = FolderDialogService.OpenFolderBrowserDialog(Phrase2String.GetString(ScannerPlanProcessPath), oldpath);
                // Cancelling keeps the current scanner folder.
                if (string.IsNullOrEmpty(path)) return;
                PlanProcessFileScannerPath = path;
            }
        }

        // Can select the File?
        private bool CanExecuteSelectPlanProcessScannerPathCommand() { return true; }        

        #endregion

        private int _tabIndex;
        /// <summary>
        /// Gets or sets the tab index.
        /// </summary>
        /// <value>
        /// The tab index.
        /// </value>
        public int TabIndex
        {
            // Every read advances the counter. After setting the value to 0, successive reads
            // return 1, 2, 3 and so on, so each bound control gets the next tab position. Reading
            // it in a debugger or from extra code also consumes numbers.
            get { _tabIndex++; return _tabIndex; }
            // Resetting the value sets the starting point for the next sequence of reads.
            set { _tabIndex = value; }
        }

        #region Setup Values

        private bool _labelPrintTemplateEnable;
        /// <summary>
        /// Activation of Label Printer Template
        /// </summary>
        public bool LabelPrintTemplateEnable
        {
            get { return _labelPrintTemplateEnable; }
            set
            {
                _labelPrintTemplateEnable = value;
                OnPropertyChanged("LabelPrintTemplateEnable");
            }
        }

        private bool _stripeStackingEnabled;
        /// <summary>
        /// Gets or sets a value indicating whether the stripe stacking mode is active.
        /// </summary>
        /// <value>
        /// <c>true</c> if stripe stacking enabled; otherwise, <c>false</c>.
        /// </value>
        public bool StripeStackingEnabled
        {
            get { return _stripeStackingEnabled; }
            set
            {
                _stripeStackingEnabled = value;
                OnPropertyChanged("StripeStackingEnabled");
                Modified = true;
            }
        }

        private double _sawbladeWidth;
        /// <summary>
        /// Gets or sets the width of the saw blade.
        /// </summary>
        /// <value>
        /// The width of the saw blade.
        /// </value>
        public double SawbladeWidth
        {
            get { return _sawbladeWidth; }
            set
            {
                // Double.Equals is an exact comparison. A value that differs only in the last
                // digit still counts as a change.
                if (_sawbladeWidth.Equals(value))
                {
                    return;
                }

                _sawbladeWidth = value;
                OnPropertyChanged("SawbladeWidth");
                Modified = true;
            }
        }

        private double _sawbladeOverhang;
        /// <summary>
        /// Gets or sets the saw blade overhang.
        /// </summary>
        /// <value>
        /// The saw blade overhang.
        /// </value>
        public double SawbladeOverhang
        {
            get { return _sawbladeOverhang; }
            set
            {
                if (_sawbladeOverhang.Equals(value))
                {
                    return;
                }

                _sawbladeOverhang = value;
                OnPropertyChanged("SawbladeOverhang");
                Modified = true;
            }
        }

        private double _sawbladeDiameter;
        /// <summary>
        /// Gets or sets the saw blade diameter.
        /// </summary>
        /// <value>
        /// The saw blade diameter.
        /// </value>
        public double SawbladeDiameter
        {
            get { return _sawbladeDiameter; }
            set
            {
                // An unchanged diameter returns before recalibration, so re-entering the same
                // value never moves the overhang.
                if (_sawbladeDiameter.Equals(value))
                {
                    return;
                }
                // This must run before _sawbladeDiameter is overwritten, because the calculation
                // needs the old diameter as initValue and the new one as actualValue.
                CalibrateSawbladeOverhangCalculate(_sawbladeDiameter, value);
                _sawbladeDiameter = value;
                OnPropertyChanged("SawbladeDiameter");
                Modified = true;
            }
        }

        private double _calculatedCalibrateMass;
        /// <summary>
        /// Gets or sets the calibrated saw blade diameter.
        /// </summary>
        /// <value>
        /// The calibrated saw blade diameter.
        /// </value>
        public double CalculatedCalibrateMass
        {
            get { return _calculatedCalibrateMass; }
            set
            {
                if (_calculatedCalibrateMass.Equals(value))
                {
                    return;
                }

                // This is the blade diameter that the last calibration was computed for. It is
                // shown for reference.
                _calculatedCalibrateMass = value;
                OnPropertyChanged("CalculatedCalibrateMass");
                Modified = true;
            }
        }

        private double _currentCalibrateMass;
        public double CurrentCalibrateMass
        {
            // This is the overhang calibration base from the maintenance settings. It changes only
            // on load or recalibration, so it never sets Modified.
            get { return _currentCalibrateMass; }
            set
            {
                if (_currentCalibrateMass.Equals(value))
                {
                    return;
                }

                _currentCalibrateMass = value;
                OnPropertyChanged("CurrentCalibrateMass");
            }
        }

        private double _sawbladeHeight;
        /// <summary>
        /// Gets or sets the saw blade height.
        /// </summary>
        /// <value>
        /// The saw blade height.
        /// </value>
        public double SawbladeHeight
        {
            get { return _sawbladeHeight; }
            set
            {
                if (_sawbladeHeight.Equals(value))
                {
                    return;
                }

                _sawbladeHeight = value;
                OnPropertyChanged("SawbladeHeight");
                Modified = true;
            }
        }

        private double _gaugeCorrection;
        /// <summary>
        /// Gets or sets the gauge correction.
        /// </summary>
        /// <value>
        /// The gauge correction.
        /// </value>
        public double GaugeCorrection
        {
            get { return _gaugeCorrection; }
            set
            {
                if (_gaugeCorrection.Equals(value))
                {
                    return;
                }

                _gaugeCorrection = value;
                OnPropertyChanged("GaugeCorrection");
                Modified = true;
            }
        }

        private double _trimMeasure;
        /// <summary>
        /// Gets or sets the trim measurement.
        /// </summary>
        /// <value>
        /// The trim measurement.
        /// </value>
        public double TrimMeasure
        {
            get { return _trimMeasure; }
            set
            {
                if (_trimMeasure.Equals(value))
                {
                    return;
                }

                _trimMeasure = value;
                OnPropertyChanged("TrimMeasure");
                Modified = true;
            }
        }

        private double _zeroPointOffset;
        /// <summary>
        /// Gets or sets the zero point offset.
        /// </summary>
        /// <value>
        /// The zero point offset.
        /// </value>
        public double ZeroPointOffset
        {
            get { return _zeroPointOffset; }
            set
            {
                if (_zeroPointOffset.Equals(value))
                {
                    return;
                }

                _zeroPointOffset = value;
                OnPropertyChanged("ZeroPointOffset");
                Modified = true;
            }
        }

        private double _lowerCriticalMass;
        /// <summary>
        /// Gets or sets the lower critical mass.
        /// </summary>
        /// <value>
        /// The lower critical mass.
        /// </value>
        public double LowerCriticalMass
        {
            get { return _lowerCriticalMass; }
            set
            {
                if (_lowerCriticalMass.Equals(value))
                {
                    return;
                }

                _lowerCriticalMass = value;
                OnPropertyChanged("LowerCriticalMass");
                Modified = true;
            }
        }

        private double _upperCriticalMass;
        /// <summary>
        /// Gets or sets the upper critical mass.
        /// </summary>
        /// <value>
        /// The upper critical mass.
        /// </value>
        public double UpperCriticalMass
        {
            get { return _upperCriticalMass; }
            set
            {
                if (_upperCriticalMass.Equals(value))
                {
                    return;
                }

                _upperCriticalMass = value;
                OnPropertyChanged("UpperCriticalMass");
                Modified = true;
            }
        }

        private double _maxRestTensionfree;
        /// <summary>
        /// Gets or sets the tensionfree mode activation rest size.
        /// </summary>
        /// <value>
        /// The max rest tensionfree.
        /// </value>
        public double MaxRestTensionfree
        {
            get { return _maxRestTensionfree; }
            set
            {
                if (_maxRestTensionfree.Equals(value))
                {
                    return;
                }

                _maxRestTensionfree = value;
                OnPropertyChanged("MaxRestTensionfree");
                Modified = true;
            }
        }

        private double _edgeForTensionfreeImersion;
        /// <summary>
        /// Gets or sets the immersion mode edge.
        /// </summary>
        /// <value>
        /// The edge for tensionfree immersion.
        /// </value>
        public double EdgeForTensionfreeImersion
        {
            get { return _edgeForTensionfreeImersion; }
            set
            {
                if (_edgeForTensionfreeImersion.Equals(value))
                {
                    return;
                }

                _edgeForTensionfreeImersion = value;
                OnPropertyChanged("EdgeForTensionfreeImersion");
                Modified = true;
            }
        }

        private bool _chippingEnabled;
        /// <summary>
        /// Gets or sets a value indicating whether [chipping enabled].
        /// </summary>
        /// <value>
        /// <c>true</c> if [chipping enabled]; otherwise, <c>false</c>.
        /// </value>
        public bool ChippingEnabled
        {
            get { return _chippingEnabled; }
            set
            {
                if (_chippingEnabled.Equals(value))
                {
                    return;
                }

                _chippingEnabled = value;
                // Turning chipping on forces the remaining piece to be returned and disables that
                // option. Turning it off re-enables it but leaves the current value as it is.
                if (_chippingEnabled == true)
                {
                    CutPlansRemainingPieceBack = true;
                    CutPlansRemainingPieceBackEnabled = false;
                }
                else
                {
                    CutPlansRemainingPieceBackEnabled = true;
                }
                OnPropertyChanged("ChippingEnabled");
                Modified = true;
            }
        }

        private bool _tensionfreeType;
        /// <summary>
        /// Gets or sets a value indicating whether [tensionfree type].
        /// </summary>
        /// <value>
        /// <c>true</c> if [tensionfree type]; otherwise, <c>false</c>.
        /// </value>
        public bool TensionfreeType
        {
            get { return _tensionfreeType; }
            set
            {
                if (_tensionfreeType.Equals(value))
                {
                    return;
                }

                _tensionfreeType = value;
                OnPropertyChanged("TensionfreeType");
                Modified = true;
            }
        }

        private bool _cuttingHeightController;
        /// <summary>
        /// Gets or sets a value indicating whether [cutting height controller].
        /// </summary>
        /// <value>
        /// <c>true</c> if [cutting height controller]; otherwise, <c>false</c>.
        /// </value>
        public bool CuttingHeightController
        {
            get { return _cuttingHeightController; }
            set
            {
                if (_cuttingHeightController.Equals(value))
                {
                    return;
                }

                _cuttingHeightController = value;
                // Without an imported workflow service, only the local value changes.
                if (WorkFlowService != null)
                {
                    // The cutting height mode goes to the workflow service immediately as 1 for on
                    // and 0 for off, before Save. The Save command sends it again as a setting.
                    WorkFlowService.SetParamCuttingHeight(_cuttingHeightController ? 1 : 0);
                }
                OnPropertyChanged("CuttingHeightController");
                Modified = true;
            }
        }

        private bool _unitIsMillimeter;
        /// <summary>
        /// Gets or sets a value indicating whether [unit is millimeter].
        /// </summary>
        /// <value>
        /// <c>true</c> if [unit is millimeter]; otherwise, <c>false</c>.
        /// </value>
        public bool UnitIsMillimeter
        {
            get { return _unitIsMillimeter; }
            set
            {
                if (_unitIsMillimeter.Equals(value))
                {
                    return;
                }

                _unitIsMillimeter = value;
                // Keeps the display units in step with the millimeter flag the moment it changes.
                CurrentMeasureUnitType = value
                                       ? MeasureUnitType.Metric
                                       : MeasureUnitType.Imperial;
                OnPropertyChanged("UnitIsMillimeter");
                Modified = true;
            }
        }

        private MeasureUnitType _currentMeasureUnitType;
        /// <summary>
        /// Gets or sets the type of the current measure unit.
        /// </summary>
        /// <value>
        /// The type of the current measure unit.
        /// </value>
        public MeasureUnitType CurrentMeasureUnitType
        {
            get { return _currentMeasureUnitType; }
            set
            {
                // There is no equality check, so every assignment, including the one during
                // initialization, sets Modified. InitializeProperties resets it afterwards.
                _currentMeasureUnitType = value;
                // Both units come from the same MeasureUnits entry. The saw-blade unit then gets
                // its own decimal places: 4 for imperial and 2 for metric.
                CurrentMeasureUnit = MeasureUnits[value];
                CurrentMeasureUnitSawBlade = MeasureUnits[value];
                if (CurrentMeasureUnitType == MeasureUnitType.Imperial)
                {
                    CurrentMeasureUnitSawBlade.ADP = 4;
                }
                else if (CurrentMeasureUnitType == MeasureUnitType.Metric)
                {
                    CurrentMeasureUnitSawBlade.ADP = 2;
                }

                OnPropertyChanged("CurrentMeasureUnitType");
                Modified = true;
            }
        }

        private MeasureUnits _measureUnits = new MeasureUnits();
        /// <summary>
        /// Gets or sets the measure units.
        /// </summary>
        /// <value>
        /// The measure units.
        /// </value>
        public MeasureUnits MeasureUnits
        {
            get { return _measureUnits; }
            set
            {
                if (_measureUnits.Equals(value))
                {
                    return;
                }

                _measureUnits = value;
                OnPropertyChanged("MeasureUnits");
                Modified = true;
            }
        }

        private MeasureUnit _currentMeasureUnit;
        /// <summary>
        /// Gets or sets the current measure unit.
        /// </summary>
        /// <value>
        /// The current measure unit.
        /// </value>
        public MeasureUnit CurrentMeasureUnit
        {
            get { return _currentMeasureUnit; }
            set
            {
                // A null unit is ignored, so the previous unit stays shown.
                if (value == null)
                {
                    return;
                }

                _currentMeasureUnit = value;
                OnPropertyChanged("CurrentMeasureUnit");
            }
        }

        private MeasureUnit _currentMeasureUnitSawBlade;
        /// <summary>
        /// Gets or sets the current measure unit saw blade.
        /// </summary>
        /// <value>
        /// The current measure unit saw blade.
        /// </value>
        public MeasureUnit CurrentMeasureUnitSawBlade
        {
            get { return _currentMeasureUnitSawBlade; }
            set
            {
                // A null unit is ignored, so the previous saw-blade unit stays shown.
                if (value == null)
                {
                    return;
                }

                _currentMeasureUnitSawBlade = value;
                OnPropertyChanged("CurrentMeasureUnitSawBlade");
            }
        }

        private bool _cutPlansSetZeroPoint;
        /// <summary>
        /// Gets or sets a value indicating whether [cut plans set zero point].
        /// </summary>
        /// <value>
        /// <c>true</c> if [cut plans set zero point]; otherwise, <c>false</c>.
        /// </value>
        public bool CutPlansSetZeroPoint
        {
            // The backing field holds the inverse of what the view binds to. The getter returns
            // the negation, and the setter compares and stores the negation. Load and save send
            // the raw field, so the stored value keeps the inverse meaning.
            get { return !_cutPlansSetZeroPoint; }
            set
            {
                // The comparison is against the negated value to match the inverted storage. For
                // example, binding true stores false, and binding true again returns early.
                if (_cutPlansSetZeroPoint.Equals(!value))
                {
                    return;
                }

                _cutPlansSetZeroPoint = !value;
                OnPropertyChanged("CutPlansSetZeroPoint");
                Modified = true;
            }
        }

        private bool _cutPlansRemainingPieceBack;
        /// <summary>
        /// Gets or sets a value indicating whether [cut plans remaining piece back].
        /// </summary>
        /// <value>
        /// <c>true</c> if [cut plans remaining piece back]; otherwise, <c>false</c>.
        /// </value>
        public bool CutPlansRemainingPieceBack
        {
            get { return _cutPlansRemainingPieceBack; }
            set
            {
                // While chipping is enabled, returning the remaining piece is forced on. An
                // attempt to set false becomes true and then hits the equality check.
                if (ChippingEnabled) value = true;
                if (_cutPlansRemainingPieceBack.Equals(value))
                {
                    return;
                }

                _cutPlansRemainingPieceBack = value;
                OnPropertyChanged("CutPlansRemainingPieceBack");
                Modified = true;
            }
        }

        private double _numberPlatesSideBySide;
        /// <summary>
        /// Gets or sets the number plates side by side.
        /// </summary>
        /// <value>
        /// The number plates side by side.
        /// </value>
        public double NumberPlatesSideBySide
        {
            get { return _numberPlatesSideBySide; }
            set
            {
                if (_numberPlatesSideBySide.Equals(value))
                {
                    return;
                }

                _numberPlatesSideBySide = value;
                OnPropertyChanged("NumberPlatesSideBySide");
                Modified = true;
            }
        }

        private double _numberPlatesOverEachOther;
        /// <summary>
        /// Gets or sets the number plates over each other.
        /// </summary>
        /// <value>
        /// The number plates over each other.
        /// </value>
        public double NumberPlatesOverEachOther
        {
            get { return _numberPlatesOverEachOther; }
            set
            {
                if (_numberPlatesOverEachOther.Equals(value))
                {
                    return;
                }

                _numberPlatesOverEachOther = value;
                OnPropertyChanged("NumberPlatesOverEachOther");
                Modified = true;
            }
        }

        private double _scoringDepth;
        /// <summary>
        /// Gets or sets the scoring depth.
        /// </summary>
        /// <value>
        /// The scoring depth.
        /// </value>
        public double ScoringDepth
        {
            get { return _scoringDepth; }
            set
            {
                if (_scoringDepth.Equals(value))
                {
                    return;
                }

                _scoringDepth = value;
                OnPropertyChanged("ScoringDepth");
                Modified = true;
            }
        }

        private double _cuttingOverlap;
        /// <summary>
        /// Gets or sets the cutting overlap.
        /// </summary>
        /// <value>
        /// The cutting overlap.
        /// </value>
        public double CuttingOverlap
        {
            get { return _cuttingOverlap; }
            set
            {
                if (_cuttingOverlap.Equals(value))
                {
                    return;
                }

                _cuttingOverlap = value;
                OnPropertyChanged("CuttingOverlap");
                Modified = true;
            }
        }

        private bool _notConfirm;
        /// <summary>
        /// Gets or sets a value indicating whether [not confirm].
        /// </summary>
        /// <value>
        /// <c>true</c> if [not confirm]; otherwise, <c>false</c>.
        /// </value>
        public bool NotConfirm
        {
            get { return _notConfirm; }
            set
            {
                if (_notConfirm.Equals(value))
                {
                    return;
                }

                _notConfirm = value;
                OnPropertyChanged("NotConfirm");
                Modified = true;
            }
        }

        private bool _printerEnable;
        /// <summary>
        /// Gets or sets a value indicating whether [printer enable].
        /// </summary>
        /// <value>
        /// <c>true</c> if [printer enable]; otherwise, <c>false</c>.
        /// </value>
        public bool PrinterEnable
        {
            get { return _printerEnable; }
            set
            {
                if (_printerEnable.Equals(value))
                {
                    return;
                }

                _printerEnable = value;
                OnPropertyChanged("PrinterEnable");
                Modified = true;
            }
        }

        private bool _showSizer;
        /// <summary>
        /// Gets or sets a value indicating whether [show sizer].
        /// </summary>
        /// <value>
        /// <c>true</c> if [show sizer]; otherwise, <c>false</c>.
        /// </value>
        public bool ShowSizer
        {
            get { return _showSizer; }
            set
            {
                if (_showSizer.Equals(value))
                {
                    return;
                }

                _showSizer = value;
                OnPropertyChanged("ShowSizer");
                Modified = true;
            }
        }

        private bool _optimizerEnable;
        /// <summary>
        /// Gets or sets a value indicating whether [optimizer enable].
        /// </summary>
        /// <value>
        /// <c>true</c> if [optimizer enable]; otherwise, <c>false</c>.
        /// </value>
        public bool OptimizerEnable
        {
            get { return _optimizerEnable; }
            set
            {
                if (_optimizerEnable.Equals(value))
                {
                    return;
                }

                _optimizerEnable = value;
                OnPropertyChanged("OptimizerEnable");
                Modified = true;
            }
        }

        private bool _orderOfStripProcessing;
        /// <summary>
        /// Gets or sets a value indicating whether [order of strip processing].
        /// </summary>
        /// <value>
        /// <c>true</c> if [order of strip processing]; otherwise, <c>false</c>.
        /// </value>
        public bool OrderOfStripProcessing
        {
            get { return _orderOfStripProcessing; }
            set
            {
                if (_orderOfStripProcessing.Equals(value))
                {
                    return;
                }

                _orderOfStripProcessing = value;
                OnPropertyChanged("OrderOfStripProcessing");
                Modified = true;
            }
        }

        private bool _orderOfHeadProcessing;
        /// <summary>
        /// Gets or sets a value indicating whether [order of head processing].
        /// </summary>
        /// <value>
        /// <c>true</c> if [order of head processing]; otherwise, <c>false</c>.
        /// </value>
        public bool OrderOfHeadProcessing
        {
            get { return _orderOfHeadProcessing; }
            set
            {
                if (_orderOfHeadProcessing.Equals(value))
                {
                    return;
                }

                _orderOfHeadProcessing = value;
                OnPropertyChanged("OrderOfHeadProcessing");
                Modified = true;
            }
        }

        private double _tensionCutOut;
        /// <summary>
        /// Gets or sets the tension cut out.
        /// </summary>
        /// <value>
        /// The tension cut out.
        /// </value>
        public double TensionCutOut
        {
            get { return _tensionCutOut; }
            set
            {
                if (_tensionCutOut.Equals(value))
                {
                    return;
                }

                _tensionCutOut = value;
                OnPropertyChanged("TensionCutOut");
                Modified = true;
            }
        }

        private string _ipAddress;
        /// <summary>
        /// Gets or sets the ip address.
        /// </summary>
        /// <value>
        /// The ip address.
        /// </value>
        public string IPAddress
        {
            get { return _ipAddress; }
            set
            {
                // String comparison is by value, so retyping the same address does not mark the
                // page modified.
                if (_ipAddress == value)
                {
                    return;
                }

                _ipAddress = value;
                OnPropertyChanged("IPAddress");
                Modified = true;
            }
        }

        private int _ipPort;
        /// <summary>
        /// Gets or sets the ip port.
        /// </summary>
        /// <value>
        /// The ip port.
        /// </value>
        public int IPPort
        {
            get { return _ipPort; }
            set
            {
                if (_ipPort == value)
                {
                    return;
                }

                _ipPort = value;
                OnPropertyChanged("IPPort");
                Modified = true;
            }
        }       

        private string _planProcessFileOriginalPath;
        /// <summary>
        /// Gets or sets the plan process file original folder.
        /// </summary>
        /// <value>
        /// The plan process file original folder.
        /// </value>
        public string PlanProcessFileOriginalPath
        {
            get { return _planProcessFileOriginalPath; }
            set
            {
                if (_planProcessFileOriginalPath == value)
                {
                    return;
                }
                _planProcessFileOriginalPath = value;
                OnPropertyChanged("PlanProcessFileOriginalPath");
                Modified = true;
            }
        }

        private string _planProcessFileWorkingPath;
        /// <summary>
        /// Gets or sets the plan process file working folder.
        /// </summary>
        /// <value>
        /// The plan process file working folder.
        /// </value>
        public string PlanProcessFileWorkingPath
        {
            get { return _planProcessFileWorkingPath; }
            set
            {
                if (_planProcessFileWorkingPath == value)
                {
                    return;
                }
                _planProcessFileWorkingPath = value;
                OnPropertyChanged("PlanProcessFileWorkingPath");
                Modified = true;
            }
        }

        private string _planProcessFileFinishPath;
        /// <summary>
        /// Gets or sets the plan process file folder.
        /// </summary>
        /// <value>
        /// The plan process file folder.
        /// </value>
        public string PlanProcessFileFinishPath
        {
            get { return _planProcessFileFinishPath; }
            set
            {
                if (_planProcessFileFinishPath == value)
                {
                    return;
                }
                _planProcessFileFinishPath = value;
                OnPropertyChanged("PlanProcessFileFinishPath");
                Modified = true;
            }
        }

        private string _planProcessFileTransferPath;
        /// <summary>
        /// Gets or sets the plan process file transfer folder.
        /// </summary>
        /// <value>
        /// The plan process file transfer folder.
        /// </value>
        public string PlanProcessFileTransferPath
        {
            get { return _planProcessFileTransferPath; }
            set
            {
                if (_planProcessFileTransferPath == value)
                {
                    return;
                }
                _planProcessFileTransferPath = value;
                OnPropertyChanged("PlanProcessFileTransferPath");
                Modified = true;
            }
        }

        private string _planProcessFileScannerPath;
        /// <summary>
        /// Gets or sets the plan process file scanner folder.
        /// </summary>
        /// <value>
        /// The plan process file scanner folder.
        /// </value>
        public string PlanProcessFileScannerPath
        {
            get { return _planProcessFileScannerPath; }
            set
            {
                if (_planProcessFileScannerPath == value)
                {
                    return;
                }
                _planProcessFileScannerPath = value;
                OnPropertyChanged("PlanProcessFileScannerPath");
                Modified = true;
            }
        }

        private string _planProcessFileDelimiter;
        public string PlanProcessFileDelimiter
        {
            get { return _planProcessFileDelimiter; }
            set
            {
                // An empty delimiter is allowed here. Save replaces it with the default.
                if (_planProcessFileDelimiter == value) return;
                _planProcessFileDelimiter = value;
                OnPropertyChanged("PlanProcessFileDelimiter");
                Modified = true;
            }
        }

        private string _printerTemplatePath;
        /// <summary>
        /// Gets or sets the printer template path.
        /// </summary>
        /// <value>
        /// The printer template path.
        /// </value>
        public string PrinterTemplatePath
        {
            get { return _printerTemplatePath; }
            set
            {
                // The same path set again, for example after choosing the same file, does not mark
                // the page modified.
                if (_printerTemplatePath == value)
                {
                    return;
                }
                _printerTemplatePath = value;
                OnPropertyChanged("PrinterTemplatePath");
                Modified = true;
            }
        }

        private string _printerTemplateName;
        /// <summary>
        /// Gets or sets the name of the printer template.
        /// </summary>
        /// <value>
        /// The name of the printer template.
        /// </value>
        public string PrinterTemplateName
        {
            get { return _printerTemplateName; }
            set
            {
                if (_printerTemplateName == value)
                {
                    return;
                }
                _printerTemplateName = value;
                // The name is derived from the template path, which already marks the change, so
                // this setter does not set Modified.
                OnPropertyChanged("PrinterTemplateName");
            }
        }

        private bool _modified;
        /// <summary>
        /// Gets or sets a value indicating whether [modified].
        /// </summary>
        /// <value>
        /// <c>true</c> if [modified]; otherwise, <c>false</c>.
        /// </value>
        public bool Modified
        {
            get { return _modified; }
            set
            {
                // There is no equality check, so every assignment raises the notification. Save
                // availability and the leave prompt both read this flag.
                _modified = value;
                OnPropertyChanged("Modified");
            }
        }

        private bool _trimAfterCut;
        /// <summary>
        /// Gets or sets a value indicating whether [trim after cut].
        /// </summary>
        /// <value>
        /// <c>true</c> if [trim after cut]; otherwise, <c>false</c>.
        /// </value>
        public bool TrimAfterCut
        {
            get { return _trimAfterCut; }
            set
            {
                // There is no equality check, so assigning the same value still marks the page
                // modified.
                _trimAfterCut = value;
                OnPropertyChanged("TrimAfterCut");
                Modified = true;
            }
        }

        private bool _notePlateSize;
        /// <summary>
        /// Gets or sets a value indicating whether [note plateize].
        /// </summary>
        /// <value>
        /// <c>true</c> if [note plateize]; otherwise, <c>false</c>.
        /// </value>
        public bool NotePlateSize
        {
            get { return _notePlateSize; }
            set
            {
                // There is no equality check, so assigning the same value still marks the page
                // modified.
                _notePlateSize = value;
                OnPropertyChanged("NotePlateSize");
                Modified = true;
            }
        }

        private bool _automaticallyJumpToNextPlan;
        /// <summary>
        /// Gets or sets a value indicating whether [automatically jump to next plan].
        /// </summary>
        /// <value>
        /// <c>true</c> if [automatically jump to next plan]; otherwise, <c>false</c>.
        /// </value>
        public bool AutomaticallyJumpToNextPlan
        {
            get { return _automaticallyJumpToNextPlan; }
            set
            {
                // There is no equality check, so assigning the same value still marks the page
                // modified.
                _automaticallyJumpToNextPlan = value;
                OnPropertyChanged("AutomaticallyJumpToNextPlan");
                Modified = true;
            }
        }

        private bool _automaticPlanProcess;
        /// <summary>
        /// Gets or sets a value indicating whether [Automatic Plan Processing].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [Automatic Plan Processing]; otherwise, <c>false</c>.
        /// </value>
        public bool AutomaticPlanProcess
        {
            // This is a machine capability read at load and never saved. It does not mark the page
            // modified.
            get { return _automaticPlanProcess; }
            set
            {
                _automaticPlanProcess = value;
                OnPropertyChanged("AutomaticPlanProcess");
            }
        }

        private bool _scannerPlanProcess;
        /// <summary>
        /// Gets or sets a value indicating whether [Scanner Plan Processing].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [Scanner Plan Processing]; otherwise, <c>false</c>.
        /// </value>
        public bool ScannerPlanProcess
        {
            get { return _scannerPlanProcess; }
            set
            {
                _scannerPlanProcess = value;
                OnPropertyChanged("ScannerPlanProcess");
            }
        }

        private bool _robotFeedEnabled;
        /// <summary>
        /// Gets or sets a value indicating whether [Robot Feed].
        /// </summary>
        /// <value>
        ///   <c>true</c> if robot feed; otherwise, <c>false</c>.
        /// </value>
        public bool RobotFeedEnabled
        {
            get { return _robotFeedEnabled; }
            set
            {
                _robotFeedEnabled = value;
                OnPropertyChanged("RobotFeedEnabled");
            }
        }

        private bool _chippingAvailable;
        /// <summary>
        /// Gets or sets a value indicating whether [Chipping] is available.
        /// </summary>
        /// <value>
        ///   <c>true</c> if chipping; otherwise, <c>false</c>.
        /// </value>
        public bool ChippingAvailable
        {
            // This is a machine capability and is not saved. When it is false, chipping is
            // switched off.
            get { return _chippingAvailable; }
            set
            {
                // When chipping is not available, it is switched off through its setter. That runs
                // the remaining-piece rules and marks the page modified.
                if (value != true) ChippingEnabled = false;
                _chippingAvailable = value;
                OnPropertyChanged("ChippingAvailable");
            }
        }

        private bool _tensionfreeImersionAvailable;
        /// <summary>
        /// Gets or sets a value indicating whether [Tensionfree] is available.
        /// </summary>
        /// <value>
        ///   <c>true</c> if Immersion; otherwise, <c>false</c>.
        /// </value>
        public bool TensionfreeImersionAvailable
        {
            get { return _tensionfreeImersionAvailable; }
            set
            {
                // When tension-free immersion is not available, the tension-free type is cleared
                // through its setter, which marks the page modified.
                if (value != true) TensionfreeType = false;
                _tensionfreeImersionAvailable = value;
                OnPropertyChanged("TensionfreeImersionAvailable");
            }
        }

        private bool _aluSawEnabled;
        /// <summary>
        /// Gets or sets a value indicating whether [ALU Saw] is activate w.
        /// </summary>
        /// <value>
        ///   <c>true</c> if ALU Saw activate; otherwise, <c>false</c>.
        /// </value>
        public bool AluSawEnabled
        {
            get { return _aluSawEnabled; }
            set
            {
                _aluSawEnabled = value;
                OnPropertyChanged("AluSawEnabled");
            }
        }

        private bool _cutPlansRemainingPieceBackEnabled;
        /// <summary>
        /// Gets or sets a value indicating whether [cut plans remaining piece back enabled].
        /// </summary>
        /// <value>
        /// <c>true</c> if [cut plans remaining piece back enabled]; otherwise, <c>false</c>.
        /// </value>
        public bool CutPlansRemainingPieceBackEnabled
        {
            // The getter ignores the backing field. It is enabled exactly when automatic plan
            // processing or chipping is on. The setter only stores the value and raises the change
            // notification, so the binding can refresh.
            get { return _automaticPlanProcess || _chippingEnabled; }
            set
            {
                if (_cutPlansRemainingPieceBackEnabled.Equals(value))
                {
                    return;
                }

                _cutPlansRemainingPieceBackEnabled = value;
                OnPropertyChanged("CutPlansRemainingPieceBackEnabled");
            }
        }

        private bool _isConnected;
        /// <summary>
        /// Gets or sets a value indicating whether the machine is connected.
        /// </summary>
        /// <value>
        ///   <c>true</c> if connected; otherwise, <c>false</c>.
        /// </value>
        public bool IsConnected
        {
            get { return _isConnected; }
            set
            {
                // This is updated by the workflow connection handler. It decides the base used
                // when recalibrating the overhang.
                _isConnected = value;
                OnPropertyChanged("IsConnected");
            }
        }

        private double _planProcessMaxPackageWeight;
        /// <summary>
        /// Default maximum weight for Remains (for plan process)
        /// </summary>
        public double PlanProcessMaxPackageWeight
        {
            get { return _planProcessMaxPackageWeight; }
            set
            {
                if (_planProcessMaxPackageWeight.Equals(value))
                {
                    return;
                }
                _planProcessMaxPackageWeight = value;
                OnPropertyChanged("PlanProcessMaxPackageWeight");
                Modified = true;
            }
        }

        private bool _automaticTurnTableEnabled;
        /// <summary>
        /// Gets or sets a value indicating if the Turn Table is installed and available
        /// AND enabled by the user
        /// </summary>
        /// <value>
        ///   <c>true</c> if Layer Turner Enabled; otherwise, <c>false</c>.
        /// </value>
        public bool AutomaticTurnTableEnabled
        {
            // The value is loaded at startup from the machine status. The same value sets Modified
            // only on a real change.
            get { return _automaticTurnTableEnabled; }
            set
            {
                if (_automaticTurnTableEnabled == value)
                {
                    return;
                }
                _automaticTurnTableEnabled = value;
                OnPropertyChanged("AutomaticTurnTableEnabled");
                Modified = true;
            }
        }

        private double _planProcessMaxUndefinedRest;
        /// <summary>
        /// Default maximum undefined rest (for plan process)
        /// </summary>
        public double PlanProcessMaxUndefinedRest
        {
            get { return _planProcessMaxUndefinedRest; }
            set
            {
                if (_planProcessMaxUndefinedRest.Equals(value))
                {
                    return;
                }
                _planProcessMaxUndefinedRest = value;
                OnPropertyChanged("PlanProcessMaxUndefinedRest");
                Modified = true;
            }
        }

        private double _minimumWidthForAutoTurnTable;
        /// <summary>
        /// Minimum width for the automatic turn table
        /// </summary>
        public double MinimumWidthForAutoTurnTable
        {
            get { return _minimumWidthForAutoTurnTable; }
            set
            {
                if (_minimumWidthForAutoTurnTable.Equals(value))
                {
                    return;
                }
                _minimumWidthForAutoTurnTable = value;
                OnPropertyChanged("MinimumWidthForAutoTurnTable");
                Modified = true;
            }
        }

        private double _planProcessMaterialDensity;
        /// <summary>
        /// Default material density (for plan process)
        /// </summary>
        public double PlanProcessMaterialDensity
        {
            get { return _planProcessMaterialDensity; }
            set
            {
                if (_planProcessMaterialDensity.Equals(value))
                {
                    return;
                }
                _planProcessMaterialDensity = value;
                OnPropertyChanged("PlanProcessMaterialDensity");
                Modified = true;
            }
        }

        private int _selectedPageIndex;
        /// <summary>
        /// Gets or sets the SelectedPageIndex.
        /// </summary>
        /// <value>
        /// The selectedPageIndex.
        /// </value>
        public int SelectedPageIndex
        {
            get { return _selectedPageIndex; }
            set
            {
                if (_selectedPageIndex.Equals(value))
                {
                    return;
                }
                _selectedPageIndex = value;
                OnPropertyChanged("SelectedPageIndex");
            }
        }

        private double _sawbladeWidthAxis1;
        /// <summary>
        /// Gets or sets the SawbladeWidthAxis1.
        /// </summary>
        /// <value>
        /// The SawbladeWidthAxis1.
        /// </value>
        public double SawbladeWidthAxis1
        {
            get { return _sawbladeWidthAxis1; }
            set
            {
                if (_sawbladeWidthAxis1.Equals(value))
                {
                    return;
                }

                _sawbladeWidthAxis1 = value;
                OnPropertyChanged("SawbladeWidthAxis1");
                Modified = true;
            }
        }

        private double _sawbladeWidthAxis2;
        /// <summary>
        /// Gets or sets the SawbladeWidthAxis2.
        /// </summary>
        /// <value>
        /// The SawbladeWidthAxis2.
        /// </value>
        public double SawbladeWidthAxis2
        {
            get { return _sawbladeWidthAxis2; }
            set
            {
                if (_sawbladeWidthAxis2.Equals(value))
                {
                    return;
                }

                _sawbladeWidthAxis2 = value;
                OnPropertyChanged("SawbladeWidthAxis2");
                Modified = true;
            }
        }

        private double _sawbladeWidthAxis3;
        /// <summary>
        /// Gets or sets the SawbladeWidthAxis3.
        /// </summary>
        /// <value>
        /// The SawbladeWidthAxis3.
        /// </value>
        public double SawbladeWidthAxis3
        {
            get { return _sawbladeWidthAxis3; }
            set
            {
                if (_sawbladeWidthAxis3.Equals(value))
                {
                    return;
                }

                _sawbladeWidthAxis3 = value;
                OnPropertyChanged("SawbladeWidthAxis3");
                Modified = true;
            }
        }

        private bool _wasteShreddingActive;
        /// <summary>
        /// Gets or sets a value indicating whether [waste shredding] is active.
        /// </summary>
        /// <value>
        /// <c>true</c> if [waste shredding] active; otherwise, <c>false</c>.
        /// </value>
        public bool WasteShreddingActive
        {
            get { return _wasteShreddingActive; }
            set
            {
                if (_wasteShreddingActive.Equals(value))
                {
                    return;
                }

                _wasteShreddingActive = value;
                OnPropertyChanged("WasteShreddingActive");
                Modified = true;
            }
        }

        private bool _forceTrimming;
        /// <summary>
        /// Gets or sets a value indicating whether [ForceTrimming] is active.
        /// </summary>
        /// <value>
        /// <c>true</c> if [ForceTrimming] active; otherwise, <c>false</c>.
        /// </value>
        public bool ForceTrimming
        {
            get { return _forceTrimming; }
            set
            {
                if (_forceTrimming.Equals(value))
                {
                    return;
                }

                _forceTrimming = value;
                OnPropertyChanged("ForceTrimming");
                Modified = true;
            }
        }

        private double _destackingConveyorWidth;
        /// <summary>
        /// Gets or sets the DestackingConveyorWidth.
        /// </summary>
        /// <value>
        /// The DestackingConveyorWidth.
        /// </value>
        public double DestackingConveyorWidth
        {
            get { return _destackingConveyorWidth; }
            set
            {
                if (_destackingConveyorWidth.Equals(value))
                {
                    return;
                }

                _destackingConveyorWidth = value;
                OnPropertyChanged("DestackingConveyorWidth");
                Modified = true;
            }
        }

        private double _wasteFlapWidth;
        /// <summary>
        /// Gets or sets the WasteFlapWidth.
        /// </summary>
        /// <value>
        /// The WasteFlapWidth.
        /// </value>
        public double WasteFlapWidth
        {
            get { return _wasteFlapWidth; }
            set
            {
                if (_wasteFlapWidth.Equals(value))
                {
                    return;
                }

                _wasteFlapWidth = value;
                OnPropertyChanged("WasteFlapWidth");
                Modified = true;
            }
        }

        private bool _sawbladeWidthAxis1Enable;

        /// <summary>
        /// Gets or sets a value indicating whether [Axis1 is installed].
        /// </summary>
        /// <value>
        /// <c>true</c> if [axis1 is installed]; otherwise, <c>false</c>.
        /// </value>
        public bool SawbladeWidthAxis1Enable
        {
            get { return _sawbladeWidthAxis1Enable; }
            set
            {
                if (_sawbladeWidthAxis1Enable.Equals(value))
                {
                    return;
                }

                _sawbladeWidthAxis1Enable = value;
                OnPropertyChanged("SawbladeWidthAxis1Enable");
                // The axis flags come from the axis configuration at load. Changing one marks the
                // page modified, but Save does not send it.
                Modified = true;
            }
        }

        private bool _sawbladeWidthAxis2Enable;

        /// <summary>
        /// Gets or sets a value indicating whether [Axis2 is installed].
        /// </summary>
        /// <value>
        /// <c>true</c> if [axis2 is installed]; otherwise, <c>false</c>.
        /// </value>
        public bool SawbladeWidthAxis2Enable
        {
            get { return _sawbladeWidthAxis2Enable; }
            set
            {
                if (_sawbladeWidthAxis2Enable.Equals(value))
                {
                    return;
                }

                _sawbladeWidthAxis2Enable = value;
                OnPropertyChanged("SawbladeWidthAxis2Enable");
                Modified = true;
            }
        }

        private bool _sawbladeWidthAxis3Enable;

        /// <summary>
        /// Gets or sets a value indicating whether [Axis3 is installed].
        /// </summary>
        /// <value>
        /// <c>true</c> if [axis3 is installed]; otherwise, <c>false</c>.
        /// </value>
        public bool SawbladeWidthAxis3Enable
        {
            get { return _sawbladeWidthAxis3Enable; }
            set
            {
                if (_sawbladeWidthAxis3Enable.Equals(value))
                {
                    return;
                }

                _sawbladeWidthAxis3Enable = value;
                OnPropertyChanged("SawbladeWidthAxis3Enable");
                Modified = true;
            }
        }

        private bool _calibrateSawbladeOverhangVisible;

        /// <summary>
        /// Gets a value indicating whether CalibrateSawbladeOverhangButton is visible.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [calibrate sawblade overhang visible]; otherwise, <c>false</c>.
        /// </value>
        public bool CalibrateSawbladeOverhangVisible
        {
            get { return _calibrateSawbladeOverhangVisible; }
            set
            {
                if (_calibrateSawbladeOverhangVisible.Equals(value))
                {
                    return;
                }

                _calibrateSawbladeOverhangVisible = value;
                OnPropertyChanged("CalibrateSawbladeOverhangVisible");
                // This flag only controls a button, but it still marks the page modified when it
                // changes.
                Modified = true;
            }
        }

        private PrintTime _printTimeType;
        /// <summary>
        /// Gets or sets printTime
        /// </summary>
        /// <value>
        /// print time.
        /// </value>
        public PrintTime PrintTimeType
        {
            get { return _printTimeType; }
            set
            {
                if (_printTimeType.Equals(value))
                {
                    return;
                }

                _printTimeType = value;
                OnPropertyChanged("PrintTimeType");
                Modified = true;
            }
        }

        /// <summary>
        /// These lists are the choices offered to the view. Their order is the order shown.
        /// </summary>
        private ObservableCollection<PrintTime> _printTimeTypeCollection = new ObservableCollection<PrintTime>()
        {
            {PrintTime.PRINTSTART},
            {PrintTime.PRINTFINISH},
        };
        /// <summary>
        /// Gets or sets print collection
        /// </summary>
        /// <value>
        /// print collection.
        /// </value>
        public ObservableCollection<PrintTime> PrintTimeTypeCollection
        {
            get
            {
                return _printTimeTypeCollection;
            }
            set
            {
                _printTimeTypeCollection = value;
                OnPropertyChanged("PrintTimeTypeCollection");
            }
        }

        private PrintCount _printCountType;
        /// <summary>
        /// Gets or sets printCount
        /// </summary>
        /// <value>
        /// print conut.
        /// </value>
        public PrintCount PrintCountType
        {
            get { return _printCountType; }
            set
            {
                if (_printCountType.Equals(value))
                {
                    return;
                }

                _printCountType = value;
                OnPropertyChanged("PrintCountType");
                Modified = true;
            }
        }

        private ObservableCollection<PrintCount> _printCountTypeCollection = new ObservableCollection<PrintCount>()
        {
            {PrintCount.ALWAYS},
            {PrintCount.ONEBYEPLAN},
        };
        /// <summary>
        /// Gets or sets print count collection
        /// </summary>
        /// <value>
        /// print count collection.
        /// </value>
        public ObservableCollection<PrintCount> PrintCountTypeCollection
        {
            get
            {
                return _printCountTypeCollection;
            }
            set
            {
                _printCountTypeCollection = value;
                OnPropertyChanged("PrintCountTypeCollection");
            }
        }

        /// <summary>
        /// Gets or sets shoe errors type
        /// </summary>
        /// <value>
        /// show errors type.
        /// </value>
        private ShowErrorType _showErrorType;
        public ShowErrorType ShowErrorType
        {
            get { return _showErrorType; }
            set
            {
                if (_showErrorType.Equals(value))
                {
                    return;
                }

                _showErrorType = value;
                OnPropertyChanged("ShowErrorType");
                Modified = true;
            }
        }

        /// <summary>
        /// These are the four error display modes offered. The selected one is saved as an integer.
        /// </summary>
        private ObservableCollection<ShowErrorType> _showErrorTypeCollection = new ObservableCollection<ShowErrorType>()
        {
            {ShowErrorType.ERRORMSGTOBOTH},
            {ShowErrorType.ERRORMSGTODIALOG},
            {ShowErrorType.ERRORMSGTOTOASTERWINDOW},
            {ShowErrorType.ERRORMSGTONONE},
        };
        /// <summary>
        /// Gets or sets show errors type collection
        /// </summary>
        /// <value>
        /// print count collection.
        /// </value>
        public ObservableCollection<ShowErrorType> ShowErrorTypeCollection
        {
            get
            {
                return _showErrorTypeCollection;
            }
            set
            {
                _showErrorTypeCollection = value;
                OnPropertyChanged("ShowErrorTypeCollection");
            }
        }

        private LabelPrinterSettings _labelPrinterSettings = new LabelPrinterSettings();

        private bool _plancopyEnable;
        /// <summary>
        /// Gets or sets a value indicating whether [plancopy enable].
        /// </summary>
        /// <value>
        /// <c>true</c> if [plancopy enable]; otherwise, <c>false</c>.
        /// </value>
        public bool PlancopyEnable
        {
            get { return _plancopyEnable; }
            set
            {
                if (_plancopyEnable.Equals(value))
                {
                    return;
                }

                _plancopyEnable = value;
                OnPropertyChanged("PlancopyEnable");
                Modified = true;
            }
        }

        private string _scoringDepthText;
        /// <summary>
        /// Gets or sets the depth label.
        /// </summary>
        /// <value>
        /// The coring depth text.
        /// </value>
        public string ScoringDepthText
        {
            get { return _scoringDepthText; }
            set 
            { 
                _scoringDepthText = value;
                OnPropertyChanged("ScoringDepthText");
            }
        }

        /// <summary>
        /// Gets or sets the toaster delay.
        /// </summary>
        /// <value>
        /// The toaster delay.
        /// </value>
        private int _toasterDelay;
        public int ToasterDelay
        {
            get { return _toasterDelay; }
            set
            {
                // There is no equality check, so assigning the same value still marks the page
                // modified.
                _toasterDelay = value;
                OnPropertyChanged("ToasterDelay");
                Modified = true;
            }
        }

        /// <summary>
        /// Activation of ResetTechDataToManual
        /// </summary>
        private bool _resetTechDataToManual;
        public bool ResetTechDataToManual
        {
            get { return _resetTechDataToManual; }
            set
            {
                if (_resetTechDataToManual.Equals(value))
                {
                    return;
                }

                _resetTechDataToManual = value;
                OnPropertyChanged("ResetTechDataToManual");
                Modified = true;
            }

        }

        /// <summary>
        /// Activation of ErrorMsgToToasterWindow
        /// </summary>
        private bool _errorMsgToToasterWindow;
        /// <summary>
        /// Gets or sets a value indicating ErrorMsgToToasterWindow.
        /// </summary>
        /// <value>
        /// <c>ErrorMsgToToasterWindow</c> 
        /// </value>
        public bool ErrorMsgToToasterWindow
        {
            get { return _errorMsgToToasterWindow; }
            set
            {
                if (_errorMsgToToasterWindow.Equals(value))
                {
                    return;
                }

                _errorMsgToToasterWindow = value;
                OnPropertyChanged("ErrorMsgToToasterWindow");
                Modified = true;
            }

        }

        /// <summary>
        /// Activation of ErrorMsgToDialog
        /// </summary>
        private bool _errorMsgToDialog;
        public bool ErrorMsgToDialog
        {
            get { return _errorMsgToDialog; }
            set
            {
                if (_errorMsgToDialog.Equals(value))
                {
                    return;
                }

                _errorMsgToDialog = value;
                OnPropertyChanged("ErrorMsgToDialog");
                Modified = true;
            }

        }

        #endregion

        #region Calibrate SawbladeOverhang Methods

        /// <summary>
        /// Sets the displayed calibration reference to the stored blade diameter. The mass argument
        /// is not read. It clears Modified because assigning CalculatedCalibrateMass sets it.
        /// </summary>
        public void CalibrateSawbladeOverhangInit(double mass)
        {
            CalculatedCalibrateMass = SendNotificationMessageAction<double>("GetSawbladeDiameter");
            Modified = false;
        }

        /// <summary>
        /// Recalibrates the saw-blade overhang after a blade diameter change. The overhang moves by
        /// half the change in diameter, which is the change in radius. Example: going from a 400 to
        /// a 420 blade gives (420 - 400) * 0.5 = 10. That offset is added to the live CutHeight
        /// while the machine is connected, and to the stored CurrentCalibrateMass otherwise.
        /// Nothing at all happens when WorkFlowService was not imported.
        /// </summary>
        public void CalibrateSawbladeOverhangCalculate(double initValue, double actualValue)
        {
            if (WorkFlowService != null)
            {
                // Calculate the OverhangCalibrateMass
                double newMass = (actualValue - initValue) * 0.5;
                // current CutHight
                if (IsConnected)
                {
                    // While connected, the base is the cut height last pushed by
                    // OnCutHeightChanged. With a cut height of 35, the example above gives 45.
                    newMass = newMass + CutHeight.Value;
                }
                else
                {
                    // While offline, the previous calibration value is the base. A stored 30 gives
                    // 40 for the same 400 to 420 change.
                    newMass = newMass + CurrentCalibrateMass;
                }
                // set CalculatedCalibrateMass == actualValue
                CalculatedCalibrateMass = actualValue;
                // This only updates the displayed and stored value. CurrentCalibrateMass does not
                // set Modified, so the next assignment decides the dirty state.
                CurrentCalibrateMass = newMass;
                // write OverhangCalibrateMass into the maintenance settings
                var settings = SendNotificationMessageAction<MaintenanceSettings>("GetMaintenanceSettings");
                // The calibration value is written straight into the maintenance settings,
                // separately from the Save command. When no settings object is returned, only the
                // workflow service is told.
                if (settings != null)
                {
                    settings.SawOverhangCalibrateMass = newMass;
                    SendNotificationMessage("SetMaintenanceSettings", settings);
                }
                // Send to PLC
                WorkFlowService.CalibrateSawbladeOverhangUpdate(newMass,actualValue,
                    (actualValue- initValue));
                // This clears Modified, so a diameter change is not counted as unsaved through
                // this path. The calibration has already been written to the maintenance settings
                // and sent out here, independently of Save.
                Modified = false;
            }
        }

        #endregion

        #region EventHandler

        private void OnCutHeightChanged(object target, DynamicPropertyChangedParams<WorkFlowViewModel, double> args)
        {
            // This keeps the cut height current, because it is the recalibration base while the
            // machine is connected.
            CutHeight.Value = args.NewValue;
        }

        private void OnConnectionChanged(object target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
        {
            // This updates the connection state, which switches the recalibration between the live
            // cut height and the stored calibration value.
            IsConnected = args.NewValue;
        }

        #endregion
    }
}
