/*
 * Backs a WPF page that edits a list of NutInfo rows for rabbet and groove cutting, draws the
 * panel, saw, clamp lock and each enabled Rabbet or Cut row on a canvas, and starts cutting by
 * sending a RabbetCuttingWorkflowCommand to the workflow service. The constructor and
 * InitializeProperties read their settings from the host through notification keys, and imported
 * services supply file dialogs, label printing, tech-data materials and feed dialogs. Each
 * Modified event from the row collection recomputes the ruler scale, rebuilds the row rectangles
 * in UpdateItems and checks remainder cuts. The drawing list always keeps the panel, saw and lock
 * at indexes 0 to 2 and holds the row rectangles after them. Workflow variables and
 * NotifyUiWorkflow messages come back to mark the current cut, the remainder state and the feed
 * status.
 */
using Soldetia.PC7000.WPF.Controls.Controls;
using Soldetia.Shared.Common.DynamicProperties;
using Soldetia.Shared.Common;
using System;
using Soldetia.Shared.Common.Extensions;
using GalaSoft.MvvmLight.CommandWpf;
using System.IO;
using ColorsDef = Soldetia.Shared.WPF.Lib.ColorsDefinition;
using Soldetia.Shared.WPF.ViewModel;
using Soldetia.Shared.Drawings.DrawItems;
using Soldetia.Shared.Drawings.DrawItems.ViewModel;
using Soldetia.Shared.Drawings.DrawItems.Items;
using Soldetia.Shared.UIService.Interface;
using Soldetia.Shared.Interfaces.IO;
using System.ComponentModel.Composition;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using GalaSoft.MvvmLight.Threading;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Colors = System.Windows.Media.Colors;
using Soldetia.Shared.WPF.Lib.Controls;
using Soldetia.Shared.WPF.Lib.FileHandler;
using Soldetia.Shared.WPF.Lib.ViewModel;
using Soldetia.Shared.WPF.Localization;
using Soldetia.PC7000.BusinessLogic.Interface.WFCommands;
using Soldetia.PC7000.BusinessLogic.Interface.WorkFlow;
using Soldetia.PC7000.Service.Interface.TechnologyDataBaseModel;
using LabelFileHandler = Soldetia.Shared.Common.IO.FileHandler<Soldetia.Shared.WPF.Lib.FileHandler.LabelPrintInfoFile, Soldetia.Shared.WPF.Lib.FileHandler.LabelPrintInfo>;
using LabelFileBase = Soldetia.Shared.Common.IO.FileBase<Soldetia.Shared.WPF.Lib.FileHandler.LabelPrintInfo>;
using ProgViewModel = Soldetia.PC7000.WPF.ViewModel.ProgViewModel;
using Soldetia.PC7000.Service.Interface;
using Soldetia.Shared.WPF.Lib.Configs;
using Soldetia.Shared.WPF.Lib.Settings;
using GalaSoft.MvvmLight.Messaging;
using Soldetia.PC7000.UIService.Interface;

namespace Soldetia.PC7000.WPF.NutProgPage.ViewModel
{
    /// <summary>
    /// Members used here but not declared in this class, such as SendNotificationMessageAction,
    /// CurrentValue, RemainderCutValue, LockMaterialActive, SawbladeRotate, StartCuttingActive,
    /// MeasureUnit and MessengerInstance, come from ProgViewModel or its bases. The base class also
    /// invokes the overridden hooks (InitializeProperties, InitializeCommands, register and
    /// unregister methods, OnStartCutting, OnCanChanged, Terminate).
    /// </summary>
    public class NutProgViewModel : ProgViewModel
    {
        /// <summary>
        /// Resolved once for the type through the service locator; LeftOverCalculateValue and the
        /// initial ForegroundColorLeftOver take their ready and error colours from it.
        /// </summary>
        private static readonly ColorsViewModel Clr = CommonServiceLocator.ServiceLocator.Current.GetInstance<ColorsViewModel>();
        /// <summary>
        /// The panel rectangle. InitializeProperties adds it at index 0 of
        /// _drawingPropertiesViewModels; UpdateItems reads and writes its Width through that index.
        /// </summary>
        private readonly DrawingPropertiesViewModel _elementItem = new DrawingPropertiesViewModel(ItemType.Rectangle.GetDescription());
        /// <summary>
        /// The saw marker, added at index 1. SetSawPosition moves it and UpdateCutItems sets its
        /// height to the element thickness.
        /// </summary>
        private readonly DrawingPropertiesViewModel _elementSaw = new DrawingPropertiesViewModel(ItemType.Rectangle.GetDescription());
        /// <summary>
        /// The clamp lock marker, added at index 2. UpdateLockItem places it above or below the
        /// panel depending on LockMaterialActive.
        /// </summary>
        private readonly DrawingPropertiesViewModel _elementLock = new DrawingPropertiesViewModel(ItemType.Rectangle.GetDescription());
        private readonly DrawingsViewModel _drawingsViewModel = new DrawingsViewModel();
        /// <summary>
        /// The list handed to DrawingsViewModel.OnViewLoaded. Indexes 0 to 2 hold the fixed panel,
        /// saw and lock; every entry from index 3 is a per-row rectangle that UpdateItems removes
        /// and recreates, and that ResetItems and UpdateCutItems restyle.
        /// </summary>
        private readonly ObservableCollection<DrawingPropertiesViewModel> _drawingPropertiesViewModels = new ObservableCollection<DrawingPropertiesViewModel>();
        /// <summary>
        /// Loads and saves the row list; its FileInfo is the list file currently in use and
        /// supplies the default name in the save dialog.
        /// </summary>
        private readonly NutInfoFileHandler _nutInfosFile = new NutInfoFileHandler();

        /// <summary>
        /// A localization key, not a filter pattern: Phrase2String.GetString turns it into the text
        /// shown in the open and save dialogs.
        /// </summary>
        private const string ListFileFilter = "RabbetProgListFileFilter";
        private const string ListFileExtension = "nut";

        private readonly Guid _currentItemsGuid = Guid.NewGuid();
        private readonly MeasureUnits _measureUnits = new MeasureUnits();

        private const string LabelPrinterFileFilter = "LabelPrinterFileFilter";
        /// <summary>
        /// Loads the label layout file; its FileContent.ThermalLabel becomes ThermalLabel when a
        /// layout is loaded.
        /// </summary>
        private readonly LabelPrintFileHandler _labelPrinterFile = new LabelPrintFileHandler();
        /// <summary>
        /// Destination path given to PrintDataService.PrintToFile when labels go to a file instead
        /// of a printer.
        /// </summary>
        private string _fileToPrintPathName;

        /// <summary>
        /// Each UnitTextViewModel is created with a text key, and only its Text is exposed through
        /// the matching string properties below.
        /// </summary>
        private readonly UnitTextViewModel _elementLengthText = new UnitTextViewModel("ElementLength");
        private readonly UnitTextViewModel _elementWidthText = new UnitTextViewModel("ElementThickness");
        private readonly UnitTextViewModel _elementLeftOverText = new UnitTextViewModel("ElementLeftOver");
        private readonly UnitTextViewModel _itemDepthText = new UnitTextViewModel("ItemDepth");
        private readonly UnitTextViewModel _itemLengthText = new UnitTextViewModel("ItemLength");

        /// <summary>
        /// Read once in the constructor. It sets the width of Cut rectangles and the saw marker,
        /// the collection's Distance, the step of the remainder-cut loop and the leftover warning
        /// threshold in CheckValidCuts.
        /// </summary>
        private double _sawBladeWidth;
        /// <summary>
        /// Never null after the constructor, which creates a default PrintJobSetupParam when the
        /// host has no label printer settings.
        /// </summary>
        private PrintJobSetupParam _printerParam;

        /// <summary>
        /// The selected material group; null or empty means manual input. It goes into the workflow
        /// command only while tech data is enabled, and into the page header.
        /// </summary>
        private string _currentMaterial;

        /// <summary>
        /// These three values are filled in InitializeProperties and only passed on to the
        /// RabbetCuttingWorkflowCommand built in OnStartCutting; their setters raise no change
        /// notification.
        /// </summary>
        private int _sawBladeJutoutType;
        private double _overhangAxisDistance;
        private int _overhangResolution;

        private double _sawbladeOverhang;
        private double _sawbladeDiameter;
        private double _cuttingOverlap;
        private bool _cuttingHeightEnable;

        private Canvas _canvas;
        private string _filePathName;
        private string _labelFileName;
        private bool _printer;
        private bool _printingTest;
        private bool _labelToPrintEnable;
        private bool _labelToFileEnable;
        /// <summary>
        /// The 23.25 starting value is replaced in InitializeProperties by the host's
        /// GetScoringDepth setting.
        /// </summary>
        private double _scoringDepth = 23.25;

        #region import
        /// <summary>
        /// These imports are service interfaces; FileInfoProvider and FileLabelProvider are used in
        /// the constructor without a null check, so they must be populated by then.
        /// WorkFlowService, MessageBoxService, FileDialogService, LabelSetupDialogService and
        /// TechDataService are null-checked in most places, while the print-selection and feed
        /// dialog services are called directly.
        /// </summary>
        [Import]
        private IFileInfoProvider FileInfoProvider { get; set; }
        [Import]
        private IWorkFlowService WorkFlowService { get; set; }
        [Import]
        private IFileDialogService FileDialogService { get; set; }
        /// <summary>
        /// A second provider of the same interface type, kept apart from FileInfoProvider: it
        /// tracks the label layout file, while FileInfoProvider tracks the row list file.
        /// </summary>
        [Import]
        private IFileInfoProvider FileLabelProvider { get; set; }
        [Import]
        private ILabelSetupDialogService LabelSetupDialogService { get; set; }
        [Import]
        private IPrintDataService PrintDataService { get; set; }
        [Import]
        private IPrintSelectionDialogService PrintSelectionDialogService { get; set; }
        [Import]
        private ITechDataService TechDataService { get; set; }
        [Import]
        private IVacuumFeedDialogService VacuumFeedDialogService { get; set; }
        [Import]
        private ILiftingTableDialogService LiftingTableDialogService { get; set; }
        [Import]
        private IMessageBoxService MessageBoxService { get; set; }

        public DrawingsViewModel DrawingsViewModel { get { return _drawingsViewModel; } }
        public MeasureUnits MeasureUnits { get { return _measureUnits; } }
        /// <summary>
        /// These texts are fixed at construction from the keys given to each UnitTextViewModel and
        /// do not raise change notifications.
        /// </summary>
        public string ElementLengthText { get { return _elementLengthText.Text; } }
        public string ElementWidthText { get { return _elementWidthText.Text; } }
        public string ElementLeftOverText { get { return _elementLeftOverText.Text; } }
        public string ItemDepthText { get { return _itemDepthText.Text; } }
        public string ItemLengthText { get { return _itemLengthText.Text; } }

        public int SawBladeJutoutType
        {
            get { return _sawBladeJutoutType; }
            set { _sawBladeJutoutType = value; }
        }
        public double OverhangAxisDistance
        {
            get { return _overhangAxisDistance; }
            set { _overhangAxisDistance = value; }
        }
        public int OverhangResolution
        {
            get { return _overhangResolution; }
            set { _overhangResolution = value; }
        }

        /// <summary>
        /// Passed both to the initial RabbetCuttingWorkflowCommand in InitializeProperties and to
        /// the command built when cutting starts.
        /// </summary>
        public double ScoringDepth
        {
            get { return _scoringDepth; }
            set
            {
                _scoringDepth = value;
                OnPropertyChanged();
            }
        }

