/*
 * Backs a page where the user defines a board (ItemInfo length and width) and a list of
 * rectangular cutouts on it (ItemInfoCollection), shows them scaled on a canvas, and starts a
 * machine cutting workflow for them. Edits raise collection and property events that call
 * CalculateScale; CalculateScale builds the field of view, UpdateItems rebuilds the drawing view
 * models, and ConvertTo fills _items, two cut lists indexed by Direction. OnStartCutting sends the
 * list for the current direction to the workflow service. Messenger notifications from the
 * workflow then select drawings, count cuts and flip the orientation. The constructor loads the
 * settings files and subscribes to events, and OnWindowLoaded supplies the canvas size that
 * drawing needs.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Soldetia.PC7000.BusinessLogic.Interface.WFCommands;
using Soldetia.PC7000.BusinessLogic.Interface.WorkFlow;
using Soldetia.PC7000.Service.Interface;
using Soldetia.PC7000.Service.Interface.TechnologyDataBaseModel;
using Soldetia.PC7000.UIService.Interface;
using Soldetia.PC7000.WPF.ViewModel;
using Soldetia.PC7000.WPF.Controls.Controls;
using Soldetia.PC7000.WPF.CutoutsProgPage.Converter;
using Soldetia.Shared.WPF.Lib.Controls;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.Common.IO;
using Soldetia.Shared.Common.Composition;
using Soldetia.Shared.Common.DynamicProperties;
using Soldetia.Shared.Interfaces.IO;
using Soldetia.Shared.UIService.Interface;
using Soldetia.Shared.WPF.Lib;
using Soldetia.Shared.WPF.Lib.FileHandler;
using Soldetia.Shared.WPF.Lib.Configs;
using Soldetia.Shared.WPF.Lib.Settings;
using Soldetia.Shared.WPF.Lib.ViewModel;
using Soldetia.Shared.Drawings.DrawItems;
using Soldetia.Shared.Drawings.DrawItems.ViewModel;
using Soldetia.Shared.WPF.Localization;
using Neodynamic.SDK.Printing;
using System.Windows.Controls.Primitives;
using Colors = System.Windows.Media.Colors;

namespace Soldetia.PC7000.WPF.CutoutsProgPage.ViewModel
{
    /// <summary>
    /// Page view model built on ProgViewModel. It overrides the base hooks for commands,
    /// properties, messages, workflow variables, start of cutting, current value changes and
    /// termination.
    /// </summary>
    public class CutoutsProgViewModel : ProgViewModel
    {
        /// <summary>
        /// The numeric value of each direction is used as the index into _items and is passed as an
        /// int to the cutting workflow command. Horizontal is index 0 and Vertical is index 1.
        /// </summary>
        public enum Direction
        {
            Horizontal,
            Vertical
        }

        /// <summary>
        /// These constants are lookup keys for Phrase2String.GetString, not display text. The shown
        /// dialogs and file filters get their localized strings from these keys.
        /// </summary>
        private const string CutoutsSettingsFileFilter = "CutoutsSettingsFileFilter";
        private const string CutoutsModifiedTitle = "CutoutsModifiedTitle";
        private const string CutoutsContainsDetail = "CutoutsContainsDetail";
        private const string CutoutsContainedByDetail = "CutoutsContainedByDetail";
        private const string LabelPrinterFileFilter = "LabelPrinterFileFilter";
        private const string SaveModifiedTitle = "SaveModifiedTitle";
        private const string SaveModifiedDetail = "SaveModifiedDetail";
        private const string ButtonYes = "ButtonYes";
        private const string ButtonNo = "ButtonNo";
        private const string ButtonCancel = "ButtonCancel";
        private const string ButtonOK = "ButtonOK";

        #region Imports of parts, containing non-UI functionality

        /// <summary>
        /// The [Import] properties are filled by composition. Several methods test a service for
        /// null before use, so they do nothing when that service was not supplied.
        /// </summary>
        [Import]
        private IFileInfoProvider FileInfoProvider { get; set; }

        [Import]
        private IFileInfoProvider FileListProvider { get; set; }

        /// <summary>
        /// Tracks the label layout file. Its Name appears in LabelFileName and in the page header
        /// when label printing is active.
        /// </summary>
        [Import]
        private IFileInfoProvider FileLabelProvider { get; set; }

        [Import]
        private ILabelSetupDialogService LabelSetupDialogService { get; set; }

        [Import]
        private IPrintSelectionDialogService PrintSelectionDialogService { get; set; }

        [Import]
        private IWorkFlowService WorkFlowService { get; set; }

        [Import]
        private IFileDialogService FileDialogService { get; set; }

        [Import]
        private IPrintDataService PrintDataService { get; set; }

        [Import]
        private IExceptionDialogService ExceptionDialogService { get; set; }

        [Import]
        private ITechDataService TechDataService { get; set; }

        [Import]
        private IMessageBoxService MessageBoxService { get; set; }

        [Import]
        private IVacuumFeedDialogService VacuumFeedDialogService { get; set; }

        #endregion

        #region Member field declaration part

        // Handler for managing and load/save of cutouts settings files
        private readonly CutoutsInfoFileHandler _cutoutsInfoFile = new CutoutsInfoFileHandler();

        /// <summary>
        /// Loads the label layout file. The loaded content supplies the ThermalLabel that is filled
        /// with component data when printing to a label printer.
        /// </summary>
        private readonly LabelPrintFileHandler _labelPrinterFile = new LabelPrintFileHandler();

        // Canvas 
        private readonly Canvas _canvas;

        // Psmt-file pathname
        private readonly string _fileToPrintPathName;

        // Printer 
        private readonly PrintJobSetupParam _printerParam;

        /// <summary>
        /// The same instance is given to the area drawing and to every cutout drawing, so all of
        /// them format measurements the same way.
        /// </summary>
        private readonly MeasureUnits _measureUnits = new MeasureUnits();

        // Drawings and their physical properties
        private readonly DrawingsViewModel _drawingsViewModel = new DrawingsViewModel();

        // Drawings and their physical properties
        private readonly DrawingPropertiesViewModel _elementSaw = new DrawingPropertiesViewModel(ItemType.CutoutSaw.GetDescription());

        // Drawings and their physical properties
        private readonly DrawingPropertiesViewModel _elementArea = new DrawingPropertiesViewModel(ItemType.CutoutInfo.GetDescription());
        /// <summary>
        /// This list is handed to DrawingsViewModel in OnWindowLoaded, so UpdateItems only clears
        /// and refills it and never replaces it. Each cutout view model carries its ItemInfo in
        /// Tag, which links drawing selection and grid selection.
        /// </summary>
        private readonly ObservableCollection<DrawingPropertiesViewModel> _drawingPropertiesViewModels = new ObservableCollection<DrawingPropertiesViewModel>();

        // Unit
        private readonly UnitTextViewModel _unit = new UnitTextViewModel("{0}");

        // Captions
        private readonly UnitTextViewModel _cutoutsLengthText = new UnitTextViewModel("BoardLength");
        private readonly UnitTextViewModel _cutoutsWidthText = new UnitTextViewModel("BoardWidth");
        private readonly UnitTextViewModel _cutoutsCorrectionText = new UnitTextViewModel("CutoutsCorrection");
        private readonly UnitTextViewModel _cutoutsSawbladeText = new UnitTextViewModel("CutoutsSawblade");
        private readonly UnitTextViewModel _itemXPosText = new UnitTextViewModel("ElementXPos");
        private readonly UnitTextViewModel _itemYPosText = new UnitTextViewModel("ElementYPos");
        private readonly UnitTextViewModel _itemLengthText = new UnitTextViewModel("ElementLength");
        private readonly UnitTextViewModel _itemWidthText = new UnitTextViewModel("ElementWidth");
        
        /// <summary>
        /// The material group selected from the tech data context menu. An empty value means manual
        /// input. The value appears in the page header and is passed to the workflow only while
        /// tech data is enabled.
        /// </summary>
        private string _currentMaterial;
        /// <summary>
        /// Counts workflow notifications of type CutoutsNumberCountChange in the current sequence.
        /// UpdateNumberOfCuts compares it with the size of _currentItems. WorkflowFinished resets
        /// it.
        /// </summary>
        private int _numberOfCuts;
        /// <summary>
        /// Kept in step with IsLengthSelected: true means Horizontal and false means Vertical. It
        /// selects which list of _items is cut.
        /// </summary>
        private Direction _direction;
        /// <summary>
        /// The direction that was current when a fresh sequence started. OnStartCutting compares it
        /// with _direction to decide whether a sequence in progress is being restarted.
        /// </summary>
        private Direction _startupDirection;

        private string _filePathName;
        private string _labelFileName;

        /// <summary>
        /// Width holds the board width and Height holds the board length. SetSawPosition reads it
        /// to size the saw drawing across the board.
        /// </summary>
        private Size _measureSize;
        private Size _physicalSize;

        private bool _isMainSelected;

        private int _selectedIndex;

        /// <summary>
        /// Aktuelle Zeile
        /// </summary>
        private ItemInfo _selectedRow;

        /// <summary>
        /// Holds the board itself, not a cutout. Its Length and Width bound the corner anchoring,
        /// the scale and the drawing area.
        /// </summary>
        private ItemInfo _itemInfo = new ItemInfo();

        private ItemInfoCollection _itemInfoCollection = new ItemInfoCollection();
        /// <summary>
        /// Filled by the data grid selection. Its CollectionChanged handler mirrors the selection
        /// onto the drawings.
        /// </summary>
        private ItemInfoCollection _selectedItems = new ItemInfoCollection();

        private ObservableCollection<ItemInfoType> _itemInfoTypeCollection = new ObservableCollection<ItemInfoType>();
        /// <summary>
        /// Template for label printing. OnCommandPrintLabel copies the board size into it and hands
        /// a copy to the print selection dialog.
        /// </summary>
        private ComponentInfo _componentInfo = new ComponentInfo(0, 0);

        private bool _printer;
        private bool _printingTest;
        private bool _labelToPrintEnable;
        private bool _labelToFileEnable;
        private DataGridCellInfo _selectedCell;
        private double _sawbladeWidth;
        private double _sawbladeDiameter;
        private double _sawbladeCorrection;
        private double _scoringDepth;
        private bool _cuttingHeightEnable;
        private double _sawbladeOverhang;
        private bool _remainderCut;
        private bool _rightToLeft;
        /// <summary>
        /// Set to -1 when the saw carriage runs right to left and to 1 otherwise, so bindings can
        /// mirror the saw drawing horizontally.
        /// </summary>
        private double _sawBladeScaleX = 1;
        private string _defaultText;
        /// <summary>
        /// Zoom factor for the field of view. The Zoom setter keeps it between 0.5 and 3.
        /// </summary>
        private double _zoom = 1;
        private bool _modified;
        private bool _showSizer;
        private Brush _selectedBrush = new SolidColorBrush(Colors.AliceBlue);
        private Brush _unselectedBrush = new SolidColorBrush(Colors.Transparent);
        
        /// <summary>
        /// True shows the board with its length vertical. False rotates the view and switches the
        /// cutting direction to Vertical.
        /// </summary>
        private bool _isLengthSelected = true;
        /// <summary>
        /// Counts completed passes in one sequence. When the value reaches 2, the NumberOfFinalCuts
        /// setter resets the sequence.
        /// </summary>
        private int _numberOfFinalCuts;
        private ThermalLabel _thermalLabel;

        private bool _techDataEnable;
        private ObservableCollection<MenuItemViewModel> _contextMenuTechDatas = new ObservableCollection<MenuItemViewModel>();
        private ObservableCollection<Material> _materials;
        private TechDataConfigs _techDataConfigs;

        private bool _feedStatusEnable;

        /// <summary>
        /// Cleared while the workflow reports LoadingPreventDataTransmission, which disables the
        /// feed command in the view.
        /// </summary>
        private bool _feedEnable = true;

        private bool _loadingPlatePutDown;
        private bool _loadingIsLoaded;
        private bool _loadingUnloadedIsEmpty;

        private string _feedToolTip;
        #endregion
        #region Public properties

        public DrawingsViewModel Drawings
        {
            get { return _drawingsViewModel; }
        }

        public MeasureUnits MeasureUnits
        {
            get { return _measureUnits; }
        }
        
        /// <summary>
        /// Einheitstext
        /// </summary>
        public string Unit
        {
            get { return _unit.Text; }
        }

        /// <summary>
        /// BoardLength
        /// </summary>
        public string CutoutsLengthText
        {
            get { return _cutoutsLengthText.Text; }
        }

        /// <summary>
        /// BoardWidth
        /// </summary>
        public string CutoutsWidthText
        {
            get { return _cutoutsWidthText.Text; }
        }

        public string CutoutsCorrectionText
        {
            get { return _cutoutsCorrectionText.Text; }
        }

        public string CutoutsSawbladeText
        {
            get { return _cutoutsSawbladeText.Text; }
        }

        public string ItemXPosText
        {
            get { return _itemXPosText.Text; }
        }

        public string ItemYPosText
        {
            get { return _itemYPosText.Text; }
        }

        public string ItemLengthText
        {
            get { return _itemLengthText.Text; }
        }

        public string ItemWidthText
        {
            get { return _itemWidthText.Text; }
        }

        public string FilePathName
        {
            get { return _filePathName; }
            set { Set(() => FilePathName, ref _filePathName, value); }
        }

        public string LabelFileName
        {
            get { return _labelFileName; }
            set { Set(() => LabelFileName, ref _labelFileName, value); }
        }

        public Size MeasureSize
        {
            get { return _measureSize; }
            set { Set(() => MeasureSize, ref _measureSize, value); }
        }

        public Size PhysicalSize
        {
            get { return _physicalSize; }
            set { Set(() => PhysicalSize, ref _physicalSize, value); }
        }

        public ItemInfo ItemInfo
        {
            get { return _itemInfo; }
            set { Set(() => ItemInfo, ref _itemInfo, value); }
        }

        public ItemInfoCollection ItemInfoCollection
        {
            get { return _itemInfoCollection; }
            set { Set(() => ItemInfoCollection, ref _itemInfoCollection, value); }
        }

        public ItemInfoCollection SelectedItems
        {
            get { return _selectedItems; }
            set { Set(() => SelectedItems, ref _selectedItems, value); }
        }

        /// <summary>
        /// Switching the main selection also enables or disables every cutout. Disabled cutouts are
        /// skipped when drawings are rebuilt.
        /// </summary>
        public bool IsMainSelected
        {
            get { return _isMainSelected; }
            set
            {
                Set(() => IsMainSelected, ref _isMainSelected, value);
                ItemInfoCollection.EnableAll(value);
            }
        }

        public int SelectedIndex
        {
            get
            {
                return _selectedIndex;
            }
            set
            {
                Set(() => SelectedIndex, ref _selectedIndex, value);
            }
        }

        public ObservableCollection<ItemInfoType> ItemInfoTypeCollection
        {
            get { return _itemInfoTypeCollection; }
            set { Set(() => ItemInfoTypeCollection, ref _itemInfoTypeCollection, value); }
        }

        public ComponentInfo ComponentInfo
        {
            get { return _componentInfo; }
            set
            {
                _componentInfo = value;
                OnPropertyChanged("ComponentInfo");
            }
        }

        /// <summary>
        /// Aktuelle Zeile
        /// </summary>
        public ItemInfo SelectedRow
        {
            get { return _selectedRow; }
            set { Set(() => SelectedRow, ref _selectedRow, value); }
        }

        public bool Printer
        {
            get { return _printer; }
            set { Set(() => Printer, ref _printer, value); }
        }

        public bool PrintingTest
        {
            get { return _printingTest; }
            set { Set(() => PrintingTest, ref _printingTest, value); }
        }

        /// <summary>
        /// Printing is offered in either mode. The constructor derives the two mode flags from the
        /// printer type, so at most one of them is true.
        /// </summary>
        public bool PrintEnable
        {
            get { return (_labelToPrintEnable || _labelToFileEnable); }
        }

        /// <summary>
        /// Choosing a label layout only matters when printing to a label printer, not when writing
        /// label data to a file.
        /// </summary>
        public bool SelectLabelEnable
        {
            get { return _labelToPrintEnable && !_labelToFileEnable; }
        }

        public bool LabelToPrintEnable
        {
            get { return _labelToPrintEnable; }
            set { Set(() => LabelToPrintEnable, ref _labelToPrintEnable, value); }
        }

        public bool LabelToFileEnable
        {
            get { return _labelToFileEnable; }
            set { Set(() => LabelToFileEnable, ref _labelToFileEnable, value); }
        }

        public DataGridCellInfo SelectedCell
        {
            get { return _selectedCell; }
            set { Set(() => SelectedCell, ref _selectedCell, value); }
        }

        public double SawbladeWidth
        {
            get { return _sawbladeWidth; }
            set { Set(() => SawbladeWidth, ref _sawbladeWidth, value); }
        }

        /// <summary>
        /// Besides notifying, the setter redraws the cutouts and rebuilds both cut lists, so the
        /// next start uses the new diameter. Cutout colours also follow this value through their
        /// multi-binding.
        /// </summary>
        public double SawbladeDiameter
        {
            get { return _sawbladeDiameter; }
            set
            {
                Set(() => SawbladeDiameter, ref _sawbladeDiameter, value);
                UpdateItems();
                _items = ItemInfoCollection.ConvertTo(ItemInfo.Length, ItemInfo.Width, _sawbladeDiameter, _sawbladeWidth, _sawbladeCorrection, _rightToLeft);
            }
        }

        /// <summary>
        /// Works like SawbladeDiameter: the redraw and the rebuilt cut lists pick up the new
        /// correction value.
        /// </summary>
        public double SawbladeCorrection
        {
            get { return _sawbladeCorrection; }
            set
            {
                Set(() => SawbladeCorrection, ref _sawbladeCorrection, value);
                UpdateItems();
                _items = ItemInfoCollection.ConvertTo(ItemInfo.Length, ItemInfo.Width, _sawbladeDiameter, _sawbladeWidth, _sawbladeCorrection, _rightToLeft);
            }
        }

        public double ScoringDepth
        {
            get { return _scoringDepth; }
            set { Set(() => ScoringDepth, ref _scoringDepth, value); }
        }

        /// <summary>
        /// CuttingHeigthCheck => Verschnittkontrolle
        /// </summary>
        public bool CuttingHeightEnable
        {
            get { return _cuttingHeightEnable; }
            set { Set(() => CuttingHeightEnable, ref _cuttingHeightEnable, value); }
        }

        public double SawbladeOverhang
        {
            get { return _sawbladeOverhang; }
            set { Set(() => SawbladeOverhang, ref _sawbladeOverhang, value); }
        }

        public bool RemainderCut
        {
            get { return _remainderCut; }
            set { Set(() => RemainderCut, ref _remainderCut, value); }
        }

        public bool RightToLeft
        {
            get { return _rightToLeft; }
            set { Set(() => RightToLeft, ref _rightToLeft, value); }
        }

        public double SawBladeScaleX
        {
            get { return _sawBladeScaleX; }
            set
            {
                Set(() => SawBladeScaleX, ref _sawBladeScaleX, value);
            }
        }

        public string DefaultText
        {
            get { return _defaultText; }
            set { Set(() => DefaultText, ref _defaultText, value); }
        }

        /// <summary>
        /// The value is clamped before it is stored. For example, 3.1 becomes 3 and 0.4 becomes
        /// 0.5. The equality test runs on the unclamped value, so the scale is recalculated and a
        /// notification is raised even when clamping leaves the stored value unchanged.
        /// </summary>
        public double Zoom
        {
            get { return _zoom; }
            set
            {
                if (_zoom.Equals(value))
                {
                    return;
                }
                _zoom = Math.Min(value, 3);
                _zoom = Math.Max(0.5, _zoom);
                CalculateScale();
                OnPropertyChanged("Zoom");
            }
        }

        /// <summary>
        /// The page header is refreshed only when the flag actually changes. Every assignment of
        /// true, however, resets the cut counters through WorkflowFinished, so any edit during a
        /// cutting sequence restarts its count.
        /// </summary>
        public bool Modified
        {
            get { return _modified; }
            set
            {
                if (Set(() => Modified, ref _modified, value))
                {
                    SetPageHeader();
                }
                if (value)
                {
                    WorkflowFinished();
                }
            }
        }

        public bool ShowSizer
        {
            get { return _showSizer; }
            set
            {
                Set(() => ShowSizer, ref _showSizer, value);
            }
        }

        public Brush SelectedBrush
        {
            get { return _selectedBrush; }
            set
            {
                Set(() => SelectedBrush, ref _selectedBrush, value);
            }
        }

        public Brush UnselectedBrush
        {
            get { return _unselectedBrush; }
            set
            {
                Set(() => UnselectedBrush, ref _unselectedBrush, value);
            }
        }

        /// <summary>
        /// On a real change, the new state is sent to other listeners and the drawings are redrawn
        /// in the new orientation. _direction is updated on every assignment, so it always matches
        /// the flag.
        /// </summary>
        public bool IsLengthSelected
        {
            get { return _isLengthSelected; }
            set
            {
                if (Set(() => IsLengthSelected, ref _isLengthSelected, value))
                {
                    SendNotificationMessage("SetCutoutsProgIsLengthSelected", value);
                    UpdateItems();
                }
                _direction = value ? Direction.Horizontal : Direction.Vertical;
            }
        }

        /// <summary>
        /// Incremented by UpdateNumberOfCuts. On reaching 2, both counters and the per-cutout cut
        /// counts are reset and the view returns to the length orientation for the next sequence.
        /// </summary>
        public int NumberOfFinalCuts
        {
            get { return _numberOfFinalCuts; }
            set
            {
                if (Set(() => NumberOfFinalCuts, ref _numberOfFinalCuts, value))
                {
                    _numberOfFinalCuts = value;
                    if (_numberOfFinalCuts >= 2)
                    {
                        WorkflowFinished();
                        IsLengthSelected = true;
                    }
                }
            }
        }

        public ThermalLabel ThermalLabel
        {
            get { return _thermalLabel; }
            set { Set(() => ThermalLabel, ref _thermalLabel, value); }
        }

        public bool TechDataEnable
        {
            get { return _techDataEnable; }
            set { Set(() => TechDataEnable, ref _techDataEnable, value); }
        }

        public ObservableCollection<MenuItemViewModel> ContextMenuTechDatas
        {
            get { return _contextMenuTechDatas; }
            set { Set(() => ContextMenuTechDatas, ref _contextMenuTechDatas, value); }
        }

        public ObservableCollection<Material> Materials
        {
            get { return _materials; }
            set { Set(() => Materials, ref _materials, value); }
        }

        public TechDataConfigs TechDataConfigs
        {
            get { return _techDataConfigs; }
        }

        public bool FeedStatusEnable
        {
            get { return _feedStatusEnable; }
            set { Set(() => FeedStatusEnable, ref _feedStatusEnable, value); }
        }

        public bool LoadingPlatePutDown
        {
            get { return _loadingPlatePutDown; }
            set { Set(() => LoadingPlatePutDown, ref _loadingPlatePutDown, value); }
        }

        public bool LoadingIsLoaded
        {
            get { return _loadingIsLoaded; }
            set { Set(() => LoadingIsLoaded, ref _loadingIsLoaded, value); }
        }

        public bool LoadingUnloadedIsEmpty
        {
            get { return _loadingUnloadedIsEmpty; }
            set { Set(() => LoadingUnloadedIsEmpty, ref _loadingUnloadedIsEmpty, value); }
        }

        public bool FeedEnable
        {
            get { return _feedEnable; }
            set { Set(() => FeedEnable, ref _feedEnable, value); }
        }

        public string FeedToolTip
        {
            get { return _feedToolTip; }
            set { Set(() => FeedToolTip, ref _feedToolTip, value); }
        }
        #endregion

        #region Commands

        public ICommand CommandOpenFile { get; set; }

        public ICommand CommandSaveFile { get; set; }

        public ICommand CommandSelectLabelFile { get; set; }

        public ICommand CommandPrintLabel { get; set; }

        public ICommand CommandInsertItem { get; set; }

        public ICommand CommandDeleteItems { get; set; }

        public ICommand CommandDeleteAllItems { get; set; }

        public ICommand CommandUpItem { get; set; }

        public ICommand CommandDownItem { get; set; }

        public ICommand ZoomInCommand { get; set; }

        public ICommand ZoomOutCommand { get; set; }

        public ICommand Zoom100Command { get; set; }

        public ICommand GotFocusToCommand { get; set; }

        public ICommand GotKeyboardFocusToCommand { get; set; }

        public ICommand PreviewKeyDownToCommand { get; set; }

        public ICommand GotFocusLengthToCommand { get; private set; }

        public ICommand GotFocusWidthToCommand { get; private set; }

        public ICommand MouseLeftLengthToCommand { get; private set; }

        public ICommand MouseLeftWidthToCommand { get; private set; }

        public ICommand ContextMenuOpeningTechdataToCommand { get; set; }

        public ICommand CommandSelectCurrentTechData { get; set; }

        public ICommand CommandFeed { get; set; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Reads its settings through SendNotificationMessageAction queries before loading
        /// anything. Files and event subscriptions are set up only outside design mode.
        /// InitializeDrawings runs last, so the fixed area and saw drawings are configured in every
        /// case.
        /// </summary>
        public CutoutsProgViewModel(Canvas canvas)
        {
            _canvas = canvas;

            // The stored cutouts and label file paths may be empty. The load methods below then
            // fall back to the file their handler already holds.
            var settingsFileName = SendNotificationMessageAction<string>("GetCutoutsProgSettingsFilePathName");
            var labelFileName = SendNotificationMessageAction<string>("GetCutoutsProgSettingsLabelFilePathName");
            // With no page-specific label layout stored, the general label layout path is used.
            if (string.IsNullOrEmpty(labelFileName))
            {
                labelFileName = SendNotificationMessageAction<string>("GetPathLabelLayout");
            }

            _cuttingHeightEnable = SendNotificationMessageAction<bool>("GetCuttingHeightController");
            _scoringDepth = SendNotificationMessageAction<double>("GetScoringDepth");
            _sawbladeOverhang = SendNotificationMessageAction<double>("GetSawbladeOverhang");
            _showSizer = SendNotificationMessageAction<bool>("GetShowSizer");

            _sawbladeWidth = SendNotificationMessageAction<double>("GetSawbladeWidth");
            _sawbladeCorrection = SendNotificationMessageAction<double>("GetCutoutsProgSawbladeCorrection");
            _sawbladeDiameter = SendNotificationMessageAction<double>("GetCutoutsProgSawbladeDiameter");

            // A page-specific diameter of 0 means none was stored, so the general saw blade
            // diameter is used instead.
            var sawbladeDiameter = SendNotificationMessageAction<double>("GetSawbladeDiameter");
            if (_sawbladeDiameter.Equals(0))
            {
                _sawbladeDiameter = sawbladeDiameter;
            }

            // Printing code uses _printerParam without a null check, so a default instance
            // replaces a missing setting.
            _printerParam = SendNotificationMessageAction<PrintJobSetupParam>("GetLabelPrinterSettings");
            if (_printerParam == null)
            {
                _printerParam = new PrintJobSetupParam();
            }

            // The two label modes depend on one printer type value. For example, with label
            // printing on and a LabelFile printer type, only _labelToFileEnable is true.
            var printerType = (PrinterType)SendNotificationMessageAction<int>("GetPrinterType");
            _labelToPrintEnable = SendNotificationMessageAction<bool>("GetLabelPrintStatus") && (printerType == PrinterType.LabelPrinter);
            _labelToFileEnable = SendNotificationMessageAction<bool>("GetLabelPrintStatus") && (printerType == PrinterType.LabelFile);

            _printer = SendNotificationMessageAction<bool>("GetPrinterEnable");
            // Output location passed to PrintDataService.PrintToFile when label data is written to
            // a file.
            _fileToPrintPathName = SendNotificationMessageAction<string>("GetPathCoWinData");
            PrintingTest = SendNotificationMessageAction<bool>("GetPrintingTest");
            SendNotificationMessageAction<double>("GetZeroPointOffset");

            _isLengthSelected = true;

            if (!IsInDesignMode)
            {
                // If no path was given, or the handler resolved a different file than the one
                // requested, the provider is re-initialised with the file that was actually
                // loaded. FilePathName then shows that file.
                LoadCutoutsSettingsFile(settingsFileName);
                if (string.IsNullOrEmpty(settingsFileName) || !settingsFileName.Equals(_cutoutsInfoFile.FileInfo.FullName))
                {
                    FileInfoProvider.Init(_cutoutsInfoFile.FileInfo.FullName);
                    FilePathName = FileInfoProvider.FullName;
                }
                // Same fallback for the label layout: LabelFileName shows the name of the layout
                // that was actually loaded.
                LoadSettingsLabelFile(labelFileName);
                if (string.IsNullOrEmpty(labelFileName) || !labelFileName.Equals(_labelPrinterFile.FileInfo.FullName))
                {
                    FileLabelProvider.Init(_labelPrinterFile.FileInfo.FullName);
                    LabelFileName = FileLabelProvider.Name;
                }

                // Board length and width changes go to OnPropertyChanged, which re-anchors corner
                // cutouts and rescales the view.
                if (ItemInfo != null)
                {
                    ItemInfo.PropertyChanged += OnPropertyChanged;
                }

                // Notification is turned on before the handlers are attached. From here on,
                // changes to cutouts mark the page as modified and trigger a rescale.
                // UnregisterMessages detaches the same handlers.
                ItemInfoCollection.EnableNotification = true;
                ItemInfoCollection.Modified += OnCollectionModifiedChanged;
                ItemInfoCollection.CollectionChangedEx += OnCollectionChanged;
                ItemInfoCollection.PropertyChanging += OnCollectionPropertyChanging;
                SelectedItems.CollectionChanged += OnCollectionChangedSelectedItems;
                SetPageHeader();
            }
            InitializeDrawings();
        }

        /// <summary>
        /// Checks a cutout change before it is applied. A copy of the cutout gets the proposed
        /// XPos, YPos, Length or Width. If the collection reports that the copy would contain
        /// another cutout or lie inside one, a message is shown and the change is cancelled, so the
        /// old value stays. Only changes whose event arguments carry a double value are checked.
        /// </summary>
        private void OnCollectionPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            var changingExtended = e as PropertyChangingExtendedEventArgs<double>;
            var itemInfo = sender as ItemInfo;
            if (changingExtended != null && itemInfo != null)
            {
                ItemInfo item = new ItemInfo();
                item.CopyFrom(itemInfo);
                if (changingExtended.PropertyName.Equals("XPos"))
                {
                    item.XPos = changingExtended.NewValue;
                }
                else if (changingExtended.PropertyName.Equals("YPos"))
                {
                    item.YPos = changingExtended.NewValue;
                }
                else if (changingExtended.PropertyName.Equals("Length"))
                {
                    item.Length = changingExtended.NewValue;
                }
                else if (changingExtended.PropertyName.Equals("Width"))
                {
                    item.Width = changingExtended.NewValue;
                }
                bool containtsRect = ItemInfoCollection.ContainsRect(item, itemInfo);
                bool containsByRect = ItemInfoCollection.IsContainedByRect(item, itemInfo);
                // A plain OR without short-circuit. Both flags are already computed, and
                // containsByRect also selects which message text to show.
                if (containtsRect | containsByRect)
                {
                    if (MessageBoxService == null)
                    {
                        return;
                    }
                    var text = Phrase2String.GetString(CutoutsContainsDetail).FormatWith(item.XPos, item.YPos, item.Length, item.Width);
                    if (containsByRect)
                    {
                        text = Phrase2String.GetString(CutoutsContainedByDetail).FormatWith(item.XPos, item.YPos, item.Length, item.Width);
                    }
                    MessageBoxService.ShowMessageDialog(
                        new MessageDialogInfo
                        {
                            Title = Phrase2String.GetString(CutoutsModifiedTitle),
                            Text = text,
                            Icon = MessageBoxImage.Exclamation,
                            AcceptButton = Phrase2String.GetString(ButtonOK)
                        });
                    changingExtended.Cancel = true;
                }
            }
        }

        /// <summary>
        /// OnCollectionChanged; Collection is changed
        /// </summary>
        /// <param name="sender">PropertyChanged object</param>
        /// <param name="e">Arguments.</param>
        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            CalculateScale();
            Modified = true;
        }

        /// <summary>
        /// OnCollectionChanged; Collection is changed
        /// </summary>
        /// <param name="sender">PropertyChanged object</param>
        /// <param name="e">Arguments.</param>
        private void OnCollectionChangedSelectedItems(object sender, NotifyCollectionChangedEventArgs e)
        {
            // This will call when the selection is changed  in the datagrid...

            // Datagrid => ViewModel
            if (_updateSelectedItems)
            {
                _updateSelectedItem = false; // prevent update from row (only one row is selected in the list)
                foreach (var drawingPropertiesViewModel in _drawingPropertiesViewModels)
                {
                    drawingPropertiesViewModel.IsSelected = SelectedItems.Contains(drawingPropertiesViewModel.Tag);
                }
                _updateSelectedItem = true;
            }
        }

        /// <summary>
        /// Two guards that break the feedback loop between grid selection and drawing selection.
        /// Each handler clears the other side's flag while it writes.
        /// </summary>
        private bool _updateSelectedItem = true;
        private bool _updateSelectedItems = true;

        /// <summary>
        /// OnCollectionChanged; Collection is changed
        /// </summary>
        /// <param name="sender">PropertyChanged object</param>
        /// <param name="e">Arguments.</param>
        private void OnCollectionModifiedChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("NumberOfCuts"))
            {
                return;
            }
            if (e.PropertyName.Equals("Length") || e.PropertyName.Equals("Width") || e.PropertyName.Equals("ItemInfoType"))
            {
                CalculateCornerPosition(sender as ItemInfo);
            }
            CalculateScale();
            Modified = true;
        }

        /// <summary>
        /// Places a cutout anchored to a board corner. X is measured along the board width and Y
        /// along the board length. For a board of width 1000 and length 600, a BottomRight cutout
        /// of width 200 and length 100 gets XPos 800 and YPos 500. Position leaves the coordinates
        /// as entered, and an unknown anchor type throws.
        /// </summary>
        private void CalculateCornerPosition(ItemInfo item)
        {
            if (item != null)
            {
                switch (item.ItemInfoType)
                {
                    case ItemInfoType.Position:
                        break;
                    case ItemInfoType.TopLeft:
                        item.XPos = 0;
                        item.YPos = 0;
                        break;
                    case ItemInfoType.TopRight:
                        item.XPos = ItemInfo.Width - (item.Width);
                        item.YPos = 0;
                        break;
                    case ItemInfoType.BottomLeft:
                        item.XPos = 0;
                        item.YPos = ItemInfo.Length - (item.Length);
                        break;
                    case ItemInfoType.BottomRight:
                        item.XPos = ItemInfo.Width - (item.Width);
                        item.YPos = ItemInfo.Length - (item.Length);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Re-applies corner anchoring to every cutout after the board size changes.
        /// </summary>
        private void CalculateCornerPositions(ItemInfoCollection infoCollection)
        {
            foreach (var item in ItemInfoCollection)
            {
                CalculateCornerPosition(item);
            }
        }

        /// <summary>
        /// Margin around the drawn board, in board units. CalculateScale sets it to 5% of the
        /// longer board side, and the tooltip subtracts it again to report board positions.
        /// </summary>
        private int _border = 50;

        /// <summary>
        /// Configures the two fixed drawings and the defaults for new drawings. UpdateItems later
        /// applies those defaults to each cutout through GetConfigValues. Neither fixed drawing is
        /// selectable by the user.
        /// </summary>
        private void InitializeDrawings()
        {
            _drawingPropertiesViewModels.Clear();
            _elementSaw.Name = "Saw";
            _elementSaw.StrokeThickness = 0;
            _elementSaw.StrokeSelection = new SolidColorBrush(Colors.Blue);
            _elementSaw.Background = ColorsDefinition.Instance.PomegranateBrush;
            _elementSaw.Guid = Guid.NewGuid();
            _elementSaw.ShowAnimateAdorner = true;
            _elementSaw.IsSelectable = false;
            _elementArea.Name = "Area";
            _elementArea.ShowSizer = true;
            _elementArea.Background = ColorsDefinition.Instance.SunflowerBrush;
            _elementArea.TextBackground = new SolidColorBrush(ColorsDefinition.Instance.ClrWhite);
            _elementArea.Guid = Guid.NewGuid();
            _elementArea.IsSelectable = false; _elementArea.MeasureUnit = MeasureUnit;
            _elementArea.MeasureUnits = MeasureUnits;
            this.CreateToolTip(@"ToolTipPanelBinding", _elementArea);

            _drawingsViewModel.ResetNumberForDrawingType();
            _drawingsViewModel.ConfigValues.Stroke = ColorsDefinition.Instance.BlackBrush;
            _drawingsViewModel.ConfigValues.StrokeThickness = 1;
            _drawingsViewModel.ConfigValues.Background = ColorsDefinition.Instance.SunflowerBrush;
        }

        /// <summary>
        /// Wires each command to its handler and can-execute test. If both warehouse feed and
        /// vacuum feed are enabled, the vacuum assignment comes second and replaces the warehouse
        /// command and tooltip.
        /// </summary>
        protected override void InitializeCommands()
        {
            base.InitializeCommands();

            CommandOpenFile = new RelayCommand(OnCommandOpenFile, CanExecuteCommandOpenFile);
            CommandSaveFile = new RelayCommand(OnCommandSaveFile, CanExecuteCommandSaveFile);
            CommandSelectLabelFile = new RelayCommand(OnCommandSelectLabelFile, CanExecuteCommandSelectLabelFile);
            CommandPrintLabel = new RelayCommand(OnCommandPrintLabel, CanExecuteCommandPrintLabel);

            CommandInsertItem = new RelayCommand(OnCommandInsertItem, CanExecuteCommandInsertItem);
            CommandDeleteItems = new RelayCommand(OnCommandDeleteItems, CanExecuteCommandDeleteItems);
            CommandDeleteAllItems = new RelayCommand(OnCommandDeleteAllItems, CanExecuteCommandDeleteAllItems);
            CommandUpItem = new RelayCommand(OnCommandUpItem, CanExecuteCommandUpItem);
            CommandDownItem = new RelayCommand(OnCommandDownItem, CanExecuteCommandDownItem);

            ZoomInCommand = new RelayCommand(OnZoomInCommand, OnCanExecuteZoomInCommand);
            ZoomOutCommand = new RelayCommand(OnZoomOutCommand, OnCanExecuteZoomOutCommand);
            Zoom100Command = new RelayCommand(OnZoom100Command, OnCanExecuteZoom100Command);

            ContextMenuOpeningTechdataToCommand = new RelayCommand(OnCommandContextMenuOpeningTechData);
            CommandSelectCurrentTechData = new RelayCommand<object>(OnCommandSelectCurrentTechData);

            GotFocusToCommand = new RelayCommand<RoutedEventArgs>(OnDataGridCellGotFocus);
            GotKeyboardFocusToCommand = new RelayCommand<RoutedEventArgs>(OnDataGridCellGotKeyboardFocus);
            PreviewKeyDownToCommand = new RelayCommand<KeyEventArgs>(OnDataGridCellPreviewKeyDown);

            GotFocusLengthToCommand = new RelayCommand<RoutedEventArgs>(OnCommandGotFocusLength);
            GotFocusWidthToCommand = new RelayCommand<RoutedEventArgs>(OnCommandGotFocusWidth);

            MouseLeftLengthToCommand = new RelayCommand<RoutedEventArgs>(OnCommandMouseLeftLength);
            MouseLeftWidthToCommand = new RelayCommand<RoutedEventArgs>(OnCommandMouseLeftWidth);

            // Parallel feed status commands
            bool warehouseStatus = SendNotificationMessageAction<bool>("GetWarehouseStatus");
            if (warehouseStatus)
            {
                FeedToolTip = Phrase2String.GetString("WarehouseFeedPage");
                CommandFeed = new RelayCommand(OnCommandWarehouseFeed);
            }
            bool vacuumFeedStatus = SendNotificationMessageAction<bool>("GetVacuumFeedStatus");
            if (vacuumFeedStatus)
            {
                FeedToolTip = Phrase2String.GetString("VacuumFeedPage");
                CommandFeed = new RelayCommand(OnCommandVacuumFeed);
            }
            _feedStatusEnable = vacuumFeedStatus || warehouseStatus;
        }

        /// <summary>
        /// Tastatureingaben im DataGrid
        /// </summary>
        /// <param name="e"></param>
        private void OnDataGridCellGotKeyboardFocus(RoutedEventArgs e)
        {
            if (e.OriginalSource.GetType() == typeof(DataGrid))
            {
                var datagrid = e.OriginalSource as DataGrid;
                if (datagrid != null)
                {
                    datagrid.BeginEdit(e);
                }
                e.Handled = true;
            }
            else if (e.OriginalSource.GetType() == typeof(TextBoxMaskable))
            {
                var textBoxMaskable = e.OriginalSource as TextBoxMaskable;
                if (textBoxMaskable != null)
                {
                    textBoxMaskable.IsEditing = true;
                }
                e.Handled = true;
            }
        }

        /// <summary>
        /// Tastatureingaben im DataGrid
        /// </summary>
        /// <param name="e"></param>
        private void OnDataGridCellPreviewKeyDown(KeyEventArgs e)
        {
            DataGrid grid = (DataGrid)e.Source;
            if (e.Key == Key.Return)
            {
                var textBoxMaskable = e.OriginalSource as TextBoxMaskable;
                if (textBoxMaskable != null)
                {
                    textBoxMaskable.IsEditing = false;
                }
                if (e.OriginalSource is CheckBox)
                {
                    OnAddItem();
                }
                // Return is turned into a Tab, so entry proceeds cell by cell instead of row by
                // row.
                ProcessTabKey(e);
            }
            else if (e.Key == Key.Tab && Keyboard.Modifiers == ModifierKeys.Shift)
            {
                DataGridCell cell = GetDataGridCell(grid.CurrentCell);
                if (cell == null)
                {
                    return;
                }
                e.Handled = true;
                cell.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
                // In the first column of the first row there is no previous cell inside the grid,
                // so focus moves on to the control before the grid.
                if (cell.Column.DisplayIndex == 0 && SelectedIndex == 0)
                {
                    grid.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
                }
                // After focus moves, SelectedIndex follows the row of the new current cell.
                var selectedIndex = ItemInfoCollection.IndexOf((ItemInfo)grid.CurrentCell.Item);
                SelectedIndex = selectedIndex;
            }
            else if (e.Key == Key.Down || e.Key == Key.Up || e.Key == Key.Left || e.Key == Key.Right || e.Key == Key.Home)
            {
                if (!(e.OriginalSource is CheckBox))
                {
                    DataGridCell cell = GetDataGridCell(grid.CurrentCell);
                    if (cell == null)
                    {
                        return;
                    }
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
                        case Key.Home:
                            SelectedIndex = 0;
                            SelectFirstCell(grid);
                            return;
                        default:
                            break;
                    }
                    // Moves that would leave the grid are dropped: left from display index 0,
                    // right from display index 7, and down from the last row. The key is still
                    // marked as handled.
                    if (cell.Column.DisplayIndex == 0 && direction == FocusNavigationDirection.Left)
                    {
                        return;
                    }
                    if (cell.Column.DisplayIndex == 7 && direction == FocusNavigationDirection.Right)
                    {
                        return;
                    }
                    if (ItemInfoCollection.Last() == grid.CurrentCell.Item && direction == FocusNavigationDirection.Down)
                    {
                        return;
                    }
                    // The pending edit is committed first so the typed value is stored before
                    // focus moves.
                    grid.CommitEdit();
                    cell.MoveFocus(new TraversalRequest(direction));
                    var selectedIndex = ItemInfoCollection.IndexOf((ItemInfo)grid.CurrentCell.Item);
                    SelectedIndex = selectedIndex;
                }
            }
            else if (e.Key == Key.D1 || e.Key == Key.D2 || e.Key == Key.D3 || e.Key == Key.D4 || e.Key == Key.NumPad1 || e.Key == Key.NumPad2 || e.Key == Key.NumPad3 || e.Key == Key.NumPad4)
            {
                var comboBox = e.OriginalSource as System.Windows.Controls.ComboBox;
                if (comboBox != null)
                {
                    e.Handled = true;
                    // The virtual key code, cast to a char, gives the digit character for the
                    // top-row keys. For example, D3 gives '3', which selects combo box entry index
                    // 2.
                    var key = (char)KeyInterop.VirtualKeyFromKey(e.Key);
                    int index;
                    if (int.TryParse(key.ToString(CultureInfo.InvariantCulture), out index))
                    {
                        comboBox.SelectedIndex = index - 1;
                    }
                }
            }
        }

        private void SelectFirstCell(DataGrid grid)
        {
            DataGridRow row = grid.ItemContainerGenerator.ContainerFromIndex(0) as DataGridRow;
            var cell = GetCell(grid, row, 0);
            if (cell != null)
            {
                cell.Focus();
            }
        }

        /// <summary>
        /// Raises a synthetic Tab key-down through the InputManager so that normal WPF tab
        /// navigation moves focus. The original event is marked as handled so that the grid does
        /// not also act on it.
        /// </summary>
        private static void ProcessTabKey(InputEventArgs e)
        {
            // Set focus to next element = Normal Tab
            if (Keyboard.PrimaryDevice != null && Keyboard.PrimaryDevice.ActiveSource != null)
            {
                var newEventArgs = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, e.Timestamp, Key.Tab)
                {
                    RoutedEvent = Keyboard.KeyDownEvent
                };
                InputManager.Current.ProcessInput(newEventArgs);
            }

            // Mark as handled
            e.Handled = true;
        }

        /// <summary>
        /// Gets the UI element from the specified cell info.
        /// </summary>
        public DataGridCell GetDataGridCell(DataGridCellInfo cellInfo)
        {
            if (cellInfo.Column == null)
            {
                return null;
            }

            var cellContent = cellInfo.Column.GetCellContent(cellInfo.Item);
            if (cellContent != null)
            {
                return (DataGridCell)cellContent.Parent;
            }
            return null;
        }

        /// <summary>
        /// Fetches a cell container for a row. It applies the row template if the cells presenter
        /// does not exist yet, and scrolls the cell into view if its container has not been
        /// realized. It returns null when the row container is null.
        /// </summary>
        public DataGridCell GetCell(DataGrid dataGrid, DataGridRow rowContainer, int column)
        {
            if (rowContainer != null)
            {
                var presenter = GetFirstChildByType<DataGridCellsPresenter>(rowContainer);
                if (presenter == null)
                {
                    rowContainer.ApplyTemplate();
                    presenter = GetFirstChildByType<DataGridCellsPresenter>(rowContainer);
                }
                if (presenter != null)
                {
                    var cell = presenter.ItemContainerGenerator.ContainerFromIndex(column) as DataGridCell;
                    if (cell == null)
                    {
                        dataGrid.ScrollIntoView(rowContainer, dataGrid.Columns[column]);
                        cell = presenter.ItemContainerGenerator.ContainerFromIndex(column) as DataGridCell;
                    }
                    return cell;
                }
            }
            return null;
        }

        /// <summary>
        /// Wenn die Maus in eine DataGridZelle im DataGrid fährt....
        /// </summary>
        /// <param name="e"></param>
        private void OnDataGridCellGotFocus(RoutedEventArgs e)
        {
            if (e.OriginalSource.GetType() == typeof(DataGridCell))
            {
                var grid = (DataGrid)e.Source;
                grid.BeginEdit(e);
                var control = GetFirstChildByType<Control>(e.OriginalSource as DataGridCell);
                if (control != null)
                {
                    control.Focus();
                }

                DataGridCell cell = GetDataGridCell(grid.CurrentCell);

                DataGrid dataGrid = FindVisualParent<DataGrid>(cell);
                if (dataGrid != null)
                {
                    if (dataGrid.SelectionUnit != DataGridSelectionUnit.FullRow)
                    {
                        if (!cell.IsSelected)
                        {
                            cell.IsSelected = true;
                        }
                    }
                }
            }
            else if (e.OriginalSource.GetType() == typeof(DataGrid))
            {
                SelectedIndex = 0;
                var grid = (DataGrid)e.Source;
                grid.BeginEdit(e);
                DataGridRow row = grid.ItemContainerGenerator.ContainerFromIndex(0) as DataGridRow;
                var cell = GetCell(grid, row, 0);
                if (cell != null)
                {
                    cell.Focus();
                }
            }
        }

        /// <summary>
        /// Focusing or pointing at the length or width input switches the drawing orientation and
        /// the cutting direction through IsLengthSelected.
        /// </summary>
        private void OnCommandGotFocusLength(RoutedEventArgs obj)
        {
            IsLengthSelected = true;
        }

        private void OnCommandGotFocusWidth(RoutedEventArgs obj)
        {
            IsLengthSelected = false;
        }

        private void OnCommandMouseLeftLength(RoutedEventArgs obj)
        {
            IsLengthSelected = true;
        }

        private void OnCommandMouseLeftWidth(RoutedEventArgs obj)
        {
            IsLengthSelected = false;
        }

        /// <summary>
        /// Fills the anchor types in the order shown in the grid, reads the table size into
        /// PhysicalSize (width first), and loads tech data settings. If tech data is enabled and
        /// set to reset, the material is cleared to manual input and the change is announced. The
        /// workflow is then initialised with the current saw settings and material.
        /// </summary>
        protected override void InitializeProperties()
        {
            base.InitializeProperties();

            _itemInfoTypeCollection.Add(ItemInfoType.Position);
            _itemInfoTypeCollection.Add(ItemInfoType.TopLeft);
            _itemInfoTypeCollection.Add(ItemInfoType.TopRight);
            _itemInfoTypeCollection.Add(ItemInfoType.BottomLeft);
            _itemInfoTypeCollection.Add(ItemInfoType.BottomRight);

            DefaultText = "0,00";

            var table_height = SendNotificationMessageAction<double>("GetTableHeigth");
            var table_width = SendNotificationMessageAction<double>("GetTableWidth");

            _currentMaterial = SendNotificationMessageAction<string>("GetCurrentMaterial");
            TechDataEnable = SendNotificationMessageAction<bool>("GetTechDatabaseStatus");
            _techDataConfigs = SendNotificationMessageAction<TechDataConfigs>("GetTechData");
            var resetTechDataToManual = SendNotificationMessageAction<bool>("GetResetTechDataToManual");
            if (TechDataEnable && resetTechDataToManual)
            {
                _currentMaterial = "";
                SendNotificationMessage("SetCurrentMaterial", _currentMaterial);
                TechDataService.SetCurrentMaterial(_currentMaterial);
                SendNotificationMessage("ChangeDefaultStepcut");
            }

            RightToLeft = SendNotificationMessageAction<bool>("GetSawCarriageDirectionRightLeft");
            // A right-to-left saw carriage mirrors the saw drawing with scale -1.
            SawBladeScaleX = RightToLeft ? -1 : 1;
            PhysicalSize = new Size(table_width, table_height);

            if (WorkFlowService != null)
            {
                WorkFlowService.InitializeWorkflow(new CutoutsCuttingWorkflowCommand(ScoringDepth, CuttingHeightEnable, SawbladeOverhang, SawbladeDiameter, _currentMaterial));
            }

            if (TechDataService != null)
            {
                Materials = TechDataService.GetEnabledMaterials();
            }
        }

        /// <summary>
        /// Canvas dimensions are only known once the window has loaded. PhysicalPosition must be
        /// set before CalculateScale, which does nothing while the height is 0. Modified is then
        /// cleared so the page starts unmodified.
        /// </summary>
        protected override void OnWindowLoaded(RoutedEventArgs e)
        {
            base.OnWindowLoaded(e);

            _drawingsViewModel.OnViewLoaded(_canvas, _drawingPropertiesViewModels);
            _drawingsViewModel.PhysicalPosition = new Rect(0, 0, _canvas.ActualWidth, _canvas.ActualHeight);
            CalculateScale();
            Modified = false;
        }

        /// <summary>
        /// Berechnung der maximalen Zeichnungsgröße.
        /// Das größte Bauteil soll dabei in die Ecke bezogen auf die Tischkante skaliert gezeichnet werden.
        /// </summary>
        private void CalculateScale()
        {
            var maxLength = Math.Max(ItemInfo.Length, ItemInfo.Width);
            _border = (int)(maxLength * 0.05);
            maxLength += 3 * _border;
            if (_drawingsViewModel.PhysicalPosition.Height > 0)
            {
                var scaleY = maxLength / _drawingsViewModel.PhysicalPosition.Height;
                var scaleX = scaleY;
                var currentFov = new FieldOfView(scaleX, scaleY, Zoom, _drawingsViewModel.PhysicalPosition);
                _drawingsViewModel.CurrentFOV = currentFov;
                UpdateItems();
                _items = ItemInfoCollection.ConvertTo(ItemInfo.Length, ItemInfo.Width, _sawbladeDiameter, _sawbladeWidth, _sawbladeCorrection, _rightToLeft);
            }
        }

        /// <summary>
        /// Rebuilds all drawings from the board and its cutouts. It returns before clearing if
        /// there is no field of view yet, and clears the drawings and returns early when the board
        /// length or width is 0. The area drawing is added first, then one drawing for each enabled
        /// cutout, then the saw.
        /// </summary>
        private void UpdateItems()
        {
            if (_drawingsViewModel.CurrentFOV.PhysicalRect.IsEmpty)
            {
                return;
            }

            if (_drawingPropertiesViewModels == null)
            {
                return;
            }
            _drawingPropertiesViewModels.Clear();

            if (ItemInfo.Length.Equals(0) || ItemInfo.Width.Equals(0))
            {
                return;
            }

            var description = ItemType.CutoutInfo.GetDescription();
            var maxLength = ItemInfo.Length;
            var maxWidth = ItemInfo.Width;
            MeasureSize = new Size(maxWidth, maxLength);

            _drawingPropertiesViewModels.Add(_elementArea);
            // With the length selected, the area is board width wide and board length high.
            // Otherwise the two sides are swapped and the view is turned.
            _elementArea.Dimension = new Rect(_border, _border, IsLengthSelected ? maxWidth : maxLength, IsLengthSelected ? maxLength : maxWidth);

            foreach (var item in ItemInfoCollection)
            {
                if (item.IsEnable)
                {
                    var drawingWidth = IsLengthSelected ? item.Length : item.Width;
                    var drawingLength = IsLengthSelected ? item.Width : item.Length;

                    // In the turned view, the horizontal position is the distance from the far end
                    // of the board length. For a board length of 1000 and a cutout with YPos 100
                    // and Length 200, left is border + 700, and top comes from XPos.
                    var left = _border + (IsLengthSelected ? item.XPos : maxLength - (item.YPos + drawingLength));
                    var top = _border + (IsLengthSelected ? item.YPos : item.XPos);

                    var drawingPropertiesViewModel = new DrawingPropertiesViewModel(description, new Rect(left, top, drawingLength, drawingWidth));

                    // Mittels der Felder Name und Text Background werden Verknüpfungen definiert!
                    _drawingsViewModel.GetConfigValues(drawingPropertiesViewModel);

                    // Each cutout's sizer visibility follows the page's ShowSizer property through
                    // a one-way binding.
                    var bindingShowSizer = new Binding
                    {
                        Mode = BindingMode.OneWay,
                        Source = this,
                        Path = new PropertyPath("ShowSizer")
                    };

                    BindingOperations.SetBinding(drawingPropertiesViewModel, DrawingPropertiesViewModel.ShowSizerProperty, bindingShowSizer);

                    drawingPropertiesViewModel.Description = "{0}".FormatWith(item.Id);
                    drawingPropertiesViewModel.Tag = item;
                    drawingPropertiesViewModel.IsSelectable = true;
                    drawingPropertiesViewModel.ShowText = true;
                    drawingPropertiesViewModel.MeasureUnit = MeasureUnit;
                    drawingPropertiesViewModel.MeasureUnits = MeasureUnits;
                    // OnChanged maps a drawing selected on the canvas back to the grid row through
                    // Tag.
                    drawingPropertiesViewModel.OnChanged += OnChanged;

                    var bindingSawbladeDiameter = new Binding
                    {
                        Mode = BindingMode.OneWay,
                        Source = this,
                        Path = new PropertyPath("SawbladeDiameter")
                    };

                    var bindingSawbladeCorrection = new Binding
                    {
                        Mode = BindingMode.OneWay,
                        Source = this,
                        Path = new PropertyPath("SawbladeCorrection")
                    };

                    var bindingLength = new Binding
                    {
                        Mode = BindingMode.OneWay,
                        Source = item,
                        Path = new PropertyPath("Length")
                    };

                    var bindingWidth = new Binding
                    {
                        Mode = BindingMode.OneWay,
                        Source = item,
                        Path = new PropertyPath("Width")
                    };

                    var bindingNumberOfCuts = new Binding
                    {
                        Mode = BindingMode.OneWay,
                        Source = item,
                        Path = new PropertyPath("NumberOfCuts")
                    };

                    var bindingItemInfoType = new Binding
                    {
                        Mode = BindingMode.OneWay,
                        Source = item,
                        Path = new PropertyPath("ItemInfoType")
                    };

                    // The cutout colour is recomputed by CutoutsColorConverter whenever any of the
                    // six bound values changes: saw diameter and correction from the page, and
                    // length, width, cut count and anchor type from the cutout.
                    var multiBinding = new MultiBinding {Mode = BindingMode.TwoWay};
                    multiBinding.Bindings.Add(bindingSawbladeDiameter);
                    multiBinding.Bindings.Add(bindingSawbladeCorrection);
                    multiBinding.Bindings.Add(bindingLength);
                    multiBinding.Bindings.Add(bindingWidth);
                    multiBinding.Bindings.Add(bindingNumberOfCuts);
                    multiBinding.Bindings.Add(bindingItemInfoType);
                    multiBinding.Converter = new CutoutsColorConverter();
                    BindingOperations.SetBinding(drawingPropertiesViewModel, DrawingPropertiesViewModel.BackgroundProperty, multiBinding);

                    this.CreateToolTip(@"ToolTipComponentBinding", drawingPropertiesViewModel);

                    _drawingPropertiesViewModels.Add(drawingPropertiesViewModel);
                }
            }
            _drawingPropertiesViewModels.Add(_elementSaw);

            // The saw is placed again at once, because a redraw would otherwise leave it where the
            // new Dimension was never set.
            SetSawPosition(CurrentValue);
        }

        /// <summary>
        /// When a cutout drawing becomes selected and no grid-driven update is running, its
        /// ItemInfo becomes SelectedRow. _updateSelectedItems is cleared during that assignment, so
        /// the grid's selection change is not mirrored back onto the drawings.
        /// </summary>
        private void OnChanged(object sender, DrawingPropertiesChangedEventArgs e)
        {
            if (e.PropertyName.Equals("IsSelected"))
            {
                var drawing = sender as DrawingPropertiesViewModel;
                if (drawing != null)
                {
                    var item = drawing.Tag as ItemInfo;
                    if (drawing.IsSelected && item != null && _updateSelectedItem)
                    {
                        _updateSelectedItems = false; // prevent update selected item (only one row is selected in the list)
                        SelectedRow = item;
                        _updateSelectedItems = true;
                    }
                }
            }
        }

        /// <summary>
        /// Draws the saw as a bar from the left border, at offset y below the top border. The bar
        /// spans the drawn board width and is as thick as the saw blade. It is not moved before a
        /// field of view exists or while a remainder cut is active.
        /// </summary>
        private void SetSawPosition(double y)
        {
            if (!_drawingsViewModel.CurrentFOV.PhysicalRect.IsEmpty && !RemainderCut)
            {
                _elementSaw.Dimension = new Rect(_border, _border + y, IsLengthSelected ? MeasureSize.Width : MeasureSize.Height, _sawbladeWidth);
            }
        }

        /// <summary>
        /// A sequence counts as finished, or not yet started, when both counters are 0.
        /// </summary>
        private bool IsWorkflowFinished()
        {
            return (_numberOfFinalCuts == 0) && (_numberOfCuts == 0);
        }

        /// <summary>
        /// Resets the sequence: both counters and the per-cutout cut counts return to zero.
        /// </summary>
        private void WorkflowFinished()
        {
            _numberOfFinalCuts = 0;
            _numberOfCuts = 0;
            ItemInfoCollection.ResetNumberOfCuts();
        }

        /// <summary>
        /// Counts one cut of the current pass. With 4 entries in _currentItems, the third
        /// notification flips the orientation and sets NumberOfFinalCuts to 1. The sixth sets it to
        /// 2, and the setter then resets the sequence.
        /// </summary>
        private void UpdateNumberOfCuts()
        {
            _numberOfCuts++;

            if (_numberOfCuts == _currentItems.Count - 1)
            {
                IsLengthSelected = !IsLengthSelected;
                NumberOfFinalCuts++;
            }
            else if (_numberOfCuts == (_currentItems.Count - 1) * 2)
            {
                NumberOfFinalCuts++;
            }
        }

        /// <summary>
        /// Handles workflow notifications. LengthAxis marks the affected cutouts' drawings as
        /// selected. CutoutsNumberCountChange advances the sequence counter and each affected
        /// cutout's cut count. RemainderCut ends remainder-cut mode. Malformed messages are logged
        /// and ignored.
        /// </summary>
        private void OnMessageFromWorkflow(NotificationMessage<BaseItem> msg)
        {
            if (msg == null || msg.Notification == null || msg.Content == null)
            {
                Loggers.GetLoggerFor(typeof(CutoutsProgViewModel)).Error.Write("{0}: {1}".FormatWith("NotifyUiWorkflow", "msg == null || msg.Notification == null || msg.Content == null"));
                return;
            }
            if (msg.Notification == "NotifyUiWorkflow")
            {
                if (msg.Content.CutMode == CutMode.LengthAxis)
                {
                    var tag = msg.Content.Tag as System.Collections.ObjectModel.Collection<object>;
                    if (tag != null)
                    {
                        foreach (var item in tag)
                        {
                            var itemInfo = item as ItemInfo;
                            if (itemInfo != null)
                            {
                                UpdateDrawingItems(itemInfo);
                            }
                        }
                    }
                }
                else if (msg.Content.CutMode == CutMode.CutoutsNumberCountChange)
                {
                    UpdateNumberOfCuts();
                    var tag = msg.Content.Tag as System.Collections.ObjectModel.Collection<object>;
                    if (tag != null)
                    {
                        foreach (var item in tag)
                        {
                            var itemInfo = item as ItemInfo;
                            if (itemInfo != null)
                            {
                                itemInfo.NumberOfCuts++;
                            }
                        }
                    }
                }
                else if (msg.Content.CutMode == CutMode.RemainderCut)
                {
                    if (RemainderCut)
                    {
                        RemainderCut = false;
                    }
                }

                // The wait handle is signalled after the UI update, so a workflow waiting on it
                // continues only once the page has applied the step. A handle disposed between the
                // check and Set is logged instead of thrown.
                if (msg.Content.Sync != null && !msg.Content.Sync.SafeWaitHandle.IsClosed)
                {
                    Loggers.GetLoggerFor(typeof(CutoutsProgViewModel)).Info.Write("UI Sync {0}: {1}".FormatWith("NotifyUiWorkflow", msg.Content.CutMode));
                    try
                    {
                        msg.Content.Sync.Set();
                    }
                    catch (ObjectDisposedException oEx)
                    {
                        Loggers.GetLoggerFor(typeof (CutoutsProgViewModel)).Error.Write("{0}: {1} {2}".FormatWith("NotifyUiWorkflow", msg.Notification, oEx));
                    }
                }
            }
        }

        /// <summary>
        /// Selecting a drawing fires OnChanged, which also moves SelectedRow to the cutout being
        /// cut.
        /// </summary>
        private void UpdateDrawingItems(ItemInfo item)
        {
            foreach (var vm in _drawingPropertiesViewModels)
            {
                if (vm.Tag == item)
                {
                    vm.IsSelected = true;
                }
            }
        }

        void OnTrimMeasureCalculationChanged(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
        {
        }

        void OnRemainderCutChanged(object target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
        {
            RemainderCut = args.NewValue;
        }

        void OnLoadingPlatePutDownChanged(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
        {
            LoadingPlatePutDown = args.NewValue;
        }

        void OnLoadingIsLoadedChanged(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
        {
            LoadingIsLoaded = args.NewValue;
        }

        void OnLoadingUnloadedIsEmptyChanged(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
        {
            LoadingUnloadedIsEmpty = args.NewValue;
        }

        /// <summary>
        /// The flag is inverted: while the workflow prevents data transmission, the feed command is
        /// disabled.
        /// </summary>
        void OnLoadingPreventDataTransmission(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
        {
            FeedEnable = !args.NewValue;
        }

        /// <summary>
        /// Unregistration must pass the same handler methods, so every registration here has a
        /// matching line in UnregisterWorkflowPropertyChanged.
        /// </summary>
        protected override void RegisterWorkflowPropertyChanged()
        {
            base.RegisterWorkflowPropertyChanged();

            if (WorkFlowService != null)
            {
                WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.TrimMeasureCalculation, OnTrimMeasureCalculationChanged);
                WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.RemainderCut, OnRemainderCutChanged);
                WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.LoadingUnloadedIsEmpty, OnLoadingUnloadedIsEmptyChanged);
                WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.LoadingIsLoaded, OnLoadingIsLoadedChanged);
                WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.LoadingPlatePutDown, OnLoadingPlatePutDownChanged);
                WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.LoadingPreventDataTransmission, OnLoadingPreventDataTransmission);
            }
        }

        protected override void UnregisterWorkflowPropertyChanged()
        {
            base.UnregisterWorkflowPropertyChanged();

            if (WorkFlowService != null)
            {
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.TrimMeasureCalculation, OnTrimMeasureCalculationChanged);
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.RemainderCut, OnRemainderCutChanged);
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.LoadingUnloadedIsEmpty, OnLoadingUnloadedIsEmptyChanged);
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.LoadingIsLoaded, OnLoadingIsLoadedChanged);
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.LoadingPlatePutDown, OnLoadingPlatePutDownChanged);
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.LoadingPreventDataTransmission, OnLoadingPreventDataTransmission);
            }
        }

        protected override void RegisterMessages()
        {
            base.RegisterMessages();

            MessengerInstance.Register<NotificationMessage<BaseItem>>(this, OnMessageFromWorkflow);
        }

        /// <summary>
        /// Also detaches the board, collection and selection handlers attached in the constructor,
        /// so this page no longer reacts to their events.
        /// </summary>
        protected override void UnregisterMessages()
        {
            MessengerInstance.Unregister<NotificationMessage<BaseItem>>(this, OnMessageFromWorkflow);

            if (ItemInfo != null)
            {
                ItemInfo.PropertyChanged -= OnPropertyChanged;
            }
            if (ItemInfoCollection != null)
            {
                ItemInfoCollection.CollectionChangedEx -= OnCollectionChanged;
                ItemInfoCollection.Modified -= OnCollectionModifiedChanged;
                ItemInfoCollection.PropertyChanging -= OnCollectionPropertyChanging;
            }
            if (SelectedItems != null)
            {
                SelectedItems.CollectionChanged -= OnCollectionChangedSelectedItems;
            }
            base.UnregisterMessages();
        }

        /// <summary>
        /// OnPropertyChanged.
        /// </summary>
        /// <param name="sender">PropertyChanged object</param>
        /// <param name="e">Arguments.</param>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("Length"))
            {
                CalculateCornerPositions(ItemInfoCollection);
                CalculateScale();
            }
            if (e.PropertyName.Equals("Width"))
            {
                CalculateCornerPositions(ItemInfoCollection);
                CalculateScale();
            }
            Modified = true;
        }

        protected override void OnCurrentValueChanged()
        {
            SetSawPosition(CurrentValue);
        }

        /// <summary>
        /// Does nothing while a workflow is running. A fresh start records the direction. A start
        /// in the same direction as the sequence began restarts the sequence, while a start after
        /// the flip continues it. On the first pass, the first entry of the opposite direction's
        /// list is sent as the last outer plate, but only when that list has more than one entry.
        /// </summary>
        protected override void OnStartCutting()
        {
            if (WorkFlowService.WorkflowInProcess())
            {
                return;
            }
            if (IsWorkflowFinished())
            {
                ItemInfoCollection.ResetNumberOfCuts();
                _startupDirection = _direction;
            }
            else
            {
                if (_startupDirection == _direction)
                {
                    WorkflowFinished();
                }
            }

            CutoutItem lastOuterPlate = null;
            _currentItems = _items[(int)_direction];
            if (_numberOfFinalCuts == 0)
            {
                // Index of the list for the other direction: Horizontal (0) reads list 1, and
                // Vertical (1) reads list 0.
                int operandService = (_direction != Direction.Horizontal) ? 0 : 1;
                Items oppositeItems = _items[operandService];
                if (oppositeItems != null && oppositeItems.Count > 1)
                {
                    lastOuterPlate = oppositeItems[0] as CutoutItem;
                }
            }

            // No material is sent unless tech data is enabled.
            var material = _techDataEnable ? _currentMaterial : null;
            var workflow = new CutoutsCuttingWorkflowCommand((int)_direction, _currentItems, _sawbladeWidth, _scoringDepth, _cuttingHeightEnable, _sawbladeOverhang, _sawbladeDiameter, _sawbladeCorrection, WorkflowBaseVars.StartCutting, material, lastOuterPlate);
            WorkFlowService.ExecuteWorkflow(workflow);
        }

        /// <summary>
        /// Asks whether unsaved changes may be discarded. Yes saves and allows the change only if
        /// Modified was cleared, so cancelling the save dialog blocks it. No allows it. Cancel, any
        /// other result or a missing message box service blocks it.
        /// </summary>
        protected override bool OnCanChanged()
        {
            if (Modified)
            {
                if (MessageBoxService == null)
                {
                    return false;
                }
                var result = MessageBoxService.ShowMessageDialog(
                    new MessageDialogInfo
                    {
                        Title = Phrase2String.GetString(SaveModifiedTitle),
                        Text = Phrase2String.GetString(SaveModifiedDetail),
                        Icon = MessageBoxImage.Exclamation,
                        AcceptButton = Phrase2String.GetString(ButtonYes),
                        DeclineButton = Phrase2String.GetString(ButtonNo),
                        CancelButton = Phrase2String.GetString(ButtonCancel),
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
                    default:
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Writes the page's printing-test flag and saw values back to settings so the next visit
        /// starts with them.
        /// </summary>
        protected override void Terminate()
        {
            if (WorkFlowService != null)
            {
                WorkFlowService.PageChanged();
            }
            SendNotificationMessage("SetPrintingTest", PrintingTest);
            SendNotificationMessage("SetCutoutsProgSawbladeCorrection", SawbladeCorrection);
            SendNotificationMessage("SetCutoutsProgSawbladeDiameter", SawbladeDiameter);
            base.Terminate();
        }

        /// <summary>
        /// Unsaved changes are offered for saving before another file replaces them.
        /// </summary>
        private void OnCommandOpenFile()
        {
            if (!OnCanChanged())
            {
                return;
            }
            OpenCutoutsFile();
            SetPageHeader();
        }

        /// <summary>
        /// The open dialog starts in the current file's folder. An empty result means the user
        /// cancelled. The chosen path is stored in settings before loading, and the view is
        /// rescaled for the new board.
        /// </summary>
        private void OpenCutoutsFile()
        {
            if (FileDialogService != null)
            {
                var pathName = FileInfoProvider.Directory.FullName;

                var filename = FileDialogService.GetNameOfFileToOpen(Phrase2String.GetString(CutoutsSettingsFileFilter), pathName);
                if (string.IsNullOrEmpty(filename))
                {
                    return;
                }
                FileInfoProvider.Init(filename);
                SendNotificationMessage("SetCutoutsProgSettingsFilePathName", filename);

                LoadCutoutsSettingsFile(filename);
                CalculateScale();
            }
        }

        /// <summary>
        /// Ermittelt die Bauteile.
        /// </summary>
        /// <param name="filePathName"></param>
        private void LoadCutoutsSettingsFile(string filePathName)
        {
            if (!string.IsNullOrEmpty(filePathName))
            {
                FileInfoProvider.Init(filePathName);
                _cutoutsInfoFile.FileInfo = FileInfoProvider.FileExists();
            }

            var file = _cutoutsInfoFile.Load();
            GetCutoutsInfos(file);
            Modified = false;
            FilePathName = filePathName;
        }

        /// <summary>
        /// Ermittelt die Einstellungen
        /// </summary>
        /// <param name="filePathName"></param>
        private void LoadSettingsLabelFile(string filePathName)
        {
            if (!string.IsNullOrEmpty(filePathName))
            {
                FileLabelProvider.Init(filePathName);
                _labelPrinterFile.FileInfo = FileLabelProvider.FileExists();
            }
            var file = _labelPrinterFile.Load();
            ThermalLabel = file.FileContent.ThermalLabel;
            if (string.IsNullOrEmpty(filePathName))
            {
                filePathName = file.FileName;
                FileLabelProvider.Init(filePathName);
            }
            LabelFileName = FileLabelProvider.Name;
        }

        private bool CanExecuteCommandOpenFile()
        {
            return true;
        }

        /// <summary>
        /// Suggests the current file name and the folder of the current file, with cto as the
        /// default extension. An empty result means the user cancelled.
        /// </summary>
        private void OnCommandSaveFile()
        {
            if (FileDialogService != null)
            {

                // File name to load data
                var pathName = FileInfoProvider.Directory.FullName;

                var filename = FileDialogService.GetNameOfFileToSave(Phrase2String.GetString(CutoutsSettingsFileFilter), pathName, _cutoutsInfoFile.FileInfo.Name, @"cto");
                if (string.IsNullOrEmpty(filename))
                {
                    return;
                }
                SendNotificationMessage("SetCutoutsProgSettingsFilePathName", filename);
                SaveCutoutsSettingsFile(filename);
                SetPageHeader();
            }
        }

        /// <summary>
        /// Verschiebbare Bauteile in eine Datei speichern
        /// </summary>
        /// <param name="filename"></param>
        private void SaveCutoutsSettingsFile(string filename)
        {
            Modified = false;
            FilePathName = filename;

            _cutoutsInfoFile.FileInfo = new FileInfo(filename);

            var file = new CutoutsInfoFile();
            SetCutoutsInfos(file);
            _cutoutsInfoFile.Save(file);

            FileInfoProvider.Init(filename);
        }

        private bool CanExecuteCommandSaveFile()
        {
            return Modified;
        }

        private void OnCommandSelectLabelFile()
        {
            if (LabelSetupDialogService != null)
            {
                var pathName = FileLabelProvider.Directory.FullName;

                var filename = LabelSetupDialogService.GetNameOfFileToOpen(Phrase2String.GetString(LabelPrinterFileFilter), pathName);
                if (string.IsNullOrEmpty(filename))
                {
                    return;
                }
                FileLabelProvider.Init(filename);
                SendNotificationMessage("SetCutoutsProgSettingsLabelFilePathName", filename);
                LoadSettingsLabelFile(filename);
                SetPageHeader();
            }
        }

        private bool CanExecuteCommandSelectLabelFile()
        {
            return true;
        }

        /// <summary>
        /// The board size is copied into the component template, and a copy goes to the print
        /// selection dialog. Only after confirmation is the first element printed, with the current
        /// printing-test flag.
        /// </summary>
        private void OnCommandPrintLabel()
        {
            ComponentInfo.Width = ItemInfo.Width;
            ComponentInfo.Length = ItemInfo.Length;
            var component = new ComponentInfo(ComponentInfo);
            var elements = new ElementCollection {component};
            var printSelectionParam = new PrintSelectionParam { Elements = elements };

            if (PrintSelectionDialogService.OpenDialog(printSelectionParam))
            {
                _printerParam.Test = PrintingTest;
                PrintComponent(_printerParam, printSelectionParam.Elements[0]);
            }
        }

        /// <summary>
        /// Repeats the component once for each label wanted, so a Count of 3 gives three entries.
        /// In file mode the entries are written with the cutouts file name, or an empty name if no
        /// file exists. Otherwise they become the label's data source and are printed as a single
        /// job.
        /// </summary>
        private void PrintComponent(PrintJobSetupParam param, ComponentInfo ci)
        {
            if (!CanExecuteCommandPrintLabel())
            {
                return;
            }
            var comps = new Collection<ComponentInfo>();

            for (int i = 0; i < ci.Count; i++)
            {
                comps.Add(ci);
            }
            if (LabelToFileEnable)
            {
                var fileName = FileInfoProvider.Exists ? FileInfoProvider.Name : "";
                PrintDataService.PrintToFile(comps, _fileToPrintPathName, param.Test, Phrase2String.GetString("CutoutsProgPage"), fileName);
            }
            else
            {
                ThermalLabel.DataSource = comps;
                PrintDataService.PrintLabel(ThermalLabel, param.PrinterSettings, 1, param.PrintOrientation); 
            }
        }

        /// <summary>
        /// Printing needs the printer enabled and either file mode or label mode with a layout
        /// chosen.
        /// </summary>
        private bool CanExecuteCommandPrintLabel()
        {
            return Printer && ((!string.IsNullOrEmpty(LabelFileName) && LabelToPrintEnable) || LabelToFileEnable);
        }

        /// <summary>
        /// Runs when Return is pressed on a checkbox. A new default cutout is appended only if the
        /// current cell is in the last row, and focus moves right from the current cell.
        /// </summary>
        private void OnAddItem()
        {
            if (SelectedCell.Item == ItemInfoCollection.Last())
            {
                Modified = true;
                SelectedIndex = ItemInfoCollection.AddNewItem(SawbladeDiameter, SawbladeCorrection, ItemInfo.Length, ItemInfo.Width);
                var gridCell = GetDataGridCell(SelectedCell);
                gridCell.MoveFocus(new TraversalRequest(FocusNavigationDirection.Right));
            }
        }

        /// <summary>
        /// Insertion needs exactly one selected row, and that row must not be the first.
        /// </summary>
        private bool CanExecuteCommandInsertItem()
        {
            return SelectedItems.All(selectedItem => selectedItem != ItemInfoCollection.First()) && SelectedItems.Count == 1;
        }

        /// <summary>
        /// The index is restored after insertion so the selection stays at the same position.
        /// </summary>
        private void OnCommandInsertItem()
        {
            var selectedIndex = SelectedIndex;
            ItemInfoCollection.InsertItem(SelectedIndex, SawbladeDiameter, SawbladeCorrection, ItemInfo.Length, ItemInfo.Width);
            SelectedIndex = selectedIndex;
            Modified = true;
        }

        /// <summary>
        /// After confirmation, removes every selected row. The selection moves to one less than the
        /// Key of the first entry of the sorted selection; for example, Key 3 gives SelectedIndex
        /// 2.
        /// </summary>
        private void OnCommandDeleteItems()
        {
            var messageBoxService = ApplicationServices.GetService<IMessageBoxService>();
            if (messageBoxService == null)
            {
                return;
            }
            var result = messageBoxService.ShowMessageDialog(
                new MessageDialogInfo
                {
                    Title = Phrase2String.GetString("ResetInputTitle"),
                    Text = Phrase2String.GetString("ResetInputDetail"),
                    Icon = MessageBoxImage.Exclamation,
                    AcceptButton = Phrase2String.GetString(ButtonYes),
                    CancelButton = Phrase2String.GetString(ButtonNo),
                    DefaultResult = MessageDialogResult.Cancel
                });
            if (result == MessageDialogResult.Accept)
            {
                var firstSelection = ItemInfoCollection.GetSortedSelectedItems(SelectedItems).First();
                ItemInfoCollection.RemoveItems(SelectedItems);

                SelectedIndex = firstSelection.Key - 1;
                Modified = true;
            }
        }

        /// <summary>
        /// At least one row must remain after deletion.
        /// </summary>
        private bool CanExecuteCommandDeleteItems()
        {
            return SelectedItems.Count > 0 && (ItemInfoCollection.Count - SelectedItems.Count) > 0;
        }

        /// <summary>
        /// After confirmation, clears the list and adds one default cutout, so the grid is never
        /// left empty.
        /// </summary>
        private void OnCommandDeleteAllItems()
        {
            var messageBoxService = ApplicationServices.GetService<IMessageBoxService>();
            if (messageBoxService == null)
            {
                return;
            }
            var result = messageBoxService.ShowMessageDialog(
                new MessageDialogInfo
                {
                    Title = Phrase2String.GetString("ResetInputTitle"),
                    Text = Phrase2String.GetString("ResetInputDetail"),
                    Icon = MessageBoxImage.Exclamation,
                    AcceptButton = Phrase2String.GetString(ButtonYes),
                    CancelButton = Phrase2String.GetString(ButtonNo),
                    DefaultResult = MessageDialogResult.Cancel
                });
            if (result == MessageDialogResult.Accept)
            {
                ItemInfoCollection.Clear();
                ItemInfoCollection.AddNewItem(SawbladeDiameter, SawbladeCorrection, ItemInfo.Length, ItemInfo.Width);
                SelectedIndex = 0;
                Modified = true;
            }
        }

        private bool CanExecuteCommandDeleteAllItems()
        {
            return ItemInfoCollection.Count > 0;
        }

        /// <summary>
        /// Moves the selected row down one place and selects it again, since the move can change
        /// the selection.
        /// </summary>
        private void OnCommandDownItem()
        {
            var currentItem = SelectedRow;
            ItemInfoCollection.Down(SelectedRow);
            SelectedRow = currentItem;
            Modified = true;
        }

        /// <summary>
        /// A single selected row that is not the last row can move down.
        /// </summary>
        private bool CanExecuteCommandDownItem()
        {
            return SelectedItems.Count == 1 && SelectedRow != ItemInfoCollection.Last() && ItemInfoCollection.Count > 1;
        }

        private void OnCommandUpItem()
        {
            var currentItem = SelectedRow;
            ItemInfoCollection.Up(SelectedRow);
            SelectedRow = currentItem;
            Modified = true;
        }

        /// <summary>
        /// A single selected row that is not the first row can move up.
        /// </summary>
        private bool CanExecuteCommandUpItem()
        {
            return SelectedItems.Count == 1 && SelectedRow != ItemInfoCollection.First() && ItemInfoCollection.Count > 1;
        }

        private bool OnCanExecuteZoom100Command()
        {
            return true;
        }

        private void OnZoom100Command()
        {
            Zoom = 1;
        }

        private bool OnCanExecuteZoomInCommand()
        {
            return true;
        }

        /// <summary>
        /// Steps of 0.1. The Zoom setter limits the result to the range 0.5 to 3.
        /// </summary>
        private void OnZoomInCommand()
        {
            Zoom += 0.1;
        }

        private bool OnCanExecuteZoomOutCommand()
        {
            return true;
        }

        private void OnZoomOutCommand()
        {
            Zoom -= 0.1;
        }

        /// <summary>
        /// Rebuilds the material menu each time it opens. The manual entry carries an empty code
        /// and is checked when no material is set. Materials are listed only while tech data is
        /// enabled, and each has a tooltip showing its tech data.
        /// </summary>
        private void OnCommandContextMenuOpeningTechData()
        {
            ContextMenuTechDatas.Clear();
            var itemManual = new MenuItemViewModel(Phrase2String.GetString("ManualInput"), CommandSelectCurrentTechData, "", string.IsNullOrEmpty(_currentMaterial));
            ContextMenuTechDatas.Add(itemManual);
            var toolTip = Application.Current.FindResource("TechDataToolTipStyle") as Style;
            if (TechDataEnable)
            {
                foreach (var material in Materials)
                {
                    var item = new MenuItemViewModel(material.MaterialGroup, CommandSelectCurrentTechData, material.MaterialGroup, _currentMaterial == material.MaterialGroup, new TechDataToolTip { Style = toolTip, Material = material, MeasureUnit = MeasureUnit, DataContext = TechDataConfigs });
                    ContextMenuTechDatas.Add(item);
                }
            }
        }

        /// <summary>
        /// The parameter is the menu entry's material code; the manual entry passes an empty one.
        /// The choice is always announced, but the tech data service, the workflow and the page
        /// header are updated only while tech data is enabled.
        /// </summary>
        private void OnCommandSelectCurrentTechData(object materialCode)
        {
            _currentMaterial = materialCode as string;
            SendNotificationMessage("SetCurrentMaterial", _currentMaterial);
            if (TechDataEnable)
            {
                TechDataService.SetCurrentMaterial(_currentMaterial);
                Material material = TechDataService.GetMaterial(_currentMaterial);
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
        /// Copies the stored feed settings into the dialog parameters and writes the edited values
        /// back only if the dialog is confirmed. It then starts the warehouse feed with the
        /// thickness, or the vacuum feed with thickness 0.
        /// </summary>
        private void DoVacuumFeed(bool useForWarehouse)
        {
            var feedSettings = SendNotificationMessageAction<FeedSettings>("GetFeedSettings");
            var param = new VacuumFeedParam
            {
                Width = feedSettings.Width,
                Length = feedSettings.Length,
                NumberOfPlates = feedSettings.NumberOfPlates,
                Thickness = feedSettings.Thickness,
                UseForWarehouse = useForWarehouse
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
                        WorkFlowService.VacuumFeedSetParam(feedSettings.Width, feedSettings.Length, feedSettings.NumberOfPlates, 0);
                        WorkFlowService.VacuumFeedStart(true);                        
                    }
                }
            }
        }

        /// <summary>
        /// Builds the header detail from the cutouts file, the label layout and the material. With
        /// the cutouts file a.cto, a label layout L in label mode, unsaved changes and a material
        /// M, the header is "[a.cto* - L] [M]". Without a cutouts file it is "[* - L] [M]". Outside
        /// label mode only the file name appears.
        /// </summary>
        private void SetPageHeader()
        {
            var headerText = FileInfoProvider.Exists ? FileInfoProvider.Name : null;

            if (FileLabelProvider.Exists && LabelToPrintEnable && !LabelToFileEnable)
            {
                if (!string.IsNullOrEmpty(headerText))
                {
                    headerText = @"{0}{1} - {2}".FormatWith(headerText, Modified ? "*" : "", FileLabelProvider.Name);
                }
                else
                {
                    headerText = @"{0}{1}".FormatWith(Modified ? "* - " : "", FileLabelProvider.Name);
                }
            }

            var headerDetailText = "";
            if (!string.IsNullOrEmpty(headerText))
            {
                headerDetailText = string.Format("[{0}]", headerText);
            }

            if (!_currentMaterial.IsNullOrEmpty() && _techDataEnable)
            {
                headerDetailText += string.Format(" [{0}]", _currentMaterial);
            }

            SendNotificationMessage("SetPageHeaderDetail", headerDetailText);
        }

        /// <summary>
        /// Notification is turned off while the cutouts are copied, so the bulk load does not mark
        /// the page as modified or rescale once per item. An empty file still yields one default
        /// cutout.
        /// </summary>
        private void GetCutoutsInfos(CutoutsInfoFile file)
        {
            ItemInfo.Length = file.FileContent.Length;
            ItemInfo.Width = file.FileContent.Width;

            ItemInfoCollection.EnableNotification = false;
            ItemInfoCollection.CopyFrom(file.FileContent.ItemInfoCollection);
            if (ItemInfoCollection.Count == 0)
            {
                ItemInfoCollection.AddNewItem(SawbladeDiameter, SawbladeCorrection, ItemInfo.Length, ItemInfo.Width);
            }
            ItemInfoCollection.EnableNotification = true;
        }

        /// <summary>
        /// Die zu speichernden Einstellungen werden übernommen.
        /// </summary>
        /// <param name="file"></param>
        private void SetCutoutsInfos(CutoutsInfoFile file)
        {
            file.FileContent.ItemInfoCollection.CopyFrom(ItemInfoCollection);
            file.FileContent.Length = ItemInfo.Length;
            file.FileContent.Width = ItemInfo.Width;
        }

        /// <summary>
        /// The tooltip template comes from the canvas resources. If the key is not found, the
        /// drawing gets no tooltip.
        /// </summary>
        private void CreateToolTip(string tooltip, DrawingPropertiesViewModel dpvm)
        {
            var toolTip = _canvas.TryFindResource(tooltip) as ToolTip;
            if (toolTip != null)
            {
                dpvm.ToolTip = toolTip;
                dpvm.ToolTipOpening += OnToolTipOpening;
            }
        }

        /// <summary>
        /// Fills the tooltip when it opens. The drawing's position is converted with
        /// GetFormatedMeasureUnit and then reduced by _border, so it shows the cutout's position on
        /// the board rather than on the canvas.
        /// </summary>
        private void OnToolTipOpening(object sender, ToolTipEventArgs e)
        {
            var drawingItem = sender as DrawingItem;
            if (drawingItem != null)
            {
                var dpvm = drawingItem.Tag as DrawingPropertiesViewModel;
                if (dpvm != null)
                {
                    var width = dpvm.GetFormatedMeasureUnit(dpvm.Left) - _border;
                    var height = dpvm.GetFormatedMeasureUnit(dpvm.Top) - _border;
                    var size = dpvm.GetFormatedMeasureUnit();
                    var componentInfo = new ComponentInfo(size.Width, size.Height)
                    {
                        Description = dpvm.Description,
                        Info = Unit,
                        FinishedLength = width,
                        FinishedWidth = height
                    };
                    ((ToolTip)drawingItem.ToolTip).DataContext = componentInfo;
                }
            }
        }

        // Items by wokflow
        private Collection<Items> _items = new Collection<Items>
        {
           new Items(),
           new Items()
        };

        /// <summary>
        /// The list passed at the latest start. Its Count sets the points at which
        /// UpdateNumberOfCuts flips the orientation and ends a pass.
        /// </summary>
        private Items _currentItems = null;

        #endregion Public Methods
    }
}
