/*
 * Runs a strip-cutting program page: it keeps an editable list of strip rows, draws the remaining
 * piece, the saw blade and each planned cut on a canvas, and hands the list to the workflow
 * service to cut. Settings and paths arrive through SendNotificationMessageAction calls in the
 * constructor and InitializeProperties. Each edit raises the collection's Modified event, which
 * recomputes left over and length, rescales the view and rebuilds the cut rectangles in
 * UpdateItems. While a run is in progress, NotifyUiWorkflow messages map each workflow item back
 * to a drawn rectangle and mark it as started or cut. The strip list and label layout are loaded
 * and saved through file handlers, and labels go either to a printer or to a file.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Colors = System.Windows.Media.Colors;
using System.ComponentModel.Composition;
using System.Windows.Input;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using System.Globalization;
using Neodynamic.SDK.Printing;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Soldetia.PC7000.BusinessLogic.Interface.WFCommands;
using Soldetia.PC7000.BusinessLogic.Interface.WorkFlow;
using Soldetia.PC7000.Service.Interface;
using Soldetia.PC7000.Service.Interface.PostformingDataBaseModel;
using Soldetia.PC7000.Service.Interface.TechnologyDataBaseModel;
using Soldetia.PC7000.UIService.Interface;
using Soldetia.PC7000.WPF.ViewModel;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Composition;
using Soldetia.Shared.Common.DynamicProperties;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.Drawings.DrawItems;
using Soldetia.Shared.Drawings.DrawItems.Items;
using Soldetia.Shared.Drawings.DrawItems.ViewModel;
using Soldetia.Shared.Interfaces.IO;
using Soldetia.Shared.UIService.Interface;
using Soldetia.Shared.WPF.Lib;
using Soldetia.Shared.WPF.Lib.Configs;
using Soldetia.Shared.WPF.Lib.Controls;
using Soldetia.Shared.WPF.Lib.FileHandler;
using Soldetia.Shared.WPF.Lib.Settings;
using Soldetia.Shared.WPF.Lib.ViewModel;
using Soldetia.Shared.WPF.ViewModel;
using Soldetia.Shared.WPF.Localization;
using CommonServiceLocator;

namespace Soldetia.PC7000.WPF.StripProgPage.ViewModel
{
    /// <summary>
    /// Page view model for strip programs. It also serves as the IControlSawAxisValues target:
    /// InitializeProperties hands this instance to the axis control bar, and the saw axis setters
    /// at the end of the class forward each value to the workflow service.
    /// </summary>
    public class StripProgPageViewModel : ProgViewModel, IControlSawAxisValues
    {
        /// <summary>
        /// Resolved from the service locator when the type is first used, so a ColorsViewModel must
        /// already be registered by then. Only the two left-over colours are read from it.
        /// </summary>
        private static readonly ColorsViewModel Clr = ServiceLocator.Current.GetInstance<ColorsViewModel>();

        /// <summary>
        /// Phrase keys, not filter texts: Phrase2String.GetString turns them into the localized
        /// filters for the open and save dialogs. ListFileExtension is the default extension
        /// offered when saving.
        /// </summary>
        private const string ListFileFilter = "StripProgListFileFilter";
        private const string ListFileExtension = "lst";
        private const string LabelPrinterFileFilter = "LabelPrinterFileFilter";

        /// <summary>
        /// Holds the field of view and renders _drawingPropertiesViewModels onto _canvas once
        /// OnWindowLoaded has handed both over.
        /// </summary>
        readonly DrawingsViewModel _drawingsViewModel = new DrawingsViewModel();
        /// <summary>
        /// Read once in the constructor from "GetPathCoWinData". PrintComponent uses it as the
        /// target when labels are written to a file rather than printed.
        /// </summary>
        private readonly string _fileToPrintPathName;

        /// <summary>
        /// Rectangle for the remaining piece. It is always entry 0 of _drawingPropertiesViewModels,
        /// and LeftOverCalculateValue sets its height, never below 0.
        /// </summary>
        private readonly DrawingPropertiesViewModel _elementItem = new DrawingPropertiesViewModel(EnumUtil.GetDescription(ItemType.Rectangle));

        /// <summary>
        /// Line that shows the saw blade. It is entry 1 of the drawing list, and SetSawPosition
        /// places it with a thickness equal to _sawBladeWidth.
        /// </summary>
        private readonly DrawingPropertiesViewModel _elementSaw = new DrawingPropertiesViewModel(EnumUtil.GetDescription(ItemType.Line));
        /// <summary>
        /// Drawing list with a fixed layout: index 0 is the remaining piece, index 1 the saw, and
        /// every index from 2 up is a cut rectangle. UpdateItems, ResetItems and
        /// UpdateItems(BaseItem) all depend on this order, so new fixed elements must not be
        /// inserted before index 2.
        /// </summary>
        private readonly ObservableCollection<DrawingPropertiesViewModel> _drawingPropertiesViewModels = new ObservableCollection<DrawingPropertiesViewModel>();
        private readonly MeasureUnits _measureUnits = new MeasureUnits();
        /// <summary>
        /// Both handlers need FileInfo set before Load is called. LoadStripProgListFile and
        /// LoadStripProgSettingsLabelFile assign it from the matching file provider first.
        /// </summary>
        private readonly StripInfoFileHandler _stripInfosFile = new StripInfoFileHandler();
        private readonly LabelPrintFileHandler _labelPrinterFile = new LabelPrintFileHandler();
        private string _currentMaterial;
        private string _currentPostforming;
        /// <summary>
        /// Localized captions keyed by name. The read-only *Text properties expose them to the
        /// view.
        /// </summary>
        private readonly UnitTextViewModel _itemLengthText = new UnitTextViewModel(@"ItemLength");
        private readonly UnitTextViewModel _elementLengthText = new UnitTextViewModel(@"ElementLength");
        private readonly UnitTextViewModel _elementLeftOverText = new UnitTextViewModel(@"ElementLeftOver");
        private readonly UnitTextViewModel _elementMeasureText = new UnitTextViewModel(@"ItemMeasure");
        private readonly UnitTextViewModel _elementTrimMeasureText = new UnitTextViewModel(@"ItemTrimMeasure");
        /// <summary>
        /// Drawing surface. OnWindowLoaded reads its ActualWidth and ActualHeight, so the surface
        /// must be laid out before the page's load handler runs.
        /// </summary>
        private readonly Canvas _canvas;
        /// <summary>
        /// Read once in the constructor. It is the kerf added to every Cut row in UpdateItems, the
        /// drawn thickness of the saw line, and the negative left-over limit in CheckValidCuts.
        /// </summary>
        private readonly double _sawBladeWidth;
        /// <summary>
        /// Workflow item list built by OnStartCutting from the selected block.
        /// UpdateItems(BaseItem) uses it to find where a reported item sits relative to its root
        /// item.
        /// </summary>
        private BusinessLogic.Interface.WFCommands.Items _items;
        /// <summary>
        /// Printer setup from "GetLabelPrinterSettings", or a default instance when none is stored.
        /// OnCommandPrintLabel copies PrintingTest into its Test flag before each print.
        /// </summary>
        private readonly PrintJobSetupParam _printerParam;
        private bool _cuttingHeightEnable;
        private double _sawbladeOverhang;
        private double _sawbladeDiameter;
        private string _filePathName;
        private string _labelFileName;
        private bool _printer;
        private bool _printingTest;
        private bool _labelToPrintEnable;
        private bool _labelToFileEnable;
        private ThermalLabel _thermalLabel;
        /// <summary>
        /// Starting value only. InitializeProperties replaces it with the "GetScoringDepth" setting
        /// before the workflow is initialized.
        /// </summary>
        private double _scoringDepth = 23.25;
        private ComponentInfo _componentInfo = new ComponentInfo(0, 0);
        private Point _chipPoint;
        /// <summary>
        /// Alle Steifen zum Anzeigen
        /// </summary>
        private StripInfoCollection _stripInfoCollection = new StripInfoCollection();
        /// <summary>
        /// Alle selectierten und mit Checkboxen angeklickten Steifen zum Drucken oder Kopieren
        /// </summary>
        private StripInfoCollection _selectedItems = new StripInfoCollection();
        /// <summary>
        /// Selektiertes Item zum löschen oder einfügen
        /// </summary>
        private DrawingPropertiesViewModel _selectedItem;
        /// <summary>
        /// Index of the selected strip row, with -1 meaning no selection. UpdateSelectedItem and
        /// UpdateItems treat -1 as a special case.
        /// </summary>
        private int _selectedIndex;
        private StripInfo _selectedRow;
        private DataGridCellInfo _selectedCell;
        private bool _autoTrimmingVisible = true;
        /// <summary>
        /// Remaining lengths smaller than RemainderCutValue that UpdateItems found behind Cut rows.
        /// It is cleared on each rebuild, and CheckValidCuts warns once it holds more than one
        /// entry.
        /// </summary>
        private readonly Collection<double> _remainderCuts = new Collection<double>();
        private bool _remainderCutActive;
        private string _defaultText;
        private double _lengthValue;
        private double _physicalLength;
        /// <summary>
        /// Horizontal scale for the saw drawing. InitializeProperties sets it to -1 when the saw
        /// carriage runs right to left, which mirrors the blade.
        /// </summary>
        private double _sawBladeScaleX = 1;
        /// <summary>
        /// Skalierung
        /// </summary>
        private MeasureInfo _measureInfoY;
        private bool _trimMeasureBackValueEnable;
        private double _trimMeasureBackValue;
        private double _trimMeasureValue;
        private double _leftOverCalculateValue;
        /// <summary>
        /// Starts in the "ready" colour. LeftOverCalculateValue switches it between ready and
        /// error.
        /// </summary>
        private Brush _foregroundColorLeftOver = new SolidColorBrush(Clr.LeftOverReadyClr);
        private int _copyCount;
        private bool _modified;
        private ObservableCollection<ItemStripType> _stripTypeCollection = new ObservableCollection<ItemStripType>();
        private bool _isMainSelected;
        private bool _techDataEnable;
        private ObservableCollection<MenuItemViewModel> _contextMenuTechDatas = new ObservableCollection<MenuItemViewModel>();
        private ObservableCollection<Material> _materials;
        private TechDataConfigs _techDataConfigs;
        private int _numberOfCuts;
        private int _numberOfMaxCuts;
        private bool _feedStatusEnable;
        private bool _loadingPlatePutDown;
        private bool _loadingIsLoaded;
        private bool _loadingUnloadedIsEmpty;
        /// <summary>
        /// True by default. OnLoadingPreventDataTransmission sets it to the inverse of the workflow
        /// flag, so feeding is blocked while data transmission is prevented.
        /// </summary>
        private bool _feedEnable = true;
        private string _feedToolTip;
        private bool _postformingEnable;
        private ObservableCollection<MenuItemViewModel> _contextMenuPostforming = new ObservableCollection<MenuItemViewModel>();
        private Postformings _postformings;
        private SolidColorBrush _trimMeasureBackBackground;
        private SolidColorBrush _trimMeasureBackground;
        private bool _trimMeasureEnabled;
        /// <summary>
        /// The true argument is passed as it stands. InitializeProperties links the bar back to
        /// this page, and Terminate cleans it up.
        /// </summary>
        private AxisControlBarViewModel _axisControlBarViewModel = new AxisControlBarViewModel(true);

        #region Properties

        /// <summary>
        /// The imported services are set by MEF composition. Most call sites check WorkFlowService,
        /// MessageBoxService and the data services for null before using them.
        /// </summary>
        [Import]
        private IFileInfoProvider FileInfoProvider { get; set; }

        [Import]
        private IWorkFlowService WorkFlowService { get; set; }

        [Import]
        private IFileDialogService FileDialogService { get; set; }

        /// <summary>
        /// GetLabelFileName
        /// </summary>
        [Import]
        private IFileInfoProvider FileLabelProvider { get; set; }

        /// <summary>
        /// GetLabelSetupDialogService
        /// </summary>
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
        private IPostformingDataService PostformingDataService { get; set; }

        [Import]
        private IMessageBoxService MessageBoxService { get; set; }

        public DrawingsViewModel Drawings
        {
            get { return _drawingsViewModel; }
        }

        public MeasureUnits MeasureUnits
        {
            get { return _measureUnits; }
        }

        public string ItemLengthText
        {
            get { return _itemLengthText.Text; }
        }

        public string ElementLengthText
        {
            get { return _elementLengthText.Text; }
        }

        public string ElementLeftOverText
        {
            get { return _elementLeftOverText.Text; }
        }

        public string ElementMeasureText
        {
            get { return _elementMeasureText.Text; }
        }

        public string ElementTrimMeasureText
        {
            get { return _elementTrimMeasureText.Text; }
        }

        /// <summary>
        /// Passed into every StripeCuttingWorkflowCommand, both when the workflow is initialized
        /// and when cutting starts.
        /// </summary>
        public double ScoringDepth
        {
            get { return _scoringDepth; }
            set
            {
                _scoringDepth = value;
                OnPropertyChanged("ScoringDepth");
            }
        }

        public bool CuttingHeightEnable
        {
            get { return _cuttingHeightEnable; }
            set
            {
                _cuttingHeightEnable = value;
                OnPropertyChanged("CuttingHeightEnable");
            }
        }

        /// <summary>
        /// Overhang and diameter go unchanged into the workflow commands, together with
        /// ScoringDepth and CuttingHeightEnable.
        /// </summary>
        public double SawbladeOverhang
        {
            get
            {
                return _sawbladeOverhang;
            }
            set
            {
                Set(() => SawbladeOverhang, ref _sawbladeOverhang, value);
            }
        }

        public double SawbladeDiameter
        {
            get
            {
                return _sawbladeDiameter;
            }
            set
            {
                Set(() => SawbladeDiameter, ref _sawbladeDiameter, value);
            }
        }

        public string FilePathName
        {
            get { return _filePathName; }
            set
            {
                _filePathName = value;
                OnPropertyChanged("FilePathName");
            }
        }

        public string LabelFileName
        {
            get { return _labelFileName; }
            set
            {
                _labelFileName = value;
                OnPropertyChanged("LabelFileName");
            }
        }

        public bool Printer
        {
            get { return _printer; }
            set
            {
                _printer = value;
                OnPropertyChanged("Printer");
            }
        }

        public bool PrintingTest
        {
            get { return _printingTest; }
            set
            {
                _printingTest = value;
                OnPropertyChanged("PrintingTest");
            }
        }

        /// <summary>
        /// Unter welcher Bedingung kann  Etiketten gedruckt werden
        /// </summary>
        public bool PrintEnable
        {
            // The constructor sets both flags from "GetLabelPrintStatus" combined with one printer
            // type each, so at most one of them is true and this reads as "label output is
            // switched on".
            get { return _labelToPrintEnable || _labelToFileEnable; }
        }

        public bool SelectLabelEnable
        {
            // A layout file is needed only for printer output. With file output the label file
            // choice is not offered.
            get { return _labelToPrintEnable && !_labelToFileEnable; }
        }

        public bool LabelToPrintEnable
        {
            get { return _labelToPrintEnable; }
            set
            {
                _labelToPrintEnable = value;
                OnPropertyChanged("LabelToPrintEnable");
            }
        }

        public bool LabelToFileEnable
        {
            get { return _labelToFileEnable; }
            set
            {
                _labelToFileEnable = value;
                OnPropertyChanged("LabelToFileEnable");
            }
        }

        public ThermalLabel ThermalLabel
        {
            get { return _thermalLabel; }
            set
            {
                _thermalLabel = value;
                OnPropertyChanged("ThermalLabel");
            }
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

        public Point ChipPoint
        {
            get { return _chipPoint; }
            set
            {
                _chipPoint = value;
                OnPropertyChanged("ChipPoint");
            }
        }

        /// <summary>
        /// Alle Steifen zum Anzeigen
        /// </summary>
        public StripInfoCollection StripInfoCollection
        {
            get { return _stripInfoCollection; }
            set
            {
                _stripInfoCollection = value;
                OnPropertyChanged("StripInfoCollection");
            }
        }

        /// <summary>
        /// Alle selectierten und mit Checkboxen angeklickten Steifen zum Drucken oder Kopieren
        /// </summary>
        public StripInfoCollection SelectedItems
        {
            get { return _selectedItems; }
            set
            {
                _selectedItems = value;
                OnPropertyChanged("SelectedItems");
            }
        }

        /// <summary>
        /// Selektiertes Item zum löschen oder einfügen
        /// </summary>
        public DrawingPropertiesViewModel SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                // Moves the highlight: the old rectangle is cleared and the new one marked.
                // OnChanged listens for IsSelected changes on cut rectangles and turns them back
                // into SelectedIndex.
                if (_selectedItem != null)
                {
                    _selectedItem.IsSelected = false;
                }
                _selectedItem = value;
                if (_selectedItem != null)
                {
                    _selectedItem.IsSelected = true;
                }
                OnPropertyChanged("SelectedItem");
            }
        }

        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                // Setting the same index again is ignored, so the chip point is not recomputed.
                // The chip point is looked up with a 1-based index, value + 1.
                if (_selectedIndex == value)
                {
                    return;
                }
                _selectedIndex = value;
                ChipPoint = StripInfoCollection.GetChipPointInfoForIndex(value + 1);
                OnPropertyChanged("SelectedIndex");
            }
        }

        /// <summary>
        /// Finds the cut rectangle whose Name equals the given row index as text; UpdateItems names
        /// rectangles by their row index. No match, or no selection (-1), clears SelectedItem.
        /// </summary>
        private void UpdateSelectedItem(int value)
        {
            if (_selectedIndex == -1)
            {
                SelectedItem = null;
                return;
            }

            var result = false;
            // Only the first rectangle with that name is taken. Several rectangles can share a
            // name when a Cut row has Count > 1.
            foreach (var item in _drawingPropertiesViewModels.Where(item => item.Name == value.ToString(CultureInfo.CurrentCulture)))
            {
                SelectedItem = item;
                result = true;
                break;
            }
            if (!result)
            {
                SelectedItem = null;
            }
        }

        public StripInfo SelectedRow
        {
            get { return _selectedRow; }
            set
            {
                // Rows are compared by the absolute (root) item of their block. If the new row has
                // no such item, the selection is ignored completely.
                var currentSelectedItem = StripInfoCollection.FindNearestAbsoluteItem(_selectedRow);
                var newSelectedItem = StripInfoCollection.FindNearestAbsoluteItem(value);
                if (newSelectedItem == null)
                {
                    return;
                }
                // The trim-back state follows the block type before the same-block check, so it is
                // updated even when the selection then stays unchanged.
                TrimMeasureBackEnable = newSelectedItem.Type == ItemStripType.AbsoluteCalculation;
                if (currentSelectedItem == newSelectedItem && _selectedRow != null)
                {
                    // If a row in the same block was already selected, _selectedRow keeps the
                    // older row and nothing is recomputed.
                    return;
                }
                _selectedRow = value;
                // The block length drives LengthValue, whose setter rescales the view and through
                // it rebuilds the cut rectangles.
                LengthValue = newSelectedItem.Length;
                UpdateSelectedItem(SelectedIndex);
                OnPropertyChanged("SelectedRow");
            }
        }

        public DataGridCellInfo SelectedCell
        {
            get { return _selectedCell; }
            set
            {
                // Updates only the trim-back state. If no selected row belongs to a block, the
                // cell is not stored and no change is raised.
                var currentSelectedItem = StripInfoCollection.FindNearestAbsoluteItem(_selectedRow);
                if (currentSelectedItem == null)
                {
                    return;
                }
                TrimMeasureBackEnable = currentSelectedItem.Type == ItemStripType.AbsoluteCalculation;
                _selectedCell = value;
                OnPropertyChanged("SelectedCell");
            }
        }

        public bool AutoTrimmingVisible
        {
            get { return _autoTrimmingVisible; }
            set
            {
                if (_autoTrimmingVisible.Equals(value))
                {
                    return;
                }
                _autoTrimmingVisible = value;
                OnPropertyChanged("AutoTrimmingVisible");
            }
        }

        /// <summary>
        /// Sägeblatt
        /// </summary>
        /// <param name="value"></param>
        private void SetSawPosition(double value)
        {
            // Does nothing before the first scaling (empty field of view) and while a remainder
            // cut is active, so the blade keeps its last drawn place.
            if (_drawingsViewModel.CurrentFOV.PhysicalRect.IsEmpty || RemainderCutActive)
            {
                return;
            }

            var width = _drawingsViewModel.CurrentFOV.PhysicalRect.Width;
            // The value becomes the blade's Y position, and the height of the rectangle is the
            // blade width. Z index 2 keeps it above the remaining piece and the cuts.
            _elementSaw.Dimension = new Rect(0, value, width, _sawBladeWidth);
            _elementSaw.ZIndex = 2;
        }

        public bool RemainderCutActive
        {
            get { return _remainderCutActive; }
            set
            {
                _remainderCutActive = value;
                OnPropertyChanged("RemainderCutActive");
            }
        }

        public Collection<double> RemainderCuts
        {
            get { return _remainderCuts; }
        }

        public double SawBladeScaleX
        {
            get { return _sawBladeScaleX; }
            set
            {
                _sawBladeScaleX = value;
                OnPropertyChanged("SawBladeScaleX");
            }
        }

        public string DefaultText
        {
            get { return _defaultText; }
            set
            {
                _defaultText = value;
                OnPropertyChanged("DefaultText");
            }
        }

        public double LengthValue
        {
            get { return _lengthValue; }
            set
            {
                // Every set rescales, even with an unchanged value. CalculateScale then rebuilds
                // the drawing when the canvas has a height.
                _lengthValue = value;
                CalculateScale();
                OnPropertyChanged("LengthValue");
            }
        }

        public double PhysicalLength
        {
            get { return _physicalLength; }
            set
            {
                _physicalLength = value;
                OnPropertyChanged("PhysicalLength");
            }
        }

        /// <summary>
        /// Skalierung
        /// </summary>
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
                OnPropertyChanged("MeasureInfoY");
            }
        }

        public bool TrimMeasureBackEnable
        {
            get { return _trimMeasureBackValueEnable; }
            set
            {
                // The brushes and TrimMeasureEnabled are set before the equality check, so they
                // are refreshed on every assignment. With trim-back on, the back field turns white
                // and the front trim field is disabled; with it off, the reverse.
                if (value)
                {
                    TrimMeasureBackBackground = new SolidColorBrush(Colors.White);
                    TrimMeasureBackground = new SolidColorBrush(Colors.Transparent);
                    TrimMeasureEnabled = false;
                }
                else
                {
                    TrimMeasureBackBackground = new SolidColorBrush(Colors.Transparent);
                    TrimMeasureBackground = new SolidColorBrush(Colors.White);
                    TrimMeasureEnabled = true;
                }

                if (_trimMeasureBackValueEnable == value)
                {
                    return;
                }
                _trimMeasureBackValueEnable = value;
                OnPropertyChanged("TrimMeasureBackEnable");
            }
        }

        public double TrimMeasureBackValue
        {
            get { return _trimMeasureBackValue; }
            set
            {
                // Unchanged values are ignored. Otherwise the rows are recalculated with the
                // current trim values from the selected index, and the list is marked modified.
                if (_trimMeasureBackValue.Equals(value))
                {
                    return;
                }
                _trimMeasureBackValue = value;
                OnPropertyChanged("TrimMeasureBackValue");
                StripInfoCollection.RecalculateItems(_sawBladeWidth, _trimMeasureValue, _trimMeasureBackValue, SelectedIndex);
                Modified = true;
            }
        }

        public double TrimMeasureValue
        {
            get { return _trimMeasureValue; }
            set
            {
                // Has no equality check. Each set sends the value out through "SetTrimMeasure",
                // tells the workflow, recalculates the rows and marks the list modified.
                _trimMeasureValue = value;
                SendNotificationMessage("SetTrimMeasure", _trimMeasureValue);
                if (WorkFlowService != null)
                {
                    WorkFlowService.TrimMeasureValueUpdate();
                }
                OnPropertyChanged("TrimMeasureValue");
                StripInfoCollection.RecalculateItems(_sawBladeWidth, _trimMeasureValue, _trimMeasureBackValue, SelectedIndex);
                Modified = true;
            }
        }

        public double LeftOverCalculateValue
        {
            get { return _leftOverCalculateValue; }
            set
            {
                _leftOverCalculateValue = value;
                // Negative left over means the cuts need more than the block holds. The text turns
                // to the error colour and the remaining-piece rectangle shrinks to height 0; for
                // example, -3.5 gives height 0 in the error colour.
                ForegroundColorLeftOver = _leftOverCalculateValue >= 0
                    ? new SolidColorBrush(Clr.LeftOverReadyClr)
                    : new SolidColorBrush(Clr.LeftOverErrorClr);

                if (_elementItem != null)
                {
                    _elementItem.Height = value < 0 ? 0 : value;
                }

                OnPropertyChanged("LeftOverCalculateValue");
            }
        }

        public Brush ForegroundColorLeftOver
        {
            get { return _foregroundColorLeftOver; }
            set
            {
                _foregroundColorLeftOver = value;
                OnPropertyChanged("ForegroundColorLeftOver");
            }
        }

        public int CopyCount
        {
            get { return _copyCount; }
            set
            {
                _copyCount = value;
                OnPropertyChanged("CopyCount");
            }
        }

        public bool Modified
        {
            get { return _modified; }
            set
            {
                _modified = value;
                OnPropertyChanged("Modified");
            }
        }

        public bool IsMainSelected
        {
            get { return _isMainSelected; }
            set
            {
                _isMainSelected = value;
                // Checking or clearing the header check box turns every row on or off.
                StripInfoCollection.EnableAll(value);
                OnPropertyChanged("IsMainSelected");
            }
        }

        public ObservableCollection<ItemStripType> StripTypeCollection
        {
            get { return _stripTypeCollection; }
            set
            {
                _stripTypeCollection = value;
                OnPropertyChanged("StripTypeCollection");
            }
        }

        public bool TechDataEnable
        {
            get { return _techDataEnable; }
            set
            {
                _techDataEnable = value;
                OnPropertyChanged("TechDataEnable");
            }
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

        public int NumberOfCuts
        {
            get { return _numberOfCuts; }
            set
            {
                _numberOfCuts = value;
                OnPropertyChanged("NumberOfCuts");
            }
        }

        public int NumberOfMaxCuts
        {
            get { return _numberOfMaxCuts; }
            set
            {
                _numberOfMaxCuts = value;
                OnPropertyChanged("NumberOfMaxCuts");
            }
        }

        public bool FeedStatusEnable
        {
            get
            {
                return _feedStatusEnable;
            }
            set
            {
                Set(() => FeedStatusEnable, ref _feedStatusEnable, value);
            }
        }

        public bool LoadingPlatePutDown
        {
            get
            {
                return _loadingPlatePutDown;
            }
            set
            {
                Set(() => LoadingPlatePutDown, ref _loadingPlatePutDown, value);
            }
        }

        public bool LoadingIsLoaded
        {
            get
            {
                return _loadingIsLoaded;
            }
            set
            {
                Set(() => LoadingIsLoaded, ref _loadingIsLoaded, value);
            }
        }

        public bool LoadingUnloadedIsEmpty
        {
            get
            {
                return _loadingUnloadedIsEmpty;
            }
            set
            {
                Set(() => LoadingUnloadedIsEmpty, ref _loadingUnloadedIsEmpty, value);
            }
        }

        public bool FeedEnable
        {
            get
            {
                return _feedEnable;
            }
            set
            {
                Set(() => FeedEnable, ref _feedEnable, value);
            }
        }
                
        public string FeedToolTip
        {
            get
            {
                return _feedToolTip;
            }
            set
            {
                Set(() => FeedToolTip, ref _feedToolTip, value);
            }
        }

        public bool PostformingEnable
        {
            get
            {
                return _postformingEnable;
            }
            set
            {
                Set(() => PostformingEnable, ref _postformingEnable, value);
            }
        }

        public ObservableCollection<MenuItemViewModel> ContextMenuPostforming
        {
            get { return _contextMenuPostforming; }
            set { Set(() => ContextMenuPostforming, ref _contextMenuPostforming, value); }
        }

        public Postformings Postformings
        {
            get { return _postformings; }
            set { Set(() => Postformings, ref _postformings, value); }
        }

        public SolidColorBrush TrimMeasureBackBackground
        {
            get { return _trimMeasureBackBackground; }
            set
            {
                Set(() => TrimMeasureBackBackground, ref _trimMeasureBackBackground, value);
            }
        }

        public SolidColorBrush TrimMeasureBackground
        {
            get { return _trimMeasureBackground; }
            set { Set(() => TrimMeasureBackground, ref _trimMeasureBackground, value); }
        }

        public bool TrimMeasureEnabled
        {
            get { return _trimMeasureEnabled; }
            set { Set(() => TrimMeasureEnabled, ref _trimMeasureEnabled, value); }
        }

        public AxisControlBarViewModel AxisControlBarViewModel
        {
            get { return _axisControlBarViewModel; }
            set { Set(() => AxisControlBarViewModel, ref _axisControlBarViewModel, value); }
        }

        #endregion

        #region Commands

        public ICommand CommandAutoTrimming { get; set; }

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

        public ICommand ContextMenuOpeningPostformingToCommand { get; set; }

        public ICommand CommandSelectCurrentPostforming { get; set; }

        public ICommand CommandFeed { get; set; }

        #endregion

        public FeedType FeedType
        {
            get
            {
                return _feedType;
            }
            set
            {
                Set(() => FeedType, ref _feedType, value);
            }
        }

        #region Constructor

        /// <summary>
        /// Settings are read in a fixed order: list path, trim measure and blade width first,
        /// because loading the list compares the file against those two values.
        /// </summary>
        public StripProgPageViewModel(Canvas canvas)
        {
            _canvas = canvas;
            // Starts with no selection. UpdateItems later moves a -1 selection to the first row.
            SelectedIndex = -1;

            var stripProgPathName = SendNotificationMessageAction<string>("GetStripProgListFilePathName");
            _trimMeasureValue = SendNotificationMessageAction<double>("GetTrimMeasure");
            _sawBladeWidth = SendNotificationMessageAction<double>("GetSawbladeWidth");

            var labelFilePathName = SendNotificationMessageAction<string>("GetStripProgSettingsLabelFilePathName");
            // Falls back to the general label layout path when the page has no label file of its
            // own.
            if (string.IsNullOrEmpty(labelFilePathName))
            {
                labelFilePathName = SendNotificationMessageAction<string>("GetPathLabelLayout");
            }

            _printerParam = SendNotificationMessageAction<PrintJobSetupParam>("GetLabelPrinterSettings") ?? new PrintJobSetupParam();
            var printerType = (PrinterType)SendNotificationMessageAction<int>("GetPrinterType");
            // Label output is on only when label printing is enabled; the printer type then
            // decides whether output goes to the printer or to a file.
            _labelToPrintEnable = SendNotificationMessageAction<bool>("GetLabelPrintStatus") && printerType == PrinterType.Printer;
            _labelToFileEnable = SendNotificationMessageAction<bool>("GetLabelPrintStatus") && printerType == PrinterType.File;
            _printer = SendNotificationMessageAction<bool>("GetPrinterEnable");
            _fileToPrintPathName = SendNotificationMessageAction<string>("GetPathCoWinData");

            CopyCount = 1;

            // A default row is added so the collection is never empty before the file is loaded.
            StripInfoCollection.Add(new StripInfo());
            StripInfoCollection.TrimMeasureValue = _trimMeasureValue;

            // File loading uses the imported file providers and is skipped in the designer.
            if (!IsInDesignMode)
            {
                LoadStripProgListFile(stripProgPathName);
                // If no path was stored, or the handler ended up on another file, the provider is
                // re-initialized to the file actually loaded so FilePathName shows it.
                if (string.IsNullOrEmpty(stripProgPathName) || !stripProgPathName.Equals(_stripInfosFile.FileInfo.FullName))
                {
                    FileInfoProvider.Init(_stripInfosFile.FileInfo.FullName);
                    FilePathName = FileInfoProvider.FullName;
                }

                LoadStripProgSettingsLabelFile(labelFilePathName);
                // Same correction for the label file: the provider and LabelFileName follow the
                // file the handler really loaded.
                if (string.IsNullOrEmpty(labelFilePathName) || !labelFilePathName.Equals(_labelPrinterFile.FileInfo.FullName))
                {
                    FileLabelProvider.Init(_labelPrinterFile.FileInfo.FullName);
                    LabelFileName = FileLabelProvider.Name;
                }
            }

            // Assigned to the field, not the property, so the setter's EnableAll does not
            // overwrite the loaded row states.
            _isMainSelected = StripInfoCollection.IsOnSelected();

            // Notifications are switched on and the Modified handler attached only after the
            // initial load and the default row.
            StripInfoCollection.EnableNotification = true;
            StripInfoCollection.Modified += OnCollectionModifiedChanged;
            SelectedItems.CollectionChanged += OnCollectionChangedSelectedItems;

            SetPageHeader();
        }

        private void OnCollectionChangedSelectedItems(object sender, NotifyCollectionChangedEventArgs e)
        {
        }

        #endregion

        /// <summary>
        /// Skalierung
        /// </summary>
        private void CalculateScale()
        {
            // Chooses a display length for the ruler that lies above the block length, rounded up
            // to a step that depends on size. Below 20 the step is 10, below 200 it is 50, below
            // 2000 it is 100, and above that it is 500.
            if (LengthValue < 20)
            {
                MeasureInfoY.PhysicalLength = Math.Round((LengthValue / 10) + 0.5, MidpointRounding.AwayFromZero) * 10;
                MeasureInfoY.Divisor = 10;
            }
            else if (LengthValue < 200)
            {
                MeasureInfoY.PhysicalLength = Math.Round((LengthValue / 50) + 0.5, MidpointRounding.AwayFromZero) * 50;
                MeasureInfoY.Divisor = 10;
            }
            else if (LengthValue < 2000)
            {
                // Adding 0.5 and rounding away from zero always gives the next step, even for
                // exact multiples. For example, 1234 gives 12.84, which rounds to 13 and a length
                // of 1300, and 1200 gives 12.5, which also rounds to 13 and 1300.
                MeasureInfoY.PhysicalLength = Math.Round((LengthValue / 100) + 0.5, MidpointRounding.AwayFromZero) * 100;
                MeasureInfoY.Divisor = 100;
            }
            else
            {
                MeasureInfoY.PhysicalLength = Math.Round((LengthValue / 500) + 0.5, MidpointRounding.AwayFromZero) * 500;
                MeasureInfoY.Divisor = 1000;
            }

            // Needs a laid-out canvas. The same units-per-pixel value is used for X and Y, so the
            // drawing keeps its proportions; for example, 1300 over 650 pixels gives 2 per pixel.
            if (_drawingsViewModel.PhysicalPosition.Height > 0)
            {
                var pix = MeasureInfoY.PhysicalLength / _drawingsViewModel.PhysicalPosition.Height;
                var value2 = pix;
                var currentFOV = new FieldOfView(pix, value2, 1, new Rect(0, 0, _drawingsViewModel.PhysicalPosition.Width,
                    _drawingsViewModel.PhysicalPosition.Height));
                // The new field of view has to be in place before UpdateItems, which positions
                // every rectangle in these physical units.
                _drawingsViewModel.CurrentFOV = currentFOV;
                UpdateItems();
            }
        }

        /// <summary>
        /// Raised by the strip collection after edits. Only DataEventArgs&lt;NotifyItems&gt;
        /// carries the new left over and block length.
        /// </summary>
        private void OnCollectionModifiedChanged(object sender, EventArgs e)
        {
            var notifyItemsArgs = e as DataEventArgs<NotifyItems>;
            if (notifyItemsArgs != null)
            {
                LeftOverCalculateValue = Math.Round(notifyItemsArgs.Data.LeftOver, MeasureUnit.ADP);
                // With an unchanged length the drawing is rebuilt directly. Otherwise the
                // LengthValue setter rescales, and CalculateScale rebuilds the drawing as part of
                // that.
                if (LengthValue.Equals(notifyItemsArgs.Data.Length))
                {
                    UpdateItems();
                }
                else
                {
                    LengthValue = notifyItemsArgs.Data.Length;
                }
                // The result is not used here, so after an edit the check serves only to show its
                // warnings.
                CheckValidCuts();
            }
            // Runs for every Modified event, including ones without data, so the chip point and
            // the modified flag always follow edits.
            ChipPoint = StripInfoCollection.GetChipPointInfoForIndex(SelectedIndex + 1);
            Modified = true;
        }

        /// <summary>
        /// Returns true when cutting must not start. Two or more remainder cuts, or a left over
        /// below minus the blade width, block it unless the user accepts the AutoMeasure warning.
        /// </summary>
        private bool CheckValidCuts()
        {
            var result = false;

            if (RemainderCuts.Count > 1 && MessageBoxService != null)
            {
                result = true;
                var remainderCutList = "";
                // Builds a comma-separated list of the remainder lengths, each rounded to
                // MeasureUnit.ADP decimals, with no trailing separator.
                for (var idx = 0; idx < RemainderCuts.Count; idx++)
                {
                    var item = RemainderCuts[idx];
                    remainderCutList += Math.Round(item, MeasureUnit.ADP).ToString(CultureInfo.InvariantCulture);
                    if (idx < RemainderCuts.Count - 1)
                    {
                        remainderCutList += ", ";
                    }
                }
                var selectedAbsolutItem = StripInfoCollection.FindNearestAbsoluteItem(SelectedIndex);
                // For an AutoMeasure block the user may go on: answering yes clears the block.
                // Other block types get only an OK notice, and the result stays true.
                if (selectedAbsolutItem != null && selectedAbsolutItem.Type == ItemStripType.AutoMeasure)
                {
                    if (
                        MessageBoxService.ShowMessageDialog(
                            new MessageDialogInfo
                            {
                                Title = Phrase2String.GetString("RemainderCutsTitle"),
                                Text = Phrase2String.GetString("RemainderCutsDetailWarning").FormatWith(RemainderCutValue, RemainderCuts.Count, MeasureUnit.Abbreviation, remainderCutList, RemainderCuts.Count - 1),
                                Icon = MessageBoxImage.Warning,
                                AcceptButton = Phrase2String.GetString("ButtonYes"),
                                CancelButton = Phrase2String.GetString("ButtonNo"),
                                DefaultResult = MessageDialogResult.Accept
                            }) == MessageDialogResult.Accept)
                    {
                        result = false;
                    }
                }
                else
                {
                    MessageBoxService.ShowMessageDialog(
                        new MessageDialogInfo
                        {
                            Title = Phrase2String.GetString("RemainderCutsTitle"),
                            Text = Phrase2String.GetString("RemainderCutsDetail").FormatWith(RemainderCutValue, RemainderCuts.Count, MeasureUnit.Abbreviation, remainderCutList, RemainderCuts.Count - 1),
                            Icon = MessageBoxImage.Warning,
                            AcceptButton = Phrase2String.GetString("ButtonOK"),
                            DefaultResult = MessageDialogResult.Accept
                        });
                }
            }

            //Prüfen ob der ArbeitsHubWert überschritten wird
            if (LeftOverCalculateValue < -_sawBladeWidth && MessageBoxService != null && !result)
            {
                result = true;
                MessageBoxService.ShowMessageDialog(
                new MessageDialogInfo
                {
                    Title = Phrase2String.GetString("LeftOverErrorTitle"),
                    Text = Phrase2String.GetString("LeftOverErrorDetail").FormatWith(LengthValue, LengthValue - _leftOverCalculateValue, MeasureUnit.Abbreviation, _sawBladeWidth),
                    Icon = MessageBoxImage.Warning,
                    AcceptButton = Phrase2String.GetString("ButtonOK"),
                    DefaultResult = MessageDialogResult.Accept
                });
            }

            return result;
        }

        #region Implementation

        /// <summary>
        /// Builds the relay commands. Some have no can-execute check, so they are always enabled.
        /// </summary>
        protected override void InitializeCommands()
        {
            base.InitializeCommands();

            CommandAutoTrimming = new RelayCommand(OnCommandAutoTrimming);
            CommandOpenFile = new RelayCommand(OnCommandOpenFile, CanExecuteCommandOpenFile);
            CommandSaveFile = new RelayCommand(OnCommandSaveFile, CanExecuteCommandSaveFile);
            CommandSelectLabelFile = new RelayCommand(OnCommandSelectLabelFile, CanExecuteCommandSelectLabelFile);
            CommandPrintLabel = new RelayCommand(OnCommandPrintLabel, CanExecuteCommandPrintLabel);
            CommandCopyItems = new RelayCommand(OnCommandCopyItems, CanExecuteCommandCopyItems);
            CommandFillItems = new RelayCommand(OnCommandFillItems, CanExecuteCommandFillItems);

            CommandInsertItem = new RelayCommand(OnCommandInsertItem, CanExecuteCommandInsertItem);

            CommandDeleteItems = new RelayCommand(OnCommandDeleteItems, CanExecuteCommandDeleteItems);
            CommandDeleteAllItems = new RelayCommand(OnCommandDeleteAllItems, CanExecuteCommandDeleteAllItems);

            // ReSharper disable StringLiteralTypo
            CommandUpItem = new RelayCommand(OnCommandUpItem, CanExecuteCommandUpItem);
            CommandDownItem = new RelayCommand(OnCommandDownItem, CanExecuteCommandDownItem);
            ContextMenuOpeningTechdataToCommand = new RelayCommand(OnCommandContextMenuOpeningTechData);
            CommandSelectCurrentTechData = new RelayCommand<object>(OnCommandSelectCurrentTechData);

            ContextMenuOpeningPostformingToCommand = new RelayCommand(OnCommandContextMenuOpeningPostforming);
            CommandSelectCurrentPostforming = new RelayCommand<object>(OnCommandSelectCurrentPostforming);

            // Feed types are checked one after another, and each enabled one overwrites
            // CommandFeed and the tooltip, so the last one enabled in this order wins. If none is
            // enabled, CommandFeed stays unset.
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

            var multifeedStatus = SendNotificationMessageAction<bool>("GetMultiFeedStatus");
            if (multifeedStatus)
            {
                FeedToolTip = Phrase2String.GetString("MultiFeedPage");
                CommandFeed = new RelayCommand(OnCommandMultiFeed);
            }

            // Written to the field without a change notice. Multi feed alone does not enable the
            // feed status.
            _feedStatusEnable = vacuumFeedStatus || liftingTableStatus || manuelFeedStatus || warehouseStatus;

            GotFocusToCommand = new RelayCommand<RoutedEventArgs>(OnDataGridCellGotFocus);
            GotKeyboardFocusToCommand = new RelayCommand<RoutedEventArgs>(OnDataGridCellGotKeyboardFocus);
            PreviewKeyDownToCommand = new RelayCommand<KeyEventArgs>(OnDataGridCellPreviewKeyDown);
            // ReSharper restore StringLiteralTypo
        }

        /// <summary>
        /// When focus is tabbed onto the grid itself, editing starts at once; a maskable text box
        /// gets its editing mode switched on instead.
        /// </summary>
        private void OnDataGridCellGotKeyboardFocus(RoutedEventArgs e)
        {
            // Start editing if grid has been tabbed into
            if (e.OriginalSource.GetType() == typeof(DataGrid))
            {
                var dataGrid = e.OriginalSource as DataGrid;
                if (dataGrid != null)
                {
                    dataGrid.BeginEdit(e);
                }
                e.Handled = true;
                return;
            }
            // Start editing if a masked text box has been tabbed into
            if (e.OriginalSource.GetType() == typeof(TextBoxMaskable))
            {
                var textBoxMaskable = e.OriginalSource as TextBoxMaskable;
                if (textBoxMaskable != null)
                {
                    textBoxMaskable.IsEditing = true;
                }
                e.Handled = true;
            }
        }

        private void OnDataGridCellPreviewKeyDown(KeyEventArgs e)
        {
            // The handler is meant to be attached to a DataGrid, because e.Source is cast to one
            // without a check.
            var currentDataGrid = (DataGrid)e.Source;

            // Handle "Enter" to commit changes and move down one cell
            if (e.Key == Key.Enter)
            {
                // Enter leaves the masked box's edit mode. On a check box it may append a new row
                // first, and then it acts like Tab to move on.
                var textBoxMaskable = e.OriginalSource as TextBoxMaskable;
                if (textBoxMaskable != null)
                {
                    textBoxMaskable.IsEditing = false;
                }

                if (e.OriginalSource is CheckBox)
                {
                    OnAddItem();
                }

                ProcessTabKey(e);
            }
            // Handle tab at the end of grid column to start editing of next line
            else if ((e.Key == Key.Tab) && (Keyboard.Modifiers == ModifierKeys.Shift))
            {
                // Shift+Tab moves to the previous cell. At the first column of the first row,
                // focus leaves the grid. The selection then follows the row that is now current.
                var currentDataGridCell = GetDataGridCell(currentDataGrid.CurrentCell);
                if (currentDataGridCell == null)
                {
                    return;
                }
                e.Handled = true;
                currentDataGridCell.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
                if (currentDataGridCell.Column.DisplayIndex == 0 && SelectedIndex == 0)
                {
                    currentDataGrid.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
                }
                var selectedIndex = StripInfoCollection.IndexOf((StripInfo)currentDataGrid.CurrentCell.Item);
                SelectedIndex = selectedIndex;
            }
            // Handle arrow keys to move DataGridCell focus
            else if (e.Key == Key.Down || e.Key == Key.Up || e.Key == Key.Left || e.Key == Key.Right || e.Key == Key.Home)
            {
                // Arrow keys on a check box keep their normal behaviour.
                if (e.OriginalSource is CheckBox)
                {
                    return;
                }
                var currentDataGridCell = GetDataGridCell(currentDataGrid.CurrentCell);
                if (currentDataGridCell == null)
                {
                    return;
                }

                e.Handled = true;
                var dir = FocusNavigationDirection.Down;
                switch (e.Key)
                {
                    case Key.Down:
                        dir = FocusNavigationDirection.Down;
                        break;
                    case Key.Up:
                        dir = FocusNavigationDirection.Up;
                        break;
                    case Key.Left:
                        dir = FocusNavigationDirection.Left;
                        break;
                    case Key.Right:
                        dir = FocusNavigationDirection.Right;
                        break;
                    case Key.Home:
                        // Home jumps to the first row and its first cell, skipping the movement
                        // code below.
                        SelectedIndex = 0;
                        SelectFirstCell(currentDataGrid);
                        return;
                }

                // Left in column 0, Right in the column with display index 3, and Down on the last
                // row are ignored, so focus stays inside the grid.
                if (currentDataGridCell.Column.DisplayIndex == 0 && dir == FocusNavigationDirection.Left)
                {
                    // no need to move the cursor
                    return;
                }

                if (currentDataGridCell.Column.DisplayIndex == 3 && dir == FocusNavigationDirection.Right)
                {
                    // no need to move the cursor
                    return;
                }

                if (StripInfoCollection.Last() == currentDataGrid.CurrentCell.Item && dir == FocusNavigationDirection.Down)
                {
                    // no need to move the cursor
                    return;
                }

                // The pending edit is committed before moving, so the typed value is written to
                // the row before the selection changes.
                currentDataGrid.CommitEdit();
                currentDataGridCell.MoveFocus(new TraversalRequest(dir));
                var selectedItem = (StripInfo)currentDataGrid.CurrentCell.Item;
                var selectedIndex = StripInfoCollection.IndexOf(selectedItem);
                SelectedIndex = selectedIndex;
            }
            else if (e.Key == Key.D1 || e.Key == Key.D2 || e.Key == Key.D3 || e.Key == Key.D4 || e.Key == Key.NumPad1 || e.Key == Key.NumPad2 || e.Key == Key.NumPad3 || e.Key == Key.NumPad4)
            {
                // On a combo box, digit keys select an entry directly. The key's virtual-key
                // character is parsed, so for example D3 gives "3" and selected index 2.
                var comboBox = e.OriginalSource as ComboBox;
                if (comboBox != null)
                { 
                    e.Handled = true;
                    int result;
                    if (int.TryParse(((char) KeyInterop.VirtualKeyFromKey(e.Key)).ToString(CultureInfo.InvariantCulture), out result))
                    {
                        comboBox.SelectedIndex = result - 1;
                    }
                }
            }
        }

        /// <summary>
        /// The first row may not be generated yet. GetCell then returns null and focus is left as
        /// it is.
        /// </summary>
        private void SelectFirstCell(DataGrid grid)
        {
            var rowContainer = grid.ItemContainerGenerator.ContainerFromIndex(0) as DataGridRow;
            var cell = GetCell(grid, rowContainer, 0);
            if (cell != null)
            {
                cell.Focus();
            }
        }

        /// <summary>
        /// Sends a synthetic Tab key-down through the input manager so WPF moves focus as if Tab
        /// had been pressed, then marks the original key as handled.
        /// </summary>
        private static void ProcessTabKey(InputEventArgs e)
        {
            if (Keyboard.PrimaryDevice != null && Keyboard.PrimaryDevice.ActiveSource != null)
            {
                var key = new KeyEventArgs(Keyboard.PrimaryDevice,
                    Keyboard.PrimaryDevice.ActiveSource, e.Timestamp, Key.Tab) { RoutedEvent = Keyboard.KeyDownEvent };
                InputManager.Current.ProcessInput(key);
            }

            e.Handled = true;
        }

        /// <summary>
        /// The cell is found as the parent of the column's content element. It is null when the
        /// cell info has no column or the content is not generated.
        /// </summary>
        public DataGridCell GetDataGridCell(DataGridCellInfo cellInfo)
        {
            if (cellInfo.Column == null)
            {
                return null;
            }
            var cellContent = cellInfo.Column.GetCellContent(cellInfo.Item);
            return cellContent != null ? (DataGridCell)cellContent.Parent : null;
        }

        /// <summary>
        /// If the row has no cells presenter yet, its template is applied first. A cell container
        /// that is still missing is forced by scrolling the cell into view and asking again.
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
        /// Focus on a cell starts editing and passes focus to the first control inside the cell, so
        /// typing goes straight into the editor.
        /// </summary>
        private void OnDataGridCellGotFocus(RoutedEventArgs e)
        {
            // Lookup for the source to be DataGridCell
            if (e.OriginalSource.GetType() == typeof(DataGridCell))
            {
                // Starts the Edit on the row;
                var grd = (DataGrid)e.Source;
                grd.BeginEdit(e);

                var control = GetFirstChildByType<Control>(e.OriginalSource as DataGridCell);
                if (control != null)
                {
                    control.Focus();
                }

                var currentDataGridCell = GetDataGridCell(grd.CurrentCell);

                var dataGrid = FindVisualParent<DataGrid>(currentDataGridCell);
                if (dataGrid != null)
                {
                    // With cell-based selection, the focused cell is also marked selected, so
                    // focus and selection match.
                    if (dataGrid.SelectionUnit != DataGridSelectionUnit.FullRow)
                    {
                        if (!currentDataGridCell.IsSelected)
                        {
                            currentDataGridCell.IsSelected = true;
                        }
                    }
                }
            }
            else if (e.OriginalSource.GetType() == typeof(DataGrid))
            {
                // Focus on the grid itself selects the first row and focuses its first cell.
                SelectedIndex = 0;
                var grd = (DataGrid) e.Source;
                grd.BeginEdit(e);
                var rowContainer = grd.ItemContainerGenerator.ContainerFromIndex(0) as DataGridRow;
                var cell = GetCell(grd, rowContainer, 0);
                if (cell != null)
                {
                    cell.Focus();
                }
            } 
        }

        /// <summary>
        /// Reads the page settings and sets up scaling, row types and the workflow. It must run
        /// before anything sets LengthValue, because CalculateScale uses MeasureInfoY.
        /// </summary>
        protected override void InitializeProperties()
        {
            base.InitializeProperties();

            AxisControlBarViewModel.ControlSawAxisValues = this;
            
            // Initialwert für TextEdit
            DefaultText = "0";

            AutoTrimmingVisible = SendNotificationMessageAction<bool>("GetBtnAutoTrimming");

            CuttingHeightEnable = SendNotificationMessageAction<bool>("GetCuttingHeightController");

            ScoringDepth = SendNotificationMessageAction<double>("GetScoringDepth");

            SawbladeOverhang = SendNotificationMessageAction<double>("GetSawbladeOverhang");

            SawbladeDiameter = SendNotificationMessageAction<double>("GetSawbladeDiameter"); 

            // Tischbreite holen für Skalierung
            PhysicalLength = SendNotificationMessageAction<double>("GetTableWidth");

            //Tech-Data Charge
            _currentMaterial = SendNotificationMessageAction<string>("GetCurrentMaterial");
            TechDataEnable = SendNotificationMessageAction<bool>("GetTechDatabaseStatus");
            _techDataConfigs = SendNotificationMessageAction<TechDataConfigs>("GetTechData");
            var resetTechDataToManual = SendNotificationMessageAction<bool>("GetResetTechDataToManual");
            // With the tech database on and the reset option set, the material is cleared to
            // manual input and the change is passed to settings, the tech data service and
            // "ChangeDefaultStepcut".
            if (TechDataEnable && resetTechDataToManual)
            {
                _currentMaterial = "";
                SendNotificationMessage("SetCurrentMaterial", _currentMaterial);
                TechDataService.SetCurrentMaterial(_currentMaterial);
                SendNotificationMessage("ChangeDefaultStepcut");
            }
            //Postforming
            _currentPostforming = SendNotificationMessageAction<string>("GetCurrentPostforming");
            PostformingEnable = SendNotificationMessageAction<bool>("GetPostformingStatus");
            
            var model = MeasureUnit.Type == MeasureUnitType.Metric;
            // The ruler uses millimetres or inches by measure unit and the table width as its
            // length. If no width is set, 5000 is used.
            MeasureInfoY = new MeasureInfo(model ? DisplayUnit.Millimeter : DisplayUnit.Inch,
                PhysicalLength > 0 ? PhysicalLength : 5000, 1000, model ? Division.Metric : Division.Imperial);
            SawBladeScaleX = SendNotificationMessageAction<bool>("GetSawCarriageDirectionRightLeft") ? -1 : 1;

            // The four row types offered in the grid, in this order. The digit shortcut in the key
            // handler covers 1 to 4.
            _stripTypeCollection.Add(ItemStripType.Absolute);
            _stripTypeCollection.Add(ItemStripType.AbsoluteCalculation);
            _stripTypeCollection.Add(ItemStripType.AutoMeasure);
            _stripTypeCollection.Add(ItemStripType.Cut);

            if (WorkFlowService != null)
            {
                // The workflow is initialized with a command that carries the machine values and
                // the material but no items. Items follow only in OnStartCutting.
                WorkFlowService.InitializeWorkflow(new StripeCuttingWorkflowCommand(ScoringDepth, CuttingHeightEnable,
                    SawbladeOverhang, SawbladeDiameter, _currentMaterial, false));
                WorkFlowService.TrimMeasureValueUpdate();
            }

            if (TechDataService != null)
            {
                Materials = TechDataService.GetEnabledMaterials();
            }

            if (PostformingDataService != null)
            {
                Postformings = PostformingDataService.GetEnabledPostformings();
            }
        }

        #region from DiplayViewModel

        /// <summary>
        /// Rebuilds the fixed drawing elements each time the window loads. The list is cleared
        /// first so repeated loads do not duplicate them.
        /// </summary>
        protected override void OnWindowLoaded(RoutedEventArgs e)
        {
            base.OnWindowLoaded(e);
            
            _drawingPropertiesViewModels.Clear();

            _elementItem.StrokeThickness = 0;
            _elementItem.Stroke = ColorsDefinition.Instance.BelizeHoleBrush;
            _elementItem.Background = ColorsDefinition.Instance.BelizeHoleBrush;
            _elementItem.TextBackground = ColorsDefinition.Instance.BelizeHoleBrush;
            _elementItem.Description = Phrase2String.GetString("RemainingPiece");
            _elementItem.IsSelectable = false;
            _elementItem.Left = 0;
            _elementItem.Top = 0;
            _elementItem.Width = 1;
            _elementItem.ShowText = true;

            // The remaining piece is added before the saw, giving the index 0 and 1 layout that
            // the cut code relies on.
            _drawingPropertiesViewModels.Add(_elementItem);

            _elementSaw.Name = "Saw";
            _elementSaw.StrokeThickness = 0;
            _elementSaw.StrokeSelection = new SolidColorBrush(Colors.Blue);
            _elementSaw.Background = ColorsDefinition.Instance.PomegranateBrush;
            _elementSaw.Guid = Guid.NewGuid();
            _elementSaw.ShowAnimateAdorner = true;
            _elementSaw.IsSelectable = false;

            _drawingPropertiesViewModels.Add(_elementSaw);

            // The physical position takes the canvas size in pixels. CalculateScale turns it into
            // a field of view and draws the cuts before the view receives the list.
            _drawingsViewModel.PhysicalPosition = new Rect(0, 0, _canvas.ActualWidth, _canvas.ActualHeight);
            CalculateScale();
            _drawingsViewModel.ResetNumberForDrawingType();
            _drawingsViewModel.ConfigValues.Stroke = new BrushConverter().ConvertFromString("Yellow") as Brush;
            _drawingsViewModel.ConfigValues.StrokeThickness = 1;

            _drawingsViewModel.OnViewLoaded(_canvas, _drawingPropertiesViewModels);
        }

        /// <summary>
        /// Rebuilds the cut rectangles for the block that holds the selected row. The cut count and
        /// remainder list are reset at the start, so they describe only the current drawing.
        /// </summary>
        private void UpdateItems()
        {
            NumberOfMaxCuts = 0;
            RemainderCuts.Clear();
            // Nothing can be placed before the first scaling has created a field of view.
            if (_drawingsViewModel.CurrentFOV.PhysicalRect.IsEmpty)
            {
                return;
            }
            
            if (_drawingPropertiesViewModels == null)
            {
                return;
            }
            _elementItem.Width = _drawingsViewModel.CurrentFOV.PhysicalRect.Width;

            // Old cut rectangles are removed from the end down to index 2 and unsubscribed,
            // leaving the two fixed elements in place.
            if (_drawingPropertiesViewModels.Count > 2)
            {
                for (var idx = _drawingPropertiesViewModels.Count-1; idx >= 2; idx--)
                {
                    var drawingProperties = _drawingPropertiesViewModels.ElementAt(idx);
                    drawingProperties.OnChanged -= OnChanged;
                    _drawingPropertiesViewModels.RemoveAt(idx);
                }
            }

            // With no selection, the first row is selected and the method returns without drawing
            // any cuts.
            if (SelectedIndex == -1 && StripInfoCollection.Count > 0)
            {
                SelectedIndex = 0;
                return;
            }
            var selectedItem = StripInfoCollection.FindNearestAbsoluteItem(SelectedIndex);
            if (selectedItem == null)
            {
                return;
            }
            // ist das LeftOver kurz vor Ende des CutMode-Ablaufes positiv oder negativ?
            LeftOverCalculateValue = Math.Round(StripInfoCollection.CalculateLeftOver(selectedItem, false), MeasureUnit.ADP);
            // An AutoMeasure block's length is calculated by the collection; the other block types
            // use the stored length.
            var itemLength = selectedItem.Type == ItemStripType.AutoMeasure ? StripInfoCollection.CalculateLength(selectedItem) : selectedItem.Length;
            
            // Walks the rows after the block head until the next root row (Absolute,
            // AbsoluteCalculation or AutoMeasure) and skips disabled rows.
            for (var idx = StripInfoCollection.IndexOf(selectedItem) + 1; idx < StripInfoCollection.Count; idx++)
            {
                var item = StripInfoCollection[idx];
                if (item.Type == ItemStripType.Absolute || item.Type == ItemStripType.AbsoluteCalculation || item.Type == ItemStripType.AutoMeasure)
                {
                    break;
                }
                if (item.IsEnable)
                {
                    if (item.Count > 0)
                    {
                        for (var counter = 0; counter < item.Count; counter++)
                        {
                            // Each piece uses up its length, plus the blade width for Cut rows,
                            // and values are rounded to 2 decimals. For example, a 1000 block with
                            // a 4 blade and a Cut row of 300 × 2 leaves 696 and then 392.
                            var value = Math.Round(item.Length + (item.Type == ItemStripType.Cut ? _sawBladeWidth : 0), 2);
                            itemLength -= value;
                            itemLength = Math.Round(itemLength, 2);

                            if (item.Type == ItemStripType.Cut)
                            {
                                NumberOfMaxCuts++;
                                // The piece is drawn above the remaining length: at 696 + 4 = 700
                                // with height 300, so it spans 700 to 1000 in the example.
                                var drawingPropertiesViewModel = new DrawingPropertiesViewModel(EnumUtil.GetDescription(ItemType.Line), new Rect(0, itemLength + _sawBladeWidth,
                                    _drawingsViewModel.CurrentFOV.PhysicalRect.Width, item.Length));
                                _drawingsViewModel.GetConfigValues(drawingPropertiesViewModel);
                                drawingPropertiesViewModel.Description = EnumUtil.GetDescription(item.Type);
                                // The rectangle is named with its row index so selection can map
                                // between rectangle and row.
                                drawingPropertiesViewModel.Name = StripInfoCollection.IndexOf(item).ToString(CultureInfo.CurrentCulture);
                                drawingPropertiesViewModel.StrokeThickness = 1;
                                drawingPropertiesViewModel.Stroke = ColorsDefinition.Instance.BlackBrush;
                                drawingPropertiesViewModel.Background = ColorsDefinition.Instance.SunflowerBrush;
                                // A remaining length below RemainderCutValue is recorded and
                                // labelled as a remainder cut. Below minus the blade width, the
                                // rectangle turns red.
                                if (itemLength < RemainderCutValue)
                                {
                                    RemainderCuts.Add(itemLength);
                                    drawingPropertiesViewModel.Description = Phrase2String.GetString("RemainderCutActiv");
                                    drawingPropertiesViewModel.ShowText = true;
                                }
                                if (itemLength < -_sawBladeWidth)
                                {
                                    drawingPropertiesViewModel.Background = ColorsDefinition.Instance.PomegranateBrush;
                                }
                                drawingPropertiesViewModel.Guid = Guid.NewGuid();
                                drawingPropertiesViewModel.IsSelectable = true;
                                drawingPropertiesViewModel.OnChanged += OnChanged;

                                _drawingPropertiesViewModels.Add(drawingPropertiesViewModel);
                            }
                        }
                    }
                }
            }
            // The blade is redrawn at the current axis value after the rebuild.
            SetSawPosition(CurrentValue);
        }

        #endregion

        /// <summary>
        /// Only a rectangle becoming selected matters. Its Name is parsed back to a row index, and
        /// a name that does not parse gives 0.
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
                        int result;
                        int.TryParse(item.Name, NumberStyles.Integer, CultureInfo.CurrentCulture, out result);
                        SelectedIndex = result;
                    }
                }
            }
        }

        /// <summary>
        /// Maps workflow variables onto page properties. Every registration here must have a
        /// matching entry in UnregisterWorkflowPropertyChanged.
        /// </summary>
        protected override void RegisterWorkflowPropertyChanged()
        {
            base.RegisterWorkflowPropertyChanged();
            if (WorkFlowService != null)
            {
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
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.RemainderCut, OnRemainderCutChanged);
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.LoadingUnloadedIsEmpty, OnLoadingUnloadedIsEmptyChanged);
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.LoadingIsLoaded, OnLoadingIsLoadedChanged);
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.LoadingPlatePutDown, OnLoadingPlatePutDownChanged);
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.LoadingPreventDataTransmission, OnLoadingPreventDataTransmission);
            }
        }

        #region Messaging

        protected override void RegisterMessages()
        {
            base.RegisterMessages();
            MessengerInstance.Register<NotificationMessage<BaseItem>>(this, OnMessageFromWorkflow);
        }

        /// <summary>
        /// Also detaches the two collection handlers attached in the constructor, so the page stops
        /// reacting to list changes.
        /// </summary>
        protected override void UnregisterMessages()
        {
            MessengerInstance.Unregister<NotificationMessage<BaseItem>>(this, OnMessageFromWorkflow);
            StripInfoCollection.Modified -= OnCollectionModifiedChanged;
            SelectedItems.CollectionChanged -= OnCollectionChangedSelectedItems;
            base.UnregisterMessages();
        }

        #endregion

        #region Workflow changed setzen

        private void OnRemainderCutChanged(object target,
            DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
        {
            RemainderCutActive = args.NewValue;
        }

        private void OnLoadingPlatePutDownChanged(WorkFlowViewModel target,
            DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
        {
            LoadingPlatePutDown = args.NewValue;
        }

        private void OnLoadingIsLoadedChanged(WorkFlowViewModel target,
            DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
        {
            LoadingIsLoaded = args.NewValue;
        }

        private void OnLoadingUnloadedIsEmptyChanged(WorkFlowViewModel target,
            DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
        {
            LoadingUnloadedIsEmpty = args.NewValue;
        }

        private void OnLoadingPreventDataTransmission(WorkFlowViewModel target,
            DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
        {
            // Feeding is allowed only while the workflow does not block data transmission.
            FeedEnable = !args.NewValue;
        }

        /// <summary>
        /// Backing field of FeedType. OnLoadingType writes it directly, so no change notice is
        /// raised for that path.
        /// </summary>
        FeedType _feedType;
        private void OnLoadingType(WorkFlowViewModel target,
            DynamicPropertyChangedParams<WorkFlowViewModel, Int16> args)
        {
            _feedType = (FeedType)args.NewValue;
            var feedInfo = Service.Interface.FeedInfo.GetInfo(_feedType);
            SendOutputMessage("Beschickung Art: [{0}]".FormatWith(feedInfo));
            Loggers.GetLoggerFor(typeof(StripProgPageViewModel)).Info.Write("Beschickung Art: [{0}]".FormatWith(feedInfo));
        }

        private void OnMessageFromWorkflow(NotificationMessage<BaseItem> msg)
        {
            // Incomplete messages are logged and dropped.
            if (msg == null || msg.Notification == null || msg.Content == null)
            {
                Loggers.GetLoggerFor(typeof(StripProgPageViewModel)).Error.Write("{0}: {1}".FormatWith("NotifyUiWorkflow", "msg == null || msg.Notification == null || msg.Content == null"));
                return;
            }
            if (msg.Notification == "NotifyUiWorkflow")
            {
                // The drawing is updated first, then Sync is set, so whoever waits on the handle
                // continues only after the page has shown the step.
                UpdateItems(msg.Content);
                if (msg.Content.Sync != null && !msg.Content.Sync.SafeWaitHandle.IsClosed)
                {
                    Loggers.GetLoggerFor(typeof(StripProgPageViewModel)).Info.Write("UI Sync {0}: {1}".FormatWith("NotifyUiWorkflow", msg.Content.CutMode));
                    try
                    {
                        // The handle can be disposed between the IsClosed check and Set. That
                        // exception is logged instead of being thrown.
                        msg.Content.Sync.Set();
                    }
                    catch (ObjectDisposedException ex)
                    {
                        Loggers.GetLoggerFor(typeof(StripProgPageViewModel)).Error.Write("{0}: {1} {2}".FormatWith("NotifyUiWorkflow", msg.Notification, ex));
                    }
                }
            }
        }

        /// <summary>
        /// Maps a reported workflow item to its cut rectangle. A SelectItem report instead moves
        /// the grid selection to the row stored in its Tag.
        /// </summary>
        private void UpdateItems(BaseItem item)
        {
            if (item == null)
            {
                return;
            }
            var offset = _items.IndexOf(item);
            var rootItem = _items.FindPrevNearestRootItem(item);
            if (item.CutMode == CutMode.SelectItem && rootItem != null)
            {
                var selectIndex = _stripInfoCollection.IndexOf(item.Tag as StripInfo);
                SelectedIndex = selectIndex;
                NumberOfCuts = 0;
                return;
            }
            // The offset is counted from the root item, so the first item after the root gives 2,
            // the first cut index. For example, root at 3 and item at 5 give 5 - 3 + 1 = 3, the
            // second cut rectangle.
            var rootOffset = rootItem != null ? _items.IndexOf(rootItem) : 0;
            offset = offset - rootOffset + 1;
            // An item missing from the list gives IndexOf -1; with no root (0) the offset is 0,
            // and the first row is selected.
            if (offset == 0)
            {
                SelectedIndex = 0;
                return;
            }
            if (offset > 0 && offset < _drawingPropertiesViewModels.Count && (item is CutItem))
            {
                var drawingItem = _drawingPropertiesViewModels[offset];
                // Only the Started mode keeps a rectangle highlighted. Cutting counts the cut,
                // turns it green and ends an active remainder cut display.
                drawingItem.IsSelected = item.CutMode == CutMode.Started;
                if (item.CutMode == CutMode.Cutting)
                {
                    NumberOfCuts++;
                    drawingItem.Background = ColorsDefinition.Instance.EmeraldBrush;
                    if (RemainderCutActive)
                    {
                        RemainderCutActive = false;
                    }
                }
            }
        }

        /// <summary>
        /// Clears the marks of a previous run before a new one starts. Rectangles labelled as
        /// remainder cuts go back to red and all others to yellow.
        /// </summary>
        private void ResetItems()
        {
            NumberOfCuts = 0;
            var remainderCutActiv = Phrase2String.GetString("RemainderCutActiv"); 
            for (var idx = 2; idx < _drawingPropertiesViewModels.Count; idx++)
            {
                var item = _drawingPropertiesViewModels[idx];
                if (item != null)
                {
                    item.IsSelected = false;

                    // Remainder cuts are recognized by comparing against the same localized phrase
                    // that UpdateItems wrote into Description.
                    if (item.Description != remainderCutActiv)
                    {
                        item.Background = ColorsDefinition.Instance.SunflowerBrush;
                    }
                    else
                    {
                        item.Background = ColorsDefinition.Instance.PomegranateBrush;
                    }
                }
            }
        }

        #endregion

        protected override void OnStartCutting()
        {
            // A second start is ignored while a workflow is running.
            if (WorkFlowService.WorkflowInProcess())
            {
                return;
            }

            //Prüfen zu wenig Restware vorhanden, Abbruch
            if (CheckValidCuts())
            {
                // When the checks block, the start flag is reset so the start control does not
                // stay active.
                StartCuttingActive = false;
                return;
            }

            var startItem = StripInfoCollection.FindNearestAbsoluteItem(SelectedIndex);
            int rootItemIndex;
            // The list is converted from the head of the selected block. The root index returned
            // with it goes into the command, and _items is kept for mapping progress reports.
            _items = StripInfoCollection.ConvertTo(startItem, out rootItemIndex);
            ResetItems();

            // A material is passed only when the tech database is in use; otherwise it is null.
            var material = _techDataEnable ? _currentMaterial : null;
            var stripCmd = new StripeCuttingWorkflowCommand(rootItemIndex, _items, _sawBladeWidth, ScoringDepth,
                CuttingHeightEnable, SawbladeOverhang, SawbladeDiameter, WorkflowBaseVars.StartCutting,
                EndType.Warehouse,material, false);
            WorkFlowService.ExecuteWorkflow(stripCmd);
        }

        protected override void OnCurrentValueChanged()
        {
            SetSawPosition(CurrentValue);
        }

        protected override void Terminate()
        {
            if (_axisControlBarViewModel != null)
            {
                _axisControlBarViewModel.Cleanup();
            }
            if (WorkFlowService != null)
            {
                WorkFlowService.PageChanged();
            }
            base.Terminate();
        }

        /// <summary>
        /// Guards page changes while the list is modified. Without a message service the change is
        /// refused.
        /// </summary>
        protected override bool OnCanChanged()
        {
            if (Modified)
            {
                if (MessageBoxService == null)
                {
                    return false;
                }
                switch (MessageBoxService.ShowMessageDialog(new MessageDialogInfo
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
                        // The save may be cancelled in its dialog. Modified then stays true, and
                        // the page change is refused.
                        OnCommandSaveFile();
                        return !Modified;
                    case MessageDialogResult.Cancel:
                        // abbrechen
                        return false;
                    case MessageDialogResult.Decline:
                        // Seite wechseln
                        return true;
                    default:
                        return false;
                }
            }
            return true;
        }

        #region handler

        /// <summary>
        /// TrimMeasure
        /// </summary>
        private void OnCommandAutoTrimming()
        {
            if (WorkFlowService != null)
            {
                WorkFlowService.SetTrimMeasure();
            }
        }

        /// <summary>
        /// The open dialog starts in the directory of the current list file. The chosen path is
        /// stored through "SetStripProgListFilePathName" before loading.
        /// </summary>
        private void OnCommandOpenFile()
        {
            if (FileDialogService != null)
            {
                var filepath = FileInfoProvider.Directory.FullName;
                var filename = FileDialogService.GetNameOfFileToOpen(Phrase2String.GetString(ListFileFilter),
                    filepath);

                if (string.IsNullOrEmpty(filename))
                {
                    return;
                }

                FileInfoProvider.Init(filename);

                SendNotificationMessage("SetStripProgListFilePathName",
                    filename);

                LoadStripProgListFile(filename);
                SetPageHeader();
            }
        }

        /// <summary>
        /// With an empty path, the handler loads from the FileInfo it already has. FilePathName
        /// still takes the given argument.
        /// </summary>
        private void LoadStripProgListFile(string filePathName)
        {
            if (!string.IsNullOrEmpty(filePathName))
            {
                FileInfoProvider.Init(filePathName);
                _stripInfosFile.FileInfo = FileInfoProvider.FileExists();
            }

            var stripInfoFile = _stripInfosFile.Load();
            GetFileInfos(stripInfoFile);

            // Set the newly loaded file
            FilePathName = filePathName;

            // After loading, the first row is selected and the display is set up from the first
            // start item.
            SelectedIndex = 0;
            UpdateDisplay(StripInfoCollection.GetStartItem(0));
        }

        /// <summary>
        /// The layout from the label file becomes the ThermalLabel used for printing.
        /// </summary>
        private void LoadStripProgSettingsLabelFile(string filePathName)
        {
            if (!string.IsNullOrEmpty(filePathName))
            {
                FileLabelProvider.Init(filePathName);
                _labelPrinterFile.FileInfo = FileLabelProvider.FileExists();
            }

            var labelPrintInfoFile = _labelPrinterFile.Load();
            
            ThermalLabel = labelPrintInfoFile.FileContent.ThermalLabel;
            // Without a path, the provider follows the file name the handler reports, so
            // LabelFileName is still filled.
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
        /// Suggests the current file name and the list extension. Cancelling leaves everything
        /// unchanged.
        /// </summary>
        private void OnCommandSaveFile()
        {
            if (FileDialogService != null)
            {
                var filepath = FileInfoProvider.Directory.FullName;
                var filename = FileDialogService.GetNameOfFileToSave(
                    Phrase2String.GetString(ListFileFilter),
                    filepath, _stripInfosFile.FileInfo.Name, ListFileExtension);

                if (string.IsNullOrEmpty(filename))
                {
                    return;
                }

                SendNotificationMessage("SetStripProgListFilePathName", filename);
                SaveStripProgListFile(filename);
                SetPageHeader();

            }
        }

        /// <summary>
        /// Modified is cleared first, then a new file object is filled from the page and written.
        /// The provider then follows the saved file for the header.
        /// </summary>
        private void SaveStripProgListFile(string filename)
        {
            Modified = false;

            FilePathName = filename;

            _stripInfosFile.FileInfo = new FileInfo(filename);
            var stripInfoFile = new StripInfoFile();
            SetFileInfos(stripInfoFile);
            _stripInfosFile.Save(stripInfoFile);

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
                var filepath = FileLabelProvider.Directory.FullName;
                var filename =
                    LabelSetupDialogService.GetNameOfFileToOpen(
                        Phrase2String.GetString(LabelPrinterFileFilter), filepath);

                if (string.IsNullOrEmpty(filename))
                {
                    return;
                }

                FileLabelProvider.Init(filename);

                SendNotificationMessage("SetStripProgSettingsLabelFilePathName",
                    filename);

                LoadStripProgSettingsLabelFile(filename);
                SetPageHeader();
            }
        }

        private bool CanExecuteCommandSelectLabelFile()
        {
            return true;
        }

        /// <summary>
        /// Only Cut rows become labels, each with its length, count, unit and the row as tag. The
        /// selection dialog can change them before printing.
        /// </summary>
        private void OnCommandPrintLabel()
        {
            var printSelectionParam = new PrintSelectionParam();
            var elements = new ElementCollection();
            foreach (var item in SelectedItems)
            {
                if (item.Type != ItemStripType.Cut)
                {
                    continue;
                }

                var componentInfo = new ComponentInfo(item.Length, 0)
                {
                    Unit = MeasureUnit.Abbreviation,
                    Count = item.Count,
                    Tag = item
                };
                elements.Add(componentInfo);
            }

            printSelectionParam.Elements = elements;
            if (PrintSelectionDialogService.OpenDialog(printSelectionParam))
            {
                _printerParam.Test = PrintingTest;
                PrintComponent(_printerParam, printSelectionParam.Elements);
            }
        }

        /// <summary>
        /// Each enabled component is repeated Count times, one label each; for example, a count of
        /// 3 gives three entries. An empty result prints nothing.
        /// </summary>
        private void PrintComponent(PrintJobSetupParam param, IEnumerable<ComponentInfo> col)
        {
            if (!CanExecuteCommandPrintLabel())
            {
                return;
            }
            var elements = new Collection<ComponentInfo>();
            foreach (var item in col)
            {
                if (!item.IsEnable)
                {
                    continue;
                }
                for (var i = 0; i < item.Count; i++)
                {
                    elements.Add(item);
                }
            }
            if (!elements.Any())
            {
                return;
            }

            if (LabelToFileEnable)
            {
                // File output uses the strip list file's name when it exists, and an empty name
                // otherwise.
                var fileLabelName = FileInfoProvider.Exists ? FileInfoProvider.Name : "";
                PrintDataService.PrintToFile(elements, _fileToPrintPathName, param.Test, Phrase2String.GetString("StripProgPage"), fileLabelName);
            }
            else
            {
                // The label layout is bound to the list of components and printed with one copy
                // per entry.
                ThermalLabel.DataSource = elements;
                PrintDataService.PrintLabel(ThermalLabel, param.PrinterSettings, 1, param.PrintOrientation);
            }
        }

        private bool CanExecuteCommandPrintLabel()
        {
            // && binds before ||, so printing needs selected Cut rows, the printer flag, and
            // either a named label file with printer output or file output.
            return CheckSelectedItems() && Printer && (!string.IsNullOrEmpty(LabelFileName) && LabelToPrintEnable || LabelToFileEnable);
        }

        private bool CheckSelectedItems()
        {
            var result = false;
            if (SelectedItems.Count > 0)
            {
                if (SelectedItems.Any(selectedItem => selectedItem.Type == ItemStripType.Cut))
                {
                    result = true;
                }
            }
            return result;
        }
        private bool CanExecuteCommandInsertItem()
        {
            // Exactly one row must be selected, and it must not be the first row.
            return SelectedItems.All(selectedItem => selectedItem != StripInfoCollection.First()) && SelectedItems.Count == 1;
        }

        private void OnCommandInsertItem()
        {
            var selectedindex = SelectedIndex;
            // The index is saved and set again after the insert, so the selection stays on the
            // same position.
            StripInfoCollection.InsertItem(SelectedIndex);
            SelectedIndex = selectedindex;

            Modified = true;
        }

        private void OnAddItem()
        {
            // Enter only adds a row when the current cell is on the last row. The new row is an
            // enabled Cut row with length 0 and count 1.
            if (SelectedCell.Item == StripInfoCollection.Last())
            {
                var stripInfo = new StripInfo(ItemStripType.Cut, 0, 1, true);
                StripInfoCollection.Add(stripInfo);
                Modified = true;

                var index = StripInfoCollection.IndexOf(stripInfo);
                SelectedIndex = index;

                // Focus moves one cell to the right of the current cell, into the new row's
                // editing flow.
                GetDataGridCell(SelectedCell).MoveFocus(new TraversalRequest(FocusNavigationDirection.Right));

                UpdateDisplay(SelectedItems.First());
                
            }
        }

        private void OnRecalculateItems()
        {
            if (MessageBoxService == null)
            {
                return;
            }

            // Recalculation is offered, not forced. Only a yes answer changes the rows and marks
            // the list modified.
            if (MessageBoxService.ShowMessageDialog(new MessageDialogInfo
                                        {
                                            Title = Phrase2String.GetString("RecalculateTitle"),
                                            Text = Phrase2String.GetString("RecalculateDetail"),
                                            Icon = MessageBoxImage.Information,
                                            AcceptButton = Phrase2String.GetString("ButtonYes"),
                                            CancelButton = Phrase2String.GetString("ButtonNo"),
                                            DefaultResult = MessageDialogResult.Accept
                                        }) == MessageDialogResult.Accept)
            {
                StripInfoCollection.RecalculateItems(_sawBladeWidth, _trimMeasureValue, _trimMeasureBackValue, -1);
                Modified = true;
            }
        }

        private void OnCommandDeleteItems()
        {
            // This handler gets its message box from ApplicationServices, not from the imported
            // MessageBoxService.
            var messageService = ApplicationServices.GetService<IMessageBoxService>();
            if (messageService == null)
            {
                return;
            }
            if (messageService.ShowMessageDialog(new MessageDialogInfo
                                                 {
                                                     Title = Phrase2String.GetString("ResetInputTitle"),
                                                     Text = Phrase2String.GetString("ResetInputDetail"),
                                                     Icon = MessageBoxImage.Warning,
                                                     AcceptButton = Phrase2String.GetString("ButtonYes"),
                                                     CancelButton = Phrase2String.GetString("ButtonNo"),
                                                     DefaultResult = MessageDialogResult.Cancel
                                                 }) == MessageDialogResult.Accept)
            {
                // The first sorted entry is read before the rows are removed. The selection then
                // goes to its Key minus one, for example Key 4 gives index 3.
                var sortedSelectedItem = StripInfoCollection.GetSortedSelectedItems(SelectedItems).First();
                StripInfoCollection.RemoveItems(SelectedItems);
                SelectedIndex = sortedSelectedItem.Key - 1;
                UpdateDisplay(SelectedItems.First());
                Modified = true;
            }
        }

        private bool CanExecuteCommandDeleteItems()
        {
            // The first row can never be deleted, so every list keeps its head row.
            return SelectedItems.All(selectedItem => selectedItem != StripInfoCollection.First()) && SelectedItems.Count > 0;
        }

        private void OnCommandDeleteAllItems()
        {
            var messageService = ApplicationServices.GetService<IMessageBoxService>();
            if (messageService == null)
            {
                return;
            }
            if (messageService.ShowMessageDialog(new MessageDialogInfo
                                                 {
                                                     Title = Phrase2String.GetString("ResetInputTitle"),
                                                     Text = Phrase2String.GetString("ResetInputDetail"),
                                                     Icon = MessageBoxImage.Warning,
                                                     AcceptButton = Phrase2String.GetString("ButtonYes"),
                                                     CancelButton = Phrase2String.GetString("ButtonNo"),
                                                     DefaultResult = MessageDialogResult.Cancel
                                                 }) == MessageDialogResult.Accept)
            {
                StripInfoCollection.Clear();
                // The list is replaced by a single enabled Absolute row with length .5 and count
                // 1.
                StripInfoCollection.Add(new StripInfo(ItemStripType.Absolute, .5, 1, true));
                SelectedIndex = 0;
                Modified = true;
            }
        }

        private bool CanExecuteCommandDeleteAllItems()
        {
            return StripInfoCollection.Count > 0;
        }

        private bool CanExecuteCommandCopyItems()
        {
            return SelectedItems.Count != 0;
        }

        private void OnCommandCopyItems()
        {
            var item = SelectedItems.First();
            if (item == null)
            {
                return;
            }
            if (SelectedItems.Count > 0)
            {
                // The selected rows are inserted CopyCount times. The count is then reset to 1 for
                // the next copy.
                StripInfoCollection.InsertItems(SelectedItems, item, CopyCount);
            }
            CopyCount = 1;
            UpdateDisplay(item);
            Modified = true;
        }

        /// <summary>
        /// For an Absolute block, redrawing is enough. For other block types, left over and length
        /// are recomputed from the block first, and the scaling then redraws.
        /// </summary>
        private void UpdateDisplay(StripInfo item)
        {
            if (item == null)
            {
                return;
            }
            var absoluteItem = StripInfoCollection.FindNearestAbsoluteItem(item);
            if (absoluteItem.Type == ItemStripType.Absolute)
            {
                UpdateItems();
                return;
            }
            LeftOverCalculateValue = Math.Round(StripInfoCollection.CalculateLeftOver(absoluteItem, false), MeasureUnit.ADP);
            LengthValue = absoluteItem.Length;
            CalculateScale();
        }

        private bool CanExecuteCommandFillItems()
        {
            var result = false;
            // Filling needs selected rows that are not root rows, inside an Absolute block where
            // at least one more piece still fits.
            if (SelectedItems.All(selectedItem => !selectedItem.IsRootType()) && SelectedItems.Count != 0)
            {
                var absoluteItemIndex = StripInfoCollection.FindNearestAbsoluteItem(SelectedItems.First());
                result = absoluteItemIndex != null
                         && (absoluteItemIndex.Type == ItemStripType.Absolute && StripInfoCollection.CalculateCountOfLeftOvers(SelectedItems, absoluteItemIndex) > 0);
            }
            return result;
        }

        private void OnCommandFillItems()
        {
            var firstSelectedItem = SelectedItems.First();

            if (firstSelectedItem == null)
            {
                return;
            }

            var absoluteItem = StripInfoCollection.FindNearestAbsoluteItem(firstSelectedItem);
            // With several rows selected, they are inserted again. With one row, its count grows
            // by the number of pieces that still fit; for example, 2 plus 3 that fit gives 5.
            if (SelectedItems.Count > 1)
            {
                StripInfoCollection.InsertItems(SelectedItems, firstSelectedItem);
            }
            else if(absoluteItem != null && absoluteItem.Type == ItemStripType.Absolute)
            {
                var countOfItems = StripInfoCollection.CalculateCountOfLeftOvers(SelectedItems, absoluteItem);
                firstSelectedItem.Count += countOfItems;
            }
            if (absoluteItem != null)
            {
                // Selecting the block head refreshes the length and trim state before the redraw.
                SelectedRow = absoluteItem;
            }
            UpdateItems();
            Modified = true;
        }

        private void OnCommandDownItem()
        {
            // The row is captured before the move and selected again afterwards, so the selection
            // follows it.
            var selectedItem = SelectedRow;
            StripInfoCollection.Down(SelectedRow);
            SelectedRow = selectedItem;
            Modified = true;
            UpdateItems();
        }

        private bool CanExecuteCommandDownItem()
        {
            // Moving down needs a single selected row that is neither the first nor the last.
            var isAbsoluteField = SelectedItems.Count == 1 && StripInfoCollection.First() != SelectedRow;

            return isAbsoluteField && SelectedRow != StripInfoCollection.Last();
        }

        private void OnCommandUpItem()
        {
            var selectedItem = SelectedRow;
            StripInfoCollection.Up(SelectedRow);
            SelectedRow = selectedItem;
            Modified = true;
            UpdateItems();
        }

        private bool CanExecuteCommandUpItem()
        {
            var isAbsoluteField = SelectedItems.Count == 1 && StripInfoCollection.First() != SelectedRow;

            // Row 0 is the fixed head, so the row at index 1 cannot move further up.
            return isAbsoluteField && StripInfoCollection.Count > 1 && SelectedRow != StripInfoCollection[1];
        }

        /// <summary>
        /// The menu always starts with a manual-input entry whose code is empty; it is checked when
        /// no material is set. Materials are listed only when the tech database is on, and the
        /// current one is checked.
        /// </summary>
        private void OnCommandContextMenuOpeningTechData()
        {
            ContextMenuTechDatas.Clear();

            var emptyMenu = new MenuItemViewModel(Phrase2String.GetString("ManualInput"),
                CommandSelectCurrentTechData, "", string.IsNullOrEmpty(_currentMaterial), null, null, 16);
            ContextMenuTechDatas.Add(emptyMenu);

            var style = Application.Current.FindResource("TechDataToolTipStyle") as Style;
            if (_techDataEnable)
            {
                foreach (var material in Materials)
                {
                    ContextMenuTechDatas.Add(new MenuItemViewModel(material.MaterialGroup,
                        CommandSelectCurrentTechData, material.MaterialGroup, _currentMaterial == material.MaterialGroup,
                        new Controls.Controls.TechDataToolTip
                        {
                            Style = style,
                            Material = material,
                            MeasureUnit = MeasureUnit,
                            DataContext = TechDataConfigs
                        }, null, 16));
                }
            }
        }

        private void OnCommandSelectCurrentTechData(object materialCode)
        {
            // The empty code from the manual entry clears the material. The choice is always
            // stored, but the service, workflow and header update only with tech data enabled.
            _currentMaterial = materialCode as string;
            SendNotificationMessage("SetCurrentMaterial", _currentMaterial);

            //Settings 
            if (_techDataEnable)
            {
                TechDataService.SetCurrentMaterial(_currentMaterial);
                var material = TechDataService.GetMaterial(_currentMaterial);

                // die aktuelle Siebischt an den Workflow schicken

                if (WorkFlowService != null)
                {
                    WorkFlowService.UpdateTechData(material);
                }

                SetPageHeader();
            }
        }

        /// <summary>
        /// Built the same way as the tech data menu: a manual entry first, then the postforming
        /// entries when postforming is enabled.
        /// </summary>
        private void OnCommandContextMenuOpeningPostforming()
        {
            ContextMenuPostforming.Clear();

            var emptyMenu = new MenuItemViewModel(Phrase2String.GetString("ManualInput"),
                CommandSelectCurrentPostforming, "", string.IsNullOrEmpty(_currentPostforming), null, null, 16);
            ContextMenuPostforming.Add(emptyMenu);

            if (_postformingEnable)
            {
                var style = Application.Current.FindResource("PostformingDataToolTipStyle") as Style;
                foreach (var postforming in Postformings)
                {
                        ContextMenuPostforming.Add(new MenuItemViewModel(postforming.Description,
                            CommandSelectCurrentPostforming, postforming.Description, _currentPostforming == postforming.Description,
                            new Controls.Controls.PostformingDataToolTip
                            {
                                Style = style,
                                Postforming = postforming,
                                MeasureUnit = MeasureUnit,
                            }, null, 16));
                }
            }
        }

        private void OnCommandSelectCurrentPostforming(object data)
        {
            _currentPostforming = data as string;
            SendNotificationMessage("SetCurrentPostforming", _currentPostforming);

            //Settings 
            if (_postformingEnable)
            {
                PostformingDataService.SetCurrentPostforming(_currentPostforming);
                // Only carriage speed and popup measure from the found entry are sent to the
                // workflow. If the lookup fails, nothing is sent.
                var postforming = PostformingDataService.GetPostforming(_currentPostforming, 0);

                // die aktuelle Siebisch an den Workflow schicken
                if (WorkFlowService != null && postforming != null)
                {
                    var settings = new PostformingDataSettings(postforming.SawCarriageSpeed, postforming.PopupMeasure);
                    WorkFlowService.UpdatePostformingData(settings);
                }

                SetPageHeader();
            }
        }

        /// <summary>
        /// Warehouse feed and vacuum feed share one dialog and differ only in the flag.
        /// </summary>
        private void OnCommandWarehouseFeed()
        {

            DoVacuumFeed(true);

        }

        private void OnCommandVacuumFeed()
        {
            DoVacuumFeed(false);
        }

        private void DoVacuumFeed(bool useForWarehouse)
        {
            var param = SendNotificationMessageAction<FeedSettings>("GetFeedSettings");

            // Starts from the stored feed settings. The dialog edits a copy, and the values are
            // written back and stored only when it is confirmed.
            var vacuumFeedParam = new VacuumFeedParam
            {
                FeedType = FeedType.VacuumFeed,
                Width = param.Width,
                Length = param.Length,
                NumberOfPlates = param.NumberOfPlates,
                Thickness = param.Thickness,
                UseForWarehouse = useForWarehouse
            };

            if (VacuumFeedDialogService.OpenDialog(vacuumFeedParam))
            {
                param.Width = vacuumFeedParam.Width;
                param.Length = vacuumFeedParam.Length;
                param.NumberOfPlates = vacuumFeedParam.NumberOfPlates;
                param.Thickness = vacuumFeedParam.Thickness;
                // save settings
                SendNotificationMessage("SetFeedSettings", param);

                if (WorkFlowService != null)
                {
                    // The warehouse path passes the thickness on to the workflow, while the vacuum
                    // path passes 0 in that place.
                    if (useForWarehouse)
                    {
                        WorkFlowService.WarehouseFeedSetParam(param.Width, param.Length, param.NumberOfPlates, param.Thickness);
                        WorkFlowService.WarehouseFeedStart(true);
                    }
                    else
                    {
                        WorkFlowService.VacuumFeedSetParam(param.Width, param.Length, param.NumberOfPlates, 0);
                        WorkFlowService.VacuumFeedStart(true);
                    }
                }
            }
        }

        /// <summary>
        /// Lifting table settings are edited and stored the same way, then only passed to the
        /// workflow; no feed start is sent here.
        /// </summary>
        private void OnCommandLiftingTableFeed()
        {
            var param = SendNotificationMessageAction<FeedSettings>("GetFeedSettings");

            var pickerParam = new LiftingTableParam
            {
                Width = param.Width,
                Length = param.Length,
                LiftingHeight = param.Height,
                Thickness = param.Thickness,
                NumberOfPlates = param.NumberOfPlates

            };

            if (LiftingTableDialogService.OpenDialog(pickerParam))
            {
                param.Width = pickerParam.Width;
                param.Length = pickerParam.Length;
                param.Height = pickerParam.LiftingHeight;
                param.Thickness = pickerParam.Thickness;
                param.NumberOfPlates = pickerParam.NumberOfPlates;

                // save settings
                SendNotificationMessage("SetFeedSettings", param);

                if (WorkFlowService != null)
                {
                    WorkFlowService.LiftingTableSetParam(param.Height, param.Width, param.Length, param.Thickness);
                }
            }
        }

        private void OnCommandManuelFeed()
        {
            var param = SendNotificationMessageAction<FeedSettings>("GetFeedSettings");

            // Manual feed reuses the lifting table dialog with the manual flag and passes 0 as
            // thickness to the workflow.
            var manuelParam = new LiftingTableParam
            {
                Width = param.Width,
                Length = param.Length,
                LiftingHeight = param.Height,
                Thickness = param.Thickness,
                NumberOfPlates = param.NumberOfPlates,
                UseForManuelFeed = true

            };

            if (LiftingTableDialogService.OpenDialog(manuelParam))
            {
                param.Width = manuelParam.Width;
                param.Length = manuelParam.Length;
                param.Height = manuelParam.LiftingHeight;
                param.Thickness = manuelParam.Thickness;
                param.NumberOfPlates = manuelParam.NumberOfPlates;

                // save settings
                SendNotificationMessage("SetFeedSettings", param);

                if (WorkFlowService != null)
                {
                    WorkFlowService.LiftingTableSetParam(param.Height, param.Width, param.Length, 0);
                }
            }
        }

        /// <summary>
        /// Multi feed only shows a warning that names the current feed type.
        /// </summary>
        private void OnCommandMultiFeed()
        {
            if (MessageBoxService != null)
            {
                var title = Phrase2String.GetString("MultiFeedPage");
                MessageBoxService.ShowMessageDialog(new MessageDialogInfo
                {
                    Title = title,
                    Text = Phrase2String.GetString("MultiFeedTypeError").FormatWith(Phrase2String.GetString(EnumUtil.GetDescription(FeedType))),
                    Icon = MessageBoxImage.Warning,
                    AcceptButton = Phrase2String.GetString("ButtonOK"),
                    DefaultResult = MessageDialogResult.Accept
                });
            }
        }

        #endregion

        #region Convert StripInfoFile

        private void GetFileInfos(StripInfoFile stripInfoFile)
        {
            // A file without rows still yields one default row, so the grid always has a head row.
            StripInfoCollection.CopyFrom(stripInfoFile.FileContent.StripInfoCollection);
            if (StripInfoCollection.Count == 0)
            {
                StripInfoCollection.Add(new StripInfo());
            }
            // The setter recalculates and marks the list modified. Modified is cleared right
            // after, so a freshly loaded file counts as unchanged.
            TrimMeasureBackValue = stripInfoFile.FileContent.TrimMeasureBackValue;
            Modified = false;

            // Beim Laden neu Parameter gegenprüfen
            if (!stripInfoFile.FileContent.TrimMeasureValue.Equals(_trimMeasureValue) || !stripInfoFile.FileContent.Distance.Equals(_sawBladeWidth))
            {
                if (!stripInfoFile.FileContent.Distance.Equals(0) && StripInfoCollection.FindFirstItemTypeOf(new[] { ItemStripType.AbsoluteCalculation, ItemStripType.AutoMeasure }, 0) != null)
                {
                    OnRecalculateItems();
                }
            }
            // The collection then works with the current machine values, whatever the file stored.
            StripInfoCollection.TrimMeasureBackValue = _trimMeasureBackValue;
            StripInfoCollection.Distance = _sawBladeWidth;
        }

        /// <summary>
        /// The current trim values and blade width are written with the rows, so GetFileInfos can
        /// find changed machine values on the next load.
        /// </summary>
        private void SetFileInfos(StripInfoFile stripInfoFile)
        {
            stripInfoFile.FileContent.StripInfoCollection.CopyFrom(StripInfoCollection);
            stripInfoFile.FileContent.TrimMeasureBackValue = TrimMeasureBackValue;
            stripInfoFile.FileContent.Distance = _sawBladeWidth;
            stripInfoFile.FileContent.TrimMeasureValue = _trimMeasureValue;
        }

        #endregion

        private void SetPageHeader()
        {
            // The header reads "[list - label]", adding the label only for printer output, and
            // then " [material]" and " [postforming]" when those features are on and set.
            var statusLine = FileInfoProvider.Exists ? FileInfoProvider.Name : null;
            if (FileLabelProvider.Exists && LabelToPrintEnable && !LabelToFileEnable)
            {
                if(!string.IsNullOrEmpty(statusLine))
                {
                    statusLine += " - " + FileLabelProvider.Name;
                }
                else
                {
                    statusLine = FileLabelProvider.Name;    
                }
            }

            var detailString = string.Empty;
            if (!string.IsNullOrEmpty(statusLine))
            {
                detailString = string.Format("[{0}]", statusLine);

            }

            if (!_currentMaterial.IsNullOrEmpty() && _techDataEnable)
            {
                detailString = detailString + string.Format(" [{0}]", _currentMaterial);
            }

            if (!_currentPostforming.IsNullOrEmpty() && _postformingEnable)
            {
                detailString = detailString + string.Format(" [{0}]", _currentPostforming);
            }

            // An empty detail text is still sent, which clears the header detail.
            SendNotificationMessage("SetPageHeaderDetail", detailString);
        }

        #region IControlSawAxisValues

        /// <summary>
        /// Each axis setter passes its value and enable flag to the workflow under its own axis id,
        /// and does nothing without a workflow service.
        /// </summary>
        public void SetSawAxisLinealData(double value, bool enable)
        {
            if (WorkFlowService != null)
            {
                WorkFlowService.SetSawAxisData(SawAxisData.SawAxisLineal, value, enable);
            }
        }

        public void SetSawAxis1Data(double value, bool enable)
        {
            if (WorkFlowService != null)
            {
                WorkFlowService.SetSawAxisData(SawAxisData.SawAxis1, value, enable);
            }
        }

        public void SetSawAxis2Data(double value, bool enable)
        {
            if (WorkFlowService != null)
            {
                WorkFlowService.SetSawAxisData(SawAxisData.SawAxis2, value, enable);
            }
        }
        #endregion

        #endregion
    }
}
