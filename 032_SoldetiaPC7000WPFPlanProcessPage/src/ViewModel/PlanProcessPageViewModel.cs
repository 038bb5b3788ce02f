/*
 * Holds the state and bindable surface of the page's view model: private fields for cutting,
 * machine axes, feed and loading, label printing and drawing state, services supplied by MEF, and
 * the properties and ICommand slots a WPF view binds to. The using aliases make Point, Clipboard,
 * ContextMenu and UserControl resolve to the WPF types, whatever other imported namespaces
 * declare. Most properties wrap one field and publish changes through the base class's Set helper.
 * Params and MultiFeedEnable instead work out their value on each read. The imported services
 * exist only after MEF composition has run on the instance, so any code using them must run after
 * that.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Soldetia.PC7000.BusinessLogic.Interface.WorkFlow;
using Soldetia.PC7000.Service.Interface;
using Soldetia.PC7000.Service.Interface.PostformingDataBaseModel;
using Soldetia.PC7000.Service.Interface.TechnologyDataBaseModel;
using Soldetia.PC7000.UIService.Interface;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.Drawings.DrawItems.ViewModel;
using Soldetia.Shared.Interfaces.IO;
using Soldetia.Shared.UIService.Interface;
using Soldetia.Shared.WPF.Lib.Configs;
using Soldetia.Shared.WPF.Lib.Settings;
using Soldetia.Shared.WPF.Lib.ViewModel;
using Soldetia.PC7000.AddOn.Interface;
using Neodynamic.SDK.Printing;
using Point = System.Windows.Point;
using Clipboard = System.Windows.Clipboard;
using ContextMenu = System.Windows.Controls.ContextMenu;
using UserControl = System.Windows.Controls.UserControl;

namespace Soldetia.PC7000.WPF.PlanProcessPage.ViewModel
{
  public partial class PlanProcessPageViewModel : PageViewModel
  {
    #region definitions
    private const string LabelPrinterFileFilter = "LabelPrinterFileFilter";
    private const string PlanProcessFileFilter = "PlanProcessFileFilter";
    private const string CurrentCuttingLine = "CurrentCuttingLine";
    #endregion

    #region fields

    /// <summary>
    /// May be null, which is why Params checks it before reading it.
    /// </summary>
    private readonly FeedBaseController _feedController;

    /// <summary>
    /// Readonly, so it can only be assigned during construction. The FileSystemWatcher property
    /// hands out this same object, so outside code can attach handlers to it or change its
    /// settings.
    /// </summary>
    private readonly FileSystemWatcher _fileSystemWatcher;

    private int _currentPlanIndex;

    private bool _isLoading;

    private bool _planjumping;

    private double _sawBladeWidth;

    /// <summary>
    /// Starts at -1.0 rather than the default 0.0, so before any update it differs from
    /// _currentValue, which starts at 0.0.
    /// </summary>
    private double _oldCurrentValue = -1.0;

    /// <summary>
    /// Starts at -1.0 for the same reason, so it differs from _sawCarriageAxis, which starts at
    /// 0.0.
    /// </summary>
    private double _oldSawCarriageAxis = -1.0;

    private bool _wrappedToStart;

    private bool _fromManualCuttingPlans;

    private double _maximumWeight;

    private double _materialDensity;

    private double _wasteFlipWidth;

    private bool _wasteShreddingActive;

    private double _maximumRestDefined;

    private int _cuttingLengthMax;

    private double _clampY;

    private int _clampLength;

    private int _clampWidth;

    private string _fileToPrintPathName;

    private PrintJobSetupParam _printerParam;

    private string _currentMaterial;

    private string _currentPostforming;

    private string _fileSeparator;

    private bool _warehouseRestBack;

    private bool _automaticTurnTableStatus;

    private double _minimumWidthForAutoTurnTable;

    private double _minimumWidthForRestCutTurning;

    private int _toasterDelay;

    private FeedType _feedType;

    private bool _isActiveFeed;

    private int _paramsSelectedIndex;

    private bool _showList;

    private int _paramsCount;

    private DrawingPropertiesViewModel _elementSaw;

    private readonly Canvas _canvasOverview;

    private readonly Canvas _canvasDetail;

    private DrawingPropertiesViewModel SelectedVM;

    private bool _cutStarted;

    private bool _timerRuns;

    private bool _actLockMaterialStatus;

    private double _actRealMaterialSliderValue;

    private double _actRealSawCarriageWagonValue;

    private int _detaildrawCounter;

    private PrintTime _printTimeType;

    private ShowErrorType _showErrorType;

    private double _sawAxisLinealDiff;

    private double _sawAxis1Diff;

    private double _sawAxis2Diff;

    /// <summary>
    /// The only flag in this class initialised to true; every other bool field starts false.
    /// </summary>
    private bool _drawingEnabledVisible = true;

    private bool _chippingSimulateVisible;

    private bool _stackEnabled;

    private bool _tensionFreeImersion;

    private bool _remainderCut;

    private bool _isToolTipOpen;

    private bool _isSawCarriageAxisEnabled;

    private bool _lockMaterialActive;

    private double _targetCuttingLength;

    private string _labelFileName;

    private string _remainderLabelFileName;

    private int _stack;

    private int _targetQuantity;

    private int _remainingQuantity;

    private int _actualComponent;

    private string _actualFilename;

    private double _width;

    private double _length;

    private string _materialCode;

    private double _cuttingLength;

    private ItemsPanelInfo _itemsPanelInfo;

    private PanelInfo _panelInfo;

    private bool _cuttingActive;

    private bool _withoutBeth;

    private bool _startCuttingActive;

    private bool _plateSizeCalculated;

    private bool _waitForChippingFunction;

    private bool _chippingActivated;

    private bool _plateTooSmall;

    private bool _showSizer;

    private double _offsetX;

    private bool _cuttingFinished;

    private double _sawCarriageAxis;

    private double _currentValue;

    private bool _connected;

    private ComponentInfo _componentInfo;

    private ThermalLabel _remainderThermalLabel;

    private ThermalLabel _thermalLabel;

    private bool _labelToPrintEnable;

    private bool _labelToFileEnable;

    private bool _labelToSydevanEnable;

    private bool _printer;

    private bool _printingTest;

    private bool _printingEnabled;

    private bool _modified;

    private bool _demoMode;

    private double _lateralPresserMaximum;

    private bool _cuttingHeightEnable;

    private double _sawbladeOverhang;

    private double _sawbladeDiameter;

    private int _plannumber;

    private int _totalPlans;

    private string _planWorkflowInfo;

    private BackgroundColors _backgroundColors;

    private bool _onMovingSlider;

    private bool _onMovingSawCarriageWagon;

    private bool _automaticDemoMode;

    private bool _techDataEnable;

    private bool _optimizationEnable;

    private bool _vacuumEditIsReadOnly;

    private bool _canVacuumFeedProcessed;

    private ObservableCollection<Material> _materials;

    private TechDataConfigs _techDataConfigs;

    private PostProcessConfigs _postProcessConfigs;

    private LayoutSettings _planProcessOverviewLayout;

    private LayoutSettings _planProcessDetailLayout;

    private LayoutSettings _planProcessVacuumLayout;

    private bool _fileOk;

    private int _platesOnTable;

    private int _platesOnPallet;

    private bool _vacuumFeedStatusEnable;

    private bool _robotFeedStatusEnable;

    private bool _liftingTableStatusEnable;

    private bool _warehouseStatusEnable;

    private bool _multiFeedStatusEnable;

    private bool _useVacuumFeed;

    private bool _useRobotFeed;

    private bool _useLiftingTable;

    private bool _useMultiFeed;

    private bool _useWarehouse;

    private bool _warehouseFeedEnable;

    private short _loadingStackList;

    private bool _loadingStackBuild;

    private bool _loadingAutomaticMode;

    private short _loadingCountOfSpacesWithTable;

    private short _loadingMaxBoardWidth;

    private bool _automaticPlanProcess;

    private int _vacuumFeedPlaceCount;

    private FeedSettings _feedSettings;

    private FeedDataSettings _feedDataSettings;

    private FeedWorkflowType _feedWorkflowType;

    private bool _loadingPlatePutDown;

    private bool _loadingIsLoaded;

    private bool _loadingUnloadedIsEmpty;

    private bool _loadingUnloadedPlatePutDown;

    private string _planProcessFileWorkingPath;

    private string _planProcessFileFinishPath;

    private string _planProcessFileTransferPath;

    private string _planProcessFileScannerPath;

    private string _planProcessFileWarehousePath;

    private string _planProcessFileWarehouseFilename;

    private bool _closeWindow;

    private bool _usePostformingDataActive;

    private bool _postformingEnable;

    private Postformings _postformings;

    private bool _scannerEnable;

    private PrintCount _printCountType;

    private bool _drawingEnabled;

    private bool _stackingPlacesEditEnabled;

    private bool _frontLoading;

    private bool _platePushedThrough;

    private bool _restartDelayTimerRuns;

    /// <summary>
    /// Separate from the timer tracked by _timerRuns; _restartDelayTimerRuns records whether this one is
    /// running.
    /// </summary>
    private DispatcherTimer _restartDelayTimer;

    private bool _test;
    #endregion
    #region properties

    #region imports

    /// <summary>
    /// MEF assigns each property marked Import when the instance is composed, private ones
    /// included. Until then it is null, and composition fails if the container does not hold
    /// exactly one matching export.
    /// </summary>
    [Import]
    private IWorkFlowService WorkFlowService { get; set; }

    /// <summary>
    /// Uses the same IWorkFlowService contract as WorkFlowService. With no contract name, both
    /// resolve by type alone, so the one matching export serves both. Whether they share an
    /// instance depends on that export's creation policy.
    /// </summary>
    [Import]
    private IWorkFlowService StripeWorkFlowService { get; set; }

    [Import]
    private IPlanProcessModelService PlanProcessModelService { get; set; }

    [Import]
    private IFileInfoProvider FileInfoProvider { get; set; }

    /// <summary>
    /// FileInfoProvider, FileLabelProvider, RemainderFileLabelProvider and FileComponentProvider
    /// all import IFileInfoProvider by type with no contract name. They are therefore filled from
    /// the same export, not from four distinct providers.
    /// </summary>
    [Import]
    private IFileInfoProvider FileLabelProvider { get; set; }

    [Import]
    private IFileInfoProvider RemainderFileLabelProvider { get; set; }

    [Import]
    private IFileInfoProvider FileComponentProvider { get; set; }


    [Import]
    private IPrintDataService PrintDataService { get; set; }

    [Import]
    private ILabelSetupDialogService LabelSetupDialogService { get; set; }

    [Import]
    private IFileDialogService FileDialogService { get; set; }

    [Import]
    private IElementSelectionDialogService ElementSelectionDialogService { get; set; }

    [Import]
    private ITechDataService TechDataService { get; set; }

    [Import]
    private ISelectionDialogService SelectionDialogService { get; set; }

    [Import]
    private IMessageBoxService MessageBoxService { get; set; }

    [Import]
    private IVacuumFeedDialogService VacuumFeedDialogService { get; set; }

    [Import]
    private ILiftingTableDialogService LiftingTableDialogService { get; set; }

    [Import]
    private IRobotFeedDialogService RobotFeedDialogService { get; set; }

    [Import]
    private IFileDataService FileDataService { get; set; }

    [Import]
    private IPostformingDataService PostformingDataService { get; set; }

    [Import]
    private IFileWarehouseService FileWarehouseService { get; set; }

    [Import]
    private IScannerDialogService ScannerDialogService { get; set; }

    [Import]
    private IDoublePlansDialogService DoublePlansDialogService { get; set; }

    /// <summary>
    /// Carries no Import attribute, unlike the properties above, so MEF composition never assigns
    /// it.
    /// </summary>
    private IAddon Addon { get; set; }

    #endregion

    public int ToasterDelay
    {
      get { return _toasterDelay; }
      set
      {
        // Set comes from the base class. The lambda names the property being announced, so
        // renaming the property keeps the change notification in step with it.
        Set(() => ToasterDelay, ref _toasterDelay, value);
      }
    }

    public FeedType FeedType
    {
      get { return _feedType; }
      set
      {
        Set(() => FeedType, ref _feedType, value);
      }
    }

    public FeedParams ActiveFeedParams
    {
      get { return _activeFeedParams; }
      set
      {
        Set(() => ActiveFeedParams, ref _activeFeedParams, value);
      }
    }

    public bool IsActiveFeed
    {
      get { return _isActiveFeed; }
      set { Set(() => IsActiveFeed, ref _isActiveFeed, value); }
    }

    public FeedParams Params
    {
      // Returns the controller's Params when a feed controller exists. Otherwise it returns a
      // brand-new FeedParams on every read, so changes made to that fallback object are lost on
      // the next read.
      get
      {
        if (_feedController != null)
        {
          return _feedController.Params;
        }

        return new FeedParams();
      }
    }

    public int ParamsSelectedIndex
    {
      get { return _paramsSelectedIndex; }
      set
      {
        // Assigns the field and raises the change notification directly on every write, without
        // the Set helper the other properties use. The notification name is a string literal, so
        // it must be kept in step with the property name by hand.
        _paramsSelectedIndex = value;
        OnPropertyChanged("ParamsSelectedIndex");
      }
    }

    public bool ShowList
    {
      get { return _showList; }
      set
      { Set(() => ShowList, ref _showList, value); }
    }

    public int ParamsCount
    {
      get { return _paramsCount; }
      set
      {
        Set(() => ParamsCount, ref _paramsCount, value);
      }
    }

    public bool MultiFeedEnable
    {
      get
      {
        // Worked out on every read, with no field of its own. It is true only when
        // VacuumFeedEnable is true, Params reports a Count of zero, and FeedWorkflowType is not
        // Undefined. For example, with VacuumFeedEnable true and Params.Count at 2, the result is
        // false.
        return VacuumFeedEnable && Params.Count == 0 && FeedWorkflowType != FeedWorkflowType.Undefined;
      }
    }

    /// <summary>
    /// Reads Text from _elementMeasureText each time instead of keeping its own copy.
    /// </summary>
    public string ElementMeasureText { get { return _elementMeasureText.Text; } }

    /// <summary>
    /// Read-only properties that hand out the overview and detail drawing view models, so the view
    /// binds to the same instances this class works with.
    /// </summary>
    public DrawingsViewModel DrawingsOverview
    {
      get { return _drawingsOverviewVm; }
    }

    public DrawingsViewModel DrawingsDetail
    {
      get { return _drawingsDetailVm; }
    }

    public FileSystemWatcher FileSystemWatcher
    {
      get { return _fileSystemWatcher; }
    }

    /// <summary>
    /// Read-only; the view gets the MeasureUnits instance held in _measureUnits.
    /// </summary>
    public MeasureUnits MeasureUnits
    {
      get { return _measureUnits; }
    }

    /// <summary>
    /// Each command is a plain auto-property with a public setter and no change notification. If a
    /// command is assigned after the view has bound to it, the binding does not pick up the new
    /// value. While a command is still null, a bound button stays enabled but runs nothing when
    /// clicked.
    /// </summary>
    public ICommand CommandLoad { get; set; }

    public ICommand CommandRestartPlanProcess { get; set; }

    public ICommand CommandSelectLabelFile { get; set; }


    public ICommand CommandNextPlan { get; set; }

    public ICommand CommandPreviousPlan { get; set; }

    public ICommand CommandSimulateCut { get; set; }

    public ICommand CommandSimulateAllCuts { get; set; }

    public ICommand CommandUpItem { get; set; }
    public ICommand CommandDownItem { get; set; }


    public ICommand CommandZoomIn { get; set; }

    public ICommand CommandZoomOut { get; set; }

    public ICommand CommandZoom100 { get; set; }

    public ICommand CommandZoomInOverview { get; set; }

    public ICommand CommandZoomOutOverview { get; set; }

    public ICommand CommandZoom100Overview { get; set; }

    public ICommand CommandDemo { get; set; }

    public ICommand CommandStartCutting { get; set; }

    public ICommand CommandPrintLabel { get; set; }

    public ICommand CommandChippingSimulate { get; set; }

    public ICommand CommandAutomaticDemo { get; set; }

    //Techdata
    public ICommand ContextMenuOpeningTechdataToCommand { get; set; }

    /// <summary>
    /// CommandSelectCurrentTechData and CommandUseTechData belong with
    /// ContextMenuOpeningTechdataToCommand. They follow the same pattern as the postforming group
    /// below.
    /// </summary>
    public ICommand CommandSelectCurrentTechData { get; set; }

    public ICommand CommandUseTechData { get; set; }

    //Postforming
    public ICommand ContextMenuOpeningPostformingToCommand { get; set; }

    public ICommand CommandSelectCurrentPostforming { get; set; }

    /// <summary>
    /// Closes the postforming group, which pairs a context-menu opening command with select and
    /// plan-parameter commands.
    /// </summary>
    public ICommand CommandPostformingPlanParam { get; set; }

    //Feed
    public ICommand CommandVacuumFeed { get; set; }

    public ICommand CommandRobotFeed { get; set; }

    public ICommand CommandLiftingTable { get; set; }

    public ICommand CommandWarehouseFeed { get; set; }

    public ICommand CommandMultiFeed { get; set; }

    public ICommand CommandOptimization { get; set; }

    /// <summary>
    /// The last command slot. Like every other command here, it is null until some code assigns it.
    /// </summary>
    public ICommand CommandScanner { get; set; }
    #endregion
  }
}
