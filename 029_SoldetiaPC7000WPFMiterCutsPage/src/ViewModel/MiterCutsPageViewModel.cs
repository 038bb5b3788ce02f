/*
 * Drives a page for cutting a miter with a saw and shows it on a WPF canvas. The operator edits
 * lengths A, B, C and X and the angle beta, and a chosen selection type decides which of A, B or
 * beta is recomputed from the other two through a Triangle. The triangle's C and H size the
 * drawing area and field of view. CalculateScale and UpdateItems then place the plate, area,
 * cutting line and saw, and the saw follows CurrentValue minus C. Settings, machine data and
 * printer choices come from notification messages, and cutting, feeding and calibration go through
 * the workflow service, whose variables are mirrored into bindable flags. Label printing sends
 * ComponentInfo either to a thermal label or to a file.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Soldetia.PC7000.BusinessLogic.Interface.WFCommands;
using Soldetia.PC7000.BusinessLogic.Interface.WorkFlow;
using Soldetia.PC7000.Service.Interface;
using Soldetia.PC7000.Service.Interface.TechnologyDataBaseModel;
using Soldetia.PC7000.UIService.Interface;
using Soldetia.PC7000.WPF.Controls.Controls;
using Soldetia.PC7000.WPF.ViewModel;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.DynamicProperties;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.Drawings.DrawItems;
using Soldetia.Shared.Drawings.DrawItems.Items;
using Soldetia.Shared.Drawings.DrawItems.ViewModel;
using Soldetia.Shared.Interfaces.IO;
using Soldetia.Shared.UIService.Interface;
using Soldetia.Shared.WPF.Lib;
using Soldetia.Shared.WPF.Lib.Configs;
using Soldetia.Shared.WPF.Lib.FileHandler;
using Soldetia.Shared.WPF.Lib.Settings;
using Soldetia.Shared.WPF.Lib.ViewModel;
using Soldetia.Shared.WPF.Localization;
using GalaSoft.MvvmLight.CommandWpf;
using Neodynamic.SDK.Printing;

namespace Soldetia.PC7000.WPF.MiterCutsPage.ViewModel
{
    public class MiterCutsPageViewModel : ProgViewModel
    {
        /// <summary>
        /// Canvas the drawing is attached to; its actual size becomes the drawing's physical
        /// position once the window has loaded.
        /// </summary>
        private readonly Canvas _canvas;

        /// <summary>
        /// Localization key, resolved through Phrase2String, for the file filter of the label file
        /// dialog.
        /// </summary>
        private const string LabelPrinterFileFilter = "LabelPrinterFileFilter";
        /// <summary>
        /// Output path used when labels are printed to a file rather than to a thermal printer.
        /// </summary>
        private readonly string _fileToPrintPathName;

        #region settings

        private string _currentMaterial;

        /// <summary>
        /// Restored from "GetMiterCutSettings" in InitializeProperties and written back with the
        /// current values in Terminate.
        /// </summary>
        private MiterCutSettings _settings;

        #endregion settings

        /// <summary>
        /// Shared by every print from this page; its Test flag is overwritten from PrintingTest
        /// before each print.
        /// </summary>
        private readonly PrintJobSetupParam _printerParam;
        private static bool _modified;



        private SelectionType _selectionType;
        private double _physicalWidth;
        private double _physicalLength;
        private MeasureInfo _measureInfoY;

        private string _labelFileName;


        #region ProgramElementProperties

        public UnitControlViewModel ElementLengthA { get; } = new UnitControlViewModel(nameof(ElementLengthA), ref _modified);
        public UnitControlViewModel ElementLengthB { get; } = new UnitControlViewModel(nameof(ElementLengthB), ref _modified);
        public UnitControlViewModel ElementLengthC { get; } = new UnitControlViewModel(nameof(ElementLengthC), ref _modified);
        public UnitControlViewModel ElementLengthX { get; } = new UnitControlViewModel(nameof(ElementLengthX), ref _modified);

        #endregion ProgramElementProperties

        #region drawing properties

        private readonly DrawingPropertiesViewModel _elementItem = new DrawingPropertiesViewModel(ItemType.ProductionPlate.GetDescription());
        private readonly DrawingPropertiesViewModel _elementSaw = new DrawingPropertiesViewModel(ItemType.Saw.GetDescription());

        private readonly DrawingPropertiesViewModel _elementCuttingLine = new DrawingPropertiesViewModel(ItemType.Line.GetDescription());
        private readonly DrawingPropertiesViewModel _elementArea = new DrawingPropertiesViewModel(ItemType.ProductionArea.GetDescription());

        private readonly ObservableCollection<DrawingPropertiesViewModel> _drawingPropertiesViewModels = new ObservableCollection<DrawingPropertiesViewModel>();
        private readonly LabelPrintFileHandler _labelPrinterFile = new LabelPrintFileHandler();
        private Triangle _triangle = new Triangle();

        #endregion drawing properties

        private readonly MeasureUnits _measureUnits = new MeasureUnits();
        private readonly DrawingsViewModel _drawingsViewModel = new DrawingsViewModel();

        [Import]
        private IWorkFlowService WorkFlowService { get; set; }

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


        #region ProgramElementProperties


        public MeasureUnits MeasureUnits => _measureUnits;

        public DrawingsViewModel Drawings => _drawingsViewModel;

        public SelectionType SelectionType
        {
            get => _selectionType;
            set
            {
                _selectionType = value;
                OnPropertyChanged();
            }
        }

        public double PhysicalWidth
        {
            get => _physicalWidth;
            set
            {
                _physicalWidth = value;
                OnPropertyChanged();
            }
        }

        public double PhysicalLength
        {
            get => _physicalLength;
            set
            {
                _physicalLength = value;
                OnPropertyChanged();
            }
        }

        public MeasureInfo MeasureInfoY
        {
            get => _measureInfoY;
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

        public string LabelFileName
        {
            get => _labelFileName;
            set
            {
                _labelFileName = value;
                OnPropertyChanged();
            }
        }

        private bool _printer;

        public bool Printer
        {
            get => _printer;
            set
            {
                _printer = value;
                OnPropertyChanged();
            }
        }

        private bool _printingTest;
        public bool PrintingTest
        {
            get => _printingTest;
            set
            {
                _printingTest = value;
                OnPropertyChanged();
            }
        }

        private bool _labelToPrintEnable;
        private bool _labelToFileEnable;

        /// <summary>
        /// The label file can only be chosen in thermal printer mode, because file printing does
        /// not use a label layout.
        /// </summary>
        public bool SelectLabelEnable
        {
            get => _labelToPrintEnable && !_labelToFileEnable;
        }

        /// <summary>
        /// True when either print mode is active; the constructor never sets both, since each
        /// depends on a different printer type.
        /// </summary>
        public bool PrintEnable
        {
            get => _labelToPrintEnable || _labelToFileEnable;
        }
        public bool LabelToPrintEnable
        {
            get => _labelToPrintEnable;
            set
            {
                _labelToPrintEnable = value;
                OnPropertyChanged();
            }
        }

        public bool LabelToFileEnable
        {
            get => _labelToFileEnable;
            set
            {
                _labelToFileEnable = value;
                OnPropertyChanged();
            }
        }

        private Neodynamic.SDK.Printing.ThermalLabel _thermalLabel;

        public Neodynamic.SDK.Printing.ThermalLabel ThermalLabel
        {
            get => _thermalLabel;
            set
            {
                _thermalLabel = value;
                OnPropertyChanged();
            }
        }



        private ComponentInfo _componentInfo = new ComponentInfo(0, 0);

        public ComponentInfo ComponentInfo
        {
            get => _componentInfo;
            set
            {
                _componentInfo = value;
                OnPropertyChanged();
            }
        }

        private double _scoringDepth = 23.25;
        public double ScoringDepth
        {
            get => _scoringDepth;
            set
            {
                _scoringDepth = value;
                OnPropertyChanged();
            }
        }

        private bool _cuttingHeightEnable;
        public bool CuttingHeightEnable
        {
            get => _cuttingHeightEnable;
            set
            {
                _cuttingHeightEnable = value;
                OnPropertyChanged();
            }
        }

        private double _sawbladeOverhang;
        public double SawbladeOverhang
        {
            get => _sawbladeOverhang;
            set
            {
                _sawbladeOverhang = value;
                OnPropertyChanged();
            }
        }

        private double _sawbladeDiameter;
        public double SawbladeDiameter
        {
            get => _sawbladeDiameter;
            set
            {
                _sawbladeDiameter = value;
                OnPropertyChanged();
            }
        }

        private bool _workflowStarted;
        public bool WorkflowStarted
        {
            get => _workflowStarted;
            set
            {
                if (_workflowStarted.Equals(value))
                {
                    return;
                }

                _workflowStarted = value;
                OnPropertyChanged();
            }
        }

        private double _sawBladeWidth;
        public double SawBladeWidth
        {
            get => _sawBladeWidth;
            set
            {
                _sawBladeWidth = value;
                OnPropertyChanged();
            }
        }

        private double _sawBladeScaleX = 1;
        public double SawBladeScaleX
        {
            get => _sawBladeScaleX;
            set
            {
                _sawBladeScaleX = value;
                OnPropertyChanged();
            }
        }

        private MarksLocation _marks;
        public MarksLocation Marks
        {
            get => _marks;
            set
            {
                _marks = value;
                OnPropertyChanged();
            }
        }

        private double _scaleX = 1;

        public double ScaleX
        {
            get => _scaleX;
            set
            {
                _scaleX = value;
                OnPropertyChanged();
            }
        }

        private Point _chipPoint;

        public Point ChipPoint
        {
            get => _chipPoint;
            set
            {
                _chipPoint = value;
                OnPropertyChanged();
            }
        }

        private Size _measureSize;

        public Size MeasureSize
        {
            get => _measureSize;
            set
            {
                _measureSize = value;
                OnPropertyChanged();
            }
        }

        private Size _areaSize;

        public Size AreaSize
        {
            get => _areaSize;
            set
            {
                _areaSize = value;
                OnPropertyChanged();
            }
        }

        private double _zoom = 1;

        public double Zoom
        {
            get => _zoom;
            set
            {
                if (_zoom.Equals(value))
                {
                    return;
                }


                // Clamps to the range 0.5 to 3, so setting 5 stores 3 and setting 0.2 stores 0.5.
                // The equality check compares the raw value, so a repeated out-of-range value
                // still rescales.
                _zoom = Math.Min(value, 3);
                _zoom = Math.Max(0.5, _zoom);

                CalculateScale();
                OnPropertyChanged();
            }
        }

        private double _elementBetaValue;

        /// <summary>
        /// Setting beta recomputes A or B when that is the selected dependent value. The recomputed
        /// length raises its own change event, but that event's handler finds no work in the same
        /// mode, so the update does not loop.
        /// </summary>
        public double ElementBetaValue
        {
            get => _elementBetaValue;

            set
            {
                _elementBetaValue = value;
                if (SelectionType == SelectionType.AValue)
                {
                    AFromBandBeta();
                }
                else if (SelectionType == SelectionType.BValue)
                {
                    BFromAandBeta();
                }

                OnPropertyChanged();
            }
        }

        private int _selectImageIndex;

        /// <summary>
        /// Index 0 draws the normal orientation with marks up; any other index mirrors the drawing
        /// horizontally and its texts, and puts the marks down.
        /// </summary>
        public int SelectImageIndex
        {
            get => _selectImageIndex;
            set
            {
                _selectImageIndex = value;
                ScaleX = value == 0 ? 1 : -1;
                Marks = value == 0 ? MarksLocation.Up : MarksLocation.Down;
                // The arrow points at the start only when the saw carriage runs right to left
                // (SawBladeScaleX is -1) and the image is not mirrored; every other combination
                // points at the end.
                _elementCuttingLine.ArrowheadEnd = SawBladeScaleX.Equals(-1) && value == 0 ? ArrowheadEndEnum.Start : ArrowheadEndEnum.End;
                _elementCuttingLine.TextScaleX = value == 0 ? 1 : -1;
                _elementArea.SizerTextScaleX = value == 0 ? 1 : -1;
                OnPropertyChanged();
            }
        }

        private bool _techDataEnable;

        public bool TechDataEnable
        {
            get => _techDataEnable;
            set => Set(() => TechDataEnable, ref _techDataEnable, value);
        }

        private ObservableCollection<MenuItemViewModel> _contextMenuTechDatas = new ObservableCollection<MenuItemViewModel>();

        public ObservableCollection<MenuItemViewModel> ContextMenuTechDatas
        {
            get => _contextMenuTechDatas;
            set => Set(() => ContextMenuTechDatas, ref _contextMenuTechDatas, value);
        }

        private ObservableCollection<Material> _materials;

        public ObservableCollection<Material> Materials
        {
            get => _materials;
            set => Set(() => Materials, ref _materials, value);
        }

        private TechDataConfigs _techDataConfigs;

        public TechDataConfigs TechDataConfigs => _techDataConfigs;

        private bool _feedStatusEnable;

        public bool FeedStatusEnable
        {
            get => _feedStatusEnable;
            set => Set(() => FeedStatusEnable, ref _feedStatusEnable, value);
        }

        private bool _loadingPlatePutDown;

        public bool LoadingPlatePutDown
        {
            get => _loadingPlatePutDown;
            set => Set(() => LoadingPlatePutDown, ref _loadingPlatePutDown, value);
        }

        private bool _loadingIsLoaded;

        public bool LoadingIsLoaded
        {
            get => _loadingIsLoaded;
            set => Set(() => LoadingIsLoaded, ref _loadingIsLoaded, value);
        }

        private bool _loadingUnloadedIsEmpty;

        public bool LoadingUnloadedIsEmpty
        {
            get => _loadingUnloadedIsEmpty;
            set => Set(() => LoadingUnloadedIsEmpty, ref _loadingUnloadedIsEmpty, value);
        }

        private string _feedToolTip;
        public string FeedToolTip
        {
            get => _feedToolTip;
            set => Set(() => FeedToolTip, ref _feedToolTip, value);
        }

        private bool _feedEnable = true;

        public bool FeedEnable
        {
            get => _feedEnable;
            set => Set(() => FeedEnable, ref _feedEnable, value);
        }


        #endregion ProgramElementProperties

        #region Commands

        public ICommand CommandSelectLabelFile { get; set; }
        public ICommand CommandPrintLabel { get; set; }
        public ICommand CommandCalibrate { get; set; }
        public ICommand ContextMenuOpeningTechdataToCommand { get; set; }
        public ICommand CommandSelectCurrentTechData { get; set; }
        public ICommand CommandCalculateAFromBandBeta { get; set; }

        public ICommand CommandCalculateBFromAandBeta { get; set; }
        public ICommand CommandCalculateBetaFromAandB { get; set; }

        public ICommand CommandFeed { get; set; }

        #endregion

        /// <summary>
        /// Works out the label layout file, the printer settings and the print mode before the page
        /// header is first built.
        /// </summary>
        public MiterCutsPageViewModel(Canvas canvas)
        {
            _canvas = canvas;

            var profileFile = "";
            // A per-page label file path takes precedence, and the general label layout path is
            // only the fallback when that path is empty.
            profileFile = SendNotificationMessageAction<string>("GetSingleProgSettingsLabelFilePathName");

            if (string.IsNullOrEmpty(profileFile))
            {
                profileFile = SendNotificationMessageAction<string>("GetPathLabelLayout");
            }

            _printerParam = SendNotificationMessageAction<PrintJobSetupParam>("GetLabelPrinterSettings") ?? new PrintJobSetupParam();

            var printerType = (PrinterType)SendNotificationMessageAction<int>("GetPrinterType");
            // Both print modes need label printing turned on, and the printer type picks which
            // mode is used.
            _labelToPrintEnable = SendNotificationMessageAction<bool>("GetLabelPrintStatus") && (printerType == PrinterType.ThermalLabelPrinter);
            _labelToFileEnable = SendNotificationMessageAction<bool>("GetLabelPrintStatus") && (printerType == PrinterType.FilePrinter);
            _printer = SendNotificationMessageAction<bool>("GetPrinterEnable");
            _fileToPrintPathName = SendNotificationMessageAction<string>("GetPathCoWinData");

            // Loading the label file needs the imported FileLabelProvider, so it is skipped in the
            // designer.
            if (!IsInDesignMode)
            {
                LoadSingleProgSettingsLabelFile(profileFile);

                // If no path was configured, or the file that was actually loaded has another full
                // name, the provider is pointed at the loaded file so that LabelFileName and the
                // header show that file.
                if (string.IsNullOrEmpty(profileFile) || !profileFile.Equals(_labelPrinterFile.FileInfo.FullName))
                {
                    FileLabelProvider.Init(_labelPrinterFile.FileInfo.FullName);
                    LabelFileName = FileLabelProvider.Name;
                }
            }

            SetPageHeader();
        }

        /// <summary>
        /// Styles the four drawing items, sizes the drawing to the canvas and hands the items to
        /// the drawing view model.
        /// </summary>
        protected override void OnWindowLoaded(RoutedEventArgs e)
        {
            base.OnWindowLoaded(e);

            // Reads _settings, which only InitializeProperties assigns; the image index selects
            // the mirroring before the items are styled.
            SelectImageIndex = _settings.SelectIndex;

            // Cleared first so that a second load does not add the same four items again.
            _drawingPropertiesViewModels.Clear();

            _elementItem.StrokeThickness = 0;
            _elementItem.Stroke = ColorsDefinition.Instance.BelizeHoleBrush;
            _elementItem.Background = ColorsDefinition.Instance.BelizeHoleBrush;
            _elementItem.TextBackground = ColorsDefinition.Instance.BelizeHoleBrush;
            _elementItem.IsSelectable = false;
            _elementItem.ShowText = false;
            _elementItem.TextFontSize = 20;


            _elementSaw.Name = "Saw";
            _elementSaw.StrokeThickness = 0;
            _elementSaw.StrokeSelection = new SolidColorBrush(System.Windows.Media.Colors.Blue);
            _elementSaw.Background = ColorsDefinition.Instance.PomegranateBrush;
            _elementSaw.Guid = Guid.NewGuid();
            _elementSaw.ShowAnimateAdorner = true;
            _elementSaw.IsSelectable = false;

            _elementCuttingLine.Name = "CuttingLine";
            _elementCuttingLine.StrokeThickness = 2;
            _elementCuttingLine.Guid = Guid.NewGuid();
            _elementCuttingLine.IsSelectable = false;
            _elementCuttingLine.Description = Phrase2String.GetString("CuttingLine");
            _elementCuttingLine.ShowText = true;
            _elementCuttingLine.TextFontSize = 14;
            _elementCuttingLine.TextBackground = new SolidColorBrush(ColorsDefinition.Instance.ClrWhite);

            _elementArea.Name = "Area";
            _elementArea.StrokeThickness = 1;
            _elementArea.ShowSizer = true;

            _elementArea.Background = ColorsDefinition.Instance.BelizeHoleBrush;
            _elementArea.TextBackground = new SolidColorBrush(ColorsDefinition.Instance.ClrWhite);
            _elementArea.Guid = Guid.NewGuid();
            _elementArea.IsSelectable = false;

            _elementArea.MeasureUnit = MeasureUnit;
            _elementArea.MeasureUnits = MeasureUnits;

            _elementArea.ShowText = false;
            _elementArea.TextFontSize = 20;

            _drawingPropertiesViewModels.Add(_elementItem);
            _drawingPropertiesViewModels.Add(_elementArea);
            _drawingPropertiesViewModels.Add(_elementCuttingLine);
            _drawingPropertiesViewModels.Add(_elementSaw);

            // The canvas size is known only after loading; CalculateScale needs a positive height
            // to build the field of view.
            _drawingsViewModel.PhysicalPosition = new Rect(0, 0, _canvas.ActualWidth, _canvas.ActualHeight);
            CalculateScale();

            _drawingsViewModel.ResetNumberForDrawingType();

            _drawingsViewModel.ConfigValues.Stroke = new BrushConverter().ConvertFromString("Yellow") as Brush;
            _drawingsViewModel.ConfigValues.StrokeThickness = 1;

            _drawingsViewModel.OnViewLoaded(_canvas, _drawingPropertiesViewModels);
        }

        /// <summary>
        /// Saves the edited values, detaches the change handlers added in InitializeProperties and
        /// tells the workflow that the page is being left.
        /// </summary>
        protected override void Terminate()
        {
            _settings.AValue = ElementLengthA.Value;
            _settings.BValue = ElementLengthB.Value;
            _settings.XValue = ElementLengthX.Value;
            _settings.CValue = ElementLengthC.Value;
            // The angle is saved as well, even though one of A, B or beta is derived from the
            // other two, so the same values come back on the next visit.
            _settings.AngleValue = ElementBetaValue;
            _settings.SelectIndex = SelectImageIndex;
            _settings.SelectionType = (int)SelectionType;
            SendNotificationMessage("SetMiterCutSettings", _settings);

            ElementLengthA.PropertyChanged -= OnPropertyChanged;
            ElementLengthB.PropertyChanged -= OnPropertyChanged;
            ElementLengthC.PropertyChanged -= OnPropertyChanged;

            if (WorkFlowService != null)
            {
                WorkFlowService.PageChanged();
            }

            base.Terminate();
        }

        /// <summary>
        /// Creates the page commands, binds F3, F4 and F5 to the three triangle calculations and
        /// chooses the feed command.
        /// </summary>
        protected override void InitializeCommands()
        {
            base.InitializeCommands();

            CommandSelectLabelFile = new RelayCommand(OnCommandSelectLabelFile, CanExecuteCommandSelectLabelFile);
            CommandPrintLabel = new RelayCommand(OnCommandPrintLabel, CanExecuteCommandPrintLabel);
            CommandCalibrate = new RelayCommand(OnCommandCalibrate, CanExecuteCommandCalibrate);

            ContextMenuOpeningTechdataToCommand = new RelayCommand(OnCommandContextMenuOpeningTechData);
            CommandSelectCurrentTechData = new RelayCommand<object>(OnCommandSelectCurrentTechData);

            CommandCalculateAFromBandBeta = new RelayCommand(OnCommandCalculateAFromBandBeta);
            CommandCalculateBFromAandBeta = new RelayCommand(OnCommandCalculateBFromAandBeta);
            CommandCalculateBetaFromAandB = new RelayCommand(OnCommandCalculateBetaFromAandB);

            Commands.Add(Key.F3, CommandCalculateAFromBandBeta);
            Commands.Add(Key.F4, CommandCalculateBFromAandBeta);
            Commands.Add(Key.F5, CommandCalculateBetaFromAandB);

            var warehouse = SendNotificationMessageAction<bool>("GetWarehouseStatus");
            if (warehouse)
            {
                FeedToolTip = Phrase2String.GetString("WarehouseFeedPage");
                CommandFeed = new RelayCommand(OnCommandWarehouseFeed);
            }

            // If both warehouse and vacuum feeding are on, the vacuum command and tooltip win,
            // because they are assigned last.
            var vacuum = SendNotificationMessageAction<bool>("GetVacuumFeedStatus");
            if (vacuum)
            {
                FeedToolTip = Phrase2String.GetString("VacuumFeedPage");
                CommandFeed = new RelayCommand(OnCommandVacuumFeed);
            }
            // Assigned through the field, so no change notification is raised here.
            _feedStatusEnable = (vacuum || warehouse);
        }

        /// <summary>
        /// Reads machine data and saved settings and starts the miter cut workflow with them.
        /// </summary>
        protected override void InitializeProperties()
        {
            base.InitializeProperties();

            var mm = MeasureUnit.Type == MeasureUnitType.Metric;
            PhysicalLength = SendNotificationMessageAction<double>("GetTableWidth");

            // First scale, based on table width, with 5000 as the fallback when the width is not
            // positive; CalculateScale later replaces it with one based on the triangle's size.
            MeasureInfoY = new MeasureInfo(mm ? DisplayUnit.Millimeter : DisplayUnit.Inch, PhysicalLength > 0 ? PhysicalLength : 5000, 1000, mm ? Division.Metric : Division.Imperial);
            _currentMaterial = SendNotificationMessageAction<string>("GetCurrentMaterial");

            TechDataEnable = SendNotificationMessageAction<bool>("GetTechDatabaseStatus");
            _techDataConfigs = SendNotificationMessageAction<TechDataConfigs>("GetTechData");

            var resetTechDataToManual = SendNotificationMessageAction<bool>("GetResetTechDataToManual");

            // When the tech database is on and a reset to manual input is requested, the current
            // material is cleared in the settings and in the tech data service before the workflow
            // starts.
            if (TechDataEnable && resetTechDataToManual)
            {
                _currentMaterial = "";
                SendNotificationMessage("SetCurrentMaterial", _currentMaterial);
                TechDataService.SetCurrentMaterial(_currentMaterial);
                SendNotificationMessage("ChangeDefaultStepcut");
            }

            CuttingHeightEnable = SendNotificationMessageAction<bool>("GetCuttingHeightController");
            ScoringDepth = SendNotificationMessageAction<double>("GetScoringDepth");
            SawbladeOverhang = SendNotificationMessageAction<double>("GetSawbladeOverhang");
            SawbladeDiameter = SendNotificationMessageAction<double>("GetSawbladeDiameter");
            SawBladeWidth = SendNotificationMessageAction<double>("GetSawbladeWidth");
            // -1 mirrors the saw when the carriage runs right to left, and SelectImageIndex reads
            // this value when it sets the cutting line's arrowhead.
            SawBladeScaleX = SendNotificationMessageAction<bool>("GetSawCarriageDirectionRightLeft") ? -1 : 1;

            _settings = SendNotificationMessageAction<MiterCutSettings>("GetMiterCutSettings");

            ElementLengthA.Value = _settings.AValue;
            ElementLengthB.Value = _settings.BValue;
            ElementLengthX.Value = _settings.XValue;
            ElementLengthC.Value = _settings.CValue;
            // Beta is assigned before SelectionType is restored, so the recalculation in its
            // setter uses the selection type held before this line.
            ElementBetaValue = _settings.AngleValue;
            SelectionType = (SelectionType)_settings.SelectionType;

            // The returned angle is discarded; only what the call leaves in _triangle matters, and
            // CalculateScale reads its C and H.
            _triangle.BetaFromA_B(ElementLengthA.Value, ElementLengthB.Value);

            // Subscribed only after the restored values are in place, so restoring them triggers
            // no recalculation through these handlers.
            ElementLengthA.PropertyChanged += OnPropertyChanged;
            ElementLengthB.PropertyChanged += OnPropertyChanged;
            ElementLengthC.PropertyChanged += OnPropertyChanged;

            if (WorkFlowService != null)
            {
              WorkFlowService.InitializeWorkflow(new MiterCutWorkflowCommand(ScoringDepth, CuttingHeightEnable, SawbladeOverhang, SawbladeDiameter, _currentMaterial));
              WorkFlowService.SetAbsoluteMeasure();
            }

            if (TechDataService != null)
            {
                Materials = TechDataService.GetEnabledMaterials();
            }

            SetPageHeader();

        }

        /// <summary>
        /// Mirrors workflow variables into bindable flags; each registration must match an
        /// unregistration below, or the workflow keeps calling into a page that is gone.
        /// </summary>
        protected override void RegisterWorkflowPropertyChanged()
        {
            base.RegisterWorkflowPropertyChanged();

            if (WorkFlowService != null)
            {
                WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.WorkflowStarted, OnWorkflowStartedChanged);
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
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.WorkflowStarted, OnWorkflowStartedChanged);
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.LoadingUnloadedIsEmpty, OnLoadingUnloadedIsEmptyChanged);
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.LoadingIsLoaded, OnLoadingIsLoadedChanged);
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.LoadingPlatePutDown, OnLoadingPlatePutDownChanged);
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.LoadingPreventDataTransmission, OnLoadingPreventDataTransmission);
            }
        }

        /// <summary>
        /// Sizes the measured area as C by H and the drawn area at twice that, then derives one
        /// scale from the larger side. For example, C 400 and H 300 give an area of 800 by 600; on
        /// a canvas 400 pixels high that is 2 units per pixel.
        /// </summary>
        private void CalculateScale()
        {
            MeasureSize = new Size(_triangle.C, _triangle.H);
            AreaSize = new Size(_triangle.C * 2, _triangle.H * 2);
            var area = Math.Max(AreaSize.Width, AreaSize.Height);

            var mm = MeasureUnit.Type == MeasureUnitType.Metric;
            MeasureInfoY = new MeasureInfo(mm ? DisplayUnit.Millimeter : DisplayUnit.Inch, area, 100, mm ? Division.Metric : Division.Imperial);

            if (_drawingsViewModel.PhysicalPosition.Height > 0)
            {
                var areaPerPixel = area / _drawingsViewModel.PhysicalPosition.Height;

                var scaleY = areaPerPixel;
                // Both axes use the same scale, so the triangle is not distorted.
                var scaleX = scaleY;

                var fov = new FieldOfView(scaleX, scaleY, Zoom, _drawingsViewModel.PhysicalPosition);
                _drawingsViewModel.CurrentFOV = fov;

                UpdateItems();
            }
        }

        /// <summary>
        /// Places the plate, the rotated area, the cutting line and the saw inside the area sized
        /// by CalculateScale.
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

            // A or B at zero leaves the drawing as it was.
            if (ElementLengthA.Value.Equals(0) || ElementLengthB.Value.Equals(0))
            {
                return;
            }


            var diameter = ElementLengthA.Value * 2;
            var diameterWidth = ElementLengthB.Value * 2;

            var x = 0.0;
            if (!ElementBetaValue.Equals(45.0))
            {
                // Horizontal shift of the rotated area: zero at exactly 45 degrees, otherwise the
                // square root of (C/2)² minus H².
                x = Math.Sqrt(MeasureSize.Width / 2 * MeasureSize.Width / 2 - MeasureSize.Height * MeasureSize.Height);
            }

            // Below 45 degrees the shift goes to the left.
            if (ElementBetaValue < 45.0)
            {
                x *= -1;
            }

            // Centres the plate, which is 2B wide, horizontally and sets its top A above the
            // bottom edge. For example, with an area of 800 by 600, A 100 and B 200, the plate's
            // corner is (200, 500).
            var right = new Point((AreaSize.Width - diameterWidth) / 2, AreaSize.Height - diameter / 2);

            // Puts the area a quarter of the plate's size inside the plate, shifts it by x, and
            // raises it by X. Continuing the example with x 0 and X 50, this gives (300, 500).
            var leftRight = new Point(right.X + diameterWidth / 4 + x, right.Y + diameter / 4 - ElementLengthX.Value);

            _elementItem.Dimension = new Rect(right.X, right.Y, diameterWidth, diameter);
            _elementArea.Dimension = new Rect(leftRight.X, leftRight.Y, diameterWidth / 2, diameter / 2);

            ChipPoint = new Point(ElementLengthX.Value, 0);

            var margin = 300;
            // A band 300 above and below X that spans the full width marks the cut.
            _elementCuttingLine.Dimension = new Rect(0, ElementLengthX.Value - margin, AreaSize.Width, 2 * margin);

            _elementItem.Angle = ElementBetaValue;
            _elementArea.Angle = ElementBetaValue;

            // The saw tracks the machine position minus C.
            SetSawPosition(this.CurrentValue - ElementLengthC.Value);
        }

        /// <summary>
        /// Draws the saw as a full-width bar whose bottom edge sits at y, because its top is one
        /// blade width above y.
        /// </summary>
        private void SetSawPosition(double y)
        {
           if (!_drawingsViewModel.CurrentFOV.PhysicalRect.IsEmpty)
            {
                _elementSaw.Dimension = new Rect(0, y - _sawBladeWidth, AreaSize.Width, _sawBladeWidth);
            }
        }

        /// <summary>
        /// Handles edits of A, B and C. In each selection mode exactly one value is derived, and
        /// changing that value does not start another calculation in the same mode. In
        /// BetaValueLocked mode, edits of A and B derive nothing.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender == ElementLengthA)
            {
                if (SelectionType == SelectionType.BetaValue)
                {
                    BetaFromAandB();
                }
                else if (SelectionType == SelectionType.BValue)
                {
                    BFromAandBeta();
                }
            }
            else if (sender == ElementLengthB)
            {
                if (SelectionType == SelectionType.BetaValue)
                {
                    BetaFromAandB();
                }
                else if (SelectionType == SelectionType.AValue)
                {
                    AFromBandBeta();
                }
            }
            else if (sender == ElementLengthC)
            {
                // Only a positive C moves the saw here, whereas OnCurrentValueChanged moves it for
                // any C.
                if (ElementLengthC.Value > 0)
                {
                    SetSawPosition(this.CurrentValue - ElementLengthC.Value);
                }
            }
        }

        /// <summary>
        /// Derives beta from A and B, then copies the triangle's height into X and redraws.
        /// </summary>
        private void BetaFromAandB()
        {
            ElementBetaValue = _triangle.BetaFromA_B(ElementLengthA.Value, ElementLengthB.Value);
            ElementLengthX.Value = _triangle.H;
            CalculateScale();
        }

        private void AFromBandBeta()
        {
            // At 90 degrees or more nothing is derived, and A and X keep their values.
            if (ElementBetaValue < 90)
            {
                ElementLengthA.Value = _triangle.AFromB_Beta(ElementLengthB.Value, ElementBetaValue);
                ElementLengthX.Value = _triangle.H;
                CalculateScale();
            }
        }

        private void BFromAandBeta()
        {
            // Same 90 degree limit as AFromBandBeta; B and X stay unchanged above it.
            if (ElementBetaValue < 90)
            {
                ElementLengthB.Value = _triangle.BFromA_Beta(ElementLengthA.Value, ElementBetaValue);
                ElementLengthX.Value = _triangle.H;
                CalculateScale();
            }
        }

        private void OnWorkflowStartedChanged(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
        {
            WorkflowStarted = args.NewValue;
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
        /// While the workflow stops data from being sent, the feed button is disabled.
        /// </summary>
        private void OnLoadingPreventDataTransmission(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
        {
            FeedEnable = !args.NewValue;
        }

        /// <summary>
        /// Moves the saw whenever the machine position changes.
        /// </summary>
        protected override void OnCurrentValueChanged()
        {
            SetSawPosition(this.CurrentValue - ElementLengthC.Value);
        }

        /// <summary>
        /// Starts a cut at the position X plus C, for example 150 + 20 = 170. A request is ignored
        /// while another workflow is still running.
        /// </summary>
        protected override void OnStartCutting()
        {
            if (WorkFlowService.WorkflowInProcess())
            {
                return;
            }

            // The material is passed only when the tech database is in use; otherwise the workflow
            // gets null.
            var currentMat = (TechDataEnable ? _currentMaterial : null);

            var command = new MiterCutWorkflowCommand(true, 0, ElementLengthX.Value + ElementLengthC.Value, SawBladeWidth, ScoringDepth,
                CuttingHeightEnable, SawbladeOverhang, SawbladeDiameter,
                WorkflowBaseVars.StartCutting, currentMat);

            WorkFlowService.ExecuteWorkflow(command);
        }

        protected override void OnCuttingActive()
        {
            if (WorkFlowService.WorkflowInProcess())
            {
                return;
            }

            // Uses the same target as OnStartCutting, but always passes no material.
            var command = new MiterCutWorkflowCommand(true, 0, ElementLengthX.Value + ElementLengthC.Value, SawBladeWidth,
                ScoringDepth,
                CuttingHeightEnable, SawbladeOverhang, SawbladeDiameter, WorkflowBaseVars.CuttingActive, null);

            WorkFlowService.ExecuteWorkflow(command);
        }

        #region device

        /// <summary>
        /// Loads the label layout. A given path is resolved through the provider. With an empty
        /// path, the handler loads its current file, and the provider is then pointed at the name
        /// that the loaded content reports.
        /// </summary>
        private void LoadSingleProgSettingsLabelFile(string filePathName)
        {
            if (!string.IsNullOrEmpty(filePathName))
            {
                FileLabelProvider.Init(filePathName);
                _labelPrinterFile.FileInfo = FileLabelProvider.FileExists();
            }

            var fileContent = _labelPrinterFile.Load();
            ThermalLabel = fileContent.FileContent.ThermalLabel;
            if (string.IsNullOrEmpty(filePathName))
            {
                filePathName = fileContent.FileName;
                FileLabelProvider.Init(filePathName);
            }
            LabelFileName = FileLabelProvider.Name;
        }

        /// <summary>
        /// Command select label file.
        /// </summary>
        private void OnCommandSelectLabelFile()
        {
            if (LabelSetupDialogService != null)
            {
                var dirPath = FileLabelProvider.Directory.FullName;
                string fileName = LabelSetupDialogService.GetNameOfFileToOpen(Phrase2String.GetString(LabelPrinterFileFilter), dirPath);

                if (string.IsNullOrEmpty(fileName))
                {
                    return;
                }

                // The chosen path is stored in the settings so the next constructor loads it as
                // the per-page label file.
                FileLabelProvider.Init(fileName);
                SendNotificationMessage("SetSingleProgSettingsLabelFilePathName", fileName);
                LoadSingleProgSettingsLabelFile(fileName);
                SetPageHeader();
            }
        }

        private bool CanExecuteCommandSelectLabelFile() => true;

        /// <summary>
        /// Opens the print selection dialog on a copy of ComponentInfo and prints the first element
        /// only if the dialog is confirmed.
        /// </summary>
        private void OnCommandPrintLabel()
        {
            var ci = new ComponentInfo(ComponentInfo);
            var elements = new ElementCollection() { ci };
            var printSelDlgparam = new PrintSelectionParam
            {
                Elements = elements
            };

            if (PrintSelectionDialogService.OpenDialog(printSelDlgparam))
            {
                _printerParam.Test = PrintingTest;
                PrintComponent(_printerParam, printSelDlgparam.Elements[0]);
            }
        }

        /// <summary>
        /// Repeats the component once per count, so a count of 3 gives three labels, and then
        /// prints either to the file or through the thermal label.
        /// </summary>
        private void PrintComponent(PrintJobSetupParam param, ComponentInfo ci)
        {
            // Checked again because this method is called after the dialog, not through the
            // command's CanExecute.
            if (!CanExecuteCommandPrintLabel())
            {
                return;
            }

            var dataSource = new System.Collections.ObjectModel.Collection<ComponentInfo>();

            for (int i = 0; i < ci.Count; ++i)
            {
                dataSource.Add(ci);
            }

            if (LabelToFileEnable)
            {
                PrintDataService.PrintToFile(dataSource, _fileToPrintPathName, param.Test, Phrase2String.GetString("MiterCutProgPage"), "");
            }
            else
            {
                ThermalLabel.DataSource = dataSource;
                PrintDataService.PrintLabel(ThermalLabel, param.PrinterSettings, 1, param.PrintOrientation);
            }
        }

        /// <summary>
        /// Needs an enabled printer, and then either thermal mode with a label file name or file
        /// mode.
        /// </summary>
        private bool CanExecuteCommandPrintLabel() => Printer && ((!string.IsNullOrEmpty(LabelFileName) && LabelToPrintEnable) || LabelToFileEnable);

        #endregion device


        private bool CanExecuteCommandCalibrate() => true;

        private void OnCommandCalibrate()
        {
            if (WorkFlowService != null)
            {
                WorkFlowService.SetMitercutCalibrate();
            }

        }

        /// <summary>
        /// Rebuilds the tech data menu each time it opens. The manual input item is checked when no
        /// material is set, and each enabled material is checked when it is the current one.
        /// </summary>
        private void OnCommandContextMenuOpeningTechData()
        {
            ContextMenuTechDatas.Clear();

            var customMaterialMenuItem = new MenuItemViewModel(Phrase2String.GetString("ManualInput"), CommandSelectCurrentTechData, "",
                string.IsNullOrEmpty(_currentMaterial), null, null);
            ContextMenuTechDatas.Add(customMaterialMenuItem);

            if (_techDataEnable)
            {
                var style = Application.Current.FindResource("TechDataToolTipStyle") as Style;

                foreach (var m in Materials)
                {
                    // The material group is both the caption and the command parameter, so
                    // selecting the item makes it the current material.
                    ContextMenuTechDatas.Add(new MenuItemViewModel(m.MaterialGroup, CommandSelectCurrentTechData, m.MaterialGroup,
                        _currentMaterial == m.MaterialGroup, new TechDataToolTip()
                        {
                            Style = style,
                            Material = m,
                            MeasureUnit = MeasureUnit,
                            DataContext = TechDataConfigs
                        }, null));
                }
            }
        }

        /// <summary>
        /// A non-string parameter becomes null. The material is always stored through the
        /// notification, but the service, the workflow and the header are updated only when the
        /// tech database is on.
        /// </summary>
        private void OnCommandSelectCurrentTechData(object materialCode)
        {
            _currentMaterial = materialCode as string;
            SendNotificationMessage("SetCurrentMaterial", _currentMaterial);

            if (_techDataEnable)
            {
                TechDataService.SetCurrentMaterial(_currentMaterial);
                var currentMaterial = TechDataService.GetMaterial(_currentMaterial);

                if (WorkFlowService != null)
                {
                    WorkFlowService.UpdateTechData(currentMaterial);
                }

                SetPageHeader();
            }
        }

        /// <summary>
        /// F3 switches between deriving A and BetaValueLocked; A is recalculated on every press,
        /// whichever mode results.
        /// </summary>
        private void OnCommandCalculateAFromBandBeta()
        {
            SelectionType = SelectionType == SelectionType.AValue ? SelectionType.BetaValueLocked : SelectionType.AValue;
            AFromBandBeta();
        }

        private void OnCommandCalculateBFromAandBeta()
        {
            SelectionType = SelectionType == SelectionType.BValue ? SelectionType.BetaValueLocked : SelectionType.BValue;
            BFromAandBeta();
        }

        private void OnCommandCalculateBetaFromAandB()
        {
            SelectionType = SelectionType == SelectionType.BetaValue ? SelectionType.BetaValueLocked : SelectionType.BetaValue;
            BetaFromAandB();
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
        /// Copies the stored feed settings into the dialog, saves them back when the dialog is
        /// confirmed and starts the chosen feed. The vacuum feed is given 0 instead of the
        /// thickness.
        /// </summary>
        private void DoVacuumFeed(bool useForWarehouse)
        {
            var parameters = SendNotificationMessageAction<FeedSettings>("GetFeedSettings");

            var parameter = new VacuumFeedParam()
            {
                Width = parameters.Width,
                Length = parameters.Length,
                NumberOfPlates = parameters.NumberOfPlates,
                Thickness = parameters.Thickness
            };
            parameter.UseForWarehouse = useForWarehouse;

            if (VacuumFeedDialogService.OpenDialog(parameter))
            {
                parameters.Width = parameter.Width;
                parameters.Length = parameter.Length;
                parameters.NumberOfPlates = parameter.NumberOfPlates;
                parameters.Thickness = parameter.Thickness;
                SendNotificationMessage("SetFeedSettings", parameters);

                if (WorkFlowService != null)
                {
                    if (useForWarehouse)
                    {
                        WorkFlowService.WarehouseFeedSetParam(parameters.Width, parameters.Length, parameters.NumberOfPlates, parameters.Thickness);
                        WorkFlowService.WarehouseFeedStart(true);
                    }
                    else
                    {
                        WorkFlowService.VacuumFeedSetParam(parameters.Width, parameters.Length, parameters.NumberOfPlates, 0);
                        WorkFlowService.VacuumFeedStart(true);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the header detail from the label file name, shown only in thermal mode when the
        /// file exists, followed by the material in brackets. For example, file "L" and material
        /// "M" give "L [M]"; with no file it is " [M]".
        /// </summary>
        private void SetPageHeader()
        {
            var filename = string.Empty;

            if (FileLabelProvider.Exists && LabelToPrintEnable && !LabelToFileEnable)
            {
                filename = FileLabelProvider.Name;
            }

            if (!string.IsNullOrEmpty(_currentMaterial) && _techDataEnable)
            {
                filename += $" [{_currentMaterial}]";
            }

            SendNotificationMessage("SetPageHeaderDetail", filename);
        }
    }
}