        public double SawbladeOverhang
        {
            get { return _sawbladeOverhang; }
            set
            {
                _sawbladeOverhang = value;
                OnPropertyChanged();
            }
        }
        public double SawbladeDiameter
        {
            get { return _sawbladeDiameter; }
            set
            {
                _sawbladeDiameter = value;
                OnPropertyChanged();
            }
        }
        public double CuttingOverlap
        {
            get { return _cuttingOverlap; }
            set
            {
                _cuttingOverlap = value;
                OnPropertyChanged();
            }
        }
        public bool CuttingHeightEnable
        {
            get { return _cuttingHeightEnable; }
            set
            {
                _cuttingHeightEnable = value;
                OnPropertyChanged();
            }
        }        
        /// <summary>
        /// Write-only. Assigning it stores the same field that Initialize tests, so once it is set
        /// Initialize returns at once without building the drawing view.
        /// </summary>
        public Canvas Canvas
        {
            set
            {
                _canvas = value;
                OnPropertyChanged();
            }
        }
        public string FilePathName
        {
            get { return _filePathName; }
            set
            {
                _filePathName = value;
                OnPropertyChanged();
            }
        }
        public string LabelFileName
        {
            get { return _labelFileName; }
            set
            {
                _labelFileName = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Enables printing as a whole; CanExecuteCommandPrintLabel returns false while this is
        /// false, whatever the label mode.
        /// </summary>
        public bool Printer
        {
            get { return _printer; }
            set 
            { 
                _printer = value;
                OnPropertyChanged();
            }
        }
        public bool PrintingTest
        {
            get { return _printingTest; }
            set
            {
                _printingTest = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Derived from the two mode flags. The constructor sets at most one of them true, because
        /// both depend on a single PrinterType: Printer turns on print-to-printer, File turns on
        /// print-to-file.
        /// </summary>
        public bool PrintEnable { get { return _labelToPrintEnable || _labelToFileEnable; } }
        public bool SelectLabelEnable { get { return _labelToPrintEnable && !_labelToFileEnable; } }
        public bool LabelToPrintEnable
        {
            get { return _labelToPrintEnable; }
            set
            {
                _labelToPrintEnable = value;
                OnPropertyChanged();
            }
        }
        public bool LabelToFileEnable
        {
            get { return _labelToFileEnable; }
            set
            {
                _labelToFileEnable = value;
                OnPropertyChanged();
            }
        }
        private Neodynamic.SDK.Printing.ThermalLabel _thermalLabel;
        public Neodynamic.SDK.Printing.ThermalLabel ThermalLabel
        {
            get { return _thermalLabel; }
            set
            {
                _thermalLabel = value;
                OnPropertyChanged();
            }
        }

        private Soldetia.PC7000.Service.Interface.ComponentInfo _componentInfo = new Soldetia.PC7000.Service.Interface.ComponentInfo(0, 0);
        /// <summary>
        /// Starts as ComponentInfo(0, 0); ElementLengthValue writes its Length, and
        /// OnCommandPrintLabel builds the label data from it.
        /// </summary>
        public Soldetia.PC7000.Service.Interface.ComponentInfo ComponentInfo
        {
            get { return _componentInfo; }
            set
            {
                _componentInfo = value;
                OnPropertyChanged();
            }
        }
        private NutInfoCollection _rabbetInfoCollection = new NutInfoCollection();
        /// <summary>
        /// The row list behind the grid. This class never leaves it empty: the constructor,
        /// GetFileInfos and delete-all each add a default NutInfo when needed, and row 0 cannot be
        /// deleted, moved or inserted before.
        /// </summary>
        public NutInfoCollection RabbetInfoCollection
        {
            get { return _rabbetInfoCollection; }
            set
            {
                _rabbetInfoCollection = value;
                OnPropertyChanged();
            }
        }
        private NutInfoCollection _selectedItems = new NutInfoCollection();
        /// <summary>
        /// The rows selected in the grid; it drives all CanExecute checks for copy, fill, insert,
        /// delete and move.
        /// </summary>
        public NutInfoCollection SelectedItems
        {
            get { return _selectedItems; }
            set
            {
                _selectedItems = value;
                OnPropertyChanged();
            }
        }
        private DrawingPropertiesViewModel _selectedItem;
        /// <summary>
        /// The highlighted row rectangle. The setter clears IsSelected on the old rectangle before
        /// setting it on the new one, so at most one rectangle is selected through this property;
        /// setting IsSelected also raises OnChanged on that rectangle.
        /// </summary>
        public DrawingPropertiesViewModel SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                if (_selectedItem != null)
                {
                    _selectedItem.IsSelected = false;
                }
                _selectedItem = value;
                if (_selectedItem != null)
                {
                    _selectedItem.IsSelected = true;
                }
                OnPropertyChanged();
            }
        }
        private int _selectedIndex;
        /// <summary>
        /// Row index in RabbetInfoCollection, with -1 for none. ChipPoint is fetched for the next
        /// position: index 0 asks GetChipPointInfoForIndex(1). Assigning the current value returns
        /// early, so ChipPoint is not refreshed then.
        /// </summary>
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                if (_selectedIndex == value)
                    return;

                _selectedIndex = value;
                ChipPoint = RabbetInfoCollection.GetChipPointInfoForIndex(value + 1);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Finds the rectangle whose Name equals the index as text; UpdateItems names each
        /// rectangle after its row index. When no rectangle matches, for example for a Distance
        /// row, SelectedItem keeps its previous value.
        /// </summary>
        private void UpdateSelectedItem(int value)
        {
            // Any index of -1 clears the highlight.
            if (_selectedIndex ==-1)
            {
                SelectedItem = null;
                return;
            }

            foreach (var drawingPropertiesViewModel in _drawingPropertiesViewModels)
            {
                if (drawingPropertiesViewModel.Name == value.ToString(CultureInfo.CurrentCulture))
                {
                    SelectedItem = drawingPropertiesViewModel;
                    return;
                }
            }
        }

        private NutInfo _selectedRow;
        /// <summary>
        /// Assigning a row sets ElementLengthValue to the value FindNearestAbsoluteValue returns
        /// for it, which may rescale and redraw, and then highlights the rectangle for
        /// SelectedIndex. The move commands assign the same row again to run these steps after the
        /// move.
        /// </summary>
        public NutInfo SelectedRow
        {
            get { return _selectedRow; }
            set
            {
                _selectedRow = value;
                ElementLengthValue = RabbetInfoCollection.FindNearestAbsoluteValue(_selectedRow);
                UpdateSelectedItem(SelectedIndex);
                OnPropertyChanged();
            }
        }
        private DataGridCellInfo _selectedCell;
        public DataGridCellInfo SelectedCell
        {
            get { return _selectedCell; }
            set
            {
                _selectedCell = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Moves the saw marker to x = value with the blade width and the element thickness, e.g.
        /// value 250, blade 4, thickness 19 gives Rect(250, 0, 4, 19). It is skipped before a field
        /// of view exists and while a remainder cut runs, so the marker then stays where it was.
        /// </summary>
        private void SetSawPosition(double value)
        {
            if (_drawingsViewModel.CurrentFOV.PhysicalRect.IsEmpty || RemainderCut)
                return;

            _elementSaw.Dimension = new Rect(value, 0, _sawBladeWidth, ElementWidthValue);
            // Z-index 2 keeps the saw marker drawn above the row rectangles.
            _elementSaw.ZIndex = 2;
        }
        private double _pressureBarHeight;
        /// <summary>
        /// Mirrors the workflow's PressureBarHeight variable through OnPressureBarHeightChanged;
        /// equal values raise no notification.
        /// </summary>
        public double PressureBarHeight
        {
            get { return _pressureBarHeight; }
            set
            {
                if (_pressureBarHeight.Equals(value))
                {
                    return;
                }
                _pressureBarHeight = value;
                OnPropertyChanged();
            }
        }
        private bool _remainderCut;
        /// <summary>
        /// Set from the workflow's RemainderCut variable and cleared when a FinishedCut message
        /// arrives. While true, SetSawPosition leaves the saw marker unchanged.
        /// </summary>
        public bool RemainderCut
        {
            get { return _remainderCut; }
            set
            {
                _remainderCut = value;
                OnPropertyChanged();
            }
        }

        private readonly Collection<double> _remainderCuts = new Collection<double>();
        /// <summary>
        /// Rebuilt on every UpdateItems run from the segment of the selected row; CheckValidCuts
        /// warns when it holds more than one entry.
        /// </summary>
        public Collection<double> RemainderCuts { get { return _remainderCuts; } }
        private string _defaultText;
        public string DefaultText
        {
            get { return _defaultText; }
            set
            {
                _defaultText = value;
                OnPropertyChanged();
            }
        }

        private MeasureInfo _measureInfoX;
        /// <summary>
        /// The horizontal ruler. CalculateScale changes its PhysicalLength and Divisor in place,
        /// which does not pass through this setter; only assigning another instance raises the
        /// notification.
        /// </summary>
        public MeasureInfo MeasureInfoX
        {
            get { return _measureInfoX; }
            set
            {
                if (_measureInfoX == value)
                {
                    return;
                }

                _measureInfoX = value;
                OnPropertyChanged();
            }
        }

        private MeasureInfo _measureInfoY;
        public MeasureInfo MeasureInfoY
        {
            get { return _measureInfoY; }
            set
            {
                if (_measureInfoY == value)
                {
                    return;
                }

                _measureInfoY = value;
                OnPropertyChanged();
            }
        }

        private Point _chipPoint;
        /// <summary>
        /// Refreshed from the collection whenever SelectedIndex changes; equal points raise no
        /// notification.
        /// </summary>
        public Point ChipPoint
        {
            get { return _chipPoint; }
            set
            {
                if (_chipPoint == value)
                {
                    return;
                }
                _chipPoint = value;
                OnPropertyChanged();
            }
        }

        private double _elementLengthValue;
        
        /// <summary>
        /// The panel length. Equal values return early, which also ends the re-entry described
        /// below.
        /// </summary>
        public double ElementLengthValue
        {
            get { return _elementLengthValue; }
            set
            {
                if (_elementLengthValue.Equals(value))
                {
                    return;
                }

                _elementLengthValue = value;
                // CalculateScale runs before the panel rectangle's Width is updated. Through
                // UpdateItems it compares that Width with the selected segment's length and may
                // assign ElementLengthValue again, re-entering this setter until the values match.
                CalculateScale();

                if (_elementItem != null)
                {
                    _elementItem.Width = value;
                }
                // Keeps the label data's length in step with the panel length that is shown.
                ComponentInfo.Length = value;
                OnPropertyChanged();
            }
        }
        private double _physicalLength;

        public double PhysicalLength
        {
            get { return _physicalLength; }
            set
            {
                _physicalLength = value;
                OnPropertyChanged();
            }
        }

        private double _physicalWidth;

        public double PhysicalWidth
        {
            get { return _physicalWidth; }
            set
            {
                _physicalWidth = value;
                OnPropertyChanged();
            }
        }

        private double _elementWidthValue;
        /// <summary>
        /// The element thickness, drawn as the panel height. It becomes the collection's Depth,
        /// rescales the vertical ruler and marks the page modified, so loading a file sets Modified
        /// and LoadNutProgListFile must clear it afterwards.
        /// </summary>
        public double ElementWidthValue
        {
            get { return _elementWidthValue; }
            set
            {
                if (_elementWidthValue.Equals(value))
                {
                    return;
                }

                _elementWidthValue = value;

                if (_elementItem != null)
                {
                    _elementItem.Height = value;
                }
                RabbetInfoCollection.Depth = value;
                CalculateScaleHeight();
                Modified = true;

                OnPropertyChanged();
            }
        }
       
        private double _leftOverCalculateValue;

        /// <summary>
        /// Leftover length from the last calculation. Zero or more shows the ready colour, any
        /// negative value the error colour; e.g. -0.1 turns it red, though CheckValidCuts only
        /// warns below minus one blade width.
        /// </summary>
        public double LeftOverCalculateValue
        {
            get { return _leftOverCalculateValue; }
            set
            {
                _leftOverCalculateValue = value;
                ForegroundColorLeftOver = _leftOverCalculateValue >= 0
                    ? new SolidColorBrush(Clr.LeftOverReadyClr)
                    : new SolidColorBrush(Clr.LeftOverErrorClr);
                OnPropertyChanged();
            }
        }

        private Brush _foregroundColorLeftOver = new SolidColorBrush(Clr.LeftOverReadyClr);
        public Brush ForegroundColorLeftOver
        {
            get { return _foregroundColorLeftOver; }
            set
            {
                _foregroundColorLeftOver = value;
                OnPropertyChanged();
            }
        }

        private int _copyCount;

        /// <summary>
        /// How many times OnCommandCopyItems repeats the selected rows; it is set back to 1 after
        /// each copy.
        /// </summary>
        public int CopyCount
        {
            get { return _copyCount; }
            set
            {
                _copyCount = value;
                OnPropertyChanged();
            }
        }

     
        private double _sawBladeScaleX = 1.0;

        /// <summary>
        /// 1 or -1, taken from the saw carriage direction in InitializeProperties; -1 is used when
        /// the carriage runs right to left.
        /// </summary>
        public double SawBladeScaleX
        {
            get
            {
                return _sawBladeScaleX;
            }
            set
            {
                _sawBladeScaleX = value;
                OnPropertyChanged();
            }
        }

        private bool _modified;
        /// <summary>
        /// Gates the save command and the save prompt in OnCanChanged. Row edits, thickness changes
        /// and list commands set it; load and save clear it.
        /// </summary>
        public bool Modified
        {
            get { return _modified; }
            set
            {
                _modified = value;
                OnPropertyChanged();
            }
        }


        private bool _isMainSelected;
        /// <summary>
        /// Writing this passes the value to RabbetInfoCollection.EnableAll before notifying.
        /// </summary>
        public bool IsMainSelected
        {
            get
            {
                return _isMainSelected;
            }
            set
            {
                _isMainSelected = value;
                RabbetInfoCollection.EnableAll(value);
                OnPropertyChanged();   
            }
        }

        private ObservableCollection<ItemRabbetType> _rabbetTypeCollection = new ObservableCollection<ItemRabbetType>();
        /// <summary>
        /// Filled in InitializeProperties with five types in a fixed order: Absolute,
        /// AbsoluteNoCut, Distance, Cut, Rabbet.
        /// </summary>
        public ObservableCollection<ItemRabbetType> RabbetTypeCollection
        {
            get
            {
                return _rabbetTypeCollection;
            }
            set
            {
                _rabbetTypeCollection = value;
                OnPropertyChanged();
            }
        }

        private bool _techDataEnable;
        public bool TechDataEnable
        {
            get { return _techDataEnable; }
            set
            {
                _techDataEnable = value;
                OnPropertyChanged();
            }
        }

        private ObservableCollection<MenuItemViewModel> _contextMenuTechDatas = new ObservableCollection<MenuItemViewModel>();
        /// <summary>
        /// Rebuilt from scratch each time the tech-data context menu opens.
        /// </summary>
        public ObservableCollection<MenuItemViewModel> ContextMenuTechDatas
        {
            get { return _contextMenuTechDatas; }
            set
            {
                Set(() => ContextMenuTechDatas, ref _contextMenuTechDatas, value);
            }
        }

        private ObservableCollection<Material> _materials;
        public ObservableCollection<Material> Materials
        {
            get { return _materials; }
            set
            {
                Set(() => Materials, ref _materials, value);
            }
        }

        private TechDataConfigs _techDataConfigs;
        /// <summary>
        /// Read-only; set from the host's GetTechData setting and used as the DataContext of each
        /// material tool tip.
        /// </summary>
        public TechDataConfigs TechDataConfigs
        {
            get { return _techDataConfigs; }
        }

        private bool _feedStatusEnable;
        /// <summary>
        /// True when any feed mode (warehouse, vacuum, lifting table, manual) was enabled when the
        /// commands were built.
        /// </summary>
        public bool FeedStatusEnable
        {
            get { return _feedStatusEnable; }
            set { Set(() => FeedStatusEnable, ref _feedStatusEnable, value); }
        }

        private bool _loadingPlatePutDown;
        public bool LoadingPlatePutDown
        {
            get { return _loadingPlatePutDown; }
            set { Set(() => LoadingPlatePutDown, ref _loadingPlatePutDown, value); }
        }

        private bool _loadingIsLoaded;
        public bool LoadingIsLoaded
        {
            get { return _loadingIsLoaded; }
            set { Set(() => LoadingIsLoaded, ref _loadingIsLoaded, value); }
        }

        private bool _loadingUnloadedIsEmpty;
        public bool LoadingUnloadedIsEmpty
        {
            get { return _loadingUnloadedIsEmpty; }
            set { Set(() => LoadingUnloadedIsEmpty, ref _loadingUnloadedIsEmpty, value); }
        }

        /// <summary>
        /// Starts true and is cleared while the workflow's LoadingPreventDataTransmission variable
        /// is true.
        /// </summary>
        private bool _feedEnable = true;

        public bool FeedEnable
        {
            get { return _feedEnable; }
            set { Set(() => FeedEnable, ref _feedEnable, value); }
        }

        private string _feedToolTip;

        public string FeedToolTip
        {
            get { return _feedToolTip; }
            set { Set(() => FeedToolTip, ref _feedToolTip, value); }
        }
        #endregion import

        #region Commands
        public ICommand CommandOpenFile { get; set; }
        public ICommand CommandSaveFile { get; set; }
        public ICommand CommandSelectLabelFile { get; set; }
        public ICommand CommandPrintLabel { get; set; }

        public ICommand CommandCopyItems { get; set; }
        public ICommand CommandFillItems { get; set; }
        public ICommand CommandInsertItem { get; set; }
        public ICommand CommandDeleteItems { get; set; }
        public ICommand CommandDeleteAllItems { get; set; }
        public ICommand CommandUpItem { get; set; }
        public ICommand CommandDownItem { get; set; }
        public ICommand GotFocusToCommand { get; set; }
        public ICommand GotKeyboardFocusToCommand { get; set; } 
        public ICommand PreviewKeyDownToCommand { get; set; }

        public ICommand ContextMenuOpeningTechdataToCommand { get; set; }
        public ICommand CommandSelectCurrentTechData { get; set; }
        public ICommand CommandFeed { get; set; }
        #endregion Commands
        /// <summary>
        /// Reads the page settings from the host, loads the last row list and label layout, then
        /// attaches the collection's Modified handler. It uses MeasureInfoX, which is only assigned
        /// in InitializeProperties, so that method must have run before this body.
        /// </summary>
        public NutProgViewModel()
        {
            var rabbetProgListFilePathName = SendNotificationMessageAction<string>("GetRabbetProgListFilePathName");
            _sawBladeWidth = SendNotificationMessageAction<double>("GetSawbladeWidth");

            var rabbetProgSettingsLabelFilePathName = SendNotificationMessageAction<string>("GetRabbetProgSettingsLabelFilePathName");
            // With no page-specific label file the general label layout path is used instead.
            if (string.IsNullOrEmpty(rabbetProgSettingsLabelFilePathName))
            {
                rabbetProgSettingsLabelFilePathName = SendNotificationMessageAction<string>("GetPathLabelLayout");
            }
            _printerParam = SendNotificationMessageAction<PrintJobSetupParam>("GetLabelPrinterSettings");

            if (_printerParam == null)
            {
                _printerParam = new PrintJobSetupParam();
            }

            // Label status and printer type together pick the print mode: status true with type
            // File enables only print-to-file, status true with type Printer only
            // print-to-printer, and status false neither.
            PrinterType printerType = (PrinterType) SendNotificationMessageAction<int>("GetPrinterType");

            _labelToPrintEnable = SendNotificationMessageAction<bool>("GetLabelPrintStatus") && printerType == PrinterType.Printer;
            _labelToFileEnable = SendNotificationMessageAction<bool>("GetLabelPrintStatus") && printerType == PrinterType.File;
            _printer = SendNotificationMessageAction<bool>("GetPrinterEnable");
            // Destination for label data when printing to a file.
            _fileToPrintPathName = SendNotificationMessageAction<string>("GetPathCoWinData");

            // SelectedIndex is set to -1 first so that the 0 assigned during loading counts as a
            // change and refreshes ChipPoint.
            CopyCount = 1;
            SelectedIndex = -1;

            // A default row is present before loading; GetFileInfos fills the collection from the
            // file and adds a default row again if the file has none.
            RabbetInfoCollection.Add(new NutInfo());
            // In the designer no files are loaded and the file providers are left untouched.
            if (!IsInDesignMode)
            {
                LoadNutProgListFile(rabbetProgListFilePathName);

                // If no list path was stored, or the handler ended up on another file, the
                // provider is pointed at the handler's file and its full name is shown.
                if (string.IsNullOrEmpty(rabbetProgListFilePathName) || !rabbetProgListFilePathName.Equals(_nutInfosFile.FileInfo.FullName))
                {
                    FileInfoProvider.Init(_nutInfosFile.FileInfo.FullName);
                    FilePathName = FileInfoProvider.FullName;
                }

                // Same pattern for the label layout, except that the short Name is shown rather
                // than the full path.
                LoadRabbetProgSettingsLabelFile(rabbetProgSettingsLabelFilePathName);
                if (string.IsNullOrEmpty(rabbetProgSettingsLabelFilePathName) ||
                    !rabbetProgSettingsLabelFilePathName.Equals(_labelPrinterFile.FileInfo.FullName))
                {
                    FileLabelProvider.Init(_labelPrinterFile.FileInfo.FullName);
                    LabelFileName = FileLabelProvider.Name;
                }
            }

            // Written to the field so that the EnableAll call in the IsMainSelected setter is not
            // made during construction.
            _isMainSelected = RabbetInfoCollection.IsOnSelected();

            // Notifications and the Modified handler are attached only after the initial load, so
            // filling the collection during construction does not run OnCollectionModifiedChanged.
            RabbetInfoCollection.EnableNotification = true;
           
            RabbetInfoCollection.Modified += OnCollectionModifiedChanged;
            RabbetInfoCollection.Length = MeasureInfoX.PhysicalLength;

            SetPageHeader();
        }

        /// <summary>
        /// Runs on each Modified event from the row collection. When the event carries a
        /// DataEventArgs&lt;double&gt;, its value becomes the leftover; in every case the scale and
        /// drawing are recomputed, the remainder checks may show a warning, and the page is marked
        /// modified. The result of CheckValidCuts is not used here.
        /// </summary>
        private void OnCollectionModifiedChanged(object sender, EventArgs e)
        {
            var dataEvent = e as DataEventArgs<double>;
            if (dataEvent != null)
            {
                LeftOverCalculateValue = dataEvent.Data;
            }
            CalculateScale();
            CheckValidCuts();
            Modified = true;
        }

        /// <summary>
        /// Builds the commands after the base ones. The feed command is picked from the host's feed
        /// settings, and the data-grid focus and key commands receive the routed event arguments.
        /// </summary>
        protected override void InitializeCommands()
        {
            base.InitializeCommands();
            CommandOpenFile = new RelayCommand(OnCommandOpenFile, CanExecuteCommandOpenFile);
            CommandSaveFile = new RelayCommand(OnCommandSaveFile, CanExecuteCommandSaveFile);
            CommandSelectLabelFile = new RelayCommand(OnCommandSelectLabelFile, CanExecuteCommandSelectLabelFile);
            CommandPrintLabel = new RelayCommand(OnCommandPrintLabel, CanExecuteCommandPrintLabel);

            CommandCopyItems = new RelayCommand(OnCommandCopyItems, CanExecuteCommandCopyItems);
            CommandFillItems = new RelayCommand(OnCommandFillItems, CanExecuteCommandFillItems);

            CommandInsertItem = new RelayCommand(OnCommandInsertItem, CanExecuteCommandInsertItem);
            CommandDeleteItems = new RelayCommand(OnCommandDeleteItems, CanExecuteCommandDeleteItems);
            CommandDeleteAllItems = new RelayCommand(OnCommandDeleteAllItems, CanExecuteCommandDeleteAllItems);
            CommandUpItem = new RelayCommand(OnCommandUpItem, CanExecuteCommandUpItem);
            CommandDownItem = new RelayCommand(OnCommandDownItem, CanExecuteCommandDownItem);
            ContextMenuOpeningTechdataToCommand = new RelayCommand(OnCommandContextMenuOpeningTechData);
            CommandSelectCurrentTechData = new RelayCommand<object>(OnCommandSelectCurrentTechData);

            // Each enabled feed mode replaces the command and tool tip set before it, so the last
            // enabled one wins: manual over lifting table over vacuum over warehouse. With none
            // enabled, CommandFeed stays unassigned and FeedStatusEnable is false.
            var warehouseStatus = SendNotificationMessageAction<bool>("GetWarehouseStatus");
            if (warehouseStatus)
            {
                FeedToolTip = Phrase2String.GetString("WarehouseFeedPage");
                CommandFeed = new RelayCommand(OnCommandWarehouseFeed);
            }
            var vacuumFeedStatus = SendNotificationMessageAction<bool>("GetVacuumFeedStatus");
            if (vacuumFeedStatus)
            {
                FeedToolTip = Phrase2String.GetString("VacuumFeedPage");
                CommandFeed = new RelayCommand(OnCommandVacuumFeed);
            }
            var liftingTableStatus = SendNotificationMessageAction<bool>("GetLiftingTableStatus");
            if (liftingTableStatus)
            {
                FeedToolTip = Phrase2String.GetString("LiftingTablePage");
                CommandFeed = new RelayCommand(OnCommandLiftingTableFeed);
            }
            var manuelFeedStatus = SendNotificationMessageAction<bool>("GetManuelFeedStatus");
            if (manuelFeedStatus)
            {
                FeedToolTip = Phrase2String.GetString("ManuelFeedPage");
                CommandFeed = new RelayCommand(OnCommandManuelFeed);
            }
            
            // Written to the field, so no change notification is raised during command setup.
            _feedStatusEnable = vacuumFeedStatus || liftingTableStatus || manuelFeedStatus || warehouseStatus;

            GotFocusToCommand = new RelayCommand<RoutedEventArgs>(OnDataGridCellGotFocus);
            GotKeyboardFocusToCommand = new RelayCommand<RoutedEventArgs>(OnDataGridCellGotKeyboardFocus);
            PreviewKeyDownToCommand = new RelayCommand<KeyEventArgs>(OnDataGridCellPreviewKeyDown);
        }

        /// <summary>
        /// Gives the grid spreadsheet-like keys: Return confirms and moves on like Tab, Shift+Tab
        /// and the arrow keys move between cells within the grid bounds, Home jumps to the first
        /// cell, and digit keys pick entries in a combo box. After each move SelectedIndex follows
        /// the row of the grid's current cell.
        /// </summary>
        private void OnDataGridCellPreviewKeyDown(KeyEventArgs e)
        {
            DataGrid dataGrid = (DataGrid) e.Source;
            if (e.Key == Key.Return)
            {
                // Return leaves edit mode in a TextBoxMaskable, the opposite of
                // OnDataGridCellGotKeyboardFocus.
                var textBox = e.OriginalSource as TextBoxMaskable;
                if (textBox != null)
                {
                    textBox.IsEditing = false;
                }
                // Return on a check box can append a new row through OnAddItem, which does so only
                // on the last row.
                if (e.OriginalSource is CheckBox)
                {
                    OnAddItem();
                }
                // Return then acts as Tab through a synthesised key press, and the original key is
                // marked handled.
                ProcessTabKey(e);
            }
            else if (e.Key == Key.Tab && Keyboard.Modifiers == (ModifierKeys.Shift))
            {
                // Without a resolvable current cell the key is left to the grid's default
                // handling.
                var cell = GetDataGridCell(dataGrid.CurrentCell);
                if (cell == null)
                    return;

                e.Handled = true;
                cell.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
                // Shift+Tab from the first column of the first row moves focus out of the grid.
                if (cell.Column.DisplayIndex == 0 && SelectedIndex == 0)
                {
                    dataGrid.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
                }
                // The grid's current row becomes SelectedIndex so the drawing and ChipPoint follow
                // the keyboard.
                var selectItemIndex = RabbetInfoCollection.IndexOf((NutInfo)dataGrid.CurrentCell.Item);
                SelectedIndex = selectItemIndex;
            }
            else if (e.Key == Key.Down || e.Key == Key.Up || e.Key == Key.Left || e.Key == Key.Right || e.Key == Key.Home)
            {
                // Arrow keys inside a check box keep their default behaviour.
                if (!(e.OriginalSource is CheckBox))
                {
                    var cell = GetDataGridCell(dataGrid.CurrentCell);
                    if (cell == null)
                        return;

                    e.Handled = true;
                    FocusNavigationDirection direction = FocusNavigationDirection.Down;
                    switch (e.Key)
                    {
                        case Key.Down:
                            direction = FocusNavigationDirection.Down;
                            break;
                        case Key.Up:
                            direction = FocusNavigationDirection.Up;
                            break;
                        case Key.Left:
                            direction = FocusNavigationDirection.Left;
                            break;
                        case Key.Right:
                            direction = FocusNavigationDirection.Right;
                            break;
                        // Home selects row 0 and focuses its first cell without any of the bound
                        // checks below.
                        case Key.Home:
                            SelectedIndex = 0;
                            SelectFirstCell(dataGrid);
                            return;
                    }

                    // The grid has display columns 0 to 3, so Left in column 0 and Right in column
                    // 3 do nothing, and Down on the last row does not move.
                    if (cell.Column.DisplayIndex == 0 && direction == FocusNavigationDirection.Left)
                        return;
                    if (cell.Column.DisplayIndex == 3 && direction == FocusNavigationDirection.Right)
                        return;
                    if ((object)RabbetInfoCollection.Last() == dataGrid.CurrentCell.Item && direction == FocusNavigationDirection.Down)
                        return;
                    
                    // Any pending edit is committed before focus leaves the cell.
                    dataGrid.CommitEdit();

                    cell.MoveFocus(new TraversalRequest(direction));

                    var selectItemIndex = RabbetInfoCollection.IndexOf((NutInfo)dataGrid.CurrentCell.Item);
                    SelectedIndex = selectItemIndex;
                }
            }
            else if (e.Key == Key.D1 || e.Key == Key.D2 || e.Key == Key.D3 || e.Key == Key.D4 || e.Key == Key.D5 ||
                     e.Key == Key.NumPad1 || e.Key == Key.NumPad2 || e.Key == Key.NumPad3 || e.Key == Key.NumPad4 ||
                     e.Key == Key.NumPad5)
            {
                // Top-row and numpad digit keys 1 to 5 are consumed when they come from a combo
                // box.
                var cell = e.OriginalSource as ComboBox;
                if (cell != null)
                {
                    e.Handled = true;

                    // For the top-row keys the virtual key code equals the digit character, so D3
                    // gives '3' and selects index 2.
                    var key = (char)KeyInterop.VirtualKeyFromKey(e.Key);
                    int numberKey;
                    if (int.TryParse(key.ToString(CultureInfo.InvariantCulture), out numberKey))
                    {
                        cell.SelectedIndex = numberKey - 1;
                    }
                }
            }
        }

        /// <summary>
        /// Focuses the first cell of row 0; GetCell may return null when the row container has not
        /// been generated, and then nothing happens.
        /// </summary>
        private void SelectFirstCell(DataGrid grid)
        {
            var row = grid.ItemContainerGenerator.ContainerFromIndex(0) as DataGridRow;
            var firstCell = GetCell(grid, row, 0);

            if (firstCell != null)
            {
                firstCell.Focus();
            }
        }

        /// <summary>
        /// Raises a new Tab KeyDown through the InputManager with the same timestamp, so the
        /// focused element moves on as if Tab had been pressed. Without an active presentation
        /// source only the original event is marked handled.
        /// </summary>
        private static void ProcessTabKey(InputEventArgs e)
        {
            if (Keyboard.PrimaryDevice != null)
            {
                if (Keyboard.PrimaryDevice.ActiveSource != null)
                {
                    var timestamp = e.Timestamp;
                    var presSource = Keyboard.PrimaryDevice.ActiveSource;
                    var keyboardDevice = Keyboard.PrimaryDevice;
                    var keyEvent = new KeyEventArgs(keyboardDevice, presSource, timestamp, Key.Tab) { RoutedEvent = Keyboard.KeyDownEvent };
                    InputManager.Current.ProcessInput(keyEvent);
                }
            }
            e.Handled = true;
        }

        /// <summary>
        /// Returns the DataGridCell that hosts the column's content for the row, or null when there
        /// is no column or no generated content.
        /// </summary>
        public DataGridCell GetDataGridCell(DataGridCellInfo cellInfo)
        {
            if (cellInfo.Column == null)
                return null;

            var cellContent = cellInfo.Column.GetCellContent(cellInfo.Item);
            return cellContent == null ? null : (DataGridCell)cellContent.Parent;
        }

        /// <summary>
        /// Keyboard focus on the grid itself starts editing; focus landing in a TextBoxMaskable
        /// switches that box into edit mode.
        /// </summary>
        private void OnDataGridCellGotKeyboardFocus(RoutedEventArgs e)
        {
            if (e.OriginalSource.GetType() == typeof (DataGrid))
            {
                var dataGrid = e.OriginalSource as DataGrid;
                if (dataGrid != null)
                {
                    dataGrid.BeginEdit(e);
                }
            }
            else if (e.OriginalSource.GetType() == typeof(TextBoxMaskable))
            {
                var textBox = e.OriginalSource as TextBoxMaskable;
                if (textBox != null)
                {
                    textBox.IsEditing = true;
                }
            }
        }

        /// <summary>
        /// Returns the cell container at the given column of a row, or null when the row container
        /// is missing or its cells presenter cannot be found.
        /// </summary>
        public DataGridCell GetCell(DataGrid dataGrid, DataGridRow rowContainer, int column)
        {
            if (rowContainer != null)
            {
                var presenter = this.GetFirstChildByType<DataGridCellsPresenter>(rowContainer);
                if (presenter == null)
                {
                    // The row's template may not be applied yet, so it is applied and the
                    // presenter searched again.
                    rowContainer.ApplyTemplate();
                    presenter = this.GetFirstChildByType<DataGridCellsPresenter>(rowContainer);
                }
                if (presenter != null)
                {
                    var cell = presenter.ItemContainerGenerator.ContainerFromIndex(column) as DataGridCell;
                    if (cell == null)
                    {
                        // A virtualised cell may not exist yet; scrolling it into view generates
                        // it before the second lookup, which can still return null.
                        dataGrid.ScrollIntoView(rowContainer, dataGrid.Columns[column]);
                        cell = presenter.ItemContainerGenerator.ContainerFromIndex(column) as DataGridCell;
                    }
                    return cell;
                }
            }
            return null;
        }

        /// <summary>
        /// Focus on a cell starts editing, moves focus to the first control inside it and marks the
        /// cell selected when the grid selects by cell. Focus on the grid itself selects row 0 and
        /// focuses its first cell.
        /// </summary>
        private void OnDataGridCellGotFocus(RoutedEventArgs e)
        {
            if (e.OriginalSource.GetType() == typeof(DataGridCell))
            {
                var dataGrid = (DataGrid)e.Source;
                dataGrid.BeginEdit(e);

                var control = this.GetFirstChildByType<Control>(e.OriginalSource as DataGridCell);
                if (control != null)
                {
                    control.Focus();
                }

                var currentCell = GetDataGridCell(dataGrid.CurrentCell);
                var dataGridControl = FindVisualParent<DataGrid>(currentCell);
                if (dataGridControl != null)
                {
                    // In full-row selection the row is selected by the grid, so the cell is only
                    // marked selected in the other selection modes.
                    if (dataGridControl.SelectionUnit != DataGridSelectionUnit.FullRow)
                    {
                        if (!currentCell.IsSelected)
                        {
                            currentCell.IsSelected = true;
                        }
                    }
                }
            }
            else if (e.OriginalSource.GetType() == typeof(DataGrid))
            {
                // Entering the grid as a whole always starts at row 0.
                SelectedIndex = 0;
                var dataGrid = (DataGrid)e.Source;
                dataGrid.BeginEdit(e);
                DataGridRow row = dataGrid.ItemContainerGenerator.ContainerFromIndex(0) as DataGridRow;
                DataGridCell firstCell = GetCell(dataGrid, row, 0);
                if (firstCell != null)
                {
                    firstCell.Focus();
                }
            }
        }

        /// <summary>
        /// Reads the machine and page settings, builds the rulers and the three fixed drawing
        /// items, and initialises the workflow with the current cutting values. The fixed items
        /// must be added here in the order panel, saw, lock because UpdateItems and the restyling
        /// methods treat indexes 0 to 2 as fixed.
        /// </summary>
        protected override void InitializeProperties()
        {
            base.InitializeProperties();
            CuttingOverlap = SendNotificationMessageAction<double>("GetCuttingOverlap");
            CuttingHeightEnable = SendNotificationMessageAction<bool>("GetCuttingHeightController");
            ScoringDepth = SendNotificationMessageAction<double>("GetScoringDepth");
            SawbladeOverhang = SendNotificationMessageAction<double>("GetSawbladeOverhang");
            SawbladeDiameter = SendNotificationMessageAction<double>("GetSawbladeDiameter");
            SawBladeJutoutType = SendNotificationMessageAction<int>("GetSawBladeJutoutType");
            OverhangAxisDistance = SendNotificationMessageAction<double>("GetSawBladeJutoutAxisDistance");
            // The resolution arrives as a double and is truncated: 2.7 becomes 2.
            OverhangResolution = (int)SendNotificationMessageAction<double>("GetSawBladeJutoutResolution");
            var tableWidth = SendNotificationMessageAction<double>("GetTableWidth");
            SendNotificationMessageAction<double>("GetSawbladeHeight");
            _currentMaterial = SendNotificationMessageAction<string>("GetCurrentMaterial");
            TechDataEnable = SendNotificationMessageAction<bool>("GetTechDatabaseStatus");
            _techDataConfigs = SendNotificationMessageAction<TechDataConfigs>("GetTechData");
            var resetTechDataTo = SendNotificationMessageAction<bool>("GetResetTechDataToManual");
            // With tech data enabled and reset-to-manual set, the material is cleared in the host
            // settings and in the tech-data service, and the host is asked to change the default
            // step cut.
            if (TechDataEnable && resetTechDataTo)
            {
                _currentMaterial = "";
                SendNotificationMessage("SetCurrentMaterial", _currentMaterial);
                TechDataService.SetCurrentMaterial(_currentMaterial);
                SendNotificationMessage("ChangeDefaultStepcut");
            }
            // A right-to-left carriage mirrors the saw drawing with -1.
            SawBladeScaleX = SendNotificationMessageAction<bool>("GetSawCarriageDirectionRightLeft") ? -1 : 1;

            // Metric units show millimetres with metric division; otherwise thousandths of an inch
            // with imperial division.
            var whUnit = MeasureUnit.Type == MeasureUnitType.Metric;

            // The horizontal ruler spans the table width, or 5000 when the table width is zero or
            // negative, and runs right to left. CalculateScale later replaces its length.
            MeasureInfoX = new MeasureInfo(whUnit ? DisplayUnit.Millimeter : DisplayUnit.ThousandthInch, tableWidth > 0 ? tableWidth : 5000.0, 1000.0,
                    whUnit ? Division.Metric : Division.Imperial, FlowDirection.RightToLeft);

            // The vertical ruler starts at 80 and is rescaled to the thickness in
            // CalculateScaleHeight.
            MeasureInfoY = new MeasureInfo(whUnit ? DisplayUnit.Millimeter : DisplayUnit.ThousandthInch, 80.0, 10.0,
                    whUnit ? Division.Metric : Division.Imperial);
            PhysicalLength = tableWidth;
            PhysicalWidth = 80;
            ChipPoint = new Point(0, 0);

            _rabbetTypeCollection.Add(ItemRabbetType.Absolute);
            _rabbetTypeCollection.Add(ItemRabbetType.AbsoluteNoCut);
            _rabbetTypeCollection.Add(ItemRabbetType.Distance);
            _rabbetTypeCollection.Add(ItemRabbetType.Cut);
            _rabbetTypeCollection.Add(ItemRabbetType.Rabbet);

            // The panel is not selectable, so clicking it never changes SelectedIndex.
            _elementItem.StrokeThickness = 1;
            _elementItem.Stroke = ColorsDef.Instance.SunflowerBrush;
            _elementItem.Background = ColorsDef.Instance.SunflowerBrush;
            _elementItem.Description = "Platte";
            _elementItem.IsSelectable = false;

            _drawingPropertiesViewModels.Add(_elementItem);

            // The saw marker gets a fixed name and its own Guid and shows the animation adorner;
            // it is not selectable.
            _elementSaw.Name = "Saw";
            _elementSaw.StrokeThickness = 0;
            _elementSaw.StrokeSelection = new SolidColorBrush(Colors.Blue);
            _elementSaw.Background = ColorsDef.Instance.PomegranateBrush;
            _elementSaw.Guid = Guid.NewGuid();
            _elementSaw.ShowAnimateAdorner = true;
            _elementSaw.IsSelectable = false;

            _drawingPropertiesViewModels.Add(_elementSaw);

            // The lock marker uses an animation time of 1 for the position and colour changes made
            // by UpdateLockItem.
            _elementLock.Name = "Lock";
            _elementLock.StrokeThickness = 0;
            _elementLock.Background = new SolidColorBrush(Colors.Red);
            _elementLock.Guid = Guid.NewGuid();
            _elementLock.IsSelectable = false;
            _elementLock.AnimationTime = 1;
            _drawingPropertiesViewModels.Add(_elementLock);

            // The workflow is initialised with the scoring depth, cutting-height flag, overhang,
            // diameter and current material read above, so these must be set first.
            if (WorkFlowService != null)
            {
                WorkFlowService.InitializeWorkflow(new RabbetCuttingWorkflowCommand(ScoringDepth, CuttingHeightEnable, SawbladeOverhang,
                    SawbladeDiameter,_currentMaterial));
            }

            if (TechDataService != null)
            {
               // The enabled materials fill the tech-data context menu.
               Materials = TechDataService.GetEnabledMaterials();
            }
        }

        /// <summary>
        /// Called by the base timer: the saw rotation flag flips on the timer thread, while the
        /// lock flag is flipped on the UI thread through the dispatcher.
        /// </summary>
        protected override void OnTimedEvent(object source, System.Timers.ElapsedEventArgs e)
        {
            SawbladeRotate = !SawbladeRotate;
            DispatcherHelper.CheckBeginInvokeOnUI(() => { LockMaterialActive = !LockMaterialActive; });
        }

        /// <summary>
        /// Binds the drawing view to the canvas once; later calls return at once. The canvas's
        /// current ActualWidth and ActualHeight become the pixel area, so a canvas not yet laid out
        /// gives zero and CalculateScale builds no field of view.
        /// </summary>
        public void Initialize(Canvas canvas)
        {
            if (_canvas != null)
                return;
            _canvas = canvas;

            _drawingsViewModel.ResetNumberForDrawingType();

            _drawingsViewModel.ConfigValues.Stroke = (Brush)new BrushConverter().ConvertFromString("Yellow");
            _drawingsViewModel.ConfigValues.StrokeThickness = 1;

            _drawingsViewModel.PhysicalPosition = new Rect(0, 0, _canvas.ActualWidth, _canvas.ActualHeight);

            // The scale is computed before OnViewLoaded so the drawing view receives a field of
            // view and the row rectangles together with the list.
            CalculateScale();

            _drawingsViewModel.OnViewLoaded(_canvas, _drawingPropertiesViewModels);
        }

        /// <summary>
        /// Rounds the panel length up to a ruler length with a step that depends on its size, then
        /// rebuilds the field of view and the row rectangles. Because 0.5 is added before rounding
        /// away from zero, an exact multiple is raised one step.
        /// </summary>
        private void CalculateScale()
        {
            if (ElementLengthValue < 200)
            {
                // Below 200 the step is 50: length 150 gives 150/50 + 0.5 = 3.5, rounded to 4, so
                // 200; length 0 gives 0.5, rounded to 1, so 50.
                MeasureInfoX.PhysicalLength = Math.Round(ElementLengthValue / 50 + 0.5, MidpointRounding.AwayFromZero) * 50;
                MeasureInfoX.Divisor = 10;
            }
            else
                if (ElementLengthValue < 2000.0)
                {
                    // From 200 up to 2000 the step is 100: 1234 gives 12.84, rounded to 13, so
                    // 1300; 200 itself gives 2.5, rounded to 3, so 300.
                    MeasureInfoX.PhysicalLength = Math.Round(ElementLengthValue / 100 + 0.5, MidpointRounding.AwayFromZero) * 100;
                    MeasureInfoX.Divisor = 100;
                }
                else
                {
                    // From 2000 the step is 500: 2500 gives 5.5, rounded to 6, so 3000.
                    MeasureInfoX.PhysicalLength = Math.Round(ElementLengthValue / 500 + 0.5, MidpointRounding.AwayFromZero) * 500;
                    MeasureInfoX.Divisor = 1000;
                }

            // Without a pixel width, before Initialize or layout, only the ruler is updated.
            if (_drawingsViewModel.PhysicalPosition.Width > 0)
            {
                // The size is physical units per pixel on each axis: a 300 long ruler over 600
                // pixels gives 0.5 per pixel. The origin is set to that same one-pixel size.
                var fovSizeMm = new Size(MeasureInfoX.PhysicalLength / (_drawingsViewModel.PhysicalPosition.Width),
                    MeasureInfoY.PhysicalLength / (_drawingsViewModel.PhysicalPosition.Height));
                var origin = new Point(fovSizeMm.Width, fovSizeMm.Height);

                var fov = new FieldOfView(origin, fovSizeMm, 1, new Rect(0, 0, _drawingsViewModel.PhysicalPosition.Width,
                        _drawingsViewModel.PhysicalPosition.Height));
                _drawingsViewModel.CurrentFOV = fov;

                // The rectangles are rebuilt for the new scale and the lock marker repositioned
                // for the current thickness.
                UpdateItems();
                UpdateLockItem(ElementWidthValue);
            }
        }

        /// <summary>
        /// Rounds the thickness up to a vertical ruler length in steps of 10 with the same add-half
        /// rounding: 19 gives 2.4, so 20; 20 gives 2.5, rounded to 3, so 30. Below 1 the ruler is 1
        /// long.
        /// </summary>
        private void CalculateScaleHeight()
        {
            if (ElementWidthValue < 1)
            {
                MeasureInfoY.PhysicalLength = 1.0;
                MeasureInfoY.Divisor = 10;
            }
            else
            {
                MeasureInfoY.PhysicalLength = Math.Round(ElementWidthValue / 10 + 0.5, MidpointRounding.AwayFromZero) * 10;
                MeasureInfoY.Divisor = 10;
            }

            // Only with a pixel height is the field of view rebuilt; then the cut rectangles take
            // the new thickness instead of being recreated.
            if (_drawingsViewModel.PhysicalPosition.Height > 0)
            {
                var fovSizeMm = new Size(MeasureInfoX.PhysicalLength / (_drawingsViewModel.PhysicalPosition.Width),
                    MeasureInfoY.PhysicalLength / (_drawingsViewModel.PhysicalPosition.Height));
                var origin = new Point(fovSizeMm.Width, fovSizeMm.Height);
                var fov = new FieldOfView(origin, fovSizeMm, 1, new Rect(0, 0, _drawingsViewModel.PhysicalPosition.Width,
                        _drawingsViewModel.PhysicalPosition.Height));
                _drawingsViewModel.CurrentFOV = fov;

                UpdateCutItems(ElementWidthValue);
                UpdateLockItem(ElementWidthValue);
            }
        }

        /// <summary>
        /// Subscribes to the workflow variables this page shows; UnregisterWorkflowPropertyChanged
        /// must remove the same handler for each variable.
        /// </summary>
        protected override void RegisterWorkflowPropertyChanged()
        {
            base.RegisterWorkflowPropertyChanged();

            if (WorkFlowService != null)
            {
                WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.RemainderCut, OnRemainderCutChanged);
                WorkFlowService.RegisterOnChanged<double>(WorkflowBaseVars.PressureBarHeight, OnPressureBarHeightChanged);
                WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.LoadingUnloadedIsEmpty, OnLoadingUnloadedIsEmptyChanged);
                WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.LoadingIsLoaded, OnLoadingIsLoadedChanged);
                WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.LoadingPlatePutDown, OnLoadingPlatePutDownChanged);
                WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.LoadingPreventDataTransmission, OnLoadingPreventDataTransmission);
            }
        }

