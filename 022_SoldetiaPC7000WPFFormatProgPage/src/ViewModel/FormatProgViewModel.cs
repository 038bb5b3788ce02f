/*
 * Drives a saw page that cuts a board into a grid of equal pieces, either from values typed in by
 * hand or from a row picked in a parts list. Piece size, counts and correction values feed
 * CalculateScale and UpdateItems, which redraw the plate, the pieces and the saw line on the
 * canvas; GetItems turns the same values into the cut list that OnStartCutting hands to the
 * workflow service. Workflow notifications arrive through OnMessageFromWorkflow and
 * UpdateNumberOfCuts, which count finished cuts, switch the cutting axis and, after two final
 * cuts, reduce the remaining quantity and print labels. Settings, list and label files are loaded
 * and saved through file handlers and info providers, and the page's own settings are read and
 * written by message keys on construction, initialization and Terminate.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Composition;
using Soldetia.Shared.Common.DynamicProperties;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.Drawings.DrawItems;
using Soldetia.Shared.Drawings.DrawItems.ViewModel;
using Soldetia.Shared.Interfaces.IO;
using Soldetia.Shared.WPF.Lib;
using Soldetia.Shared.WPF.Lib.Configs;
using Soldetia.Shared.WPF.Lib.FileHandler;
using Soldetia.Shared.WPF.Lib.ViewModel;
using Soldetia.Shared.UIService.Interface;
using Soldetia.PC7000.BusinessLogic.Interface.WFCommands;
using Soldetia.PC7000.BusinessLogic.Interface.WorkFlow;
using Soldetia.PC7000.Service;
using Soldetia.PC7000.Service.Interface;
using Soldetia.PC7000.Service.Interface.TechnologyDataBaseModel;
using Soldetia.PC7000.UIService.Interface;
using Soldetia.PC7000.WPF.Controls.Controls;
using Soldetia.PC7000.WPF.ViewModel;
using System.ComponentModel.Composition;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Neodynamic.SDK.Printing;
using Soldetia.Shared.WPF.Localization;
using Colors = System.Windows.Media.Colors;

namespace Soldetia.PC7000.WPF.FormatProgPage.ViewModel
{
    /// <summary>
    /// View model for the cutting page, built on ProgViewModel. Most settable properties raise
    /// change notification, and many of them also redraw the plate or set the Modified flag that
    /// save and page change depend on.
    /// </summary>
    public class FormatProgViewModel : ProgViewModel
    {
        #region Properties

        /// <summary>
        /// Drawing surface model that owns the field of view. CalculateScale and UpdateItems fill
        /// it with the plate, piece and saw elements.
        /// </summary>
        public Soldetia.Shared.Drawings.DrawItems.ViewModel.DrawingsViewModel Drawings
        {
            get { return _drawingsViewModel; }
        }

        public MeasureUnits MeasureUnits
        {
            get { return _measureUnits; }
        }

        /// <summary>
        /// The *Text properties pass on the Text of UnitTextViewModel instances, each made with a
        /// fixed key in the field list below.
        /// </summary>
        public string FormatCuttingLengthText
        {
            get { return _formatCuttingLengthText.Text; }
        }

        public string FormatCuttingWidthText
        {
            get { return _formatCuttingWidthText.Text; }
        }

        public string ElementLengthText
        {
            get { return _elementLengthText.Text; }
        }

        public string ElementWidthText
        {
            get { return _elementWidthText.Text; }
        }

        public string ElementLengthCorrectionText
        {
            get { return _elementLengthCorrectionText.Text; }
        }

        public string ElementWidthCorrectionText
        {
            get { return _elementWidthCorrectionText.Text; }
        }

        public string ElementFormatLengthCorrectionText
        {
            get { return _elementFormatLengthCorrectionText.Text; }
        }

        public string ElementFormatWidthCorrectionText
        {
            get { return _elementFormatWidthCorrectionText.Text; }
        }

        public string ElementCuttingLengthText
        {
            get { return _elementCuttingLengthText.Text; }
        }

        public string ElementCuttingWidthText
        {
            get { return _elementCuttingWidthText.Text; }
        }

        /// <summary>
        /// Depth setting sent to the workflow in InitializeProperties and OnStartCutting.
        /// InitializeProperties overwrites the field's starting value with the configured one.
        /// </summary>
        public double ScoringDepth
        {
            get
            {
                return _scoringDepth;
            }

            set
            {
                _scoringDepth = value;
                OnPropertyChanged("ScoringDepth");
            }
        }

        public bool CuttingHeightEnable
        {
            get
            {
                return _cuttingHeightEnable;
            }

            set
            {
                _cuttingHeightEnable = value;
                OnPropertyChanged("CuttingHeightEnable");
            }
        }

        public double SawbladeOverhang
        {
            get
            {
                return _sawbladeOverhang;
            }

            set
            {
                _sawbladeOverhang = value;
                OnPropertyChanged("SawbladeOverhang");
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
                _sawbladeDiameter = value;
                OnPropertyChanged("SawbladeDiameter");
            }
        }

        /// <summary>
        /// Full path of the loaded or saved settings file. LoadFormatProgSettingsFile sets it to
        /// the path it was given, which may be null or empty when the handler's default file was
        /// used.
        /// </summary>
        public string FilePathName
        {
            get
            {
                return _filePathName;
            }

            set
            {
                _filePathName = value;
                OnPropertyChanged("FilePathName");
            }
        }

        /// <summary>
        /// Display name of the label layout file. It is taken from FileLabelProvider.Name after
        /// each label load, and CanExecuteCommandPrintLabel needs it non-empty for device printing.
        /// </summary>
        public string LabelFileName
        {
            get
            {
                return _labelFileName;
            }

            set
            {
                _labelFileName = value;
                OnPropertyChanged("LabelFileName");
            }
        }

        /// <summary>
        /// Plate size in machine units (width, height), as computed in UpdateItems. SetSawPosition
        /// reads it to size the saw line.
        /// </summary>
        public Size MeasureSize
        {
            get { return _measureSize; }

            set
            {
                _measureSize = value;
                OnPropertyChanged("MeasureSize");
            }
        }

        /// <summary>
        /// Table size read in InitializeProperties as (table width, table height).
        /// </summary>
        public Size PhysicalSize
        {
            get { return _physicalSize; }

            set
            {
                _physicalSize = value;
                OnPropertyChanged("PhysicalSize");
            }
        }

        public FormatInfo FormatInfo
        {
            get
            {
                return _formatInfo;
            }

            set
            {
                _formatInfo = value;
                OnPropertyChanged("FormatInfo");
            }
        }

        public ItemInfo ItemInfo
        {
            get
            {
                return _itemInfo;
            }

            set
            {
                _itemInfo = value;
                OnPropertyChanged("ItemInfo");
            }
        }

        public ComponentInfoCollection ComponentInfoCollection
        {
            get
            {
                return _componentInfoCollection;
            }

            set
            {
                _componentInfoCollection = value;
                OnPropertyChanged("ComponentInfoCollection");
            }
        }

        /// <summary>
        /// Index of the list row that matches ComponentInfo.Description, or -1 when
        /// ComponentInfoCollection.Find finds none. It is set from OnPropertyChanged and
        /// LoadFormatProgListFile.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return _selectedIndex;
            }

            set
            {
                if (_selectedIndex == value)
                    return;

                _selectedIndex = value;
                OnPropertyChanged("SelectedIndex");
            }
        }

        /// <summary>
        /// The working part record that labels are printed from. Its Description is bound to every
        /// piece drawn in UpdateItems, and its Count holds the number of pieces per plate.
        /// </summary>
        public ComponentInfo ComponentInfo
        {
            get
            {
                return _componentInfo;
            }

            set
            {
                _componentInfo = value;
                OnPropertyChanged("ComponentInfo");
            }
        }

        /// <summary>
        /// Picking a list row copies it into ComponentInfo and ItemInfo with _updateFormatInfo off,
        /// so the ItemLength and ItemWidth handlers do not overwrite the copied lengths. The counts
        /// are then set back to 1x1 and every correction value back to 0, even when the new row is
        /// null.
        /// </summary>
        public ComponentInfo SelectedRow
        {
            get
            {
                return _selectedRow;
            }

            set
            {
                _selectedRow = value;
                if (_selectedRow != null)
                {
                    _updateFormatInfo = false;
                    this.ComponentInfo.CopyFrom(value);
                    this.ItemInfo.CopyFrom(value.FormatLength, value.FormatWidth);
                    _updateFormatInfo = true;
                }

                LengthCountValue = 1;
                WidthCountValue = 1;
                LengthCorrectCountValue = 0;
                WidthCorrectCountValue = 0;
                LengthCorrectValue = 0;
                WidthCorrectValue = 0;
                FormatLengthCorrectValue = 0;
                FormatWidthCorrectValue = 0;
                NumberOfFinalCuts = 0;

                OnPropertyChanged("SelectedRow");
            }
        }

        /// <summary>
        /// Set only from the workflow variable of the same name. When true, UpdateItems and
        /// GetItems add _zeroPointOffset as a trimming margin.
        /// </summary>
        public bool TrimMeasureCalculation
        {
            get
            {
                return _trimMeasureCalculation;
            }

            set
            {
                if (_trimMeasureCalculation == value)
                    return;

                _trimMeasureCalculation = value;
                OnPropertyChanged("TrimMeasureCalculation");
            }
        }

        /// <summary>
        /// Set from the workflow. With a single 1x1 piece it decides whether GetItems still adds
        /// the format correction value.
        /// </summary>
        public bool FormatCalculation
        {
            get
            {
                return _formatCalculation;
            }

            set
            {
                if (_formatCalculation == value)
                    return;

                _formatCalculation = value;
                OnPropertyChanged("FormatCalculation");
            }
        }

        public bool Printer
        {
            get
            {
                return _printer;
            }

            set
            {
                _printer = value;
                OnPropertyChanged("Printer");
            }
        }

        public bool PrintingTest
        {
            get
            {
                return _printingTest;
            }

            set
            {
                _printingTest = value;
                OnPropertyChanged("PrintingTest");
            }
        }

        /// <summary>
        /// True when labels go to a device or to a file. It is computed from two fields and raises
        /// no change event of its own.
        /// </summary>
        public bool PrintEnable
        {
            get { return _labelToPrintEnable | _labelToFileEnable; }
        }

        /// <summary>
        /// Label file selection applies only to device printing, so it is enabled when printing to
        /// a device and not to a file.
        /// </summary>
        public bool SelectLabelEnable
        {
            get { return _labelToPrintEnable & !_labelToFileEnable; }
        }

        public bool LabelToPrintEnable
        {
            get
            {
                return _labelToPrintEnable;
            }

            set
            {
                _labelToPrintEnable = value;
                OnPropertyChanged("LabelToPrintEnable");
            }
        }

        public bool LabelToFileEnable
        {
            get
            {
                return _labelToFileEnable;
            }

            set
            {
                _labelToFileEnable = value;
                OnPropertyChanged("LabelToFileEnable");
            }
        }

        /// <summary>
        /// Switches between hand input (true) and list input (false). It rebuilds the page header
        /// and moves the drawing in the grid to row 1 spanning 2 rows for hand input, or row 2
        /// spanning 1 row for list input.
        /// </summary>
        public bool ManuelInput
        {
            get
            {
                return _manuelInput;
            }

            set
            {
                _manuelInput = value;
                SetPageHeader(_manuelInput);
                DrawingRow = _manuelInput ? 1 : 2;
                DrawingRowSpan = _manuelInput ? 2 : 1;
                OnPropertyChanged("ManuelInput");
            }
        }

        /// <summary>
        /// Set from the workflow while a remainder cut is running. SetSawPosition leaves the saw
        /// drawing where it is while this is true, and OnMessageFromWorkflow clears it after the
        /// first remainder notification.
        /// </summary>
        public bool RemainderCut
        {
            get
            {
                return _remainderCut;
            }

            set
            {
                _remainderCut = value;
                OnPropertyChanged("RemainderCut");
            }
        }

        /// <summary>
        /// Horizontal scale of the saw blade graphic. InitializeProperties sets it to -1 to mirror
        /// the blade when the saw carriage runs right to left, and to 1 otherwise.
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
                OnPropertyChanged("SawBladeScaleX");
            }
        }

        public string DefaultText
        {
            get
            {
                return _defaultText;
            }

            set
            {
                _defaultText = value;
                OnPropertyChanged("DefaultText");
            }
        }

        /// <summary>
        /// Number of pieces along the length. A change recomputes ComponentInfo.Count and the
        /// drawing through CalculateScale and marks the page modified.
        /// </summary>
        public int LengthCountValue
        {
            get
            {
                return _lengthCountValue;
            }

            set
            {
                if (_lengthCountValue.Equals(value))
                    return;

                _lengthCountValue = value;
                CalculateScale();
                Modified = true;
                OnPropertyChanged("LengthCountValue");
            }
        }

        public int WidthCountValue
        {
            get
            {
                return _widthCountValue;
            }

            set
            {
                if (_widthCountValue.Equals(value))
                    return;

                _widthCountValue = value;
                CalculateScale();
                Modified = true;
                OnPropertyChanged("WidthCountValue");
            }
        }

        /// <summary>
        /// Counts how many times OnCommandResizeInput has added LengthCorrectValue to the length.
        /// It cycles through 0, 1 and 2.
        /// </summary>
        public int LengthCorrectCountValue
        {
            get
            {
                return _lengthCorrectCountValue;
            }

            set
            {
                if (_lengthCorrectCountValue.Equals(value))
                    return;

                _lengthCorrectCountValue = value;
                Modified = true;
                OnPropertyChanged("LengthCorrectCountValue");
            }
        }

        public int WidthCorrectCountValue
        {
            get
            {
                return _widthCorrectCountValue;
            }

            set
            {
                if (_widthCorrectCountValue.Equals(value))
                    return;

                _widthCorrectCountValue = value;
                Modified = true;
                OnPropertyChanged("WidthCorrectCountValue");
            }
        }

        /// <summary>
        /// Step added to the length on each resize. Setting it resets ComponentInfo.Length to
        /// ComponentInfo.FormatLength, so the base length that OnCommandResizeInput falls back to
        /// is the format length.
        /// </summary>
        public double LengthCorrectValue
        {
            get
            {
                return _lengthCorrectValue;
            }

            set
            {
                if (_lengthCorrectValue.Equals(value))
                    return;

                _lengthCorrectValue = value;
                ComponentInfo.Length = ComponentInfo.FormatLength;
                Modified = true;
                OnPropertyChanged("LengthCorrectValue");
            }
        }

        public double WidthCorrectValue
        {
            get
            {
                return _widthCorrectValue;
            }

            set
            {
                if (_widthCorrectValue.Equals(value))
                    return;

                _widthCorrectValue = value;
                ComponentInfo.Width = ComponentInfo.FormatWidth;
                Modified = true;
                OnPropertyChanged("WidthCorrectValue");
            }
        }

        /// <summary>
        /// Extra length added to the plate. It widens the drawn area in UpdateItems and the
        /// absolute first cut in GetItems, and it takes part in the longest side used for scaling.
        /// </summary>
        public double FormatLengthCorrectValue
        {
            get
            {
                return _formatLengthCorrectValue;
            }

            set
            {
                if (_formatLengthCorrectValue.Equals(value))
                    return;

                _formatLengthCorrectValue = value;
                CalculateScale();
                Modified = true;
                OnPropertyChanged("FormatLengthCorrectValue");
            }
        }

        public double FormatWidthCorrectValue
        {
            get
            {
                return _formatWidthCorrectValue;
            }

            set
            {
                if (_formatWidthCorrectValue.Equals(value))
                    return;

                _formatWidthCorrectValue = value;
                CalculateScale();
                Modified = true;
                OnPropertyChanged("FormatWidthCorrectValue");
            }
        }

        /// <summary>
        /// Counts finished axes of a plate. The second one (value &gt;= 2) runs WorkflowFinished,
        /// which sets the field back to 0 before the change is raised, so bound views see 0 and not
        /// 2.
        /// </summary>
        public int NumberOfFinalCuts
        {
            get
            {
                return _numberOfFinalCuts;
            }

            set
            {
                if (_numberOfFinalCuts.Equals(value))
                    return;

                _numberOfFinalCuts = value;
                if (_numberOfFinalCuts >= 2)
                    WorkflowFinished();
                OnPropertyChanged("NumberOfFinalCuts");
            }
        }

        /// <summary>
        /// Ends one plate. It zeroes both cut counters, lowers the list's remaining quantity in
        /// list mode through DecNumberOfCuts, and then runs the label print command, which opens
        /// the print selection dialog.
        /// </summary>
        private void WorkflowFinished()
        {
            _numberOfFinalCuts = 0;
            _numberOfCuts = 0;
            DecNumberOfCuts();
            CommandPrintLabel.Execute(null);
        }

        /// <summary>
        /// Zoom factor held between 0.5 and 3. The equality check runs before the clamp, so a
        /// request of 3.05 while already at 3 is clamped back to 3 and still redraws. Example: 2.95
        /// + 0.1 gives 3.05, which is stored as 3.
        /// </summary>
        public double Zoom
        {
            get
            {
                return _zoom;
            }

            set
            {
                if (_zoom.Equals(value))
                    return;

                _zoom = Math.Min(value, 3);
                _zoom = Math.Max(0.5, _zoom);
                CalculateScale();
                OnPropertyChanged("Zoom");
            }
        }

        public int DrawingRow
        {
            get
            {
                return _drawingRow;
            }

            set
            {
                if (_drawingRow == value)
                    return;

                _drawingRow = value;
                OnPropertyChanged("DrawingRow");
            }
        }

        public int DrawingRowSpan
        {
            get
            {
                return _drawingRowSpan;
            }

            set
            {
                if (_drawingRowSpan == value)
                    return;

                _drawingRowSpan = value;
                OnPropertyChanged("DrawingRowSpan");
            }
        }

        public double CanvasGridWidth
        {
            get
            {
                return _canvasGridWidth;
            }

            set
            {
                _canvasGridWidth = value;
                OnPropertyChanged("CanvasGridWidth");
            }
        }

        /// <summary>
        /// Only this setter rebuilds the drawing area rectangle, from the current CanvasGridWidth
        /// and the new height, and CalculateScale works from that height. A width change therefore
        /// takes effect together with a height change.
        /// </summary>
        public double CanvasGridHeight
        {
            get
            {
                return _canvasGridHeight;
            }

            set
            {
                if (_canvasGridHeight.Equals(value))
                    return;

                _canvasGridHeight = value;
                _drawingsViewModel.PhysicalPosition = new Rect(0, 0, CanvasGridWidth, CanvasGridHeight);
                CalculateScale();
                OnPropertyChanged("CanvasGridHeight");
            }
        }

        /// <summary>
        /// Unsaved-change flag. Most editing setters and OnPropertyChanged set it. File loads,
        /// OnWindowLoaded and SaveFormatProgSettingsFile clear it. It enables the save command and
        /// triggers the save prompt in OnCanChanged.
        /// </summary>
        public bool Modified
        {
            get
            {
                return _modified;
            }

            set
            {
                _modified = value;
                OnPropertyChanged("Modified");
            }
        }

        public Brush SelectedBrush
        {
            get
            {
                return _selectedBrush;
            }

            set
            {
                _selectedBrush = value;
                OnPropertyChanged("SelectedBrush");
            }
        }

        public Brush UnselectedBrush
        {
            get
            {
                return _unselectedBrush;
            }

            set
            {
                _unselectedBrush = value;
                OnPropertyChanged("UnselectedBrush");
            }
        }

        /// <summary>
        /// Chooses which axis is cut now: length (true) or width. A change is stored by message
        /// key, so it persists across page visits, and the plate is redrawn rotated.
        /// UpdateNumberOfCuts flips it after the last cut of an axis.
        /// </summary>
        public bool IsLengthSelected
        {
            get
            {
                return _isLengthSelected;
            }

            set
            {
                if (_isLengthSelected == value)
                    return;

                _isLengthSelected = value;

                SendNotificationMessage("SetFormatProgIsLengthSelected", value);
                UpdateItems();
                OnPropertyChanged("IsLengthSelected");
            }
        }

        /// <summary>
        /// Label layout loaded from the label file. PrintComponent sets its DataSource to the
        /// repeated part records before device printing.
        /// </summary>
        public ThermalLabel ThermalLabel
        {
            get { return _thermalLabel; }

            set
            {
                _thermalLabel = value;
                OnPropertyChanged("ThermalLabel");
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

        /// <summary>
        /// Items for the material context menu, rebuilt each time the menu opens in
        /// OnCommandContextMenuOpeningTechData.
        /// </summary>
        public ObservableCollection<MenuItemViewModel> ContextMenuTechDatas
        {
            get => _contextMenuTechDatas;
            set => Set(() => ContextMenuTechDatas, ref _contextMenuTechDatas, value);
        }

        public ObservableCollection<Material> Materials
        {
            get => _materials;
            set => Set(() => Materials, ref _materials, value);
        }

        public TechDataConfigs TechDataConfigs
        {
            get => _techDataConfigs;
        }

        public bool VeneerLengthPosition
        {
            get => _veneerLengthPosition;
            set => Set(() => VeneerLengthPosition, ref _veneerLengthPosition, value);
        }

        public bool VeneerWidthPosition
        {
            get => _veneerWidthPosition;
            set => Set(() => VeneerWidthPosition, ref _veneerWidthPosition, value);
        }

        public bool FeedStatusEnable
        {
            get => _feedStatusEnable;
            set => Set(() => FeedStatusEnable, ref _feedStatusEnable, value);
        }

        /// <summary>
        /// The loading properties mirror boolean workflow variables registered in
        /// RegisterWorkflowPropertyChanged.
        /// </summary>
        public bool LoadingPlatePutDown
        {
            get => _loadingPlatePutDown;
            set => Set(() => LoadingPlatePutDown, ref _loadingPlatePutDown, value);
        }

        public bool LoadingIsLoaded
        {
            get => _loadingIsLoaded;
            set => Set(() => LoadingIsLoaded, ref _loadingIsLoaded, value);
        }

        public bool LoadingUnloadedIsEmpty
        {
            get => _loadingUnloadedIsEmpty;
            set => Set(() => LoadingUnloadedIsEmpty, ref _loadingUnloadedIsEmpty, value);
        }

        /// <summary>
        /// Enabled unless the workflow sets LoadingPreventDataTransmission, whose value it holds
        /// inverted.
        /// </summary>
        public bool FeedEnable
        {
            get => _feedEnable;
            set => Set(() => FeedEnable, ref _feedEnable, value);
        }

        /// <summary>
        /// Tooltip of the feed button. It is set in InitializeCommands to the warehouse or vacuum
        /// feed phrase, whichever feed type is active.
        /// </summary>
        public string FeedToolTip
        {
            get => _feedToolTip;
            set => Set(() => FeedToolTip, ref _feedToolTip, value);
        }


        #endregion

        #region Commands

        public ICommand CommandOpenFile { get; set; }

        public ICommand CommandSaveFile { get; set; }

        public ICommand CommandSelectLabelFile { get; set; }

        public ICommand CommandPrintLabel { get; set; }

        public ICommand CommandDeleteInput { get; set; }

        public ICommand CommandResizeInput { get; set; }

        public ICommand ZoomInCommand { get; set; }

        public ICommand ZoomOutCommand { get; set; }

        public ICommand Zoom100Command { get; set; }

        public ICommand GotFocusLengthToCommand { get; private set; }

        public ICommand GotFocusWidthToCommand { get; private set; }

        public ICommand MouseLeftLengthToCommand { get; private set; }

        public ICommand MouseLeftWidthToCommand { get; private set; }

        public ICommand ContextMenuOpeningTechdataToCommand { get; set; }

        public ICommand CommandSelectCurrentTechData { get; set; }

        /// <summary>
        /// Set only when warehouse or vacuum feed is active. Otherwise it stays null.
        /// </summary>
        public ICommand CommandFeed { get; set; }

        #endregion

        /// <summary>
        /// The three IFileInfoProvider imports track the settings file, the parts list file and the
        /// label file separately. Each one holds the current path for its dialogs and for the page
        /// header.
        /// </summary>
        [Import]
        private IFileInfoProvider FileInfoProvider { get; set; }

        [Import]
        private IFileInfoProvider FileListProvider { get; set; }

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
        private IVacuumFeedDialogService VacuumFeedDialogService { get; set; }

        /// <summary>
        /// Margin around the drawing in machine units. CalculateScale replaces the starting value
        /// with 5% of the longest plate side, truncated to an integer.
        /// </summary>
        private int _border = 50;

        private readonly Soldetia.Shared.Drawings.DrawItems.ViewModel.DrawingsViewModel _drawingsViewModel = new Soldetia.Shared.Drawings.DrawItems.ViewModel.DrawingsViewModel();

        /// <summary>
        /// The saw line and the plate area are single drawing elements that are reused. UpdateItems
        /// adds them to the list again after each clear instead of creating new ones.
        /// </summary>
        private readonly DrawingPropertiesViewModel _elementSaw =
            new DrawingPropertiesViewModel(ItemType.Line.GetDescription());

        private readonly DrawingPropertiesViewModel _elementArea =
            new DrawingPropertiesViewModel(ItemType.Rectangle.GetDescription());

        private readonly ObservableCollection<DrawingPropertiesViewModel> _drawingPropertiesViewModels = new ObservableCollection<DrawingPropertiesViewModel>();

        /// <summary>
        /// When false, changes to ItemLength and ItemWidth do not copy into ComponentInfo or zero
        /// the correction counters. Code that sets ItemInfo itself (row selection, resize) turns it
        /// off around its assignments.
        /// </summary>
        private bool _updateFormatInfo = true;

        private readonly FormatInfoFileHandler _formatInfoFile = new FormatInfoFileHandler();

        private readonly ComponentInfoFileHandler _componentInfoFile = new ComponentInfoFileHandler();

        private readonly LabelPrintFileHandler _labelPrinterFile = new LabelPrintFileHandler();

        private readonly MeasureUnits _measureUnits = new MeasureUnits();

        private readonly UnitTextViewModel _formatCuttingLengthText = new UnitTextViewModel("FormatCuttingLength");

        private readonly UnitTextViewModel _formatCuttingWidthText = new UnitTextViewModel("FormatCuttingWidth");

        private readonly UnitTextViewModel _elementLengthText = new UnitTextViewModel("ElementLength");

        private readonly UnitTextViewModel _elementWidthText = new UnitTextViewModel("ElementWidth");

        private readonly UnitTextViewModel _elementLengthCorrectionText = new UnitTextViewModel("ElementLengthCorrection");

        private readonly UnitTextViewModel _elementWidthCorrectionText = new UnitTextViewModel("ElementWidthCorrection");

        private readonly UnitTextViewModel _elementFormatLengthCorrectionText = new UnitTextViewModel("ElementFormatLengthCorrection");

        private readonly UnitTextViewModel _elementFormatWidthCorrectionText = new UnitTextViewModel("ElementFormatWidthCorrection");

        private readonly UnitTextViewModel _elementCuttingLengthText = new UnitTextViewModel("ElementCuttingLength");

        private readonly UnitTextViewModel _elementCuttingWidthText = new UnitTextViewModel("ElementCuttingWidth");

        private readonly System.Windows.Controls.Canvas _canvas;

        private double _scoringDepth = 23.25;

        /// <summary>
        /// Remainder-cut notifications counted since the last start. OnStartCutting and
        /// WorkflowFinished reset it.
        /// </summary>
        private int _numberOfCuts;

        /// <summary>
        /// Width of a cut, read once in the constructor. It is used as the gap between drawn pieces
        /// and between cut items.
        /// </summary>
        private double _sawBladeWidth;

        /// <summary>
        /// Trimming margin used when TrimMeasureCalculation is on.
        /// </summary>
        private double _zeroPointOffset;

        private Items _items;

        private string _fileToPrintPathName;

        private PrintJobSetupParam _printerParam;

        private string _currentMaterial;

        private bool _cuttingHeightEnable;

        private double _sawbladeOverhang;

        private double _sawbladeDiameter;

        /// <summary>
        /// FormatInfo, ItemInfo, the collection and ComponentInfo start as empty objects, so
        /// bindings and the constructor's event hookup have instances before any file is loaded.
        /// </summary>
        private FormatInfo _formatInfo = new FormatInfo();

        private ItemInfo _itemInfo = new ItemInfo(0, 0);

        private ComponentInfoCollection _componentInfoCollection = new ComponentInfoCollection();

        private ComponentInfo _componentInfo = new ComponentInfo(0,0);

        private string _filePathName;

        private string _labelFileName;

        private Size _measureSize;

        private Size _physicalSize;

        private int _selectedIndex;

        private ComponentInfo _selectedRow;

        private bool _trimMeasureCalculation;

        private bool _formatCalculation;

        private bool _printer;

        private bool _printingTest;

        private bool _labelToPrintEnable;

        private bool _labelToFileEnable;

        private bool _manuelInput;

        private bool _remainderCut;

        private double _sawBladeScaleX = 1;

        private string _defaultText;

        private int _lengthCountValue = 1;

        private int _widthCountValue = 1;

        private int _lengthCorrectCountValue;

        private int _widthCorrectCountValue;

        private double _lengthCorrectValue;

        private double _widthCorrectValue;

        private double _formatLengthCorrectValue;

        private double _formatWidthCorrectValue;

        private int _numberOfFinalCuts;

        private double _zoom = 1;

        private int _drawingRow = 4;

        private int _drawingRowSpan = 3;

        private double _canvasGridWidth;

        private double _canvasGridHeight;

        private bool _modified;

        private Brush _selectedBrush = new SolidColorBrush(Colors.AliceBlue);

        private Brush _unselectedBrush = new SolidColorBrush(Colors.Transparent);

        private bool _isLengthSelected = true;

        private ThermalLabel _thermalLabel;

        private bool _techDataEnable;

        private ObservableCollection<MenuItemViewModel> _contextMenuTechDatas = new ObservableCollection<MenuItemViewModel>();

        private ObservableCollection<Material> _materials;

        private TechDataConfigs _techDataConfigs;

        private bool _veneerLengthPosition;

        private bool _veneerWidthPosition;

        private bool _feedStatusEnable;

        private bool _loadingPlatePutDown;

        private bool _loadingIsLoaded;

        private bool _loadingUnloadedIsEmpty;

        private bool _feedEnable = true;

        private string _feedToolTip;

        /// <summary>
        /// These constants are phrase keys for Phrase2String lookups (file filters, header texts
        /// and dialog texts), not display text.
        /// </summary>
        private const string PlanProcessFileFilter = "PlanProcessFileFilter";

        private const string FormatProgSettingsFileFilter = "FormatProgSettingsFileFilter";

        private const string LabelPrinterFileFilter = "LabelPrinterFileFilter";

        private const string FormatProgManuelInput = "FormatProgManuelInput";

        private const string FormatProgListInput = "FormatProgListInput";

        private const string SaveModifiedTitle = "SaveModifiedTitle";

        private const string SaveModifiedDetail = "SaveModifiedDetail";

        private const string ButtonYes = "ButtonYes";

        private const string ButtonNo = "ButtonNo";

        private const string ButtonCancel = "ButtonCancel";

        /// <summary>
        /// Reads the page settings by message key, then loads the settings, list and label files.
        /// When no stored path matches the file a handler actually opened, it points the matching
        /// provider at that file. In design mode the file loading and event hookup are skipped, and
        /// the drawing defaults are always set at the end.
        /// </summary>
        public FormatProgViewModel(Canvas canvas)
        {
            _canvas = canvas;

            var filePathNameFormatProgSettings = SendNotificationMessageAction<string>("GetFormatProgSettingsFilePathName");
            var filePathNameFormatProgList = SendNotificationMessageAction<string>("GetFormatProgListFilePathName");
            _veneerLengthPosition = SendNotificationMessageAction<bool>("GetFormatProgVeneerLengthPosition");
            _veneerWidthPosition = SendNotificationMessageAction<bool>("GetFormatProgVeneerWidthPosition");
            
            var filePathNameLabelPrinter = SendNotificationMessageAction<string>("GetFormatProgSettingsLabelFilePathName");

            // With no stored label path, the default label layout folder path is used instead.
            if (string.IsNullOrEmpty(filePathNameLabelPrinter))
            {
               filePathNameLabelPrinter = SendNotificationMessageAction<string>("GetPathLabelLayout");
            }
            
            var planProcessFileDelimiter = SendNotificationMessageAction<string>("GetPlanProcessFileDelimiter");
            // The list file delimiter must be set before LoadFormatProgListFile parses the list.
            _componentInfoFile.SetFileSeparator(planProcessFileDelimiter);

            _sawBladeWidth = SendNotificationMessageAction<double>("GetSawbladeWidth");

            var pathOptimizerArchive = SendNotificationMessageAction<string>("GetPathOptimizerArchive");

            _printerParam = SendNotificationMessageAction<PrintJobSetupParam>("GetLabelPrinterSettings");
            if (_printerParam == null)
                _printerParam = new PrintJobSetupParam();

            var printerType = (PrinterType)SendNotificationMessageAction<int>("GetPrinterType");

            // The status message is queried twice, so exactly one of the two label outputs can be
            // on, depending on whether the printer type is Device or File.
            _labelToPrintEnable = SendNotificationMessageAction<bool>("GetLabelPrintStatus") && printerType == PrinterType.Device;
            _labelToFileEnable = SendNotificationMessageAction<bool>("GetLabelPrintStatus") && printerType == PrinterType.File;
            _printer = SendNotificationMessageAction<bool>("GetPrinterEnable");
            _fileToPrintPathName = SendNotificationMessageAction<string>("GetPathCoWinData");
            // Set through the property, so the layout rows and the page header are updated too.
            ManuelInput = SendNotificationMessageAction<bool>("GetFormatProgManuelInput");
            PrintingTest = SendNotificationMessageAction<bool>("GetPrintingTest");
            _zeroPointOffset = SendNotificationMessageAction<double>("GetZeroPointOffset");
            _isLengthSelected = SendNotificationMessageAction<bool>("GetFormatProgIsLengthSelected");

            // Without its own stored list path, the list handler reads from the optimizer archive
            // folder, and the folder name is cleared so the archive path is used as given.
            if (!string.IsNullOrEmpty(pathOptimizerArchive) && string.IsNullOrEmpty(filePathNameFormatProgList))
            {
                _componentInfoFile.ApplicationDataPath = pathOptimizerArchive;
                _componentInfoFile.ApplicationFolderName = "";
            }

            if (!IsInDesignMode)
            {
                LoadFormatProgSettingsFile(filePathNameFormatProgSettings);

                // When no path was stored, or the handler opened a different file (a default or
                // fallback), the provider is pointed at the file the handler really used, so
                // dialogs and the header show it.
                if (string.IsNullOrEmpty(filePathNameFormatProgSettings) ||
                    !filePathNameFormatProgSettings.Equals(_formatInfoFile.FileInfo.FullName))
                {
                    FileInfoProvider.Init(_formatInfoFile.FileInfo.FullName);
                    FilePathName = FileInfoProvider.FullName;
                }

                LoadFormatProgListFile(filePathNameFormatProgList);

                if (string.IsNullOrEmpty(filePathNameFormatProgList) ||
                    !filePathNameFormatProgList.Equals(_componentInfoFile.FileInfo.FullName))
                {
                    FileListProvider.Init(_componentInfoFile.FileInfo.FullName);
                }

                LoadFormatProgSettingsLabelFile(filePathNameLabelPrinter);

                if (string.IsNullOrEmpty(filePathNameLabelPrinter) ||
                    !filePathNameLabelPrinter.Equals(_labelPrinterFile.FileInfo.FullName))
                {
                    FileLabelProvider.Init(_labelPrinterFile.FileInfo.FullName);
                    LabelFileName = FileLabelProvider.Name;
                }

                // Changes of the two objects present now are routed to the handler below, which
                // keeps ComponentInfo, the selection and the drawing in step with what is typed.
                if (ItemInfo != null)
                    ItemInfo.PropertyChanged += OnPropertyChanged;

                if (ComponentInfo != null)
                    ComponentInfo.PropertyChanged += OnPropertyChanged;

                SetPageHeader(ManuelInput);
            }

            InitializeDrawings();
        }

        /// <summary>
        /// Sets the look of the reusable saw and area elements and the drawing defaults that
        /// GetConfigValues later applies to each new piece. New Guids are created here, so every
        /// call gives the two elements new identities.
        /// </summary>
        private void InitializeDrawings()
        {
            _drawingPropertiesViewModels.Clear();
            _elementSaw.Name = "Saw";
            _elementSaw.StrokeThickness = 0;
            _elementSaw.StrokeSelection = new SolidColorBrush(Colors.Blue);
            _elementSaw.Background = ColorsDefinition.Instance.PomegranateBrush;
            _elementSaw.Guid = System.Guid.NewGuid();
            _elementSaw.ShowAnimateAdorner = true;
            _elementSaw.IsSelectable = false;

            _elementArea.Name = "Area";
            _elementArea.ShowSizer = true;
            _elementArea.Background = ColorsDefinition.Instance.SunflowerBrush;
            _elementArea.TextBackground = new SolidColorBrush(ColorsDefinition.Instance.ClrWhite);
            _elementArea.Guid = System.Guid.NewGuid();
            _elementArea.IsSelectable = false;
            _elementArea.MeasureUnit = MeasureUnit;
            _elementArea.MeasureUnits = MeasureUnits;

            _drawingsViewModel.ResetNumberForDrawingType();
            _drawingsViewModel.ConfigValues.Stroke = ColorsDefinition.Instance.BlackBrush;
            _drawingsViewModel.ConfigValues.StrokeThickness = 1;
            _drawingsViewModel.ConfigValues.Background = ColorsDefinition.Instance.SunflowerBrush;
        }

        /// <summary>
        /// Handles property changes of ItemInfo and ComponentInfo. In list mode a Description
        /// change selects the matching row. An ItemLength or ItemWidth change copies the new size
        /// into ComponentInfo as both the format size and the cut size, zeroes that axis's resize
        /// counter, and redraws. Every change, of any name, sets Modified.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("Description") && !ManuelInput && ComponentInfoCollection.Count > 0)
            {
                var selectedIndex = ComponentInfoCollection.Find(ComponentInfo.Description);
                SelectedIndex = selectedIndex;
            }

            if (e.PropertyName.Equals("ItemLength"))
            {
                if (_updateFormatInfo)
                {
                    ComponentInfo.FormatLength = this.ItemInfo.ItemLength;
                    ComponentInfo.Length = this.ItemInfo.ItemLength;
                    LengthCorrectCountValue = 0;
                }

                CalculateScale();
            }

            if (e.PropertyName.Equals("ItemWidth"))
            {
                if (_updateFormatInfo)
                {
                    ComponentInfo.FormatWidth = this.ItemInfo.ItemWidth;
                    ComponentInfo.Width = this.ItemInfo.ItemWidth;
                    WidthCorrectCountValue = 0;
                }

                CalculateScale();
            }

            Modified = true;
        }

        /// <summary>
        /// Sets ComponentInfo.Count to the piece count and fits the plate into the view. Example:
        /// ItemLength 500, blade 4, 2 pieces along the length and no correction give 1008;
        /// ItemWidth 300 with 3 pieces gives 912. The longest side is 1008, the border (int)50.4 =
        /// 50, and the side with margins is 1158. At a drawing height of 600 the scale is 1158 /
        /// 600 = 1.93.
        /// </summary>
        private void CalculateScale()
        {
            ComponentInfo.Count = LengthCountValue * WidthCountValue;

            var longestSide = Math.Max((this.ItemInfo.ItemLength + _sawBladeWidth) * LengthCountValue + FormatLengthCorrectValue,
                (this.ItemInfo.ItemWidth + _sawBladeWidth) * WidthCountValue + FormatWidthCorrectValue);
            _border = (int)(longestSide * 0.05);
            longestSide = longestSide + 3 * _border;

            // Before the canvas has a height the scale cannot be computed, so the field of view
            // and the items stay unchanged.
            if (_drawingsViewModel.PhysicalPosition.Height > 0)
            {
                var scaleX = longestSide / _drawingsViewModel.PhysicalPosition.Height;
                // The same scale is used on both axes, so pieces keep their proportions.
                var scaleY = scaleX;

                var fieldOfView = new FieldOfView(scaleY, scaleX, Zoom, _drawingsViewModel.PhysicalPosition);
                _drawingsViewModel.CurrentFOV = fieldOfView;

                UpdateItems();
            }
        }

        /// <summary>
        /// Builds the page commands. The feed command depends on the machine's feed type. When
        /// warehouse and vacuum feed are both reported active, the vacuum assignments come second
        /// and win the tooltip and the command, while the feed status is still true.
        /// </summary>
        protected override void InitializeCommands()
        {
            base.InitializeCommands();
            CommandOpenFile = new RelayCommand(OnCommandOpenFile, CanExecuteCommandOpenFile);
            CommandSaveFile = new RelayCommand(OnCommandSaveFile, CanExecuteCommandSaveFile);
            CommandSelectLabelFile = new RelayCommand(OnCommandSelectLabelFile, CanExecuteCommandSelectLabelFile);
            CommandPrintLabel = new RelayCommand(OnCommandPrintLabel, CanExecuteCommandPrintLabel);
            CommandDeleteInput = new RelayCommand(OnCommandDeleteInput, CanExecuteCommandDeleteInput);
            CommandResizeInput = new RelayCommand(OnCommandResizeInput, CanExecuteCommandResizeInput);
            ZoomInCommand = new RelayCommand(OnZoomInCommand, OnCanExecuteZoomInCommand);
            ZoomOutCommand = new RelayCommand(OnZoomOutCommand, OnCanExecuteZoomOutCommand);
            Zoom100Command = new RelayCommand(OnZoom100Command, OnCanExecuteZoom100Command);

            ContextMenuOpeningTechdataToCommand = new RelayCommand(OnCommandContextMenuOpeningTechData);
            CommandSelectCurrentTechData = new RelayCommand<object>(OnCommandSelectCurrentTechData);
            GotFocusLengthToCommand = new RelayCommand<RoutedEventArgs>(OnCommandGotFocusLength);
            GotFocusWidthToCommand = new RelayCommand<RoutedEventArgs>(OnCommandGotFocusWidth);
            MouseLeftLengthToCommand = new RelayCommand<RoutedEventArgs>(OnCommandMouseLeftLength);
            MouseLeftWidthToCommand = new RelayCommand<RoutedEventArgs>(OnCommandMouseLeftWidth);
            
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

            // Writes the field directly, so no change event is raised for FeedStatusEnable here.
            _feedStatusEnable = vacuumFeedStatus | warehouseStatus;
        }

        /// <summary>
        /// Focus or a mouse click in the length or width input selects that axis, so the drawing
        /// and the next cut list follow the field being edited.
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
        /// Reads the machine and saw settings by message key and gives them to the workflow as an
        /// initial FormatCuttingWorkflowCommand. It also loads the enabled materials when the tech
        /// data service is present.
        /// </summary>
        protected override void InitializeProperties()
        {
            base.InitializeProperties();
            DefaultText = "0,00";
            var height = SendNotificationMessageAction<double>("GetTableHeigth");
            var width = SendNotificationMessageAction<double>("GetTableWidth");
            CuttingHeightEnable = SendNotificationMessageAction<bool>("GetCuttingHeightController");
            ScoringDepth = SendNotificationMessageAction<double>("GetScoringDepth");
            SawbladeOverhang = SendNotificationMessageAction<double>("GetSawbladeOverhang");
            SawbladeDiameter = SendNotificationMessageAction<double>("GetSawbladeDiameter");
            _currentMaterial = SendNotificationMessageAction<string>("GetCurrentMaterial");
            TechDataEnable = SendNotificationMessageAction<bool>("GetTechDatabaseStatus");
            _techDataConfigs = SendNotificationMessageAction<TechDataConfigs>("GetTechData");
            
            var resetTechDataToManual = SendNotificationMessageAction<bool>("GetResetTechDataToManual");
            // With tech data on and a reset to manual requested, the current material is cleared
            // in the stored settings and in the tech data service before the workflow is
            // initialized with it.
            if (TechDataEnable && resetTechDataToManual)
            {
                _currentMaterial = "";
                SendNotificationMessage<string>("SetCurrentMaterial", _currentMaterial);
                TechDataService.SetCurrentMaterial(_currentMaterial);
                SendNotificationMessage("ChangeDefaultStepcut");
            }

            var sawCarriageDirectionRightLeft = SendNotificationMessageAction<bool>("GetSawCarriageDirectionRightLeft");
            SawBladeScaleX = sawCarriageDirectionRightLeft ? -1 : 1;
            PhysicalSize = new Size(width, height);

            if (WorkFlowService != null)
                WorkFlowService.InitializeWorkflow(new FormatCuttingWorkflowCommand(ScoringDepth, CuttingHeightEnable, SawbladeOverhang, SawbladeDiameter, _currentMaterial, false));

            if (TechDataService != null)
                Materials = TechDataService.GetEnabledMaterials();
        }

        /// <summary>
        /// Hands the canvas and the element list to the drawing model, draws once, and clears
        /// Modified, which the setters run during construction and initialization have set.
        /// </summary>
        protected override void OnWindowLoaded(RoutedEventArgs e)
        {
            base.OnWindowLoaded(e);
            _drawingsViewModel.OnViewLoaded(_canvas, _drawingPropertiesViewModels);
            CalculateScale();
            Modified = false;
        }


        /// <summary>
        /// Rebuilds every drawing element: the plate area first, then one rectangle per piece, then
        /// the saw line last so it draws on top. Nothing is drawn until the field of view has a
        /// size, and the list stays empty while either piece size is 0.
        /// </summary>
        private void UpdateItems()
        {
            if (_drawingsViewModel.CurrentFOV.PhysicalRect.IsEmpty)
                return;

            if (_drawingPropertiesViewModels == null)
                return;

            _drawingPropertiesViewModels.Clear();

            if (this.ItemInfo.ItemLength.Equals(0) || this.ItemInfo.ItemWidth.Equals(0))
                return;

            // The trimming margin and the format corrections form an edge strip. UpdateItems adds
            // it to the plate size and shifts every piece by it.
            var offsetForTrimming = TrimMeasureCalculation ? _zeroPointOffset : 0;

            // add correction values
            var paddingRight = offsetForTrimming + FormatWidthCorrectValue;
            // Length correction pads the length axis and width correction pads the width axis.
            // Which one lands on screen left or top depends on IsLengthSelected.
            var paddingBottom = offsetForTrimming + FormatLengthCorrectValue;

            // The selected axis always runs down the screen, so the saw line sweeps across it.
            // When width is selected, length and width trade places and the drawing is rotated.
            var count = IsLengthSelected ? LengthCountValue : WidthCountValue;
            var countOther = IsLengthSelected ? WidthCountValue : LengthCountValue;
            var itemLength = IsLengthSelected ? this.ItemInfo.ItemLength : this.ItemInfo.ItemWidth;
            var itemWidth = IsLengthSelected ? this.ItemInfo.ItemWidth : this.ItemInfo.ItemLength;

            var itemTypeBase = ItemType.Rectangle.GetDescription();
            // Plate size = pieces x size + one blade gap between neighbours + padding. Example: 2
            // x 500 + 4 x 1 + 0 = 1004 high, and 3 x 300 + 4 x 2 + 0 = 908 wide.
            var itemTypeBaseHeight = this.ItemInfo.ItemLength * LengthCountValue + _sawBladeWidth * (LengthCountValue - 1) + paddingBottom;
            var itemTypeBaseWidth = this.ItemInfo.ItemWidth * WidthCountValue + _sawBladeWidth * (WidthCountValue - 1) + paddingRight;

           MeasureSize = new Size(itemTypeBaseWidth, itemTypeBaseHeight);
            _drawingPropertiesViewModels.Add(_elementArea);
            // The plate rectangle is swapped to width x height or height x width to match the
            // rotation used for the pieces.
            _elementArea.Dimension = new Rect(_border, _border, IsLengthSelected ? itemTypeBaseWidth : itemTypeBaseHeight, IsLengthSelected ? itemTypeBaseHeight : itemTypeBaseWidth);

            for (var i = 0; i < count; i++)
            {
                for (var j = 0; j < countOther; j++)
                {
                    // Each piece shows the live ComponentInfo.Description through a one-way
                    // binding, so all pieces follow that description as it is edited.
                    var binding = new Binding
                        { Mode = BindingMode.OneWay, Source = ComponentInfo, Path = new PropertyPath("Description") };
                    // Piece position = border + index x (blade + piece size) + the padding for
                    // that screen axis. Example: border 50, blade 4, width 300, no padding, column
                    // j = 2 gives left 50 + 2 x 304 = 658.
                    var left = _border + j * (_sawBladeWidth + itemWidth) +
                               (IsLengthSelected ? paddingRight : paddingBottom);
                    var top = _border + i * (_sawBladeWidth + itemLength) +
                              (IsLengthSelected ? paddingBottom : paddingRight);

                    var dp = new DrawingPropertiesViewModel(itemTypeBase, new Rect(left, top, itemWidth, itemLength));
                    // Applies the shared stroke and fill defaults set in InitializeDrawings before
                    // the piece's own values.
                    _drawingsViewModel.GetConfigValues(dp);
                    BindingOperations.SetBinding(dp, DrawingPropertiesViewModel.DescriptionProperty, binding);
                    dp.Name = string.Format("Item {0}.{1}", i + 1, j + 1);

                    dp.IsSelectable = false;
                    _drawingPropertiesViewModels.Add(dp);
                }
            }

            _drawingPropertiesViewModels.Add(_elementSaw);
            // Puts the new saw line at the current position so the redraw does not reset it to the
            // top.
            SetSawPosition(CurrentValue);
        }

        /// <summary>
        /// Draws the saw line across the whole plate, y machine units below the top margin and one
        /// blade width thick. The update is skipped before the view has a size and while a
        /// remainder cut is running.
        /// </summary>
        private void SetSawPosition(double y)
        {
            if (!_drawingsViewModel.CurrentFOV.PhysicalRect.IsEmpty && !RemainderCut)
                _elementSaw.Dimension = new Rect(_border, _border + y,
                    IsLengthSelected ? MeasureSize.Width : MeasureSize.Height, _sawBladeWidth);
        }

        /// <summary>
        /// Subscribes to workflow variables. UnregisterWorkflowPropertyChanged removes the same
        /// variable and handler pairs, so a handler added here must also be removed there.
        /// </summary>
        protected override void RegisterWorkflowPropertyChanged()
        {
            base.RegisterWorkflowPropertyChanged();

            if (WorkFlowService != null)
            {
                WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.FormatCalculation, OnFormatCalculationChanged);
                WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.TrimMeasureCalculation, OnTrimMeasureCalculationChanged);
                WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.RemainderCut, OnRemainderCutChanged);
                WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.LoadingUnloadedIsEmpty, OnLoadingUnloadedIsEmptyChanged);
                WorkFlowService.RegisterOnChanged <bool>(WorkflowBaseVars.LoadingIsLoaded, OnLoadingIsLoadedChanged);
                WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.LoadingPlatePutDown, OnLoadingPlatePutDownChanged);
                WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.LoadingPreventDataTransmission, OnLoadingPreventDataTransmission);
            }
        }

        protected override void UnregisterWorkflowPropertyChanged()
        {
            base.UnregisterWorkflowPropertyChanged();

            if (WorkFlowService != null)
            {
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.FormatCalculation, OnFormatCalculationChanged);
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.TrimMeasureCalculation, OnTrimMeasureCalculationChanged);
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.RemainderCut, OnRemainderCutChanged);
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.LoadingUnloadedIsEmpty, OnLoadingUnloadedIsEmptyChanged);
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.LoadingIsLoaded, OnLoadingIsLoadedChanged);
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.LoadingPlatePutDown, OnLoadingPlatePutDownChanged);
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.LoadingPreventDataTransmission, OnLoadingPreventDataTransmission);
            }
        }

        /// <summary>
        /// Workflow progress reaches the page as NotificationMessage&lt;BaseItem&gt;. The
        /// unregister below runs before the base cleanup, mirroring this order.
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
        /// Handles workflow notifications on the UI side. Malformed messages are logged and
        /// ignored, and only the "NotifyUiWorkflow" notification is acted on.
        /// </summary>
        private void OnMessageFromWorkflow(NotificationMessage<BaseItem> msg)
        {
            if (msg == null || msg.Notification == null || msg.Content == null)
            {
                Loggers.GetLoggerFor(typeof(FormatProgViewModel)).Error.Write(("{0}: {1}".FormatWith("NotifyUiWorkflow", "msg == null || msg.Notification == null || msg.Content == null")));
                return;
            }

            // Synchronisation with main thread (UI), msg from WorkflowCutting step

            if (msg.Notification.Equals("NotifyUiWorkflow"))
            {
                // Each finished cut (the workflow's ItemCut) advances the counter; the remainder
                // flag is cleared after the first one so the saw drawing moves again.
                if (msg.Content.CutMode == CutMode.RemainderMeasureCut || msg.Content.CutMode == CutMode.RemainderCut)
                {
                    // Only remainder and remainder-measure cuts advance the counter. Other cut
                    // modes still reach the release of the wait handle below.
                    UpdateNumberOfCuts();
                    if (RemainderCut)
                        RemainderCut = false;
                }

                // The workflow thread can wait on this handle until the UI has processed the cut.
                // Setting it releases the thread. A closed handle is skipped, and one disposed in
                // the meantime is logged instead of thrown.
                if (msg.Content.Sync != null && !msg.Content.Sync.SafeWaitHandle.IsClosed)
                {
                    Loggers.GetLoggerFor(typeof(FormatProgViewModel)).Info.Write(("UI Sync {0}: {1}".FormatWith("NotifyUiWorkflow", msg.Content.CutMode)));
                    try
                    {
                        msg.Content.Sync.Set();
                    }
                    catch (ObjectDisposedException ex)
                    {
                        Loggers.GetLoggerFor(typeof(FormatProgViewModel)).Error.Write("{0}: {1} {2}".FormatWith("NotifyUiWorkflow", msg.Notification, ex));
                    }
                }
            }
        }

        /// <summary>
        /// Counts cuts on the current axis. Count + 1 notifications, which covers the pieces plus
        /// the leading absolute cut from GetItems, finish the axis: it switches to the other axis
        /// and records one final cut. Example: 3 pieces along the length finish on the 4th
        /// notification.
        /// </summary>
        private void UpdateNumberOfCuts()
        {
            _numberOfCuts++;

            var count = IsLengthSelected ? LengthCountValue : WidthCountValue;
            if (_numberOfCuts == count + 1)
            {
                IsLengthSelected = !IsLengthSelected;
                NumberOfFinalCuts += 1;
            }
        }

        /// <summary>
        /// The workflow handlers copy the new value of a workflow variable into the matching page
        /// property, so bindings and drawing react to it.
        /// </summary>
        private void OnFormatCalculationChanged(Soldetia.PC7000.BusinessLogic.Interface.WorkFlow.WorkFlowViewModel target, DynamicPropertyChangedParams<Soldetia.PC7000.BusinessLogic.Interface.WorkFlow.WorkFlowViewModel, bool> args)
        {
            FormatCalculation = args.NewValue;
        }

        private void OnTrimMeasureCalculationChanged(Soldetia.PC7000.BusinessLogic.Interface.WorkFlow.WorkFlowViewModel target, DynamicPropertyChangedParams<Soldetia.PC7000.BusinessLogic.Interface.WorkFlow.WorkFlowViewModel, bool> args)
        {
            TrimMeasureCalculation = args.NewValue;
        }

        private void OnRemainderCutChanged(object target, DynamicPropertyChangedParams<Soldetia.PC7000.BusinessLogic.Interface.WorkFlow.WorkFlowViewModel, bool> args)
        {
            RemainderCut = args.NewValue;
        }

        private void OnLoadingPlatePutDownChanged(Soldetia.PC7000.BusinessLogic.Interface.WorkFlow.WorkFlowViewModel target, DynamicPropertyChangedParams<Soldetia.PC7000.BusinessLogic.Interface.WorkFlow.WorkFlowViewModel, bool> args)
        {
            LoadingPlatePutDown = args.NewValue;
        }

        private void OnLoadingIsLoadedChanged(Soldetia.PC7000.BusinessLogic.Interface.WorkFlow.WorkFlowViewModel target, DynamicPropertyChangedParams<Soldetia.PC7000.BusinessLogic.Interface.WorkFlow.WorkFlowViewModel, bool> args)
        {
            LoadingIsLoaded = args.NewValue;
        }

        private void OnLoadingUnloadedIsEmptyChanged(Soldetia.PC7000.BusinessLogic.Interface.WorkFlow.WorkFlowViewModel target, DynamicPropertyChangedParams<Soldetia.PC7000.BusinessLogic.Interface.WorkFlow.WorkFlowViewModel, bool> args)
        {
            LoadingUnloadedIsEmpty = args.NewValue;
        }
        
        private void OnLoadingPreventDataTransmission(Soldetia.PC7000.BusinessLogic.Interface.WorkFlow.WorkFlowViewModel target, DynamicPropertyChangedParams<Soldetia.PC7000.BusinessLogic.Interface.WorkFlow.WorkFlowViewModel, bool> args)
        {
            FeedEnable = !args.NewValue;
        }

        /// <summary>
        /// Keeps the drawn saw line at the current position value.
        /// </summary>
        protected override void OnCurrentValueChanged()
        {
            SetSawPosition(CurrentValue);
        }

        /// <summary>
        /// Starts a cut run unless one is already running. The counter is reset, the cut list for
        /// the selected axis is built, and the material is passed only when tech data is enabled.
        /// </summary>
        protected override void OnStartCutting()
        {
            if (WorkFlowService.WorkflowInProcess())
                return;

            _numberOfCuts = 0;

            _items = GetItems();
            var temp = _techDataEnable ? _currentMaterial : null;

            var command = new FormatCuttingWorkflowCommand(0, _items, _sawBladeWidth, ScoringDepth, CuttingHeightEnable,
                SawbladeOverhang, SawbladeDiameter, WorkflowBaseVars.StartCutting, temp, false);

            WorkFlowService.ExecuteWorkflow(command);
        }

        /// <summary>
        /// Builds the cut list for the selected axis: one absolute first cut for the full stack,
        /// then one CutItem per piece. Example: 3 x 500 length, blade 4, length correction 10 and
        /// more than one piece give 1500 + 8 + 10 = 1518 as the absolute cut, then cuts 500 #1 to
        /// #3.
        /// </summary>
        private Items GetItems()
        {
            var count = IsLengthSelected ? LengthCountValue : WidthCountValue;
            var itemSize = IsLengthSelected ? this.ItemInfo.ItemLength : this.ItemInfo.ItemWidth;

            var offsetForTrimming = TrimMeasureCalculation ? _zeroPointOffset : 0;
            
            // A single 1x1 piece adds the format correction only when FormatCalculation is on. Any
            // grid larger than 1x1 always adds it.
            var calcExceptOfOneCut = WidthCountValue.Equals(1) && LengthCountValue.Equals(1);
            if (!calcExceptOfOneCut || FormatCalculation)
                offsetForTrimming = offsetForTrimming + (IsLengthSelected ? FormatLengthCorrectValue : FormatWidthCorrectValue);

            // For one piece there is no blade gap. For n pieces the gap appears n - 1 times.
            var itemsSize = count > 1 ? itemSize * count + _sawBladeWidth * (count - 1) : itemSize;
            
            itemsSize += offsetForTrimming;

            // For a single 1x1 piece with the veneer position option on for this axis, the
            // absolute cut becomes half the piece size plus the current position. Any trimming or
            // correction offset is then dropped. Example: 500 / 2 + 120 = 370.
            if (calcExceptOfOneCut)
            {
                if (IsLengthSelected)
                {
                    if (VeneerLengthPosition)
                        itemsSize = itemSize / 2 + CurrentValue;
                }
                else
                {
                    if (VeneerWidthPosition)
                        itemsSize = itemSize / 2 + CurrentValue;
                }
            }
            

            var items = new Items { new AbsoluteItem(itemsSize, 0) };
            for (var i = 1; i <= count; i++)
            {
                items.Add(new CutItem(itemSize, i));
            }

            return items;
        }

        /// <summary>
        /// Decides whether the page may be left while edits are unsaved. Yes saves and allows
        /// leaving only if Modified is false afterwards, so cancelling the save dialog keeps the
        /// page. No discards the edits, and Cancel, or no message box service, stays.
        /// </summary>
        protected override bool OnCanChanged()
        {
            if (Modified)
            {
                var service = ApplicationServices.GetService<IMessageBoxService>();
                if (service == null)
                    return false;

                var result = service.ShowMessageDialog(new MessageDialogInfo
                {
                    Title = Phrase2String.GetString(SaveModifiedTitle),
                    Text = Phrase2String.GetString(SaveModifiedDetail),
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
                    default:
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// On leaving, tells the workflow about the page change and stores hand input mode, print
        /// test and veneer options by message key, so the constructor reads them back on the next
        /// visit.
        /// </summary>
        protected override void Terminate()
        {
            if (WorkFlowService != null)
                WorkFlowService.PageChanged();

            SendNotificationMessage("SetFormatProgManuelInput", ManuelInput);
            SendNotificationMessage("SetPrintingTest", PrintingTest);
            SendNotificationMessage("SetFormatProgVeneerLengthPosition", VeneerLengthPosition);
            SendNotificationMessage("SetFormatProgVeneerWidthPosition", VeneerWidthPosition);
            
            base.Terminate();
        }

        #region Command implementation

        /// <summary>
        /// Opens a settings file in hand input mode or a parts list in list mode, then refreshes
        /// the header with the new file name.
        /// </summary>
        private void OnCommandOpenFile()
        {
            if (ManuelInput)
                OpenFormatFile();
            else
                OpenListFile();

            SetPageHeader(ManuelInput);
        }

        /// <summary>
        /// Asks for a settings file in the provider's current folder. The path is stored by message
        /// key so the next visit loads it, and the file is loaded. Cancelling, which returns an
        /// empty name, changes nothing.
        /// </summary>
        private void OpenFormatFile()
        {
            if (FileDialogService != null)
            {
                var path = FileInfoProvider.Directory.FullName;
                var filename = FileDialogService.GetNameOfFileToOpen(
                    Phrase2String.GetString(FormatProgSettingsFileFilter), path);

                if (string.IsNullOrEmpty(filename))
                    return;

                FileInfoProvider.Init(filename);

                SendNotificationMessage("SetFormatProgSettingsFilePathName", filename);
                LoadFormatProgSettingsFile(filename);
            }
        }

        private void OpenListFile()
        {
            if (FileDialogService != null)
            {
                var path = FileListProvider.Directory.FullName;
                var filename = FileDialogService.GetNameOfFileToOpen(
                    Phrase2String.GetString(PlanProcessFileFilter), path);

                if (string.IsNullOrEmpty(filename))
                    return;

                FileListProvider.Init(filename);

                SendNotificationMessage("SetFormatProgListFilePathName", filename);
                LoadFormatProgListFile(filename);
            }
        }

        /// <summary>
        /// Points the handler at the given file, or keeps its current or default file when the path
        /// is empty, and copies the loaded values into the page. Modified is cleared only after the
        /// copy, because the copying setters set it.
        /// </summary>
        private void LoadFormatProgSettingsFile(string filePathName)
        {

            if (!string.IsNullOrEmpty(filePathName))
            {
                FileInfoProvider.Init(filePathName);
                _formatInfoFile.FileInfo = FileInfoProvider.FileExists();
            }

            // Load is always called, so an empty path still loads whatever file the handler
            // already holds.
            var formatInfoFile = _formatInfoFile.Load();

            GetFormatInfos(formatInfoFile);
            Modified = false;
            FilePathName = filePathName;
        }

        /// <summary>
        /// Loads the label layout. When no path is given, the provider takes the name of the file
        /// the handler actually loaded, so LabelFileName and the header match it.
        /// </summary>
        private void LoadFormatProgSettingsLabelFile(string filePathName)
        {
            if (!string.IsNullOrEmpty(filePathName))
            {
                FileLabelProvider.Init(filePathName);
                _labelPrinterFile.FileInfo = FileLabelProvider.FileExists();
            }

            var labelFile = _labelPrinterFile.Load();
            ThermalLabel = labelFile.FileContent.ThermalLabel;

            if (string.IsNullOrEmpty(filePathName))
            {
                filePathName = labelFile.FileName;
                FileLabelProvider.Init(filePathName);
            }
            
            LabelFileName = FileLabelProvider.Name;
        }

        /// <summary>
        /// Loads the parts list and selects the row whose Description matches the current part.
        /// When one matches, part of its data is copied into ComponentInfo; with no match the index
        /// is -1 and ComponentInfo stays as it is.
        /// </summary>
        private void LoadFormatProgListFile(string filePathName)
        {
            if (!string.IsNullOrEmpty(filePathName))
            {
                FileListProvider.Init(filePathName);
                _componentInfoFile.FileInfo = FileListProvider.FileExists();
            }

            var componentInfoFile = _componentInfoFile.Load();
            ComponentInfoCollection = componentInfoFile.FileContent;
            SelectedIndex = ComponentInfoCollection.Find(ComponentInfo.Description);
            if (SelectedIndex != -1)
                ComponentInfo.CopyPartFrom(ComponentInfoCollection[SelectedIndex]);

            Modified = false;
        }

        /// <summary>
        /// Writes the whole collection back to the list file, including changed remaining
        /// quantities. Nothing is written while the handler has no file.
        /// </summary>
        private void SaveFormatProgListFile()
        {
            if (_componentInfoFile.FileInfo != null)
            {
                var file = new ComponentInfoFile{FileContent = ComponentInfoCollection};
                _componentInfoFile.Save(file);
            }
        }

        private bool CanExecuteCommandOpenFile()
        {
            return true;
        }

        /// <summary>
        /// Asks for a file name, suggesting the current file's name with the fmt extension. It
        /// stores the path by message key, saves, and refreshes the header. Cancelling saves
        /// nothing.
        /// </summary>
        private void OnCommandSaveFile()
        {
            if (FileDialogService != null)
            {
                var path = FileInfoProvider.Directory.FullName;
                var filename = FileDialogService.GetNameOfFileToSave(
                    Phrase2String.GetString(FormatProgSettingsFileFilter), path, _formatInfoFile.FileInfo.Name, "fmt");

                if (string.IsNullOrEmpty(filename))
                    return;

                SendNotificationMessage("SetFormatProgSettingsFilePathName", filename);
                SaveFormatProgSettingsFile(filename);

                SetPageHeader(ManuelInput);
            }
        }

        /// <summary>
        /// Saves the current page values to the given file and points the handler and provider at
        /// it. Modified is cleared at the start, before the write.
        /// </summary>
        private void SaveFormatProgSettingsFile(string filename)
        {
            Modified = false;
            FilePathName = filename;
            _formatInfoFile.FileInfo = new FileInfo(filename);
            var file = new FormatInfoFile();
            SetFormatInfos(file);
            _formatInfoFile.Save(file);
            FileInfoProvider.Init(filename);
        }

        private bool CanExecuteCommandSaveFile()
        {
            return Modified;
        }

        /// <summary>
        /// Lets the user pick a label layout through the label setup dialog, stores the path by
        /// message key, and loads the layout.
        /// </summary>
        private void OnCommandSelectLabelFile()
        {
            if (LabelSetupDialogService != null)
            {
                var path = FileLabelProvider.Directory.FullName;
                var filename = LabelSetupDialogService.GetNameOfFileToOpen(Phrase2String.GetString(LabelPrinterFileFilter), path);

                if (string.IsNullOrEmpty(filename))
                    return;

                FileLabelProvider.Init(filename);
                
                SendNotificationMessage("SetFormatProgSettingsLabelFilePathName", filename);
                LoadFormatProgSettingsLabelFile(filename);

                SetPageHeader(ManuelInput);
            }
        }

        private bool CanExecuteCommandSelectLabelFile()
        {
            return true;
        }

        /// <summary>
        /// Copies the current part into a print selection and prints it only when the dialog is
        /// confirmed. The test flag comes from PrintingTest.
        /// </summary>
        private void OnCommandPrintLabel()
        {
            var component = new ComponentInfo(ComponentInfo);
            var printParamElements = new ElementCollection { component };
            var printParam = new PrintSelectionParam { Elements = printParamElements };

            if (PrintSelectionDialogService.OpenDialog(printParam, null))
            {
                _printerParam.Test = PrintingTest;
                PrintComponent(_printerParam, printParam.Elements[0]);
            }
        }

        /// <summary>
        /// Repeats the same part record ci.Count times, one label per piece. Example: a 2 x 3 grid
        /// has Count 6 and gives 6 labels. A Count of 0 gives an empty print. The file route takes
        /// priority over the device route.
        /// </summary>
        private void PrintComponent(PrintJobSetupParam param, ComponentInfo ci)
        {
            if (!CanExecuteCommandPrintLabel())
                return;

            var multiCi = new Collection<ComponentInfo>();
            for (var i = 0; i < ci.Count; i++)
            {
                multiCi.Add(ci);
            }

            if (LabelToFileEnable)
            {
                var labelFileName = FileInfoProvider.Exists ? FileInfoProvider.Name : "";
                PrintDataService.PrintToFile(multiCi, _fileToPrintPathName, param.Test, Phrase2String.GetString("FormatProgPage"), labelFileName);
            }
            else
            {
                ThermalLabel.DataSource = multiCi;
                PrintDataService.PrintLabel(ThermalLabel, param.PrinterSettings, 1, param.PrintOrientation);
            }
        }

        private bool CanExecuteCommandPrintLabel()
        {
            // && binds tighter than ||. Printing requires Printer, and then either device printing
            // with a label file name or printing to a file.
            return Printer && (!string.IsNullOrEmpty(LabelFileName) && LabelToPrintEnable || LabelToFileEnable);
        }

        /// <summary>
        /// Asks for confirmation and clears all input only when the user accepts.
        /// </summary>
        private void OnCommandDeleteInput()
        {
            var service = ApplicationServices.GetService<IMessageBoxService>();
            if (service == null)
                return;

            var result = service.ShowMessageDialog(new MessageDialogInfo
            {
                Title = Phrase2String.GetString("ResetInputTitle"),
                Text = Phrase2String.GetString("ResetInputDetail"),
                Icon = MessageBoxImage.Warning,
                AcceptButton = Phrase2String.GetString(ButtonYes),
                CancelButton = Phrase2String.GetString(ButtonNo),
                DefaultResult = MessageDialogResult.Cancel
            });

            if (result == MessageDialogResult.Accept)
                OnDeleteInput();
        }

        /// <summary>
        /// Clears both size objects and sets counts back to 1x1, all corrections to 0 and the
        /// length axis as selected. The setters redraw along the way, and the page ends up marked
        /// as modified.
        /// </summary>
        private void OnDeleteInput()
        {
            ComponentInfo.Reset();
            this.ItemInfo.Reset();
            LengthCountValue = 1;
            WidthCountValue = 1;
            LengthCorrectValue = 0;
            WidthCorrectValue = 0;
            LengthCorrectCountValue = 0;
            WidthCorrectCountValue = 0;
            FormatLengthCorrectValue = 0;
            FormatWidthCorrectValue = 0;
            IsLengthSelected = true;
            Modified = true;
        }

        private bool CanExecuteCommandDeleteInput()
        {
            // Clearing is offered only in hand input mode, because list mode takes its values from
            // the list.
            return ManuelInput;
        }

        /// <summary>
        /// Steps the selected axis through base + step, base + 2 x step, then back to the stored
        /// base size in ComponentInfo. Example: length 500 with step 2 gives 502, 504, 500.
        /// _updateFormatInfo is off around each assignment so ComponentInfo keeps the base size and
        /// the counter is not zeroed.
        /// </summary>
        private void OnCommandResizeInput()
        {
            if (IsLengthSelected)
            {
                LengthCorrectCountValue += 1;
                if (LengthCorrectCountValue > 2)
                {
                    LengthCorrectCountValue = 0;
                    _updateFormatInfo = false;
                    this.ItemInfo.ItemLength = ComponentInfo.Length;
                    _updateFormatInfo = true;
                }
                else
                {
                    _updateFormatInfo = false;
                    this.ItemInfo.ItemLength += LengthCorrectValue;
                    _updateFormatInfo = true;
                }
            }
            else
            {
                WidthCorrectCountValue += 1;
                if (WidthCorrectCountValue > 2)
                {
                    WidthCorrectCountValue = 0;
                    _updateFormatInfo = false;
                    this.ItemInfo.ItemWidth = ComponentInfo.Width;
                    _updateFormatInfo = true;
                }
                else
                {
                    _updateFormatInfo = false;
                    this.ItemInfo.ItemWidth += WidthCorrectValue;
                    _updateFormatInfo = true;
                }
            }

            Modified = true;
        }

        private bool CanExecuteCommandResizeInput()
        {
            // Resizing needs a non-zero step on the selected axis and hand input mode.
            return ((!WidthCorrectValue.Equals(0) && !IsLengthSelected) || (!LengthCorrectValue.Equals(0) && IsLengthSelected)) && ManuelInput;
        }

        private bool OnCanExecuteZoom100Command()
        {
            return true;
        }

        /// <summary>
        /// Zoom steps go through the Zoom setter, so they stay within 0.5 to 3. Example: 1.0 goes
        /// to 1.1 with zoom in and to 0.9 with zoom out.
        /// </summary>
        private void OnZoom100Command()
        {
            Zoom = 1;
        }

        private bool OnCanExecuteZoomInCommand()
        {
            return true;
        }

        private void OnZoomInCommand()
        {
            Zoom = Zoom + 0.1;
        }

        private bool OnCanExecuteZoomOutCommand()
        {
            return true;
        }

        private void OnZoomOutCommand()
        {
            Zoom = Zoom - 0.1;
        }

        
        
        /// <summary>
        /// Rebuilds the material menu on every opening. The first entry, manual input, carries an
        /// empty code and is checked when no material is set. When tech data is on, one entry per
        /// enabled material follows, with its group as the code, checked when it is the current
        /// material, and with a tooltip showing its data.
        /// </summary>
        private void OnCommandContextMenuOpeningTechData()
        {
            ContextMenuTechDatas.Clear();
            var manuelInputItem = new MenuItemViewModel(Phrase2String.GetString("ManualInput"), CommandSelectCurrentTechData, "", string.IsNullOrEmpty(_currentMaterial));
            ContextMenuTechDatas.Add(manuelInputItem);

            var toolTipStyle = Application.Current.FindResource("TechDataToolTipStyle") as Style;

            if (_techDataEnable)
            {
                foreach (var material in Materials)
                {
                    ContextMenuTechDatas.Add(new MenuItemViewModel(material.MaterialGroup, CommandSelectCurrentTechData, material.MaterialGroup, _currentMaterial == material.MaterialGroup ,new TechDataToolTip
                    {
                        Style = toolTipStyle,
                        Material = material,
                        MeasureUnit = MeasureUnit,
                        DataContext = TechDataConfigs
                    }));
                }
            }
        }

        /// <summary>
        /// Stores the chosen material code. A parameter that is not a string becomes null, and the
        /// manual entry gives an empty string, which clears the material. With tech data on, the
        /// service, the workflow's tech data and the header are updated too.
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
                SetPageHeader(_manuelInput);
            }
        }

        private void OnCommandWarehouseFeed()
        {
            DoVacuumFeed(useForWarehouse: true);
        }
        
        private void OnCommandVacuumFeed()
        {
            DoVacuumFeed(useForWarehouse: false);
        }
        
        /// <summary>
        /// Opens the feed dialog with the stored feed settings. Only when it is confirmed are the
        /// edited values written back, stored by message key and the feed started. The warehouse
        /// feed receives the thickness, and the vacuum feed is passed 0 in its place.
        /// </summary>
        private void DoVacuumFeed(bool useForWarehouse)
        {
            var feedSettings = SendNotificationMessageAction<Soldetia.Shared.WPF.Lib.Settings.FeedSettings>("GetFeedSettings");

            var param = new VacuumFeedParam
            {
                Width = feedSettings.Width, 
                Length = feedSettings.Length, 
                NumberOfPlates = feedSettings.NumberOfPlates,
                Thickness = feedSettings.Thickness,
                UseForWarehouse = useForWarehouse
            };

            if (VacuumFeedDialogService.OpenDialog(param, null))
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
        
        #endregion

        #region Private methods

        /// <summary>
        /// Builds the page header as the mode phrase, then the file name in brackets, then the
        /// material in brackets. Example in hand input mode: "&lt;hand input phrase&gt; [settings
        /// name - label name] [material]". The label name is included only for device printing, and
        /// the material only when tech data is on.
        /// </summary>
        private void SetPageHeader(bool manuelInput)
        {
            string header;
            if (manuelInput)
                header = FileInfoProvider.Exists ? FileInfoProvider.Name : null;
            else
                header = FileListProvider.Exists ? FileListProvider.Name : null;

            if (FileLabelProvider.Exists & LabelToPrintEnable && !LabelToFileEnable)
            {
                if (!string.IsNullOrEmpty(header))
                {
                    header = header + " - " + FileLabelProvider.Name;
                }
                else
                {
                    header = FileLabelProvider.Name;
                }
            }

            var headerString = manuelInput ? Phrase2String.GetString(FormatProgManuelInput) : Phrase2String.GetString(FormatProgListInput);
            var compStr = headerString;
            if (!string.IsNullOrEmpty(header))
            {
                compStr = string.Format("{0} [{1}]", headerString, header);
            }

            if (!_currentMaterial.IsNullOrEmpty() && _techDataEnable)
                compStr += string.Format(" [{0}]", _currentMaterial);

            SendNotificationMessage<string>("SetPageHeaderDetail", compStr);
        }

        /// <summary>
        /// Copies a loaded settings record into the page. The ComponentInfo sizes are written after
        /// the ItemInfo sizes, so they replace anything the ItemLength and ItemWidth handlers set,
        /// and the file's cut sizes are kept.
        /// </summary>
        private void GetFormatInfos(FormatInfoFile file)
        {
            // A clone is stored, so edits on the page do not change the file content object held
            // by the handler.
            this.FormatInfo = file.FileContent.CloneObject();

            LengthCountValue = this.FormatInfo.LengthCountValue;
            WidthCountValue = this.FormatInfo.WidthCountValue;
            LengthCorrectValue = this.FormatInfo.LengthCorrectValue;
            WidthCorrectValue = this.FormatInfo.WidthCorrectValue;
            LengthCorrectCountValue = this.FormatInfo.LengthCorrectCountValue;
            WidthCorrectCountValue = this.FormatInfo.WidthCorrectCountValue;
            FormatLengthCorrectValue = this.FormatInfo.FormatLengthCorrectValue;
            FormatWidthCorrectValue = this.FormatInfo.FormatWidthCorrectValue;
            Printer = this.FormatInfo.Printer;

            this.ItemInfo.ItemLength = this.FormatInfo.Length;
            this.ItemInfo.ItemWidth = this.FormatInfo.Width;
            ComponentInfo.FormatLength = this.FormatInfo.Length;
            ComponentInfo.FormatWidth = this.FormatInfo.Width;
            ComponentInfo.Length = this.FormatInfo.CutLength;
            ComponentInfo.Width = this.FormatInfo.CutWidth;
            ComponentInfo.Description = this.FormatInfo.Description;
        }

        /// <summary>
        /// Copies the page values into FormatInfo and puts a clone into the file record, so saving
        /// does not share the live object. It mirrors GetFormatInfos field for field.
        /// </summary>
        private void SetFormatInfos(FormatInfoFile file)
        {
            this.FormatInfo.Length = this.ItemInfo.ItemLength;
            this.FormatInfo.Width = this.ItemInfo.ItemWidth;
            this.FormatInfo.CutLength = ComponentInfo.Length;
            this.FormatInfo.CutWidth = ComponentInfo.Width;
            this.FormatInfo.Description = ComponentInfo.Description;
            this.FormatInfo.LengthCountValue = LengthCountValue;
            this.FormatInfo.WidthCountValue = WidthCountValue;
            this.FormatInfo.LengthCorrectValue = LengthCorrectValue;
            this.FormatInfo.WidthCorrectValue = WidthCorrectValue;
            this.FormatInfo.LengthCorrectCountValue = LengthCorrectCountValue;
            this.FormatInfo.WidthCorrectCountValue = WidthCorrectCountValue;
            this.FormatInfo.FormatLengthCorrectValue = FormatLengthCorrectValue;
            this.FormatInfo.FormatWidthCorrectValue = FormatWidthCorrectValue;
            this.FormatInfo.Printer = Printer;
            file.FileContent = this.FormatInfo.CloneObject();
        }

        /// <summary>
        /// In list mode, lowers the remaining quantity of the current part by one, never below 0,
        /// in both ComponentInfo and its list row, and saves the list. Parts not found in the list,
        /// and hand input mode, are left unchanged.
        /// </summary>
        private void DecNumberOfCuts()
        {
            if (ManuelInput)
                return;

            var refSelectedIndex = ComponentInfoCollection.Find(ComponentInfo.Description);
            if (refSelectedIndex != -1)
            {
                var info = ComponentInfoCollection[refSelectedIndex];

                if (ComponentInfo.FormatRemainingQuantity > 0)
                {
                    ComponentInfo.FormatRemainingQuantity = ComponentInfo.FormatRemainingQuantity - 1;
                    info.FormatRemainingQuantity = ComponentInfo.FormatRemainingQuantity;
                    SaveFormatProgListFile();
                }
            }
        }
        #endregion
    }
}
