/*
 * Backs the manual cutting plan page. The constructor reads machine and plan settings through
 * SendNotificationMessageAction, loads the plan file and reports any load failure in a dialog,
 * points the file and directory providers at the plan file, and only then subscribes to collection
 * changes. OnCanChanged decides whether the page may be left while edits are unsaved, offering to
 * save first. In automatic plan mode, a validation pass counts the rule violations in the current
 * plan and lists them in one error dialog. When the window has loaded, the overview canvas size is
 * fed to the drawing view model, and CalculateScale turns the board size into a field of view.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Soldetia.PC7000.BusinessLogic.Interface.WorkFlow;
using Soldetia.PC7000.Model.Interface.PlanProcessModel;
using Soldetia.PC7000.Model.PlanProcessModel.Allgemein;
using Soldetia.PC7000.Service;
using Soldetia.PC7000.Service.Interface;
using Soldetia.PC7000.UIService.Interface;
using Soldetia.PC7000.WPF.ViewModel;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Composition;
using Soldetia.Shared.Common.DynamicProperties;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.Common.IO;
using Soldetia.Shared.Drawings.DrawItems.ViewModel;
using Soldetia.Shared.Interfaces.IO;
using Soldetia.Shared.UIService.Interface;
using Soldetia.Shared.WPF.Lib.ViewModel;
using Soldetia.Shared.WPF.Localization;
using Soldetia.Shared.WPF.ViewModel;
using CommonServiceLocator;

namespace Soldetia.PC7000.WPF.ManualCuttingPlanPage.ViewModel
{
    public partial class ManualCuttingPlanPageViewModel : PageViewModel, IControlSawAxisValues
    {
        #region fields

        // Import
        [Import]
        private IPlanProcessOptimization PlanProcessOptimization { get; set; }

        /// <summary>
        /// These services are filled by composition. MessageBoxService, FileInfoProvider and
        /// DirectoryInfoProvider are checked for null on some paths before they are used.
        /// </summary>
        [Import]
        private IFileDialogService FileDialogService { get; set; }

        [Import]
        private IMessageBoxService MessageBoxService { get; set; }

        [Import]
        private IFileInfoProvider FileInfoProvider { get; set; }

        [Import]
        private IDirectoryInfoProvider DirectoryInfoProvider { get; set; }

        /// <summary>
        /// This is a second import of the IFileInfoProvider contract, held in its own property next
        /// to FileInfoProvider.
        /// </summary>
        [Import] private IFileInfoProvider FileComponentProvider { get; set; }

        [Import] private INewCuttingPlanDialogService NewCuttingPlanDialogService { get; set; }

        [Import]
        private IWorkFlowService WorkFlowService { get; set; }

        [Import]
        private IShowExtendedParamsDialogService ShowExtendedParamsDialogService { get; set; }

        /// <summary>
        /// These settings and limits are read once in the constructor from notification messages
        /// and stay fixed for the life of the page.
        /// </summary>
        private readonly bool _robotFeedControler;
        private readonly bool _automaticPlanProcess;
        private readonly double _sawBladeWidth;
        private readonly double _maximumRestDefined;
        private readonly double _maximumWeight;
        private readonly double _materialDensity;
        private readonly MeasureUnits _measureUnits = new MeasureUnits();
        /// <summary>
        /// The canvas is passed in by the view. Its ActualWidth and ActualHeight become the
        /// physical area of the overview drawing in OnWindowLoaded.
        /// </summary>
        private readonly Canvas _canvasOverview;

        /// <summary>
        /// This is resolved from the service locator as a field initialiser, so it is set before
        /// the constructor body runs.
        /// </summary>
        private readonly ColorsViewModel _clr =
            ServiceLocator.Current.GetInstance<ColorsViewModel>();

        /// <summary>
        /// This holds the drawing items that OnWindowLoaded hands, together with the canvas, to
        /// _drawingsOverviewVm.OnViewLoaded.
        /// </summary>
        private readonly ObservableCollection<DrawingPropertiesViewModel> _dpvmOverview =
            new ObservableCollection<DrawingPropertiesViewModel>();

        /// <summary>
        /// The constructor sets this handler's field separator, and also its data path when a plan
        /// file name is given without an original folder.
        /// </summary>
        private readonly ComponentInfoFileHandler _componentInfoFile = new ComponentInfoFileHandler();
        private readonly DrawingsViewModel _drawingsOverviewVm = new DrawingsViewModel();

        /// <summary>
        /// These are unit-aware labels, each built from a phrase key; _unit uses a bare "{0}"
        /// format.
        /// </summary>
        private readonly UnitTextViewModel _unit = new UnitTextViewModel("{0}");
        private readonly UnitTextViewModel _boardWidthText = new UnitTextViewModel("BoardWidth");
        private readonly UnitTextViewModel _boardLengthText = new UnitTextViewModel("BoardLength");
        private readonly UnitTextViewModel _elementLengthText = new UnitTextViewModel("ElementLength");
        private readonly UnitTextViewModel _elementWidthText = new UnitTextViewModel("ElementWidth");
        private readonly UnitTextViewModel _thicknessText = new UnitTextViewModel("ElementThickness");
        private readonly UnitTextViewModel _leftOverText = new UnitTextViewModel("ElementLeftOverWidth");
        private readonly UnitTextViewModel _leftOverLengthText = new UnitTextViewModel("ElementLeftOverLength");
        private readonly UnitTextViewModel _trimAlongLeftText = new UnitTextViewModel("TrimmeasureAlongLeft");
        private readonly UnitTextViewModel _trimAlongRightText = new UnitTextViewModel("TrimmeasureAlongRight");
        private readonly UnitTextViewModel _trimCrosswiseDownText = new UnitTextViewModel("TrimmeasureCrosswiseDown");
        private readonly UnitTextViewModel _trimCrosswiseUpText = new UnitTextViewModel("TrimmeasureCrosswiseUp");

        private ComponentInfoCollection _componentInfoCollection = new ComponentInfoCollection();

        // model data
        private List<OptimizeInfoCollection> _optimizeInfoCollectionHauptplanList =
            new List<OptimizeInfoCollection>();

        /// <summary>
        /// There is one list of plan collections each for Hauptplan, Querkopf and Laengskopf, next
        /// to the single collection for the plan being edited.
        /// </summary>
        private OptimizeInfoCollection _optimizeInfoCollection = new OptimizeInfoCollection();

        private List<OptimizeInfoCollection> _optimizeInfoCollectionQuerkopfList =
            new List<OptimizeInfoCollection>();

        private List<OptimizeInfoCollection> _optimizeInfoCollectionLaengskopfList =
            new List<OptimizeInfoCollection>();

        /// <summary>
        /// The item types a row may take, offered in this order: Stripe first, then Rect.
        /// </summary>
        private ObservableCollection<OptimizeItemType> _optimizeItemTypeCollection =
            new ObservableCollection<OptimizeItemType> {OptimizeItemType.Stripe, OptimizeItemType.Rect};

        /// <summary>
        /// Set to true at the start of the constructor and reset at its end. It is also cleared
        /// around the file load, so that selecting the first plan afterwards runs as a normal
        /// change.
        /// </summary>
        private bool _isLoading;

        private bool _isCopying;

        /// <summary>
        /// Both remaining-size backgrounds start out green.
        /// </summary>
        private Brush _remainingHeightBackground = new SolidColorBrush(Colors.LimeGreen);
        private Brush _remainingLengthBackground = new SolidColorBrush(Colors.LimeGreen);

        /// <summary>
        /// These lists hold values per plan. The constructor makes sure TrimAlongLeft has an
        /// element at index 0 before it writes the configured trim measure there.
        /// </summary>
        private List<double> _trimAlongLeft = new List<double>();
        private List<double> _trimAlongRight = new List<double>();
        private List<double> _trimCrosswiseUp = new List<double>();
        private List<double> _trimCrosswiseDown = new List<double>();

        private List<double> _boardThickness = new List<double>();

        private List<int> _targetQuantity = new List<int>();
        private List<int> _remainingQuantity = new List<int>();
        private List<int> _stack = new List<int>();
        private int _maxStack = 999;

        private List<string> _material = new List<string>();
        private List<int> _materialCode = new List<int>();
        private List<string> _materialGroup = new List<string>();

        private List<double> _boardlength = new List<double>();
        private List<double> _boardwidth = new List<double>();

        private OptimizeInfoCollection _selectedItems = new OptimizeInfoCollection();
        private List<bool> _separatingCutEnabled = new List<bool>();

        /// <summary>
        /// The Zoom factor is passed to FieldOfView in CalculateScale, together with the derived
        /// units per pixel.
        /// </summary>
        private double _zoom = 1;
        private AxisControlBarViewModel _axisControlBarViewModel = new AxisControlBarViewModel(false);

        private List<double> _separatingCut = new List<double>();
        private List<bool> _isHeadPlanMode = new List<bool>();

        /// <summary>
        /// Both selection types start as Main, and the constructor sets ActualSelectionType to Main
        /// again, with only the Hauptplan area visible.
        /// </summary>
        private PlanType _selectionType = PlanType.Main;
        private PlanType _actualSelectionType = PlanType.Main;

        private ObservableCollection<MenuItemViewModel>
            _contextMenuNewPlan = new ObservableCollection<MenuItemViewModel>();

        /// <summary>
        /// The filter value is a phrase key for the file dialog. The extension is also used to
        /// build the default "NewPlan" file name in the constructor.
        /// </summary>
        private const string PlanProcessFileFilter = "PlanProcessFileFilter";
        private const string PlanProcessFileExtension = "may";

        /// <summary>
        /// The three Diff values are written by the saw-axis change handlers. CheckValidSawAxisData
        /// uses them as the minimum gaps between neighbouring cross saw axes.
        /// </summary>
        private double _sawAxisLinealDiff;
        private double _sawAxis1Diff;
        private double _sawAxis2Diff;
        private double _remainingHeight;
        private double _remainingLength;
        private double _crossSawAxis1;
        private bool _crossSawAxis1Enabled;
        private bool _crossSawAxis2Enabled;
        private bool _crossSawAxis3Enabled;
        private double _crossSawAxis2;
        private double _crossSawAxis3;
        private List<MA205> _fasenparameter;
        private double _maxSeparationCut;
        private double _maxBoardLength;
        private double _actualMaxWidth;
        private double _maxBoardWidth;
        private IPlaene _plans;
        private int _copyCount;
        private string _filePathName;
        private bool _modified;
        private bool _showSizer;
        private bool _enablePlanControls;
        private int _selectedIndex;
        private bool _separatingCutVisible;
        private bool _showExtendedParamsDialog;
        private OptimizeInfo _selectedRow;
        private DataGridCellInfo _selectedCell;
        private double _defaultTrimmeasure;
        private double _defaultWidth;
        private double _defaultHeight;
        private double _maxHeight;
        private bool _manualCuttingPlanExtension;
        private Visibility _hauptplanVisibility;
        private Visibility _querkopfVisibility;
        private Visibility _laengskopfVisibility;
        private Visibility _crossSawAxisVisibility;
        private int _totalplans;
        private int _plannumber;
        private bool _isMainAutoWidthSelected;
        private bool _semaphore;

        #endregion

        #region construction and destruction

        public ManualCuttingPlanPageViewModel(Canvas canvasOverview)
        {
            // _isLoading stays true through all the property writes below. If loading throws, it
            // is only reset at the end of the constructor.
            _isLoading = true;
            _canvasOverview = canvasOverview;
            _automaticPlanProcess = SendNotificationMessageAction<bool>("GetAutomaticPlanProcess");
            _robotFeedControler = SendNotificationMessageAction<bool>("GetRobotFeedStatus");

            // In automatic plan process mode the plan controls are disabled; in manual mode they
            // are enabled.
            if (_automaticPlanProcess)
            {
                EnablePlanControls = false;
            }
            else
            {
                EnablePlanControls = true;
            }

            _sawBladeWidth = SendNotificationMessageAction<double>("GetSawbladeWidth");
            _showSizer = SendNotificationMessageAction<bool>("GetShowSizer");

            // Adds a first element when the list is empty. Without it, the indexed write below
            // would throw ArgumentOutOfRangeException.
            if (TrimAlongLeft.Count < 1)
            {
                TrimAlongLeft.Add(0.0);
            }

            TrimAlongLeft[0] = SendNotificationMessageAction<double>("GetTrimMeasure");
            _maximumRestDefined = SendNotificationMessageAction<double>("GetMaximumUndefinedRest");
            _maximumWeight = SendNotificationMessageAction<double>("GetMaximumWeight");
            _materialDensity = SendNotificationMessageAction<double>("GetMaterialDensity");
            var fileDelimiter = SendNotificationMessageAction<string>("GetPlanProcessFileDelimiter");

            // When the setting is null or empty, "§§" is used as the separator of the plan file.
            if (fileDelimiter.IsNullOrEmpty())
            {
                fileDelimiter = "§§";
            }

            _componentInfoFile.SetFileSeparator(fileDelimiter);

            ExtendedMode = SendNotificationMessageAction<bool>("GetManualCuttingPlanExtensionStatus");

            var fileName = SendNotificationMessageAction<string>("GetOptimizeFilePathName");
            var originalPath = SendNotificationMessageAction<string>("GetPlanProcessFileOriginalFolder");

            // Only when a file name is given and no original folder is configured does the handler
            // take the file name as its data path, with an empty folder name.
            if (!string.IsNullOrEmpty(fileName) && string.IsNullOrEmpty(originalPath))
            {
                _componentInfoFile.ApplicationDataPath = fileName;
                _componentInfoFile.ApplicationFolderName = "";
            }

            // This writes the field directly rather than the Plannumber property. Selecting plan 0
            // through the property happens only after a successful load.
            _plannumber = 0;

            ActualSelectionType = PlanType.Main;
            HauptplanVisibility = Visibility.Visible;
            QuerkopfVisibility = Visibility.Collapsed;
            LaengskopfVisibility = Visibility.Collapsed;

            CopyCount = 1;

            // Starts with a single false entry, matching the single plan that exists before
            // loading.
            IsHeadPlanMode = new List<bool>();
            IsHeadPlanMode.Add(false);

            // An index of -1 means that no grid row is selected.
            SelectedIndex = -1;

            // The cross saw axis inputs are hidden in extended mode and shown otherwise.
            if (ExtendedMode)
            {
                CrossSawAxisVisibility = Visibility.Collapsed;
            }
            else
            {
                CrossSawAxisVisibility = Visibility.Visible;
            }

            // Seeds the plan with one empty row before the file is loaded.
            OptimizeInfoCollection.Add(new OptimizeInfo());

            // The file load, the provider setup and the change subscription are all skipped in the
            // designer.
            if (!IsInDesignMode)
            {
                try
                {
                    _isLoading = true;

                    // fileName may be null or empty here. The result only decides whether plan 0
                    // is then selected.
                    var loaded = LoadOptimizeFile(fileName);

                    _isLoading = false;
                    // Selected outside loading, the first plan fills the grid, the fields and the drawing.
                    if (loaded) Plannumber = 0;
                }

                catch (NullReferenceException)
                {
                    // Each of the three catch blocks shows the same load-error dialog with the
                    // file name, so every exception from loading or from selecting the plan ends
                    // the same way.
                    MessageBoxServiceDialog(fileName);
                }
                catch (ArgumentOutOfRangeException)
                {
                    MessageBoxServiceDialog(fileName);
                }
                catch (Exception)
                {
                    MessageBoxServiceDialog(fileName);
                }

                // With no file name, the directory provider is pointed at the original folder if
                // one is set. If no file exists yet, a default name is built, for example
                // "C:\Plans" becomes "C:\Plans\NewPlan.may". An empty folder gives "\NewPlan.may".
                if (string.IsNullOrEmpty(fileName))
                {
                    if (DirectoryInfoProvider != null && !string.IsNullOrEmpty(originalPath))
                    {
                        DirectoryInfoProvider.Init(originalPath);
                    }

                    if (FileInfoProvider != null && !FileInfoProvider.Exists)
                    {
                        fileName = string.Format("{0}\\{1}", originalPath, "NewPlan"+ "." + PlanProcessFileExtension);

                        FileInfoProvider.Init(fileName);
                    }
                }
                else
                {
                    // With a file name, the directory provider follows the folder that contains
                    // the file.
                    FileInfoProvider.Init(fileName);
                    DirectoryInfoProvider.Init(FileInfoProvider.Directory.FullName);
                }

                SetPageHeader();

                // The handler is attached only after loading, so filling the collection from the
                // file does not reach OnCollectionModifiedChanged through this subscription.
                OptimizeInfoCollection.Modified += OnCollectionModifiedChanged;
                OptimizeInfoCollection.EnableNotification = true;
            }

            // Cleared last, because loading and the property writes above may have set it.
            Modified = false;
            _isLoading = false;
        }

        /// <summary>
        /// Shows the localized load-error text with the file name in it. It does nothing when no
        /// message box service was imported.
        /// </summary>
        private void MessageBoxServiceDialog(string fileName)
        {
            if (MessageBoxService == null)
            {
                return;
            }

            MessageBoxService.ShowMessageDialog(new MessageDialogInfo
            {
                Title = Phrase2String.GetString("TitleError", null),
                Text = string.Format(Phrase2String.GetString("PlanProcessFileLoadError", null), fileName),
                Icon = MessageBoxImage.Exclamation,
                AcceptButton = Phrase2String.GetString("ButtonOK", null),
                DefaultResult = MessageDialogResult.Accept
            });
        }

        /// <summary>
        /// Returns whether the page may be left. With unsaved changes, Yes saves and then allows
        /// leaving only if the save cleared Modified. No leaves and discards the changes. Cancel,
        /// any other result, or a missing message box service keeps the page open.
        /// </summary>
        protected override bool OnCanChanged()
        {
            if (Modified)
            {
                if (MessageBoxService == null)
                {
                    return false;
                }

                // ask for save the settings
                switch (MessageBoxService.ShowMessageDialog(new MessageDialogInfo
                {
                    Title = Phrase2String.GetString("SaveModifiedTitle", null),
                    Text = Phrase2String.GetString("SaveModifiedDetail", null),
                    Icon = MessageBoxImage.Exclamation,
                    AcceptButton = Phrase2String.GetString("ButtonYes", null),
                    DeclineButton = Phrase2String.GetString("ButtonNo", null),
                    CancelButton = Phrase2String.GetString("ButtonCancel", null),
                    DefaultResult = MessageDialogResult.Cancel
                }))
                {
                    case MessageDialogResult.Accept:
                        OnSaveCommand();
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

        #endregion

        #region properties

        #region from IControlSawAxisValues

        /// <summary>
        /// Each of these saw-axis handlers stores the new value in its property, then writes the
        /// same text to this class's Info logger and to the output messages. The same pattern is
        /// repeated for the lineal, saw 1 and saw 2 differences.
        /// </summary>
        private void OnSawAxisLinealDiffChanged(WorkFlowViewModel target,
            DynamicPropertyChangedParams<WorkFlowViewModel, double> args)
        {
            SawAxisLinealDiff = args.NewValue;

            var information = "Lineal Differenz: {0}".FormatWith(SawAxisLinealDiff);

            Loggers.GetLoggerFor(typeof(ManualCuttingPlanPageViewModel)).Info.Write(information);

            SendOutputMessage(information, false);
        }

        private void OnSawAxis1DiffChanged(WorkFlowViewModel target,
            DynamicPropertyChangedParams<WorkFlowViewModel, double> args)
        {
            SawAxis1Diff = args.NewValue;

            var information = "Saege 1 Differenz: {0}".FormatWith(SawAxis1Diff);

            Loggers.GetLoggerFor(typeof(ManualCuttingPlanPageViewModel)).Info.Write(information);

            SendOutputMessage(information, false);
        }

        private void OnSawAxis2DiffChanged(WorkFlowViewModel target,
            DynamicPropertyChangedParams<WorkFlowViewModel, double> args)
        {
            SawAxis2Diff = args.NewValue;

            var information = "Saege 2 Differenz: {0}".FormatWith(SawAxis2Diff);

            Loggers.GetLoggerFor(typeof(ManualCuttingPlanPageViewModel)).Info.Write(information);

            SendOutputMessage(information, false);
        }

        #endregion

        public MeasureUnits MeasureUnits => _measureUnits;

        #endregion

        #region non model properties

        public ICommand LostFocusToCommand { get; set; }
        public ICommand GotFocusToCommand { get; set; }
        public ICommand GotKeyboardFocusToCommand { get; set; }
        public ICommand PreviewKeyDownToCommand { get; set; }

        public ICommand RefreshViewCommand { get; set; }

        public ICommand SaveCommand { get; set; }

        public ICommand OpenCommand { get; set; }

        public ICommand AddPlanCommand { get; set; }

        public ICommand RemovePlanCommand { get; set; }

        public ICommand CommandCopyItems { get; set; }

        public ICommand CommandFillItems { get; set; }

        public ICommand CommandInsertItem { get; set; }

        public ICommand CommandDeleteItems { get; set; }

        public ICommand CommandDeleteAllItems { get; set; }

        public ICommand CommandUpItem { get; set; }

        public ICommand CommandDownItem { get; set; }

        public ICommand ZoomInCommand { get; set; }

        public ICommand ZoomOutCommand { get; set; }

        public ICommand Zoom100Command { get; set; }

        public ICommand CommandSwitchToProcessing { get; set; }

        public ICommand NewPlanCommand { get; set; }

        public ICommand ContextMenuOpeningNewToCommand { get; set; }
        public ICommand ContextMenuOpeningAddToCommand { get; set; }

        /// <summary>
        /// select new part mode (only main part or main part with head parts)
        /// </summary>
        public ICommand CommandSelectNew { get; set; }

        /// <summary>
        /// select adding part mode (add head parts to a existing main part)
        /// </summary>
        public ICommand CommandSelectAdd { get; set; }

        public ICommand CommandSelectPlan { get; set; }
        public ICommand CommandShowExtendedParams { get; set; }

        #endregion

        #region methods

        /// <summary>
        /// Only in automatic plan process mode, every Rect row width is set to the current board
        /// length minus the head plan width. For example, a length of 2500 with a head width of 300
        /// gives 2200. Notification is switched off for the writes and switched back on afterwards,
        /// even if it was off before.
        /// </summary>
        private void CheckAndUpdateCollectionForAutomaticMode()
        {
            if (_automaticPlanProcess)
            {
                OptimizeInfoCollection.EnableNotification = false;

                for (var i = 0; i < OptimizeInfoCollection.Count; i++)
                {
                    if (OptimizeInfoCollection[i].Type == OptimizeItemType.Rect)
                    {
                        OptimizeInfoCollection[i].Width = Boardlength[Plannumber] - GetHeadPlanWidth();
                    }
                }

                OptimizeInfoCollection.EnableNotification = true;
            }
        }

        /// <summary>
        /// The cross saw axes must rise by at least the configured gaps. For example, axis 1 at 100
        /// and axis 2 at 150 with SawAxis1Diff 60 fail, because 50 is less than 60. A gap exactly
        /// equal to the difference passes.
        /// </summary>
        private bool CheckValidSawAxisData()
        {
            if (CrossSawAxis2Value - CrossSawAxis1Value < SawAxis1Diff)
            {
                return false;
            }

            if (CrossSawAxis3Value - CrossSawAxis2Value < SawAxis2Diff)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the number of rule violations in the current plan, or 0 outside automatic mode.
        /// Every violation adds one localized line, with 1-based row numbers, and all lines are
        /// shown together in a single dialog.
        /// </summary>
        private int CheckPlanForAutomaticMode()
        {
            var message = new StringBuilder();
            var invalid = 0;

            if (_automaticPlanProcess)
            {
                // Check for valid board dimensions
                if (Boardlength[Plannumber].Equals(0.0) || Boardwidth[Plannumber].Equals(0.0))
                {
                    message.Append(Phrase2String.GetString("PlanProcessInvalidBoardDefinition", null)
                        .FormatWith(Boardlength[Plannumber], Boardwidth[Plannumber]));
                    message.AppendLine();
                    ++invalid;
                }

                // Check plan
                if (OptimizeInfoCollection.Count == 1)
                {
                    message.Append(Phrase2String.GetString("PlanProcessInvalidDefinition", null)
                        .FormatWith(1, OptimizeInfoCollection[0].Width));
                    message.AppendLine();
                    ++invalid;
                }

                else
                {
                    for (var i = 0; i < OptimizeInfoCollection.Count; i++)
                    {
                        // Rect checks
                        if (OptimizeInfoCollection[i].Type == OptimizeItemType.Rect)
                        {
                            var optimizeItemType = Phrase2String.GetString(EnumUtil.GetDescription(OptimizeItemType.Rect));
                            // Element lengths must be equal and numbers must be one if there is at minimum one parallel cut 
                            if (i > 0)
                            {
                                if (OptimizeInfoCollection[i - 1].Type == OptimizeItemType.Rect)
                                {
                                    message.Append(Phrase2String.GetString("PlanProcessInvalidLengths", null)
                                        .FormatWith(i + 1, optimizeItemType,
                                            OptimizeInfoCollection[i].Width));
                                    message.AppendLine();
                                    ++invalid;
                                }
                            }

                            if (!OptimizeInfoCollection[i].Number.Equals(1))
                            {
                                message.Append(Phrase2String.GetString("PlanProcessInvalidNumbers", null)
                                    .FormatWith(i + 1, optimizeItemType, OptimizeInfoCollection[i].Number));
                                message.AppendLine();
                                ++invalid;
                            }

                            // Element lengths must be equal to board length and numbers must be one if there is no parallel cut
                            if (!OptimizeInfoCollection[i].Width.Equals(Boardlength[Plannumber]))
                            {
                                message.Append(Phrase2String.GetString("PlanProcessDifferentLength", null)
                                    .FormatWith(i + 1, optimizeItemType, OptimizeInfoCollection[i].Width,
                                        Boardlength[Plannumber]));
                                message.AppendLine();
                                ++invalid;
                            }

                            // The first row (i == 0) is exempt from the zero-height check, both
                            // here and in the Stripe branch.
                            if (i > 0)
                            {
                                if (OptimizeInfoCollection[i].Height.Equals(0))
                                {
                                    message.Append(Phrase2String.GetString("PlanProcessInvalidWidthDefinition", null)
                                        .FormatWith(i + 1, optimizeItemType, OptimizeInfoCollection[i].Height));
                                    message.AppendLine();
                                    ++invalid;
                                }
                            }
                        }

                        else
                        {
                            // Stripe rows must not follow another Stripe row. Apart from the first
                            // row, their height must not be zero.
                            var optimizeItemType = Phrase2String.GetString(EnumUtil.GetDescription(OptimizeItemType.Stripe));
                            // Element widths must be equal
                            if (i > 0)
                            {
                                if (OptimizeInfoCollection[i - 1].Type == OptimizeItemType.Stripe)
                                {
                                    message.Append(Phrase2String.GetString("PlanProcessInvalidWidths", null)
                                        .FormatWith(i + 1, optimizeItemType, OptimizeInfoCollection[i].Height));
                                    message.AppendLine();
                                    ++invalid;
                                }
                            }

                            // Element width cannot be zero
                            if (i > 0)
                            {
                                if (OptimizeInfoCollection[i].Height.Equals(0))
                                {
                                    message.Append(Phrase2String.GetString("PlanProcessInvalidWidthDefinition", null)
                                        .FormatWith(i + 1, optimizeItemType, OptimizeInfoCollection[i].Height));
                                    message.AppendLine();
                                    ++invalid;
                                }
                            }
                        }
                    }
                }

                // When no exception dialog service is registered, no dialog is shown, but the
                // violation count is still returned.
                if (invalid > 0)
                {
                    var service = ApplicationServices.GetService<IExceptionDialogService>();

                    service?.ShowDialog(Phrase2String.GetString("TitleError", null),
                        Phrase2String.GetString("PlanProcessInvalid", null), message.ToString());
                }
            }

            return invalid;
        }

        /// <summary>
        /// Fits the longer board side, plus a border, into the canvas height. For a 3000 × 2000
        /// board, the border is (int)(3000 × 0.05) = 150, the length becomes 3000 + 450 = 3450, and
        /// a canvas 690 high gives 5 units per pixel on both axes. The border is computed before
        /// the length is raised to at least 1, so a 0.5 board gets a border of 0 and a length of 1.
        /// </summary>
        private void CalculateScale()
        {
            // calculate scale for overview
            var length = Math.Max(Boardlength[Plannumber], Boardwidth[Plannumber]);
            var border = (int) (length * 0.05);

            if (length <= 1.0)
            {
                length = 1.0;
            }

            length = length + 3 * border;

            // Before the window has loaded, the physical height is not positive, so no field of
            // view is set and nothing is redrawn.
            if (_drawingsOverviewVm.PhysicalPosition.Height > 0)
            {
                var viewZoomY = length / _drawingsOverviewVm.PhysicalPosition.Height;
                var viewZoomX = viewZoomY;

                // view zoom
                var fov = new FieldOfView(viewZoomX, viewZoomY, Zoom, _drawingsOverviewVm.PhysicalPosition);
                // The same factor is used for X and Y, which keeps the board's proportions in the
                // overview.
                _drawingsOverviewVm.CurrentFOV = fov;

                // refresh view
                RefreshRects();
            }
        }

        /// <summary>
        /// The canvas size is only known after layout, so the physical area is set here before the
        /// scale is calculated. The drawing view model then receives the canvas and the overview
        /// items, and the Modified flag is cleared again.
        /// </summary>
        protected override void OnWindowLoaded(RoutedEventArgs e)
        {
            base.OnWindowLoaded(e);

            _drawingsOverviewVm.PhysicalPosition = new Rect(0, 0, _canvasOverview.ActualWidth,
                _canvasOverview.ActualHeight);

            _isLoading = false;

            CalculateScale();

            _isLoading = false;

            _drawingsOverviewVm.OnViewLoaded(_canvasOverview, _dpvmOverview);

            Modified = false;
        }

        #endregion
    }
}
