/*
 * Builds the plan-process page view model by first pulling every setting it needs through
 * SendNotificationMessageAction requests: table size, file separator, saw and waste values, label
 * templates, printer options, feed modes and folder paths. It then picks at most one feed
 * controller by a fixed priority of enabled feed modes. For the automatic vacuum feed or the
 * warehouse it starts the single shared _fileSystemWatcher on a folder. Next it chooses which plan
 * file to open from one-shot origin flags, asks the user whether to use the configured feed, and
 * loads the file and both label templates. The two deletion handlers react to watched files
 * disappearing, and load failures are routed to MessageBoxServiceDialog, which also leaves demo
 * mode.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Soldetia.PC7000.BusinessLogic.Interface.WFCommands;
using Soldetia.PC7000.BusinessLogic.Interface.WorkFlow;
using Soldetia.PC7000.Service;
using Soldetia.PC7000.Service.Interface;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.Common.IO;
using Soldetia.Shared.Drawings.DrawItems.ViewModel;
using Soldetia.Shared.UIService.Interface;
using Soldetia.Shared.WPF.Lib.Controls;
using Soldetia.Shared.WPF.Lib.Controls.Notifications;
using Soldetia.Shared.WPF.Lib.FileHandler;
using Soldetia.Shared.WPF.Lib.Settings;
using Soldetia.Shared.WPF.Lib.ViewModel;
using Soldetia.Shared.WPF.Localization;
using Soldetia.Shared.WPF.ViewModel;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Threading;
using Timer = System.Timers.Timer;

namespace Soldetia.PC7000.WPF.PlanProcessPage.ViewModel
{
    public partial class PlanProcessPageViewModel : PageViewModel
    {
        #region Private, Readonly Fields

        /// <summary>
        /// Layout defaults for the working table; TableLengthX and TableLengthY are overwritten in
        /// the constructor from the table settings, so their initial values only survive when the
        /// constructor is not run to that point.
        /// </summary>
        private double TableZeroX = 200;
        private double TableZeroY = 152;
        private double TableLengthX = 360;
        private double TableLengthY = 348;
        private readonly ImageBrush _hovercraftBrush = new ImageBrush(new BitmapImage(new Uri("pack://application:,,,/Soldetia.Shared.WPF.Resources;component/Images/Arbeitstisch-Element.png")));
        /// <summary>
        /// Allowed zoom factor interval from 0.5 to 3; the initial _zoom of 0.9 and _zoomOverview
        /// of 1.0 both lie inside it.
        /// </summary>
        private readonly Range<double> _zoomRange = Ranges.Create<double>(.5, 3d);
        private readonly ComponentBackground _componentBackground = new ComponentBackground(Clr);
        private readonly Items _items = new Items();
        /// <summary>
        /// Fixed slot array of 15 integers, all zero until written.
        /// </summary>
        private readonly int[] _clamp = new int[15];
        private readonly ComponentInfoFileHandler _componentInfoFile = new ComponentInfoFileHandler();
        private readonly LabelPrintFileHandler _labelPrinterFile = new LabelPrintFileHandler();
        /// <summary>
        /// A second handler so the remainder label template can point to a different file than the
        /// order label; the constructor falls back to the order template path when no remainder
        /// path is configured.
        /// </summary>
        private readonly LabelPrintFileHandler _remainderLabelPrinterFile = new LabelPrintFileHandler();
        private readonly NotificationManager _notificationManager = new NotificationManager(null);
        private FeedParams _activeFeedParams = new FeedParams();
        private readonly UnitTextViewModel _elementMeasureText = new UnitTextViewModel("ItemMeasure");
        private readonly ObservableCollection<DrawingPropertiesViewModel> _dpvmDetail = new ObservableCollection<DrawingPropertiesViewModel>();
        private readonly ObservableCollection<DrawingPropertiesViewModel> _dpvmOverview = new ObservableCollection<DrawingPropertiesViewModel>();
        private readonly ObservableCollection<DrawingPropertiesViewModel> _dpvmClamps = new ObservableCollection<DrawingPropertiesViewModel>();
        private readonly ObservableCollection<DrawingPropertiesViewModel> _dpvmMachine = new ObservableCollection<DrawingPropertiesViewModel>();
        private readonly ObservableCollection<DrawingPropertiesViewModel> _dpvmSecondDetailPlan = new ObservableCollection<DrawingPropertiesViewModel>();
        private readonly ObservableCollection<DrawingPropertiesViewModel> _dpvmMaterialSlider = new ObservableCollection<DrawingPropertiesViewModel>();
        private readonly ObservableCollection<DrawingPropertiesViewModel> _dpvmFirstDetailPlan = new ObservableCollection<DrawingPropertiesViewModel>();
        private readonly DrawingsViewModel _drawingsOverviewVm = new DrawingsViewModel();
        private readonly DrawingsViewModel _drawingsDetailVm = new DrawingsViewModel();
        private readonly MeasureUnits _measureUnits = new MeasureUnits();
        private bool _canStart = true;
        /// <summary>
        /// Because of the Timer alias in the using list this is a System.Timers.Timer, not a
        /// dispatcher timer, so its Elapsed callbacks are not raised on the UI thread.
        /// </summary>
        private readonly Timer _timer = new Timer();
        private double _machineLength = 7000;
        private Brush _foregroundColorStack = new SolidColorBrush(Clr.LeftOverReadyClr);
        private readonly UnitTextViewModel _unit = new UnitTextViewModel("{0}");
        private double _offsetY = 20;
        private double _scaleX = 1;
        private double _scaleY = 1;
        private double _zoom = 0.9;
        private double _verticalOffset = 0.1;
        private double _horizontalOffset = 0.1;
        private double _zoomOverview = 1.0;
        private double _verticalOffsetOverview = 0.1;
        private double _horizontalOffsetOverview = 0.1;
        private double _verticalOffsetVacuum = 800;
        private double _horizontalOffsetVacuum = 1500;
        private ComponentInfoCollection _componentInfoCollection = new ComponentInfoCollection();
        private double _scoringDepth = 23.25;
        private bool _useTechDataActive = true;
        private ObservableCollection<MenuItemViewModel> _contextMenuTechDatas = new ObservableCollection<MenuItemViewModel>();
        private bool _vacuumFeedEnable = true;
        private readonly ReaderWriterLock _rwl = new ReaderWriterLock();
        private bool _enableReadDeletionTransferPlanProcessItem = true;
        private ObservableCollection<MenuItemViewModel> _contextMenuPostforming = new ObservableCollection<MenuItemViewModel>();
        /// <summary>
        /// Ten stacking-place entries; the array elements start as null until each place is
        /// assigned.
        /// </summary>
        private ControlViewModel<int>[] _stackingPlaces = new ControlViewModel<int>[10];
        /// <summary>
        /// Unlike _timer, a DispatcherTimer raises Tick on the dispatcher thread, so its handlers
        /// may touch bound properties directly.
        /// </summary>
        private readonly DispatcherTimer _simulateAllCutsTimer = new DispatcherTimer();
        private bool _move = true;

        #endregion //Private, Readonly Fields

        #region Constructor

        /// <summary>
        /// Runs in a fixed order: read settings, create the feed controller and watcher, stop early
        /// in design mode, pick the plan file, ask about the feed, load the file, then load label
        /// templates and set the header. Returns before the end when in design mode, when transfer
        /// files cannot be managed, or when no message box service is available.
        /// </summary>
        public PlanProcessPageViewModel(Canvas canvasOverview, Canvas canvasDetail, bool fromManual = false)
        {
            _canvasOverview = canvasOverview;
            _canvasDetail = canvasDetail;

            _backgroundColors = new BackgroundColors();

            StackEnabled = true;
            DrawingEnabled = true;

            //Get Table Properties from Settings.
            TableLengthX = SendNotificationMessageAction<double>("GetTableHeigth")/10; 
            // Both table settings are divided by ten, so a stored value of 3600 gives 360, the
            // field default. The height request feeds TableLengthX and the width request feeds
            // TableLengthY.
            TableLengthY = SendNotificationMessageAction<double>("GetTableWidth")/10; 

            _minimumWidthForRestCutTurning = 3;

            // These three origin flags are consumed once: whichever branch below uses one sends a
            // Set message resetting it to false, so a later page construction does not reopen the
            // same source.
            _fromManualCuttingPlans = SendNotificationMessageAction<bool>("GetFromManualCuttingPlansBool");
            var fromSydevanPlans = SendNotificationMessageAction<bool>("GetFromSydevanPlansBool");
            var fromTransferPlans = SendNotificationMessageAction<bool>("GetFromTransferPlansBool");
            
            // get separator
            _fileSeparator = SendNotificationMessageAction<string>("GetPlanProcessFileDelimiter");
            // A null or empty configured delimiter falls back to "§§". The same separator is then
            // given to both the component info file handler and FileDataService, so the two read
            // and write plan files with the same delimiter.
            if (_fileSeparator.IsNullOrEmpty()) 
            {
                _fileSeparator = "§§";
            }
            _componentInfoFile.SetFileSeparator(_fileSeparator);
            FileDataService.SetFileSeparator(_fileSeparator);

            _sawBladeWidth = SendNotificationMessageAction<double>("GetSawbladeWidth");

            _maximumRestDefined = SendNotificationMessageAction<double>("GetMaximumUndefinedRest");

            _maximumWeight = SendNotificationMessageAction<double>("GetMaximumWeight");

            _materialDensity = SendNotificationMessageAction<double>("GetMaterialDensity");

            _wasteFlipWidth = SendNotificationMessageAction<double>("GetWasteFlapWidth");

            _wasteShreddingActive = SendNotificationMessageAction<bool>("GetWasteShreddingActive");

            _minimumWidthForAutoTurnTable = SendNotificationMessageAction<double>("GetMinimumWidthForAutoTurnTable");

            // get Label Template
            var pathOrderLabelFileName = SendNotificationMessageAction<string>("GetPlanProcessProgSettingsLabelFilePathName");
            // The order label template falls back to the general label layout path. The remainder
            // template then falls back to whatever order path resulted, so with only the layout
            // path set, both point to the same file.
            if (string.IsNullOrEmpty(pathOrderLabelFileName)) 
            {
                pathOrderLabelFileName = SendNotificationMessageAction<string>("GetPathLabelLayout");
            }

            var pathRemainderLabelFileName = SendNotificationMessageAction<string>("GetRemainderLabelFilePathName");
            if (string.IsNullOrEmpty(pathRemainderLabelFileName)) 
            {
                pathRemainderLabelFileName = pathOrderLabelFileName;
            }

            var pathOptimizerArchive = SendNotificationMessageAction<string>("GetPathOptimizerArchive");
            var pathComponentInfoFile = SendNotificationMessageAction<string>("GetPlanProcessFilePathName");
            // The optimizer archive is used as the component info data path only when no plan
            // process file path is configured; the folder name is cleared so files are expected
            // directly in the archive path.
            if (!string.IsNullOrEmpty(pathOptimizerArchive) && string.IsNullOrEmpty(pathComponentInfoFile))
            {
                _componentInfoFile.ApplicationDataPath = pathOptimizerArchive;
                _componentInfoFile.ApplicationFolderName = "";
            }

            _showSizer = SendNotificationMessageAction<bool>("GetShowSizer");

            _currentPlanIndex = SendNotificationMessageAction<int>("GetPlanIndex");

            PrintingTest = SendNotificationMessageAction<bool>("GetPrintingTest");
            PrintingEnabled = SendNotificationMessageAction<bool>("GetPrinterEnable");
            _printerParam = SendNotificationMessageAction<PrintJobSetupParam>("GetLabelPrinterSettings");
            // A missing printer configuration is replaced by a default PrintJobSetupParam so later
            // printing code always has an object.
            if(_printerParam == null)
            {
                _printerParam = new PrintJobSetupParam();
            }
            PrinterType printerType = (PrinterType)SendNotificationMessageAction<int>("GetPrinterType");

            // All three label outputs depend on the same label print status but each needs a
            // different printer type. Since printerType holds one value, at most one of
            // _labelToPrintEnable, _labelToFileEnable and _labelToSydevanEnable can be true.
            _labelToPrintEnable = SendNotificationMessageAction<bool>("GetLabelPrintStatus") && printerType == PrinterType.CanPrint;
            _labelToFileEnable = SendNotificationMessageAction<bool>("GetLabelPrintStatus") && printerType == PrinterType.CanFile;
            _labelToSydevanEnable = SendNotificationMessageAction<bool>("GetLabelPrintStatus") && printerType == PrinterType.CanSendToSydevan;
            _printer = SendNotificationMessageAction<bool>("GetPrinterEnable");


            _fileToPrintPathName = SendNotificationMessageAction<string>("GetPathCoWinData");

            _automaticPlanProcess = SendNotificationMessageAction<bool>("GetAutomaticPlanProcess");
            _vacuumFeedStatusEnable = SendNotificationMessageAction<bool>("GetVacuumFeedStatus");
            _robotFeedStatusEnable = SendNotificationMessageAction<bool>("GetRobotFeedStatus");
            _liftingTableStatusEnable = SendNotificationMessageAction<bool>("GetLiftingTableStatus");
            _warehouseStatusEnable = SendNotificationMessageAction<bool>("GetWarehouseStatus");
            _multiFeedStatusEnable = SendNotificationMessageAction<bool>("GetMultiFeedStatus");

            // Feed Settings for Vacuum Feed
            _feedSettings = SendNotificationMessageAction<FeedSettings>("GetFeedSettings");
            
            // Feeddata, configured in FeedSetupPage
            _feedDataSettings = SendNotificationMessageAction<FeedDataSettings>("GetFeedDataSettings");

            // The workflow type is taken from the feed data settings only when they exist. The
            // subscription keeps FeedWorkflowType in step when the setting changes later.
            if(_feedDataSettings != null)
            {
                _feedDataSettings.FeedWorkflowType.PropertyChanged += OnFeedWorkflowTypeChanged;
                FeedWorkflowType = (FeedWorkflowType)_feedDataSettings.FeedWorkflowType.Value;
            }
            PlatesOnPallet = _feedSettings.PlatesOnPallet;

            // Filepath 
            _planProcessFileWorkingPath = SendNotificationMessageAction<string>("GetPlanProcessFileWorkingFolder");
            _planProcessFileFinishPath = SendNotificationMessageAction<string>("GetPlanProcessFileFinishedFolder");
            _planProcessFileTransferPath = SendNotificationMessageAction<string>("GetPlanProcessFileTransferFolder");
            _planProcessFileScannerPath = SendNotificationMessageAction<string>("GetPlanProcessFileScannerFolder");  
            _planProcessFileWarehousePath = SendNotificationMessageAction<string>("GetWarehousePath");
            _planProcessFileWarehouseFilename = SendNotificationMessageAction<string>("GetWarehouseFilename");
            _toasterDelay = SendNotificationMessageAction<int>("GetToasterDelay");

            // Only the first enabled feed mode in the order vacuum, lifting table, robot, multi
            // feed, warehouse gets set up. Vacuum feed with automatic processing uses the
            // transfer-file controller and, if the transfer folder exists, watches it for deleted
            // *.may files.
            if (VacuumFeedStatusEnable)
            {
                if (AutomaticPlanProcess)
                {
                    _feedController = new VacuumFeedTransferFileController(FileDataService, WorkFlowService, this,  false, _fromManualCuttingPlans, _vacuumFeedPlaceCount);

                    if (Directory.Exists(_planProcessFileTransferPath))
                    {
                        // NotifyFilter FileName limits notifications to name changes such as
                        // creation, deletion and renaming; only the Deleted event is handled here.
                        _fileSystemWatcher = new FileSystemWatcher
                        {
                            NotifyFilter = NotifyFilters.FileName,
                            Filter = "*.may",
                            Path = _planProcessFileTransferPath
                        };
                        _fileSystemWatcher.Deleted += OnPlanProcessFileDeleted;
                        _fileSystemWatcher.EnableRaisingEvents = true; 
                    }
                }
                else
                {
                    _feedController = new VacuumFeedPlanController(WorkFlowService, this,  false, _fromManualCuttingPlans, _vacuumFeedPlaceCount);
                }
            }
            else if (LiftingTableStatusEnable)
            {
                _feedController = new LiftingTablePlanController(WorkFlowService, this,  false, _fromManualCuttingPlans);
            }
            else if (RobotFeedStatusEnable)
            {
                _feedController = new RobotFeedPlanController(WorkFlowService, this,  false, _fromManualCuttingPlans);
            }
            else if (MultiFeedStatusEnable)
            {
                _feedController = new MultiFeedPlanController(WorkFlowService, this, false, _fromManualCuttingPlans);
            }
            else if (WarehouseStatusEnable)
            {
                // The warehouse mode creates no feed controller, only a watcher on *.ok files in
                // the warehouse folder.
                if (Directory.Exists(_planProcessFileWarehousePath))
                {
                    _fileSystemWatcher = new FileSystemWatcher
                    {
                        NotifyFilter = NotifyFilters.FileName,
                        Filter = "*.ok",
                        Path = _planProcessFileWarehousePath
                    };
                    _fileSystemWatcher.Deleted += OnPlanProcessFileWarehouseDeleted;
                    _fileSystemWatcher.EnableRaisingEvents = true; 
                }
                else
                {
                    // If the warehouse folder is missing, an error is shown in the output and
                    // logged, and no watcher is created, so OnPlanProcessFileWarehouseDeleted is
                    // never raised.
                    SendOutputMessage("ERROR: WarehouseFile Path not Valid or reachable".FormatWith(_planProcessFileWarehousePath),true);
                    Loggers.GetLoggerFor(typeof (PlanProcessPageViewModel)).Info.Write("ERROR: WarehouseFile Path not Valid or reachable".FormatWith(_planProcessFileWarehousePath));

                }

            }

            // In warehouse mode, or when no feed mode is enabled, _feedController stays null and
            // the workflow-running subscription is skipped.
            if (_feedController != null)
            {
                _feedController.WorkflowRunning.PropertyChanged += OnFeedWorkflowChanged;
            }

            // In the designer the constructor stops here with the final visibility values,
            // skipping file loading, label templates and the page header.
            if(IsInDesignMode)
            {
                ChippingSimulateVisible = false;
                DrawingEnabledVisible = true;
                return;
            }

            // Files coming from manual cutting plans, Sydevan or the transfer folder always start
            // at plan index 0, overriding the index read from settings. A null path from the
            // request becomes an empty string.
            if (_fromManualCuttingPlans)
            {
                _currentPlanIndex = 0;
                ActualFilename = SendNotificationMessageAction<string>("GetOptimizeFilePathName");
                SendNotificationMessage("SetFromManualCuttingPlansBool", false);

                if (ActualFilename.IsNullOrEmpty())
                {
                    ActualFilename = "";
                }
            }
            else if (fromSydevanPlans)
            {
                _currentPlanIndex = 0;
                ActualFilename = SendNotificationMessageAction<string>("GetSydevanFilePathName");
                SendNotificationMessage("SetFromSydevanPlansBool", false);

                if (ActualFilename.IsNullOrEmpty())
                {
                    ActualFilename = "";
                }
            }
            else if (fromTransferPlans)
            {
                _currentPlanIndex = 0;
                ActualFilename = SendNotificationMessageAction<string>("GetTransferFilePathName");
                SendNotificationMessage("SetFromTransferPlansBool", false);

                if (ActualFilename.IsNullOrEmpty())
                {
                    ActualFilename = "";
                }
            }
            else
            {
                // With no origin flag set, the configured plan process file is opened if it
                // exists; otherwise ActualFilename is empty and the plan index from settings is
                // kept.
                ActualFilename = File.Exists(pathComponentInfoFile) ? pathComponentInfoFile : "";
            }

            // Set by every catch block so the finally block does not show a second error dialog
            // for the same failure.
            var fileLoadError = false;
            try
            {
                //indicate that nothing is send from another file
                if (_automaticPlanProcess && !_fromManualCuttingPlans && !SelectionDialogService.ManageFilesFromPath(_planProcessFileTransferPath))
                {
                    //could not delete all readonly files
                    //check security, maybe another process still runs
                    CloseWindow = true;
                    // Returning here still runs the finally block below, but the label templates,
                    // detail lock and page header are not set up.
                    return;
                }

                if (_vacuumFeedStatusEnable)
                {
                    // Without a message box service the constructor returns at this point, so
                    // LoadOldComponentFile is not called; the finally block still runs its FileOk
                    // check.
                    if (MessageBoxService == null)
                        return;

                    //VacuumFeed
                    string messageBoxHeader = Phrase2String.GetString("VacuumFeedPage");
                    var messageBoxInfo = new MessageDialogInfo
                    {
                        Title = messageBoxHeader,
                        Text = Phrase2String.GetString("PlanProcessFeedInfo").FormatWith(messageBoxHeader),
                        Icon = MessageBoxImage.Question,
                        AcceptButton = Phrase2String.GetString("ButtonYes"),
                        CancelButton = Phrase2String.GetString("ButtonNo"),
                        // Standardantwort = anheben / ja
                        DefaultResult = MessageDialogResult.Accept,
                    };

                    // Accepting turns on the vacuum feed. In automatic processing an already
                    // selected plan file is also handed to the feed controller as a work item.
                    if (MessageBoxService.ShowMessageDialog(messageBoxInfo) == MessageDialogResult.Accept)
                    {
                        UseVacuumFeed = true;

                        if (!ActualFilename.IsNullOrEmpty())
                        {
                           if (AutomaticPlanProcess && _feedController != null)
                           {
                               _feedController.AddWorkItem(ActualFilename);
                           }
                        }
                    }
                }
                else if (_liftingTableStatusEnable)
                {
                    if (MessageBoxService == null)
                        return;

                    //LiftingTable

                    string messageBoxHeader = Phrase2String.GetString("LiftingTablePage");
                    var messageBoxInfo = new MessageDialogInfo
                    {
                        Title = messageBoxHeader,
                        Text = Phrase2String.GetString("PlanProcessFeedInfo").FormatWith(messageBoxHeader),
                        Icon = MessageBoxImage.Question,
                        AcceptButton = Phrase2String.GetString("ButtonYes"),
                        CancelButton = Phrase2String.GetString("ButtonNo"),
                        // Standardantwort = anheben / ja
                        DefaultResult = MessageDialogResult.Accept,
                    };

                    // Declining leaves UseLiftingTable unchanged; the plan file is loaded either
                    // way.
                    if (MessageBoxService.ShowMessageDialog(messageBoxInfo) == MessageDialogResult.Accept)
                    {
                        UseLiftingTable = true;
                    }
                }
                else if (_robotFeedStatusEnable)
                {
                    //RobotFeed
                    if (MessageBoxService == null)
                        return;

                    string messageBoxHeader = Phrase2String.GetString("RobotFeedPage");
                    var messageBoxInfo = new MessageDialogInfo
                    {
                        Title = messageBoxHeader,
                        Text = Phrase2String.GetString("PlanProcessFeedInfo").FormatWith(messageBoxHeader),
                        Icon = MessageBoxImage.Question,
                        AcceptButton = Phrase2String.GetString("ButtonYes"),
                        CancelButton = Phrase2String.GetString("ButtonNo"),
                        // Standardantwort = anheben / ja
                        DefaultResult = MessageDialogResult.Accept,
                    };

                    if (MessageBoxService.ShowMessageDialog(messageBoxInfo) == MessageDialogResult.Accept)
                    {
                        UseRobotFeed = true;
                    }
                }
                else if (_multiFeedStatusEnable)
                {
                    // Multi feed is switched on without asking, and this branch does not need a
                    // message box service.
                    UseMultiFeed = true;
                }
                else if (_warehouseStatusEnable)
                {
                    //Warehouse
                    if (MessageBoxService == null)
                        return;

                    string messageBoxHeader = Phrase2String.GetString("WarehouseManagement");
                    var messageBoxInfo = new MessageDialogInfo
                    {
                        Title = messageBoxHeader,
                        Text = Phrase2String.GetString("PlanProcessFeedInfo").FormatWith(messageBoxHeader),
                        Icon = MessageBoxImage.Question,
                        AcceptButton = Phrase2String.GetString("ButtonYes"),
                        CancelButton = Phrase2String.GetString("ButtonNo"),
                        // Standardantwort = anheben / ja
                        DefaultResult = MessageDialogResult.Accept,
                    };

                    // Accepting puts the warehouse in control: stacking is disabled, and the
                    // workflow is told the warehouse is active and waiting for data. Declining
                    // only enables the warehouse feed option for later use.
                    if (MessageBoxService.ShowMessageDialog(messageBoxInfo) == MessageDialogResult.Accept)
                    {
                        StackEnabled = false;
                        UseWarehouse = true;
                        WorkFlowService.SetWarehouseCommand(Warehouse.Active, true);
                        WorkFlowService.SetWarehouseCommand(Warehouse.StateWaitForData, true);
                    }
                    else
                    {
                        WarehouseFeedEnable = true;
                    }
                }

                // Reached for every feed choice, including when no feed mode is enabled.
                LoadOldComponentFile(ActualFilename, 0);
            }
            catch (NullReferenceException)
            {
                // All three catch blocks react in the same way; the two specific types are caught
                // before the general Exception.
                fileLoadError = true;
                MessageBoxServiceDialog(ActualFilename);
            }
            catch (ArgumentOutOfRangeException)
            {
                fileLoadError = true;
                MessageBoxServiceDialog(ActualFilename);
            }
            catch (Exception)
            {
                fileLoadError = true;
                MessageBoxServiceDialog(ActualFilename);
            }
            finally
            {
                // If no exception occurred but FileOk is false and a file name was given, the load
                // is still reported as failed. An empty file name never produces this dialog.
                if (!fileLoadError && !FileOk && !ActualFilename.IsNullOrEmpty())
                {
                    // something with the file went wrong
                    MessageBoxServiceDialog(ActualFilename);
                }
            }

            // When the configured order template is empty or differs from the file the handler
            // actually resolved, the provider is initialised from the resolved path and
            // LabelFileName is taken from it. When they match, LabelFileName is not assigned here.
            LoadSettingsLabelFile(pathOrderLabelFileName, pathRemainderLabelFileName);
            if (string.IsNullOrEmpty(pathOrderLabelFileName) || !pathOrderLabelFileName.Equals(_labelPrinterFile.FileInfo.FullName))
            {
                FileLabelProvider.Init(_labelPrinterFile.FileInfo.FullName);
                LabelFileName = FileLabelProvider.Name;
            }
            // The remainder name starts as the configured path and is replaced by the provider's
            // name only when the handler resolved a different file.
            RemainderLabelFileName = pathRemainderLabelFileName;
            if (string.IsNullOrEmpty(pathRemainderLabelFileName) || !pathRemainderLabelFileName.Equals(_remainderLabelPrinterFile.FileInfo.FullName))
            {
                RemainderFileLabelProvider.Init(_remainderLabelPrinterFile.FileInfo.FullName);
                RemainderLabelFileName = RemainderFileLabelProvider.Name;
            }
            // Called only after the plan file load, so it applies to whatever detail drawings that
            // load produced.
            LockDetailComponents(_dpvmDetail);

            SetPageHeader();
           
            // The same visibility values as the design-mode branch, so both exits leave the page
            // in the same display state.
            ChippingSimulateVisible = false;
            DrawingEnabledVisible = true;
        }

        #endregion //Constructor

        #region Events

        /// @cond Doxygen_Suppress

        private void OnFeedWorkflowTypeChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only PropertyBase<int> senders are handled; any other sender is ignored. The new
            // value is cast to FeedWorkflowType, and bindings on MultiFeedEnable are told to
            // re-read.
            var hs = sender as PropertyBase<int>;

            if (hs!=null)
            {
                FeedWorkflowType = (FeedWorkflowType)hs.Value;
                OnPropertyChanged("MultiFeedEnable");
            }
        }

        /// <summary>
        /// Whenever the feed workflow starts or stops, the stack and plan selection enable states
        /// are re-evaluated by the bindings.
        /// </summary>
        private void OnFeedWorkflowChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("IsStackEnabled");
            OnPropertyChanged("IsPlanSelectEnabled");
        }

        /// <summary>
        /// Events are switched off while a deletion is handled and switched back on at the end.
        /// When EnableReadDeletionTransferPlanProcessItem is false, a deletion only logs and sets
        /// the flag to true, so the next deletion goes through the normal path. A running workflow
        /// leads to the feed controller's Find call. Otherwise the deleted path is passed to
        /// SelectionDialogService.DeleteFile.
        /// </summary>
        private void OnPlanProcessFileDeleted(object sender, FileSystemEventArgs e)
        {
            if (_fileSystemWatcher == null)
            {
                return;
            }
            _fileSystemWatcher.EnableRaisingEvents = false;
            var fileName = e.FullPath;

            if (EnableReadDeletionTransferPlanProcessItem)
            {
                if (!fileName.IsNullOrEmpty())
                {
                    if (_feedController != null && _feedController.WorkflowRunning.Value)
                    {
                        SendOutputMessage("Delete File from Transfer: {0} while workflow is running".FormatWith(fileName),true);
                        Loggers.GetLoggerFor(typeof (PlanProcessPageViewModel)).Info.Write("Delete File from Transfer: {0} while workflow is running".FormatWith(fileName));

                        //only delete entry from feed controller, because file is still used
                        _feedController.Find(fileName);
                    }
                    else
                    {
                        SendOutputMessage("Delete File from Transfer from myself: {0}".FormatWith(fileName),true);
                        Loggers.GetLoggerFor(typeof (PlanProcessPageViewModel)).Info.Write("Delete File from Transfer from myself: {0}".FormatWith(fileName));
                        // FileSystemWatcher raises events on a worker thread, so the dialog
                        // service call is marshalled to the UI thread. It runs directly only if
                        // already there, and otherwise is queued without waiting.
                        DispatcherHelper.CheckBeginInvokeOnUI(() => SelectionDialogService.DeleteFile(fileName));
                    }
                }
            }
            else
            {
                SendOutputMessage("Delete file: [{0}] to indicate that new plan can be send".FormatWith(fileName),true);
                Loggers.GetLoggerFor(typeof (PlanProcessPageViewModel)).Info.Write("Delete file: [{0}] to indicate that new plan can be send".FormatWith(fileName));
                EnableReadDeletionTransferPlanProcessItem = true;
            }
            _fileSystemWatcher.EnableRaisingEvents = true;
        }

        /// <summary>
        /// Each deleted *.ok file in the warehouse folder sets the warehouse back to waiting for
        /// data, the same state set when the user accepts warehouse mode in the constructor. Events
        /// are suspended around the handling.
        /// </summary>
        private void OnPlanProcessFileWarehouseDeleted(object sender, FileSystemEventArgs e)
        {
            if (_fileSystemWatcher == null)
            {
                return;
            }
            _fileSystemWatcher.EnableRaisingEvents = false;
            
            var fileName = e.FullPath;

            WorkFlowService.SetWarehouseCommand(Warehouse.StateWaitForData, true);

            SendOutputMessage("Delete warehouse file: [{0}] to indicate that new plan can be send".FormatWith(fileName),true);
            Loggers.GetLoggerFor(typeof (PlanProcessPageViewModel)).Info.Write("Delete warehouse file: [{0}] to indicate that new plan can be send".FormatWith(fileName));

            _fileSystemWatcher.EnableRaisingEvents = true;
        }

        /// @endcond //Doxygen_Suppress

        #endregion //Events

        #region Methods
        
        private void MessageBoxServiceDialog(string fileName)
        {
            // Without a message box service nothing is shown, and demo mode is not left either.
            if (MessageBoxService == null)
                return;

            MessageBoxService.ShowMessageDialog(new MessageDialogInfo
            {
                Title = Phrase2String.GetString("TitleError"),
                Text = string.Format(Phrase2String.GetString("PlanProcessFileLoadError"), fileName),
                Icon = MessageBoxImage.Exclamation,
                AcceptButton = Phrase2String.GetString("ButtonOK"),
                DefaultResult = MessageDialogResult.Accept,
            });
            
            // After the error is shown, an active demo mode is switched off and OnCommandDemo is
            // run.
            if (DemoMode)
            {
                DemoMode = false;
                OnCommandDemo();
            }
        }

        #endregion //Methods
    }
}