        /// <summary>
        /// Removes exactly the handlers added in RegisterWorkflowPropertyChanged, after the base
        /// class has unregistered its own.
        /// </summary>
        protected override void UnregisterWorkflowPropertyChanged()
        {
            base.UnregisterWorkflowPropertyChanged();

            if (WorkFlowService != null)
            {
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.RemainderCut, OnRemainderCutChanged);
                WorkFlowService.UnregisterOnChanged<double>(WorkflowBaseVars.PressureBarHeight, OnPressureBarHeightChanged);
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.LoadingUnloadedIsEmpty, OnLoadingUnloadedIsEmptyChanged);
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.LoadingIsLoaded, OnLoadingIsLoadedChanged);
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.LoadingPlatePutDown, OnLoadingPlatePutDownChanged);
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.LoadingPreventDataTransmission, OnLoadingPreventDataTransmission);
            }
        }

        /// <summary>
        /// Receives NotificationMessage&lt;BaseItem&gt; from the messenger; UnregisterMessages
        /// removes the handler before the base unregisters.
        /// </summary>
        protected override void RegisterMessages()
        {
            base.RegisterMessages();
            MessengerInstance.Register<NotificationMessage<BaseItem>>(this, OnMessageFromWorkflow);
        }

        protected override void UnregisterMessages()
        {
            MessengerInstance.Unregister<NotificationMessage<BaseItem>>(this, OnMessageFromWorkflow);
            base.UnregisterMessages();
        }

        /// <summary>
        /// Handles NotifyUiWorkflow messages: it marks the row being cut, colours the highlighted
        /// rectangle for an automatic remainder or a finished cut, and then signals the wait handle
        /// the workflow may be blocked on. Incomplete messages are logged and ignored.
        /// </summary>
        private void OnMessageFromWorkflow(NotificationMessage<BaseItem> msg)
        {
            if (msg == null || msg.Notification == null || msg.Content == null)
            {
                Loggers.GetLoggerFor(typeof(NutProgViewModel)).Error.Write(
                    "{0}: {1}".FormatWith("NotifyUiWorkflow", "msg == null || msg.Notification == null || msg.Content == null"
                    ));
                return;
            }
            if (msg.Notification == "NotifyUiWorkflow")
            {
                // Markiere aktuellen Schnitt
                if (msg.Content.CutMode == CutMode.RabbetCutting)
                {
                    // The message tag carries the row being cut; selecting it moves the grid and
                    // the drawing to that row. A tag that is not a NutInfo gives null here.
                    var info = msg.Content.Tag as NutInfo;
                    SelectedIndex = RabbetInfoCollection.IndexOf(info);
                }
                else if (msg.Content.CutMode == CutMode.AutoRemainder)
                {
                    // During an automatic remainder cut the highlighted rectangle is coloured as
                    // active.
                    if (SelectedItem != null)
                    {
                        SelectedItem.Background = ColorsDef.Instance.PomegranateBrush;
                    }
                }
                else if (msg.Content.CutMode == CutMode.FinishedCut)
                {
                    // A finished cut colours the highlighted rectangle black and ends any
                    // remainder cut state.
                    if (SelectedItem != null)
                    {
                        SelectedItem.Background = ColorsDef.Instance.BlackBrush;
                    }
                    if (RemainderCut)
                    {
                        RemainderCut = false;
                    }
                }
                // Workflow wartet auf die Vervollständigung des Task-Ausführung
                if (msg.Content.Sync != null)
                {
                    // The handle is signalled only while not closed; if it is disposed between the
                    // check and Set, the ObjectDisposedException is logged instead of propagating.
                    if (!msg.Content.Sync.SafeWaitHandle.IsClosed)
                    {
                        Loggers.GetLoggerFor(typeof(NutProgViewModel)).Info.Write("UI Sync {0}: {1}".FormatWith("NotifyUiWorkflow", msg.Content.CutMode));
                        try
                        {
                            msg.Content.Sync.Set();
                        }
                        catch (ObjectDisposedException e)
                        {
                            Loggers.GetLoggerFor(typeof(NutProgViewModel)).Error.Write("{0}: {1} {2}".FormatWith("NotifyUiWorkflow", msg.Notification, e));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// These handlers copy each workflow variable's new value into the matching page property.
        /// </summary>
        private void OnPressureBarHeightChanged(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, double> args)
        {
            PressureBarHeight = args.NewValue;
        }


        private void OnRemainderCutChanged(object target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
        {
            RemainderCut = args.NewValue;
        }

        private void OnLoadingPlatePutDownChanged(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
        {
            LoadingPlatePutDown = args.NewValue;
        }

        private void OnLoadingIsLoadedChanged(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
        {
            LoadingIsLoaded = args.NewValue;
        }

        private void OnLoadingUnloadedIsEmptyChanged(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
        {
            LoadingUnloadedIsEmpty = args.NewValue;
        }

        /// <summary>
        /// The workflow flag is inverted: while data transmission is prevented, feeding is
        /// disabled.
        /// </summary>
        private void OnLoadingPreventDataTransmission(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
        {
            FeedEnable = !args.NewValue;
        }

        /// <summary>
        /// Each new axis position from the base class moves the saw marker.
        /// </summary>
        protected override void OnCurrentValueChanged()
        {
            SetSawPosition(CurrentValue);
        }

        /// <summary>
        /// When the clamp state changes, the lock marker is moved for the current thickness.
        /// </summary>
        protected override void OnLockMaterial()
        {
            UpdateLockItem(ElementWidthValue);
        }

        /// <summary>
        /// Starts cutting unless a workflow is already running or CheckValidCuts showed a warning,
        /// in which case StartCuttingActive is cleared. The command carries the rows converted for
        /// the segment of the selected row, the start index within them, and the saw and cutting
        /// settings.
        /// </summary>
        protected override void OnStartCutting()
        {
            if (WorkFlowService.WorkflowInProcess())
            {
                return;
            }
            // A true result means a remainder or leftover warning was shown, so the start is
            // refused.
            if (CheckValidCuts())
            {
                StartCuttingActive = false;
                return;
            }

            // Without an item for the selected index nothing is started.
            var currentRabbetInfo = RabbetInfoCollection.FindNearestAbsoluteItem(SelectedIndex);
            if (currentRabbetInfo != null)
            {
                int itemIndex;
                var items = RabbetInfoCollection.ConvertTo(currentRabbetInfo, out itemIndex);
                // The material is sent only with tech data enabled; otherwise the command gets
                // null.
                var materialCode = TechDataEnable ? _currentMaterial : null;

                var command = new RabbetCuttingWorkflowCommand(itemIndex,
                    items, _sawBladeWidth, ScoringDepth, CuttingHeightEnable, SawbladeOverhang,
                    SawbladeDiameter, CuttingOverlap, WorkflowBaseVars.StartCutting, SawBladeJutoutType,
                    OverhangAxisDistance, OverhangResolution, materialCode);
                // Rectangle colours from the previous run are reset before the new workflow starts
                // reporting progress.
                ResetItems();
                WorkFlowService.ExecuteWorkflow(command);
            }
        }

        /// <summary>
        /// The workflow is told the page is changing before the base class tears the page down.
        /// </summary>
        protected override void Terminate()
        {
            if (WorkFlowService != null)
            {
                WorkFlowService.PageChanged();
            }
            base.Terminate();
        }

        /// <summary>
        /// Returns whether the page may be left. Unsaved changes ask Yes/No/Cancel: Yes saves and
        /// allows leaving only if the save cleared Modified, so cancelling the save dialog keeps
        /// the page; No leaves without saving; Cancel stays. Without a message box service a
        /// modified page is never left.
        /// </summary>
        protected override bool OnCanChanged()
        {
            if (Modified)
            {
                if (MessageBoxService != null)
                {
                    var result = MessageBoxService.ShowMessageDialog(new MessageDialogInfo
                    {
                        Title = Phrase2String.GetString("SaveModifiedTitle"),
                        Text = Phrase2String.GetString("SaveModifiedDetail"),
                        Icon = MessageBoxImage.Warning,
                        AcceptButton = Phrase2String.GetString("ButtonYes"),
                        DeclineButton = Phrase2String.GetString("ButtonNo"),
                        CancelButton = Phrase2String.GetString("ButtonCancel"),
                        DefaultResult = MessageDialogResult.Cancel
                    });
                    switch (result)
                    {
                        case MessageDialogResult.Accept:
                            OnCommandSaveFile();
                            return !Modified;
                        case MessageDialogResult.Cancel:
                            return false;
                        case MessageDialogResult.Decline:
                            return true;
                    }
                }
                return false;
            }
            return true;
        }
        /// <summary>
        /// Lets the user pick a list file starting in the current list's folder, stores the path in
        /// the host settings that the constructor reads next time, loads it and refreshes the
        /// header. An empty result means the dialog was cancelled.
        /// </summary>
        private void OnCommandOpenFile()
        {
            if (FileDialogService != null)
            {
                string initDir = FileInfoProvider.Directory.FullName;
                string fileName = FileDialogService.GetNameOfFileToOpen(Phrase2String.GetString(ListFileFilter), initDir);
                if (string.IsNullOrEmpty(fileName))
                {
                    return;
                }
                FileInfoProvider.Init(fileName);
                SendNotificationMessage("SetRabbetProgListFilePathName", fileName);
                LoadNutProgListFile(fileName);
                SetPageHeader();
            }
        }

        /// <summary>
        /// Points the handler at the given file, loads it into the collection and resets the page
        /// state. With an empty path the handler loads whatever FileInfo it already has.
        /// FilePathName takes the given path even when empty; the constructor then replaces it.
        /// </summary>
        private void LoadNutProgListFile(string filePathName)
        {
            if (!string.IsNullOrEmpty(filePathName))
            {
                FileInfoProvider.Init(filePathName);
                _nutInfosFile.FileInfo = FileInfoProvider.FileExists();
            }

            NutInfoFile nutInfoFile = _nutInfosFile.Load();

            GetFileInfos(nutInfoFile);

            // The collection's Distance is set to the blade width after every load.
            RabbetInfoCollection.Distance = _sawBladeWidth;
            // Cleared after GetFileInfos, because setting ElementWidthValue while loading marks
            // the page modified.
            Modified = false;
            FilePathName = filePathName;

            // Row 0 is selected after loading.
            SelectedIndex = 0;
        }  
        
        /// <summary>
        /// Loads the label layout and publishes its ThermalLabel. With an empty path, the name
        /// comes from the loaded file's FileName so the label provider still points at a file.
        /// </summary>
        private void LoadRabbetProgSettingsLabelFile(string filePathName)
        {
            if (!string.IsNullOrEmpty(filePathName))
            {
                FileLabelProvider.Init(filePathName);
                _labelPrinterFile.FileInfo = FileLabelProvider.FileExists();
            }

            var labelPrintInfoFile = _labelPrinterFile.Load();

            ThermalLabel = labelPrintInfoFile.FileContent.ThermalLabel;

            if (string.IsNullOrEmpty(filePathName))
            {
                filePathName = labelPrintInfoFile.FileName;
                FileLabelProvider.Init(filePathName);
            }

            LabelFileName = FileLabelProvider.Name;
        }
        private bool CanExecuteCommandOpenFile()
        {
            return true;
        }
        /// <summary>
        /// Asks for a file name starting in the current folder and defaulting to the current file's
        /// name with the list extension, then stores the path in the host settings, saves and
        /// refreshes the header. An empty result means cancelled and leaves Modified set, which
        /// OnCanChanged relies on.
        /// </summary>
        private void OnCommandSaveFile()
        {
            if (FileDialogService != null)
            {
                string initDir = FileInfoProvider.Directory.FullName;
                string fileName = FileDialogService.GetNameOfFileToSave(Phrase2String.GetString(ListFileFilter), initDir,
                    _nutInfosFile.FileInfo.Name, ListFileExtension);

                if (string.IsNullOrEmpty(fileName))
                {
                    return;
                }

                SendNotificationMessage("SetRabbetProgListFilePathName", fileName);
                SaveNutProgListFile(fileName);
                SetPageHeader();
            }
        }

        /// <summary>
        /// Clears Modified, retargets the handler at the new file and writes the collection,
        /// thickness and length through SetFileInfos. The provider is re-initialised last so the
        /// header shows the new file.
        /// </summary>
        private void SaveNutProgListFile(string filename)
        {
            Modified = false;
            FilePathName = filename;
            _nutInfosFile.FileInfo = new FileInfo(filename);

            var nutInfoFile = new NutInfoFile();
            SetFileInfos(nutInfoFile);
            _nutInfosFile.Save(nutInfoFile);
            FileInfoProvider.Init(filename);
        }

        /// <summary>
        /// Saving is offered only when there are unsaved changes.
        /// </summary>
        private bool CanExecuteCommandSaveFile()
        {
            return Modified;
        }
        /// <summary>
        /// Picks a label layout file, stores its path in the host settings, loads it and refreshes
        /// the header, which shows the label name in print-to-printer mode.
        /// </summary>
        private void OnCommandSelectLabelFile()
        {
            if (LabelSetupDialogService != null)
            {
                string initDir = FileLabelProvider.Directory.FullName;
                string fileName = LabelSetupDialogService.GetNameOfFileToOpen(Phrase2String.GetString(LabelPrinterFileFilter), initDir);
                if (string.IsNullOrEmpty(fileName))
                {
                    return;
                }
                FileLabelProvider.Init(fileName);
                SendNotificationMessage("SetRabbetProgSettingsLabelFilePathName", fileName);
                LoadRabbetProgSettingsLabelFile(fileName);
                SetPageHeader();
            }
        }

        private bool CanExecuteCommandSelectLabelFile()
        {
            return true;
        }

        /// <summary>
        /// The selection dialog receives a new ComponentInfo built from the current one inside a
        /// one-element collection; only when it returns true is the first element printed, with the
        /// test flag taken from PrintingTest.
        /// </summary>
        private void OnCommandPrintLabel()
        {
            var cmpInfo = new Soldetia.PC7000.Service.Interface.ComponentInfo(ComponentInfo);
            var param = new PrintSelectionParam
            {
                Elements = new ElementCollection { cmpInfo }
            };
            if (this.PrintSelectionDialogService.OpenDialog(param))
            {
                _printerParam.Test = PrintingTest;
                PrintComponent(_printerParam, param.Elements[0]);
            }
        }

        /// <summary>
        /// Prints nothing unless CanExecuteCommandPrintLabel allows it. The component's Count sets
        /// how many entries the data source gets, e.g. Count 3 gives three entries of the same
        /// component; a Count of 0 gives an empty source.
        /// </summary>
        private void PrintComponent(PrintJobSetupParam param, Soldetia.PC7000.Service.Interface.ComponentInfo ci)
        {
            if (!CanExecuteCommandPrintLabel())
            {
                return;
            }
            var componentItemInfszCollection = new Collection<Soldetia.PC7000.Service.Interface.ComponentInfo>();
            for (int i = 0; i < ci.Count; i++)
            {
                componentItemInfszCollection.Add(ci);
            }

            // In print-to-file mode the data is written to the configured path, with the list file
            // name as source when that file exists, and no label layout is used.
            if (LabelToFileEnable)
            {
                 var uri = FileInfoProvider.Exists ? FileInfoProvider.Name : "";
                 PrintDataService.PrintToFile(componentItemInfszCollection,
                     _fileToPrintPathName, param.Test, Phrase2String.GetString("NutProgPage"), uri);
                return;
            }

            // In print-to-printer mode the entries become the label's data source and one print
            // job is sent; the repetition above sets the number of labels.
            ThermalLabel.DataSource = componentItemInfszCollection;

            PrintDataService.PrintLabel(ThermalLabel, param.PrinterSettings, 1, param.PrintOrientation);
        }

        /// <summary>
        /// Printing needs the printer enabled and either a named label layout in print-to-printer
        /// mode or print-to-file mode.
        /// </summary>
        private bool CanExecuteCommandPrintLabel()
        {
            return Printer && ((!string.IsNullOrEmpty(LabelFileName) && LabelToPrintEnable) || LabelToFileEnable);
        }

        /// <summary>
        /// Inserting needs exactly one selected row, and that row must not be row 0.
        /// </summary>
        private bool CanExecuteCommandInsertItem()
        {
            return SelectedItems.All(selectedItem => selectedItem != RabbetInfoCollection.First()) && SelectedItems.Count == 1;
        }

        /// <summary>
        /// The index is saved and assigned again after the insert, so the selection stays at the
        /// same position.
        /// </summary>
        private void OnCommandInsertItem()
        {
            var index = SelectedIndex;
            RabbetInfoCollection.InsertItem(SelectedIndex);
            SelectedIndex = index;
            Modified = true;
        }

        /// <summary>
        /// Appends a Distance row when the current cell is on the last row, selects it and moves
        /// focus right from the current cell; on any other row nothing happens.
        /// </summary>
        private void OnAddItem()
        {
            var nutInfo = SelectedCell.Item as NutInfo;
            if (nutInfo == null)
                return;
            if (nutInfo == RabbetInfoCollection.Last())
            {
                var newItem = new NutInfo(ItemRabbetType.Distance, 0.5, 0.0, true);
                RabbetInfoCollection.Add(newItem);
                Modified = true;
                var newItemIndex = RabbetInfoCollection.IndexOf(newItem);
                SelectedIndex = newItemIndex;
                GetDataGridCell(SelectedCell).MoveFocus(
                    new TraversalRequest(FocusNavigationDirection.Right));
            }
        }
        /// <summary>
        /// After confirmation removes the selected rows and selects the row before the first
        /// removed one: removing keys 4 and 6 selects index 3. CanExecuteCommandDeleteItems keeps
        /// row 0 out of the selection, so at least one row remains.
        /// </summary>
        private void OnCommandDeleteItems()
        {
            if (MessageBoxService != null)
            {
                var result = MessageBoxService.ShowMessageDialog(new MessageDialogInfo
                {
                    Title = Phrase2String.GetString("ResetInputTitle"),
                    Text = Phrase2String.GetString("ResetInputDetail"),
                    Icon = MessageBoxImage.Warning,
                    AcceptButton = Phrase2String.GetString("ButtonYes"),
                    CancelButton = Phrase2String.GetString("ButtonNo"),
                    DefaultResult = MessageDialogResult.Cancel
                });
                if (result == MessageDialogResult.Accept)
                {
                    // The first key is taken before the removal, while the selected rows are still
                    // in the collection.
                    var firstItem = RabbetInfoCollection.GetSortedSelectedItems(SelectedItems).First();
                    RabbetInfoCollection.RemoveItems(SelectedItems);
                    SelectedIndex = firstItem.Key - 1;
                    Modified = true;
                }
            }
        }

        private bool CanExecuteCommandDeleteItems()
        {
            return SelectedItems.All(selectedItem => selectedItem != RabbetInfoCollection.First()) && SelectedItems.Count > 0;
        }

        /// <summary>
        /// After confirmation empties the list and puts back one default row, so the collection is
        /// never left empty.
        /// </summary>
        private void OnCommandDeleteAllItems()
        {
            if (MessageBoxService != null)
            {
                var result = MessageBoxService.ShowMessageDialog(new MessageDialogInfo
                {
                    Title = Phrase2String.GetString("ResetInputTitle"),
                    Text = Phrase2String.GetString("ResetInputDetail"),
                    Icon = MessageBoxImage.Warning,
                    AcceptButton = Phrase2String.GetString("ButtonYes"),
                    CancelButton = Phrase2String.GetString("ButtonNo"),
                    DefaultResult = MessageDialogResult.Cancel
                });
                if (result == MessageDialogResult.Accept)
                {
                    RabbetInfoCollection.Clear();
                    RabbetInfoCollection.Add(new NutInfo());
                    SelectedIndex = 0;
                    Modified = true;
                }
            }
        }

        private bool CanExecuteCommandDeleteAllItems()
        {
            return RabbetInfoCollection.Count > 0;
        }

        /// <summary>
        /// Copying needs at least one selected row.
        /// </summary>
        private bool CanExecuteCommandCopyItems()
        {
            return SelectedItems.Count != 0;
        }

        /// <summary>
        /// Inserts CopyCount copies of the selected rows at the first selected row, resets
        /// CopyCount to 1 and redraws. It runs only when CanExecuteCommandCopyItems found a
        /// selection.
        /// </summary>
        private void OnCommandCopyItems()
        {
            var firstItem = SelectedItems.First();
            if (firstItem == null)
                return;

            if (SelectedItems.Count > 0)
            {
                RabbetInfoCollection.InsertItems(SelectedItems, firstItem, CopyCount);
            }
            CopyCount = 1;
            CalculateScale();

            Modified = true;
        }

        /// <summary>
        /// Fill is offered only when no selected row is a root type, the row found from the first
        /// selected row is a root type, and the collection reports at least one leftover count for
        /// the selection.
        /// </summary>
        private bool CanExecuteCommandFillItems()
        {
            var result = false;
            if (SelectedItems.All(selectedItem => !selectedItem.IsRootType()) && SelectedItems.Count != 0)
            {
                var nutInfo = RabbetInfoCollection.FindNearestAbsoluteItem(SelectedItems.First());
                result = nutInfo != null && (nutInfo.IsRootType() && RabbetInfoCollection.CalculateCountOfLeftOvers(SelectedItems, nutInfo) > 0);
            }
            return result;
        }

        /// <summary>
        /// Inserts the selected rows without a copy count, leaving the count to the collection's
        /// overload, then redraws and marks the page modified.
        /// </summary>
        private void OnCommandFillItems()
        {
            var firstItem = SelectedItems.First();
            if (firstItem == null)
                return;

            if (SelectedItems.Count > 0)
            {
                RabbetInfoCollection.InsertItems(SelectedItems, firstItem);
            }
            CalculateScale();
            Modified = true;
        }

        /// <summary>
        /// Moves the selected row down and assigns it again to SelectedRow so the panel length and
        /// highlight follow the moved row.
        /// </summary>
        private void OnCommandDownItem()
        {
            var itemId = SelectedRow;
            RabbetInfoCollection.Down(SelectedRow);
            SelectedRow = itemId;
            Modified = true;
        }

        /// <summary>
        /// Moving down is refused for row 0 and for the last row.
        /// </summary>
        private bool CanExecuteCommandDownItem()
        {
            return SelectedItems.Count == 1 && SelectedRow != RabbetInfoCollection.First() && SelectedRow != RabbetInfoCollection.Last();
        }

        /// <summary>
        /// Moves the selected row up and re-assigns it like OnCommandDownItem.
        /// </summary>
        private void OnCommandUpItem()
        {
            var itemId = SelectedRow;
            RabbetInfoCollection.Up(SelectedRow);
            SelectedRow = itemId;
            Modified = true;
        }

        /// <summary>
        /// Moving up is refused for rows 0 and 1, so no row can move above row 0.
        /// </summary>
        private bool CanExecuteCommandUpItem()
        {
            return SelectedItems.Count == 1 &&
                   SelectedRow != RabbetInfoCollection.First()
                   && RabbetInfoCollection.Count > 1 && SelectedRow != RabbetInfoCollection[1];
        }

        /// <summary>
        /// Rebuilds the tech-data menu on each opening: a manual-input entry, checked when no
        /// material is set, followed when tech data is enabled by one entry per material group with
        /// a tool tip showing that material's data.
        /// </summary>
        private void OnCommandContextMenuOpeningTechData()
        {
            ContextMenuTechDatas.Clear();
            var menuItemViewModel = new MenuItemViewModel(Phrase2String.GetString("ManualInput"), CommandSelectCurrentTechData, "", string.IsNullOrEmpty(_currentMaterial));
            ContextMenuTechDatas.Add(menuItemViewModel);
            
            var technologyDatabaseToolTipStyle = Application.Current.FindResource("TechDataToolTipStyle") as Style;
            if (_techDataEnable)
            {
                foreach (var material in Materials)
                {
                    ContextMenuTechDatas.Add(new MenuItemViewModel(material.MaterialGroup, CommandSelectCurrentTechData, material.MaterialGroup,
                        _currentMaterial == material.MaterialGroup,
                        new TechDataToolTip { Style = technologyDatabaseToolTipStyle, Material = material, MeasureUnit = MeasureUnit , DataContext = TechDataConfigs}));
                }
            }
        }

        /// <summary>
        /// Stores the chosen material group, or null when the parameter is not a string, and tells
        /// the host. Only with tech data enabled is the tech-data service switched, the workflow
        /// given the material's data and the header refreshed.
        /// </summary>
        private void OnCommandSelectCurrentTechData(object materialCode)
        {
            _currentMaterial = materialCode as string;
            SendNotificationMessage("SetCurrentMaterial", _currentMaterial);
            if (_techDataEnable)
            {
                TechDataService.SetCurrentMaterial(_currentMaterial);
                var material = TechDataService.GetMaterial(_currentMaterial);
                if (WorkFlowService != null)
                {
                    WorkFlowService.UpdateTechData(material);
                }
                SetPageHeader();
            }
        }
        private void OnCommandWarehouseFeed()
        {
            DoVacuumFeed(true);
        }
        private void OnCommandVacuumFeed()
        {
            DoVacuumFeed(false);
        }
        /// <summary>
        /// Shows the vacuum feed dialog prefilled from the stored feed settings. Only on OK are the
        /// settings written back and the workflow started; the warehouse variant also passes the
        /// thickness, the vacuum variant does not.
        /// </summary>
        private void DoVacuumFeed(bool useForWarehouse)
        {
            var feedSettings = SendNotificationMessageAction<FeedSettings>("GetFeedSettings");
            var param = new VacuumFeedParam
            {
                Width = feedSettings.Width,
                Length = feedSettings.Length,
                NumberOfPlates = feedSettings.NumberOfPlates,
                UseForWarehouse = useForWarehouse,
                Thickness = feedSettings.Thickness
            };
            if (VacuumFeedDialogService.OpenDialog(param))
            {
                feedSettings.Width = param.Width;
                feedSettings.Length = param.Length;
                feedSettings.NumberOfPlates = param.NumberOfPlates;
                feedSettings.Thickness = param.Thickness;
                SendNotificationMessage("SetFeedSettings", feedSettings);
                if (WorkFlowService != null)
                {
                    if (useForWarehouse)
                    {
                        WorkFlowService.WarehouseFeedSetParam(feedSettings.Width, feedSettings.Length, feedSettings.NumberOfPlates, feedSettings.Thickness);
                        WorkFlowService.WarehouseFeedStart(true);
                    }
                    else
                    {
                        WorkFlowService.VacuumFeedSetParam(feedSettings.Width, feedSettings.Length, feedSettings.NumberOfPlates);
                        WorkFlowService.VacuumFeedStart(true);
                    }
                }
            }
        }

        /// <summary>
        /// Shows the lifting table dialog prefilled from the stored feed settings; on OK the
        /// settings are stored and the workflow receives height, width and length.
        /// </summary>
        private void OnCommandLiftingTableFeed()
        {
            var feedSettings = SendNotificationMessageAction<FeedSettings>("GetFeedSettings");
            var param = new LiftingTableParam
            {
                Width = feedSettings.Width,
                Length = feedSettings.Length,
                LiftingHeight = feedSettings.Height,
                Thickness = feedSettings.Thickness,
                NumberOfPlates = feedSettings.NumberOfPlates
            };
            if (LiftingTableDialogService.OpenDialog(param))
            {
                feedSettings.Width = param.Width;
                feedSettings.Length = param.Length;
                feedSettings.Height = param.LiftingHeight;
                feedSettings.Thickness = param.Thickness;
                feedSettings.NumberOfPlates = param.NumberOfPlates;
                SendNotificationMessage("SetFeedSettings", feedSettings);
                if (WorkFlowService != null)
                {
                    WorkFlowService.LiftingTableSetParam(feedSettings.Height, feedSettings.Width, feedSettings.Length);
                }
            }
        }
        /// <summary>
        /// Same as the lifting table feed except that the dialog is flagged for manual feed.
        /// </summary>
        private void OnCommandManuelFeed()
        {
            var feedSettings = SendNotificationMessageAction<FeedSettings>("GetFeedSettings");
            var param = new LiftingTableParam
            {
                Width = feedSettings.Width,
                Length = feedSettings.Length,
                LiftingHeight = feedSettings.Height,
                Thickness = feedSettings.Thickness,
                NumberOfPlates = feedSettings.NumberOfPlates,
                UseForManuelFeed = true
            };
            if (LiftingTableDialogService.OpenDialog(param))
            {
                feedSettings.Width = param.Width;
                feedSettings.Length = param.Length;
                feedSettings.Height = param.LiftingHeight;
                feedSettings.Thickness = param.Thickness;
                feedSettings.NumberOfPlates = param.NumberOfPlates;
                SendNotificationMessage("SetFeedSettings", feedSettings);
                if (WorkFlowService != null)
                {
                    WorkFlowService.LiftingTableSetParam(feedSettings.Height, feedSettings.Width, feedSettings.Length);
                }
            }
        }

        /// <summary>
        /// Rebuilds the row rectangles for the segment that starts at the item found for
        /// SelectedIndex and runs until the next Absolute or AbsoluteNoCut row. It walks right to
        /// left from that item's length, drawing Rabbet and Cut rows, collecting remainder cuts and
        /// updating the leftover, then moves the saw marker.
        /// </summary>
        private void UpdateItems()
        {
            if (_drawingPropertiesViewModels == null)
            {
                return;
            }
            // Every rectangle from index 3 on is unhooked from OnChanged and removed, last first;
            // the fixed panel, saw and lock stay.
            if (_drawingPropertiesViewModels.Count > 3)
            {
                for (var i = _drawingPropertiesViewModels.Count - 1; i >= 3; i--)
                {
                    _drawingPropertiesViewModels.ElementAt(i).OnChanged -= OnChanged;
                    _drawingPropertiesViewModels.RemoveAt(i);
                }
            }

            // With no selection, row 0 is selected before the segment is looked up.
            if (SelectedIndex == -1 && RabbetInfoCollection.Count > 0)
                SelectedIndex = 0;
            var item = RabbetInfoCollection.FindNearestAbsoluteItem(SelectedIndex);
            if (item == null)
                return;

            // The leftover is recomputed for the segment start, which also updates its colour.
            LeftOverCalculateValue = RabbetInfoCollection.CalculateLeftOver(item);

            // The running right edge: it starts at the segment start's length and each enabled row
            // after it moves it left.
            var nextPhysicalLength = item.Length;

            // update the component
            if (_drawingPropertiesViewModels.Count > 0)
            {
                // The panel width follows the segment start's length; when they differ,
                // ElementLengthValue is set as well, which rescales and calls back into this
                // method.
                if (!_drawingPropertiesViewModels[0].Width.Equals(nextPhysicalLength))
                {
                    _drawingPropertiesViewModels[0].Width = nextPhysicalLength;
                    ElementLengthValue = nextPhysicalLength;
                }
            }
            RemainderCuts.Clear();
            // Rows after the segment start are walked in order; the first Absolute or
            // AbsoluteNoCut row ends the segment.
            for (int i = RabbetInfoCollection.IndexOf(item) + 1; i < RabbetInfoCollection.Count; i++)
            {
                var nextItem = RabbetInfoCollection[i];

                if (nextItem.Type == ItemRabbetType.Absolute || nextItem.Type == ItemRabbetType.AbsoluteNoCut)
                {
                    break;
                }

                // Disabled rows are neither drawn nor subtracted, so later rows keep their
                // position.
                if (nextItem.IsEnable)
                {
                    if (nextItem.Type == ItemRabbetType.Rabbet)
                    {
                        // A rabbet is drawn at the right edge: edge 100 and row length 10 give x
                        // 90, width 10 and the row's depth as height.
                        var item2 = new DrawingPropertiesViewModel(ItemType.Rectangle.GetDescription(), new Rect(nextPhysicalLength - nextItem.Length, 0,
                            nextItem.Length, nextItem.Depth));

                        _drawingsViewModel.GetConfigValues(item2);
                        item2.Description = nextItem.Type.GetDescription();
                        item2.Name = RabbetInfoCollection.IndexOf(nextItem).ToString(CultureInfo.CurrentCulture);
                        item2.StrokeThickness = 1;
                        item2.Stroke = Brushes.Black;
                        // A rabbet shallower than the thickness gets the normal colour, one at or
                        // beyond it the error colour.
                        item2.Background = nextItem.Depth < ElementWidthValue
                            ? ColorsDef.Instance.SunflowerBrush
                            : ColorsDef.Instance.PomegranateBrush;
                        item2.Guid = Guid.NewGuid();
                        item2.IsSelectable = true;
                        item2.OnChanged += OnChanged;
                        _drawingPropertiesViewModels.Add(item2);

                        // ReSharper disable once TooWideLocalVariableScope
                        var digit = 3;
                        // Remainder cuts are collected only when the rabbet's left end lies below
                        // RemainderCutValue.
                        if (nextPhysicalLength - nextItem.Length < RemainderCutValue)
                        {
                            var leftOver = _sawBladeWidth;
                            // Each pass advances by the blade width minus the overlap, rounded to
                            // three decimals: blade 4 and overlap 1 give a step of 3.
                            var diff = Math.Round(_sawBladeWidth - CuttingOverlap, digit);
                            var remainingCuttingLength = nextPhysicalLength;
                            // ReSharper disable once TooWideLocalVariableScope
                            var finished = diff <= 0;
                            // With blade 4, step 3, edge 100, rabbet length 12 and
                            // RemainderCutValue 95: pass one moves leftOver to 7 and the length to
                            // 97; pass two records nothing (97), then 10 and 94; pass three
                            // records 94, then leftOver 13 passes 12, x is 1, the length becomes
                            // 92 and is recorded. RemainderCuts ends as 94, 92.
                            while (!finished)
                            {
                                // The loop ends only when leftOver reaches or passes
                                // nextItem.Length. A diff of zero or less (overlap not smaller
                                // than the blade) never gets there, so the loop is not entered.
                                if (remainingCuttingLength <= RemainderCutValue)
                                {
                                    RemainderCuts.Add(remainingCuttingLength);
                                }
                                leftOver += diff;
                                remainingCuttingLength -= diff;
                                // An exact hit on the rabbet length records the remaining length
                                // and stops: with length 10 in the example, 94 is the only entry.
                                if (leftOver.Equals(nextItem.Length))
                                {
                                    if (remainingCuttingLength <= RemainderCutValue)
                                    {
                                        RemainderCuts.Add(remainingCuttingLength);
                                    }
                                    finished = true;
                                }
                                else
                                    if (leftOver > nextItem.Length)
                                {
                                    // On overshooting, the excess is added back so the last pass
                                    // ends at the rabbet length; when the excess equals a whole
                                    // step nothing more is recorded.
                                    var x = Math.Round(leftOver - nextItem.Length, digit);
                                    if (!x.Equals(diff))
                                    {
                                        remainingCuttingLength += x;
                                        if (remainingCuttingLength <= RemainderCutValue)
                                        {
                                            RemainderCuts.Add(remainingCuttingLength);
                                        }
                                    }
                                    finished = true;
                                }
                            }
                        }
                    }
                    else if (nextItem.Type == ItemRabbetType.Cut)
                    {
                        // A cut is drawn as a blade-wide bar left of the row length: edge 100,
                        // length 30, blade 4 give x 66, width 4 and the full thickness as height.
                        var item2 = new DrawingPropertiesViewModel(ItemType.Rectangle.GetDescription(), new Rect(nextPhysicalLength - nextItem.Length - _sawBladeWidth, 0,
                            _sawBladeWidth, ElementWidthValue));

                        _drawingsViewModel.GetConfigValues(item2);
                        item2.Description = nextItem.Type.GetDescription();
                        item2.Name = RabbetInfoCollection.IndexOf(nextItem).ToString(CultureInfo.CurrentCulture);
                        item2.StrokeThickness = 1;
                        item2.Stroke = Brushes.Black;
                        item2.Background = ColorsDef.Instance.SunflowerBrush;
                        item2.Guid = Guid.NewGuid();
                        item2.IsSelectable = true;
                        item2.OnChanged += OnChanged;
                        _drawingPropertiesViewModels.Add(item2);

                        // A cut whose position lies below RemainderCutValue adds that position as
                        // one remainder cut.
                        if (nextPhysicalLength - nextItem.Length < RemainderCutValue)
                        {
                            RemainderCuts.Add(nextPhysicalLength - nextItem.Length);
                        }
                    }
                    // The edge moves left by the row length, plus the blade width for Cut rows:
                    // 100 becomes 66 for the cut above, 90 for the rabbet, and Distance rows move
                    // it by their length only.
                    nextPhysicalLength -= nextItem.Length + (nextItem.Type == ItemRabbetType.Cut ? _sawBladeWidth : 0.0);
                }
            }
            // The saw marker is repositioned last, after the rectangles for the new scale exist.
            SetSawPosition(CurrentValue);
        }

        /// <summary>
        /// Clears selection and restores the normal colour of every row rectangle from index 3 on,
        /// except that Cut rectangles shorter than the thickness get the error colour.
        /// </summary>
        private void ResetItems()
        {
            for (var i = 3; i < _drawingPropertiesViewModels.Count; i++)
            {
                var item = _drawingPropertiesViewModels[i];
                if (item != null)
                {
                    item.IsSelected = false;
                    item.Background = ColorsDef.Instance.SunflowerBrush;

                    if (item.Description == ItemRabbetType.Cut.GetDescription() && item.Height < ElementWidthValue)
                    {
                        item.Background = ColorsDef.Instance.PomegranateBrush;
                    }
                }
            }
        }
        
        /// <summary>
        /// When a row rectangle becomes selected, its selection animation restarts and the grid
        /// follows it: the rectangle's Name holds the row index, which becomes SelectedIndex.
        /// </summary>
        private void OnChanged(object sender, DrawingPropertiesChangedEventArgs e)
        {
            if (e.PropertyName.Equals("IsSelected"))
            {
                var item = sender as DrawingPropertiesViewModel;
                if (item != null)
                {
                    if (item.IsSelected)
                    {
                        // Toggling AnimateSelection off then on makes the property change even
                        // when it was already true.
                        item.AnimateSelection = false;
                        item.AnimateSelection = true;
                        int index;
                        // A Name that does not parse leaves index at 0, selecting row 0.
                        int.TryParse(item.Name, NumberStyles.Integer, CultureInfo.CurrentCulture, out index);
                        SelectedIndex = index;
                    }
                }
            }
        }

        /// <summary>
        /// Applies a new thickness without rebuilding: Cut bars take it as height, rabbets are
        /// recoloured by whether their depth stays below it, and the saw marker takes the same
        /// height. Nothing happens until there is at least one row rectangle.
        /// </summary>
        private void UpdateCutItems(double length)
        {
            if (_drawingPropertiesViewModels == null)
            {
                return;
            }
            if (_drawingPropertiesViewModels.Count > 3)
            {
                foreach (var drawingPropertiesViewModels in _drawingPropertiesViewModels)
                {
                    if (drawingPropertiesViewModels.Description.Equals(ItemRabbetType.Cut.GetDescription()))
                    {
                        drawingPropertiesViewModels.Height = length;
                    }
                    else if (drawingPropertiesViewModels.Description.Equals(ItemRabbetType.Rabbet.GetDescription()))
                    {
                        drawingPropertiesViewModels.Background = drawingPropertiesViewModels.Height < length
                            ? ColorsDef.Instance.SunflowerBrush
                            : ColorsDef.Instance.PomegranateBrush;
                    }
                }

                _elementSaw.Height = length;
            }
        }
        /// <summary>
        /// Places the lock marker in the band between the panel and the ruler's top: ruler 30 and
        /// thickness 19 give a band half of 5.5, so an active lock sits at 19 and an inactive one
        /// at 24.5. The first placement sets the rectangle; later ones animate its top and colour.
        /// </summary>
        private void UpdateLockItem(double length)
        {
            if (_drawingPropertiesViewModels == null)
            {
                return;
            }
            // The lock marker is moved only when at least one row rectangle exists.
            if (_drawingPropertiesViewModels.Count > 3)
            {
                var temp = (MeasureInfoY.PhysicalLength - length) / 2;
                if (LockMaterialActive)
                {
                    if (_elementLock.Dimension.Y.Equals(0))
                    {
                        _elementLock.Dimension = new Rect(0, length, 100, temp);
                    }
                    else
                    {
                        _elementLock.TopAnimate = length;
                    }
                    _elementLock.BackgroundAnimate = Colors.LightGreen;
                }
                else
                {
                    if (_elementLock.Dimension.Y.Equals(0))
                    {
                        _elementLock.Dimension = new Rect(0, length + temp, 100, temp);
                    }
                    else
                    {
                        _elementLock.TopAnimate = length + temp;
                    }
                    _elementLock.BackgroundAnimate = Colors.Red;
                }
                _elementLock.ZIndex = 2;
            }
        }

        /// <summary>
        /// Shows at most one warning and returns true when it did: first for more than one
        /// remainder cut, otherwise for a leftover below minus the blade width. Without a message
        /// box service it always returns false.
        /// </summary>
        private bool CheckValidCuts()
        {
            var valid = false;
            if (RemainderCuts.Count > 1 && MessageBoxService != null)
            {
                valid = true;
                var remainderCuts = "";
                for (var i = 0; i < RemainderCuts.Count; i++)
                {
                    var cut = RemainderCuts[i];
                    // Each remainder cut is rounded to the unit's decimal places and joined with
                    // ", ": 94 and 92 become "94, 92".
                    remainderCuts += Math.Round(cut, MeasureUnit.ADP).ToString(CultureInfo.InvariantCulture);
                    if (i < RemainderCuts.Count -1)
                    {
                        remainderCuts += ", ";
                    }
                }
                MessageBoxService.ShowMessageDialog(new MessageDialogInfo
                {
                    Title = Phrase2String.GetString("RemainderCutsTitle"),
                    Text = Phrase2String.GetString("RemainderCutsDetail").FormatWith(RemainderCutValue, RemainderCuts.Count, MeasureUnit.Abbreviation, remainderCuts, RemainderCuts.Count - 1),
                    Icon = MessageBoxImage.Warning,
                    AcceptButton = Phrase2String.GetString("ButtonOK"),
                    DefaultResult = MessageDialogResult.Accept
                });
            }
            // The leftover warning needs a deficit of more than one blade width: with blade 4, a
            // leftover of -5 warns, -3 does not.
            if (LeftOverCalculateValue < -_sawBladeWidth && MessageBoxService != null && !valid)
            {
                valid = true;
                MessageBoxService.ShowMessageDialog(new MessageDialogInfo
                {
                    Title = Phrase2String.GetString("LeftOverErrorTitle"),
                    Text = Phrase2String.GetString("LeftOverErrorDetail").FormatWith(ElementLengthValue, ElementLengthValue - _leftOverCalculateValue, MeasureUnit.Abbreviation, _sawBladeWidth),
                    Icon = MessageBoxImage.Warning,
                    AcceptButton = Phrase2String.GetString("ButtonOK"),
                    DefaultResult = MessageDialogResult.Accept
                });
            }
            return valid;
        }

        /// <summary>
        /// Copies the file's rows, depth and length into the page; setting the depth marks the page
        /// modified, which the caller clears afterwards.
        /// </summary>
        private void GetFileInfos(NutInfoFile nutInfoFile)
        {
            RabbetInfoCollection.CopyFrom(nutInfoFile.FileContent.NutInfoCollection);

            if (RabbetInfoCollection.Count == 0)
            {
                RabbetInfoCollection.Add(new NutInfo());
            }

            ElementWidthValue = nutInfoFile.FileContent.ElementDepth;
            ElementLengthValue = nutInfoFile.FileContent.ElementLength;
        }

        /// <summary>
        /// The reverse of GetFileInfos: ElementWidthValue is stored as ElementDepth and
        /// ElementLengthValue as ElementLength.
        /// </summary>
        private void SetFileInfos(NutInfoFile nutInfoFile)
        {
            nutInfoFile.FileContent.NutInfoCollection.CopyFrom(RabbetInfoCollection);
            nutInfoFile.FileContent.ElementDepth = ElementWidthValue;
            nutInfoFile.FileContent.ElementLength = ElementLengthValue;
        }

        /// <summary>
        /// Builds the header as "[list]" or "[list - label]" and appends " [material]" while tech
        /// data is on. The label name is added only in print-to-printer mode: list plan, label
        /// layout and material X give "[plan - layout] [X]", and material X alone gives " [X]".
        /// </summary>
        private void SetPageHeader()
        {
            var headerDetail = FileInfoProvider.Exists ? FileInfoProvider.Name : null;
            if (FileLabelProvider.Exists && LabelToPrintEnable && !LabelToFileEnable)
            {
                if (!string.IsNullOrEmpty(headerDetail))
                {
                    headerDetail = headerDetail + " - " + FileLabelProvider.Name;
                }
                else
                {
                    headerDetail = FileLabelProvider.Name;
                }
            }

            string header = string.Empty;
            if (!string.IsNullOrEmpty(headerDetail))
            {
                header = string.Format("[{0}]", headerDetail);
            }
            if (!_currentMaterial.IsNullOrEmpty() && _techDataEnable)
            {
                header += string.Format(" [{0}]", _currentMaterial);
            }

            SendNotificationMessage("SetPageHeaderDetail", header);
        }
    }
}
