/*
 * Drives a master-detail editor for a technology database: a master grid lists materials, and a
 * detail grid lists the data rows of the selected material. InitializeProperties composes the
 * imports, asks for the current material name and the config through notification messages,
 * derives ranges and column texts, and takes the material list from TechDataService. Commands add
 * or delete materials and rows and select or reset the current material, and each such change goes
 * through SetCurrentMaterial. Focus and key handlers for both grids start editing, move focus cell
 * by cell, append a row when Return is pressed in the last cell, and copy the resulting position
 * into SelectedIndexMaster or SelectedIndexDetail. MasterHasFocus and DetailHasFocus record which
 * grid was focused last, and delete acts on that grid.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

using GalaSoft.MvvmLight.CommandWpf;

using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Composition;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.Interfaces.IO;
using Soldetia.Shared.UIService.Interface;
using Soldetia.Shared.WPF.Lib.Configs;
using Soldetia.Shared.WPF.Lib.Controls;
using Soldetia.Shared.WPF.Lib.ViewModel;
using Soldetia.Shared.WPF.Localization;



namespace Soldetia.PC7000.WPF.TechnologyDatabasePage.ViewModel
{
    using Service = Soldetia.PC7000.Service.Interface;

    public class TechnologyDatabasePageViewModel : PageViewModel
    {
        #region Fields

        /// <summary>
        /// Built with the "ItemMeasure" key; only its Text is exposed, through ElementMeasureText.
        /// </summary>
        private readonly UnitTextViewModel _elementMeasureText = new UnitTextViewModel("ItemMeasure");
        private readonly MeasureUnits _measureUnits = new MeasureUnits();

        /// <summary>
        /// Replaced in InitializeProperties by the service's collection, so adds and removes here
        /// change the service's list directly.
        /// </summary>
        private Service.TechnologyDataBaseModel.Materials _materials = new Service.TechnologyDataBaseModel.Materials();
        /// <summary>
        /// Starts as a blank material, so SelectedItem is not null before InitializeProperties; it
        /// stays that blank material if the service list is empty.
        /// </summary>
        private Service.TechnologyDataBaseModel.Material _selectedItem = new Service.TechnologyDataBaseModel.Material();

        /// <summary>
        /// Column count of the master grid: enabled material properties plus two, set only when the
        /// config is present. The last display index is this value minus one; it stops Right
        /// navigation and triggers appending a material. Example: 3 enabled properties give 5, so
        /// the last column is index 4.
        /// </summary>
        private int _numberOfMaterialControls;
        /// <summary>
        /// Same rule for the detail grid, using the enabled data properties: 4 enabled properties
        /// give 6, so Right stops at display index 5 and Return there appends a row.
        /// </summary>
        private int _numberOfControls;

        /// <summary>
        /// Starts empty; the SelectedItem setter replaces it with the selected material's own Datas
        /// collection.
        /// </summary>
        private ObservableCollection<Service.TechnologyDataBaseModel.Data> _datas = new ObservableCollection<Service.TechnologyDataBaseModel.Data>();
        private Service.TechnologyDataBaseModel.Data _selectedDetailItem;

        /// <summary>
        /// Bound to the detail grid; delete uses it as the row to remove, and navigation writes it
        /// after each move.
        /// </summary>
        private int _selectedIndexDetail;
        /// <summary>
        /// Bound to the master grid; the detail navigation handler also uses it to index Materials.
        /// </summary>
        private int _selectedIndexMaster;
        /// <summary>
        /// Read by OnAddItemMaster to decide whether Return was pressed in the last cell of the
        /// last material.
        /// </summary>
        private DataGridCellInfo _selectedMasterCell;
        /// <summary>
        /// Read by OnAddItemDetail to decide whether Return was pressed in the last cell of the
        /// last data row.
        /// </summary>
        private DataGridCellInfo _selectedDetailCell;

        /// <summary>
        /// The focus handlers set this flag and MasterHasFocus to opposite values; delete acts on
        /// whichever grid is flagged.
        /// </summary>
        private bool _detailHasFocus;
        private bool _masterHasFocus;

        private string _materialColumnText;
        private string _stepCutColumnText;
        /// <summary>
        /// Null until InitializeProperties, and stays null if the "GetTechData" message returns
        /// nothing.
        /// </summary>
        private TechDataConfigs _techDataConfigs;

        /// <summary>
        /// Default range 0.1 to 100; InitializeProperties widens it in place when a config is
        /// present, so bindings holding this object see the new bounds.
        /// </summary>
        private Range<double> _forwardSpeed = Ranges.Create<double>(0.1, 100.0);
        /// <summary>
        /// Fixed range; nothing in this class changes it.
        /// </summary>
        private Range<double> _sawbladeOverhang = Ranges.Create<double>(0, 300);
        private Range<double> _materialHeight = Ranges.Create<double>(0, 600);

        #endregion Fields

        #region Imports

        /// <summary>
        /// Import properties are null until ApplicationServices.ComposeParts runs at the start of
        /// InitializeProperties.
        /// </summary>
        [Import]
        private IFileInfoProvider FileInfoProvider { get; set; }

        /// <summary>
        /// Holds the material list, the current material and configuration saving; every command
        /// path reaches it.
        /// </summary>
        [Import]
        private Service.ITechDataService TechDataService { get; set; }

        #endregion Imports

        #region Commands

        #region CommandAddMaterial

        /// <summary>
        /// All command properties are assigned in InitializeCommands; the public setters let the
        /// base or the view replace them.
        /// </summary>
        public ICommand CommandAddMaterial
        {
            get; set;
        }
        #endregion CommandAddMaterial

        #region CommandDeleteSelected

        public ICommand CommandDeleteSelected
        {
            get; set;
        }
        #endregion CommandDeleteSelected

        #region CommandDeleteAll

        public ICommand CommandDeleteAll
        {
            get; set;
        }
        #endregion CommandDeleteAll

        #region CommandSelectMaterial

        public ICommand CommandSelectMaterial
        {
            get; set;
        }
        #endregion CommandSelectMaterial

        #region CommandResetMaterial

        public ICommand CommandResetMaterial
        {
            get; set;
        }
        #endregion CommandResetMaterial

        #region GotFocusDetailToCommand

        /// <summary>
        /// Focus commands receive routed event args from the grids; each one sets the focus flags
        /// for its grid before it handles the event.
        /// </summary>
        public ICommand GotFocusDetailToCommand
        {
            get; set;
        }
        #endregion GotFocusDetailToCommand

        #region GotFocusMasterToCommand

        public ICommand GotFocusMasterToCommand
        {
            get; set;
        }
        #endregion GotFocusMasterToCommand

        #region GotKeyboardFocusToCommand

        public ICommand GotKeyboardFocusToCommand
        {
            get; set;
        }
        #endregion GotKeyboardFocusToCommand

        #region MasterPreviewKeyDownToCommand

        /// <summary>
        /// Key commands take KeyEventArgs so the handlers can mark keys as handled and steer focus
        /// themselves.
        /// </summary>
        public ICommand MasterPreviewKeyDownToCommand
        {
            get; set;
        }
        #endregion MasterPreviewKeyDownToCommand

        #region DetailPreviewKeyDownToCommand

        public ICommand DetailPreviewKeyDownToCommand
        {
            get; set;
        }
        #endregion DetailPreviewKeyDownToCommand

        #region MasterLoadedToCommand

        /// <summary>
        /// Loaded commands renumber the visible columns of each grid once it is loaded.
        /// </summary>
        public ICommand MasterLoadedToCommand
        {
            get; set;
        }
        #endregion MasterLoadedToCommand

        #region DetailLoadedToCommand

        public ICommand DetailLoadedToCommand
        {
            get; set;
        }
        #endregion DetailLoadedToCommand

        #endregion Commands

        #region Public Access

        #region ElementMeasureText

        public string ElementMeasureText
        {
            get
            {
                return _elementMeasureText.Text;
            }
        }
        #endregion ElementMeasureText

        #region MeasureUnits

        public MeasureUnits MeasureUnits
        {
            get
            {
                return _measureUnits;
            }
        }
        #endregion MeasureUnits

        #region Materials

        public Service.TechnologyDataBaseModel.Materials Materials
        {
            get
            {
                return _materials;
            }
            set
            {
                Set(() => Materials, ref _materials, value);
            }
        }
        #endregion Materials

        #region SelectedItem

        /// <summary>
        /// Selecting a material also points Datas at that material's Datas collection, so detail
        /// edits change the material itself. Assigning null leaves Datas showing the rows of the
        /// material selected before.
        /// </summary>
        public Service.TechnologyDataBaseModel.Material SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                // Set runs first, so the null check below sees the new value.
                Set(() => SelectedItem, ref _selectedItem, value);

                if (SelectedItem != null)
                {
                    Datas = SelectedItem.Datas;
                }
            }
        }
        #endregion SelectedItem

        #region Datas

        /// <summary>
        /// After any selection this is the same collection instance as SelectedItem.Datas, not a
        /// copy.
        /// </summary>
        public ObservableCollection<Service.TechnologyDataBaseModel.Data> Datas
        {
            get
            {
                return _datas;
            }
            set
            {
                Set(() => Datas, ref _datas, value);
            }
        }
        #endregion Datas

        #region SelectedDetailItem

        /// <summary>
        /// Together with DetailHasFocus, this enables CommandDeleteSelected for the detail grid.
        /// </summary>
        public Service.TechnologyDataBaseModel.Data SelectedDetailItem
        {
            get
            {
                return _selectedDetailItem;
            }
            set
            {
                Set(() => SelectedDetailItem, ref _selectedDetailItem, value);
            }
        }
        #endregion SelectedDetailItem

        #region SelectedIndexDetail

        /// <summary>
        /// May equal Datas.Count; OnCommandDeleteSelected treats that case as pointing past the
        /// last row.
        /// </summary>
        public int SelectedIndexDetail
        {
            get
            {
                return _selectedIndexDetail;
            }
            set
            {
                Set(() => SelectedIndexDetail, ref _selectedIndexDetail, value);
            }
        }
        #endregion SelectedIndexDetail

        #region SelectedIndexMaster

        public int SelectedIndexMaster
        {
            get
            {
                return _selectedIndexMaster;
            }
            set
            {
                Set(() => SelectedIndexMaster, ref _selectedIndexMaster, value);
            }
        }
        #endregion SelectedIndexMaster

        #region SelectedMasterCell

        /// <summary>
        /// Cell info for the master grid; it is turned into a DataGridCell through GetDataGridCell.
        /// </summary>
        public DataGridCellInfo SelectedMasterCell
        {
            get
            {
                return _selectedMasterCell;
            }
            set
            {
                Set(() => SelectedMasterCell, ref _selectedMasterCell, value);
            }
        }
        #endregion SelectedMasterCell

        #region SelectedDetailCell

        public DataGridCellInfo SelectedDetailCell
        {
            get
            {
                return _selectedDetailCell;
            }
            set
            {
                Set(() => SelectedDetailCell, ref _selectedDetailCell, value);
            }
        }
        #endregion SelectedDetailCell

        #region DetailHasFocus

        public bool DetailHasFocus
        {
            get
            {
                return _detailHasFocus;
            }
            set
            {
                Set(() => DetailHasFocus, ref _detailHasFocus, value);
            }
        }
        #endregion DetailHasFocus

        #region MasterHasFocus

        public bool MasterHasFocus
        {
            get
            {
                return _masterHasFocus;
            }
            set
            {
                Set(() => MasterHasFocus, ref _masterHasFocus, value);
            }
        }
        #endregion MasterHasFocus

        #region MaterialColumnText

        /// <summary>
        /// Header text of the material column; InitializeProperties sets a localized default and
        /// replaces it from the config.
        /// </summary>
        public string MaterialColumnText
        {
            get
            {
                return _materialColumnText;
            }
            set
            {
                Set(() => MaterialColumnText, ref _materialColumnText, value);
            }
        }
        #endregion MaterialColumnText

        #region StepCutColumnText

        /// <summary>
        /// Header text of the step cut column, formatted as the StepCut range of the config; it
        /// stays null when there is no config.
        /// </summary>
        public string StepCutColumnText
        {
            get
            {
                return _stepCutColumnText;
            }
            set
            {
                Set(() => StepCutColumnText, ref _stepCutColumnText, value);
            }
        }
        #endregion StepCutColumnText

        #region TechDataConfigs

        public TechDataConfigs TechDataConfigs
        {
            get
            {
                return _techDataConfigs;
            }
        }
        #endregion TechDataConfigs

        #region ForwardSpeed

        /// <summary>
        /// Covers both cut speed ranges once InitializeProperties has run, because the detail grid
        /// shows one-step and two-step cuts.
        /// </summary>
        public Range<double> ForwardSpeed
        {
            get
            {
                return _forwardSpeed;
            }
        }
        #endregion ForwardSpeed

        #region SawbladeOverhang

        public Range<double> SawbladeOverhang
        {
            get
            {
                return _sawbladeOverhang;
            }
        }
        #endregion SawbladeOverhang

        #region MaterialHeight

        public Range<double> MaterialHeight
        {
            get
            {
                return _materialHeight;
            }
        }
        #endregion MaterialHeight

        #endregion Public Access

        #region Construction and Initialization

        /// <summary>
        /// Setup happens in the InitializeProperties and InitializeCommands overrides, not here.
        /// </summary>
        public TechnologyDatabasePageViewModel() : base()
        {
        }

        protected override void OnWindowLoaded(RoutedEventArgs e)
        {
            base.OnWindowLoaded(e);
        }

        /// <summary>
        /// Saves the configuration through the service with null arguments. It then detaches the
        /// handler added in InitializeProperties, so later changes to the collection no longer call
        /// this view model.
        /// </summary>
        protected override void Terminate()
        {
            TechDataService.SaveConfiguration(null, null);
            Materials.Modified -= OnMaterialsItemChanged;
            base.Terminate();
        }

        /// <summary>
        /// ComposeParts must come right after the base call, because TechDataService is used
        /// further down. Messages supply the current material name and the config. The material
        /// list comes from the service, and the selection is chosen last.
        /// </summary>
        protected override void InitializeProperties()
        {
            base.InitializeProperties();
            ApplicationServices.ComposeParts(this);

            // Default header text from the description of TechdataUseType.Material; it is replaced
            // below when a config exists.
            MaterialColumnText = Phrase2String.GetString(EnumUtil.GetDescription(TechdataUseType.Material));
            // Name of the current material, used to choose the selection and the page header; it
            // may be null.
            string currentMaterial = SendNotificationMessageAction<string>("GetCurrentMaterial");
            _techDataConfigs = SendNotificationMessageAction<TechDataConfigs>("GetTechData");

            if (_techDataConfigs != null)
            {
                // Each count gets two extra columns beyond the enabled properties; the key
                // handlers use the counts as column limits.
                _numberOfMaterialControls = _techDataConfigs.NumberOfEnabledMaterialProperties() + 2;
                _numberOfControls = _techDataConfigs.NumberOfEnabledProperties() + 2;

                // In der Technologie-Tabelle werden in der DataGrid sowohl ein- als auch zweistufige Schnitte dargestellt.
                // Daher müssen dort auch Schnitte erlaubt sein, deren Geschwindigkeitsbereich außerhalb ForwardSpeed.LowerBound
                // und ForwardSpeed.UpperBound liegt.
                // Der kleinste Wert des Geschwindigkeitsbereichs muss verwendet werden, um diese abzubilden.
                // Ansonsten ist die maximale Geschwindigkeit 100 m/min.
                _forwardSpeed.LowerBound = Math.Min(_techDataConfigs.ForwardSpeed.LowerBound, _techDataConfigs.ForwardSpeed2.LowerBound);
                // The upper bound is the larger of the two ranges. Example: ForwardSpeed 5..60 and
                // ForwardSpeed2 1..30 give 1..60.
                _forwardSpeed.UpperBound = Math.Max(_techDataConfigs.ForwardSpeed.UpperBound, _techDataConfigs.ForwardSpeed2.UpperBound);

                MaterialColumnText = Phrase2String.GetString(EnumUtil.GetDescription(_techDataConfigs.TechdataUseType));
                // Example: a StepCut range of 0 to 3 gives "[0..3]".
                StepCutColumnText = String.Format("[{0}..{1}]", _techDataConfigs.StepCut.LowerBound, _techDataConfigs.StepCut.UpperBound);
            }

            // Becomes true when a material whose name matches the current material is found;
            // otherwise the first material is selected.
            bool isInitialized = false;
            // Uses the service's collection itself and subscribes to Modified, which Terminate
            // detaches again.
            Materials = TechDataService.Materials;
            Materials.Modified += OnMaterialsItemChanged;


            // With an empty list no selection is made, and SelectedItem keeps its initial blank
            // material.
            if (Materials.Count > 0)
            {
                foreach (Service.TechnologyDataBaseModel.Material mat in Materials)
                {
                    // The match is by MaterialGroup string, so the first material with that name
                    // wins when names repeat.
                    if (mat.MaterialGroup == currentMaterial)
                    {
                        SelectedItem = mat;
                        isInitialized = true;
                        break;
                    }
                }

                if (!isInitialized)
                {
                    SelectedItem = Materials[0];
                }
            }

            // Runs whether or not a match was found, so the header shows the name reported by the
            // message.
            SetPageHeader(currentMaterial);
        }

        /// <summary>
        /// Reacts only when the event carries the material the service holds as current; the
        /// comparison is by reference. An enabled material is set again, which refreshes the header
        /// in case its name changed. A disabled one clears the current material.
        /// </summary>
        private void OnMaterialsItemChanged(object sender, EventArgs e)
        {
            // Notify actual technology data, if nessessary.
            DataEventArgs<Service.TechnologyDataBaseModel.Material> dataArgs = e as DataEventArgs<Service.TechnologyDataBaseModel.Material>;

            if (dataArgs != null && dataArgs.Data == TechDataService.CurrentMaterial)
            {
                SetCurrentMaterial(dataArgs.Data.Enable ? dataArgs.Data : null);
            }
        }

        /// <summary>
        /// Event-to-command bindings for the grids come first, then the toolbar commands, each with
        /// its CanExecute method.
        /// </summary>
        protected override void InitializeCommands()
        {
            base.InitializeCommands();
            GotFocusDetailToCommand = new RelayCommand<RoutedEventArgs>(OnDataGridDetailCellGotFocus);
            GotFocusMasterToCommand = new RelayCommand<RoutedEventArgs>(OnDataGridMasterCellGotFocus);
            GotKeyboardFocusToCommand = new RelayCommand<RoutedEventArgs>(OnDataGridCellGotKeyboardFocus);
            MasterPreviewKeyDownToCommand = new RelayCommand<KeyEventArgs>(OnDataGridMasterCellPreviewKeyDown);
            DetailPreviewKeyDownToCommand = new RelayCommand<KeyEventArgs>(OnDataGridDetailCellPreviewKeyDown);
            MasterLoadedToCommand = new RelayCommand<RoutedEventArgs>(OnDataGridMasterLoaded);
            DetailLoadedToCommand = new RelayCommand<RoutedEventArgs>(OnDataGridDetailLoaded);

            // Through RelayCommand, WPF asks each CanExecute method when the button should be
            // enabled.
            CommandAddMaterial = new RelayCommand(OnCommandAddMaterial, CanExecuteAddMaterial);
            CommandDeleteSelected = new RelayCommand(OnCommandDeleteSelected, CanExecuteDeleteSelected);
            CommandDeleteAll = new RelayCommand(OnCommandDeleteAll, CanExecuteDeleteAll);
            CommandSelectMaterial = new RelayCommand(OnCommandSelectMaterial, CanExecuteSelectMaterial);
            CommandResetMaterial = new RelayCommand(OnCommandResetMaterial, CanExecuteResetMaterial);
        }

        private bool CanExecuteAddMaterial()
        {
            return true;
        }

        /// <summary>
        /// The new material becomes SelectedItem, so the detail grid switches to its single data
        /// row.
        /// </summary>
        private void OnCommandAddMaterial()
        {
            SelectedItem = AddMaterial();
        }

        /// <summary>
        /// Creates a material named "Material neu" and sets each pressure to the lower bound of its
        /// config range. It adds one data row whose values match CreateDefaultData, apart from the
        /// last argument that method passes. The material is appended to the end of Materials and
        /// returned so callers can select it or find its index.
        /// </summary>
        private Service.TechnologyDataBaseModel.Material AddMaterial()
        {
            Service.TechnologyDataBaseModel.Material mat = new Service.TechnologyDataBaseModel.Material();
            mat.MaterialGroup = "Material neu";
            mat.PressureClamp = _techDataConfigs.PressureClamp.LowerBound;
            mat.PressureBar = _techDataConfigs.PressureBar.LowerBound;
            mat.PressurePress = _techDataConfigs.PressurePress.LowerBound;
            mat.PressureAlign1 = _techDataConfigs.PressureAlign1.LowerBound;
            mat.PressureAlign2 = _techDataConfigs.PressureAlign2.LowerBound;
            mat.AddValues(
                    10.0,
                    (double)_techDataConfigs.SawBladeOverhang.LowerBound,
                    _techDataConfigs.ForwardSpeed.LowerBound,
                    (double)_techDataConfigs.SawBladeSpeed.LowerBound,
                    (double)_techDataConfigs.ScoringSpeed.LowerBound,
                    false,
                    false,
                    false
           );
            // Because Materials is the service's collection, the new material is part of the
            // service's list at once.
            Materials.Add(mat);
            return mat;
        }

        /// <summary>
        /// Deletion needs a selection in the grid that had focus last. Example: a row is selected
        /// in the detail grid, but the master grid had focus last, so SelectedItem is what counts.
        /// </summary>
        private bool CanExecuteDeleteSelected()
        {
            return (SelectedItem != null && MasterHasFocus) || (SelectedDetailItem != null && DetailHasFocus);
        }

        /// <summary>
        /// Removes the selected detail row or the selected material, depending on which grid had
        /// focus last. Neither grid is ever left empty: the last row is reset to defaults, and the
        /// last material is replaced by a new one.
        /// </summary>
        private void OnCommandDeleteSelected()
        {
            if (DetailHasFocus)
            {
                ObservableCollection<Service.TechnologyDataBaseModel.Data> data = SelectedItem?.Datas;

                if (data == null)
                {
                    return;
                }
                else if (data.Count > 1)
                {
                    // Index equal to Count points past the end; it steps back first. Example: 3
                    // rows, index 3 becomes 2, and row 2 is removed.
                    if (SelectedIndexDetail == data.Count)
                    {
                        SelectedIndexDetail--;
                        data.RemoveAt(SelectedIndexDetail);
                    }
                    else if (SelectedIndexDetail < data.Count)
                    {
                        data.RemoveAt(SelectedIndexDetail);

                        if (SelectedIndexDetail > 0)
                        {
                            SelectedIndexDetail--;
                        }
                    }
                }
                else if (data.Count == 1)
                {
                    // A single row is overwritten with defaults instead of removed, so the
                    // material always keeps at least one data row.
                    data[SelectedIndexDetail] = CreateDefaultData();
                }
            }
            else if (MasterHasFocus)
            {
                // The current material name is read before the list changes, so it can be looked
                // up again afterwards.
                string currentMaterial = SendNotificationMessageAction<string>("GetCurrentMaterial");

                if (Materials.Count > 1)
                {
                    if (SelectedItem != null)
                    {
                        Materials.Remove(SelectedItem);
                    }
                }
                else if (Materials.Count == 1)
                {
                    // Clearing and then adding a fresh material keeps the list at one entry;
                    // OnCommandAddMaterial also selects it.
                    Materials.Clear();
                    OnCommandAddMaterial();
                }

                // Looks up the current material again by name and passes the service's answer to
                // SetCurrentMaterial, so the header and service follow a deleted or recreated
                // material.
                Service.TechnologyDataBaseModel.Material material = TechDataService.GetMaterial(currentMaterial);
                SetCurrentMaterial(material);
            }
        }

        /// <summary>
        /// Every change of the current material goes through here. A null material clears it, and
        /// the header goes empty. The header is updated first, then the service is told the name,
        /// then a "SetCurrentMaterial" message sends the same name to other listeners.
        /// </summary>
        private void SetCurrentMaterial(Service.TechnologyDataBaseModel.Material material)
        {
            string currentMaterial = material == null ? null : material.MaterialGroup;
            SetPageHeader(currentMaterial);
            TechDataService.SetCurrentMaterial(currentMaterial);
            SendNotificationMessage("SetCurrentMaterial", currentMaterial);
        }

        private bool CanExecuteDeleteAll()
        {
            return true;
        }

        /// <summary>
        /// Asks for confirmation through the message box service, with Cancel as the default
        /// answer; without that service nothing happens. On Accept, all materials are replaced by
        /// one new default material and the current material is cleared.
        /// </summary>
        private void OnCommandDeleteAll()
        {
            IMessageBoxService msgSrv = ApplicationServices.GetService<IMessageBoxService>();

            if (msgSrv == null)
            {
                return;
            }

            MessageDialogInfo info = new MessageDialogInfo();
            info.Title = Phrase2String.GetString("ResetInputTitle");
            info.Text = Phrase2String.GetString("ResetInputDetail");
            info.Icon = MessageBoxImage.Warning;
            info.AcceptButton = Phrase2String.GetString("ButtonYes");
            info.CancelButton = Phrase2String.GetString("ButtonNo");
            info.DefaultResult = MessageDialogResult.Cancel;

            if (msgSrv.ShowMessageDialog(info) == MessageDialogResult.Accept)
            {
                Materials.Clear();
                OnCommandAddMaterial();
                SetCurrentMaterial(null);
            }
        }

        /// <summary>
        /// Only an enabled material can become current; this matches OnMaterialsItemChanged, which
        /// clears a current material that becomes disabled.
        /// </summary>
        private bool CanExecuteSelectMaterial()
        {
            return SelectedItem != null && SelectedItem.Enable == true;
        }

        private void OnCommandSelectMaterial()
        {
            if (SelectedItem != null)
            {
                SetCurrentMaterial(SelectedItem);
            }
        }

        private bool CanExecuteResetMaterial()
        {
            return true;
        }

        /// <summary>
        /// Clears the current material without changing the material list.
        /// </summary>
        private void OnCommandResetMaterial()
        {
            SetCurrentMaterial(null);
        }

        /// <summary>
        /// The exact type test skips Loaded events that bubble up from other elements and from
        /// DataGrid subclasses. Visible columns get display indexes 0, 1, 2 and so on without gaps,
        /// so the last-column checks against _numberOfControls - 1 compare against these indexes.
        /// </summary>
        private void OnDataGridDetailLoaded(RoutedEventArgs e)
        {
            if (e.OriginalSource.GetType() == typeof(DataGrid))
            {
                DataGrid grid = e.OriginalSource as DataGrid;

                if (grid != null)
                {
                    int index = 0;

                    // Here we reindex all visible columns.
                    foreach (var col in grid.Columns)
                    {
                        if (col.Visibility == Visibility.Visible)
                        {
                            col.DisplayIndex = index++;
                        }
                    }
                }

                e.Handled = true;
            }
        }

        /// <summary>
        /// Same column renumbering for the master grid; the Right and Return checks there use
        /// _numberOfMaterialControls - 1 as the last index.
        /// </summary>
        private void OnDataGridMasterLoaded(RoutedEventArgs e)
        {
            if (e.OriginalSource.GetType() == typeof(DataGrid))
            {
                DataGrid grid = e.OriginalSource as DataGrid;

                if (grid != null)
                {
                    int index = 0;

                    // Here we reindex all visible columns.
                    foreach (var col in grid.Columns)
                    {
                        if (col.Visibility == Visibility.Visible)
                        {
                            col.DisplayIndex = index++;
                        }
                    }
                }

                e.Handled = true;
            }
        }

        /// <summary>
        /// Keyboard focus on the grid itself starts an edit. Focus on a TextBoxMaskable switches
        /// that box into editing. Both cases mark the event handled so it goes no further.
        /// </summary>
        private void OnDataGridCellGotKeyboardFocus(RoutedEventArgs e)
        {
            if (e.OriginalSource.GetType() == typeof(DataGrid))
            {
                DataGrid dataGrid = e.OriginalSource as DataGrid;

                if (dataGrid != null)
                {
                    dataGrid.BeginEdit(e);
                }

                e.Handled = true;
            }
            else if (e.OriginalSource.GetType() == typeof(TextBoxMaskable))
            {
                TextBoxMaskable txtBoxMsk = e.OriginalSource as TextBoxMaskable;

                if (txtBoxMsk != null)
                {
                    txtBoxMsk.IsEditing = true;
                }

                e.Handled = true;
            }
        }

        /// <summary>
        /// The focus flags are set before any other work, so delete targets the detail grid even
        /// when the code below returns early. When a cell gets focus, the grid starts editing, and
        /// focus moves to the first Control inside the cell.
        /// </summary>
        private void OnDataGridDetailCellGotFocus(RoutedEventArgs e)
        {
            DetailHasFocus = true;
            MasterHasFocus = false;

            if (e.OriginalSource.GetType() == typeof(DataGridCell))
            {
                DataGrid grid = (DataGrid)e.Source;
                grid.BeginEdit(e);
                Control child = GetFirstChildByType<Control>(e.OriginalSource as DependencyObject);

                if (child != null)
                {
                    child.Focus();
                }

                // This code is needed because otherwise style selection is disabled.
                DataGridCell cell = GetDataGridCell(grid.CurrentCell);
                DataGrid parentGrid = FindVisualParent<DataGrid>(cell);

                if (parentGrid != null)
                {
                    if (parentGrid.SelectionUnit != DataGridSelectionUnit.FullRow)
                    {
                        if (cell.IsSelected == false)
                        {
                            cell.IsSelected = true;
                            return;
                        }
                    }
                    else
                    {
                        DataGridRow row = FindVisualParent<DataGridRow>(cell);

                        if (row != null)
                        {
                            if (row.IsSelected == false)
                            {
                                row.IsSelected = true;
                                return;
                            }
                        }
                    }
                }
            }
            else if (e.OriginalSource.GetType() == typeof(DataGrid))
            {
                SelectedIndexDetail = 0;
                DataGrid grid = (DataGrid)e.Source;
                grid.BeginEdit(e);
                DataGridRow row = grid.ItemContainerGenerator.ContainerFromIndex(0) as DataGridRow;
                DataGridCell cell = GetCell(grid, row, 0);

                if (cell != null)
                {
                    cell.Focus();
                }
            }
        }

        /// <summary>
        /// Master version of the detail handler: it sets MasterHasFocus and clears DetailHasFocus
        /// first. It then starts editing and focuses the editor or the first cell in the same way.
        /// </summary>
        private void OnDataGridMasterCellGotFocus(RoutedEventArgs e)
        {
            MasterHasFocus = true;
            DetailHasFocus = false;

            if (e.OriginalSource.GetType() == typeof(DataGridCell))
            {
                DataGrid grid = (DataGrid)e.Source;
                grid.BeginEdit(e);
                Control child = GetFirstChildByType<Control>(e.OriginalSource as DependencyObject);

                if (child != null)
                {
                    child.Focus();
                }

                // This code is needed because otherwise style selection is disabled.
                DataGridCell cell = GetDataGridCell(grid.CurrentCell);
                DataGrid parentGrid = FindVisualParent<DataGrid>(cell);

                if (parentGrid != null)
                {
                    if (parentGrid.SelectionUnit != DataGridSelectionUnit.FullRow)
                    {
                        if (cell.IsSelected == false)
                        {
                            cell.IsSelected = true;
                            return;
                        }
                    }
                    else
                    {
                        DataGridRow row = FindVisualParent<DataGridRow>(cell);

                        if (row != null)
                        {
                            if (row.IsSelected == false)
                            {
                                row.IsSelected = true;
                                return;
                            }
                        }
                    }
                }
            }
            else if (e.OriginalSource.GetType() == typeof(DataGrid))
            {
                SelectedIndexMaster = 0;
                DataGrid grid = (DataGrid)e.Source;
                grid.BeginEdit(e);
                DataGridRow row = grid.ItemContainerGenerator.ContainerFromIndex(0) as DataGridRow;
                DataGridCell cell = GetCell(grid, row, 0);

                if (cell != null)
                {
                    cell.Focus();
                }
            }
        }

        /// <summary>
        /// Return ends editing of a TextBoxMaskable. On a CheckBox it may first append a material.
        /// It then sends a synthetic Tab, so focus moves to the next cell. Shift+Tab and the arrow
        /// keys move focus one cell and copy the new position into SelectedIndexMaster.
        /// </summary>
        private void OnDataGridMasterCellPreviewKeyDown(KeyEventArgs e)
        {
            DataGrid grid = (DataGrid)e.Source;

            if (e.Key == Key.Return)
            {
                TextBoxMaskable txtBoxMask = e.OriginalSource as TextBoxMaskable;

                if (txtBoxMask != null)
                {
                    txtBoxMask.IsEditing = false;
                }

                if (e.OriginalSource is CheckBox)
                {
                    OnAddItemMaster();
                }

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

                if (grid.CurrentCell.Item == DependencyProperty.UnsetValue)
                {
                    return;
                }

                Int32 index = Materials.IndexOf(grid.CurrentCell.Item as Service.TechnologyDataBaseModel.Material);
                SelectedIndexMaster = index;
            }
            else if (e.Key == Key.Down ||
                e.Key == Key.Up ||
                e.Key == Key.Left ||
                e.Key == Key.Right ||
                e.Key == Key.Home)
            {
                // Arrow keys and Home pressed inside a CheckBox are left to the default handling.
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
                            SelectedIndexMaster = 0;
                            SelectFirstCell(grid);
                            return;
                    }

                    // These four checks stop at the grid edges: Left at display index 0, Right at
                    // the last material column, Down on the last material and Up on the first. In
                    // each case the key is still marked handled.
                    if (cell.Column.DisplayIndex == 0 && direction == FocusNavigationDirection.Left)
                    {
                        return;
                    }

                    if (cell.Column.DisplayIndex == _numberOfMaterialControls - 1 && direction == FocusNavigationDirection.Right)
                    {
                        return;
                    }

                    if (Materials.Last() == grid.CurrentCell.Item && direction == FocusNavigationDirection.Down)
                    {
                        return;
                    }

                    if (Materials.First() == grid.CurrentCell.Item && direction == FocusNavigationDirection.Up)
                    {
                        return;
                    }

                    // The pending edit is committed before focus moves, so the value typed into
                    // the cell being left is written back.
                    grid.CommitEdit();
                    cell.MoveFocus(new TraversalRequest(direction));
                    // IndexOf gives -1 if the new current item is not a Material in the list.
                    Int32 index = Materials.IndexOf(grid.CurrentCell.Item as Service.TechnologyDataBaseModel.Material);
                    SelectedIndexMaster = index;
                }
            }
        }

        /// <summary>
        /// Focuses the first cell of row 0. Nothing happens when that row or cell has no generated
        /// container.
        /// </summary>
        private void SelectFirstCell(DataGrid grid)
        {
            DataGridRow row = grid.ItemContainerGenerator.ContainerFromIndex(0) as DataGridRow;
            DataGridCell cell = GetCell(grid, row, 0);

            if (cell != null)
            {
                cell.Focus();
            }
        }

        /// <summary>
        /// Detail counterpart of the master key handler, with one difference: Return always tries
        /// to append a row before the synthetic Tab, not only when a CheckBox has focus.
        /// </summary>
        private void OnDataGridDetailCellPreviewKeyDown(KeyEventArgs e)
        {
            DataGrid grid = (DataGrid)e.Source;

            if (e.Key == Key.Return)
            {
                TextBoxMaskable txtBoxMask = e.OriginalSource as TextBoxMaskable;

                if (txtBoxMask != null)
                {
                    txtBoxMask.IsEditing = false;
                }

                OnAddItemDetail();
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

                if (grid.CurrentCell.Item == DependencyProperty.UnsetValue)
                {
                    return;
                }

                Int32 index = Datas.IndexOf((Service.TechnologyDataBaseModel.Data)grid.CurrentCell.Item);
                SelectedIndexDetail = index;
            }
            else if (e.Key == Key.Down ||
                e.Key == Key.Up ||
                e.Key == Key.Left ||
                e.Key == Key.Right ||
                e.Key == Key.Home)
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
                            SelectedIndexDetail = 0;
                            SelectFirstCell(grid);
                            return;
                    }

                    if (cell.Column.DisplayIndex == 0 && direction == FocusNavigationDirection.Left)
                    {
                        return;
                    }

                    if (cell.Column.DisplayIndex == _numberOfControls - 1 && direction == FocusNavigationDirection.Right)
                    {
                        return;
                    }

                    // The Down and Up limits use the Datas of the material at SelectedIndexMaster;
                    // when SelectedItem matches that index, this is the same collection as Datas.
                    if (Materials[SelectedIndexMaster].Datas.Last() == grid.CurrentCell.Item && direction == FocusNavigationDirection.Down)
                    {
                        return;
                    }

                    if (Materials[SelectedIndexMaster].Datas.First() == grid.CurrentCell.Item && direction == FocusNavigationDirection.Up)
                    {
                        return;
                    }

                    // The edit is committed before focus moves, then SelectedIndexDetail follows
                    // the new current row.
                    grid.CommitEdit();
                    cell.MoveFocus(new TraversalRequest(direction));
                    Int32 index = Datas.IndexOf((Service.TechnologyDataBaseModel.Data)grid.CurrentCell.Item);
                    SelectedIndexDetail = index;
                }
            }
        }

        /// <summary>
        /// Finds the DataGridCellsPresenter inside the row. If the row template has not been
        /// applied yet, it applies it and searches again. A cell that has no container yet because
        /// of virtualization is scrolled into view and fetched again. Returns null when the row
        /// container is null or no presenter is found.
        /// </summary>
        public DataGridCell GetCell(DataGrid dataGrid, DataGridRow rowContainer, int column)
        {
            if (rowContainer != null)
            {
                DataGridCellsPresenter presenter = GetFirstChildByType<DataGridCellsPresenter>(rowContainer);

                if (presenter == null)
                {
                    rowContainer.ApplyTemplate();
                    presenter = GetFirstChildByType<DataGridCellsPresenter>(rowContainer);
                }

                if (presenter != null)
                {
                    DataGridCell cell = presenter.ItemContainerGenerator.ContainerFromIndex(column) as DataGridCell;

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
        /// Builds a Tab KeyDown for the active keyboard source and sends it to InputManager, so
        /// WPF's usual Tab navigation moves to the next cell. The original event is marked handled
        /// even when no keyboard source exists.
        /// </summary>
        private static void ProcessTabKey(InputEventArgs e)
        {
            if (Keyboard.PrimaryDevice != null && Keyboard.PrimaryDevice.ActiveSource != null)
            {
                KeyEventArgs keyData = new KeyEventArgs(Keyboard.PrimaryDevice,
                                                        Keyboard.PrimaryDevice.ActiveSource,
                                                        e.Timestamp, Key.Tab)
                { RoutedEvent = Keyboard.KeyDownEvent };

                InputManager.Current.ProcessInput(keyData);
            }

            e.Handled = true;
        }

        /// <summary>
        /// The content element of a cell has the DataGridCell as its Parent. Returns null when the
        /// column is null or the content has not been generated.
        /// </summary>
        public DataGridCell GetDataGridCell(DataGridCellInfo cellInfo)
        {
            var cellContent = cellInfo.Column?.GetCellContent(cellInfo.Item);

            if (cellContent != null)
            {
                return (DataGridCell)cellContent.Parent;
            }
            return null;
        }

        /// <summary>
        /// Appends a row only when Return is pressed in the last column of the last detail row. The
        /// new row is selected, and focus moves right from the cell that was current.
        /// </summary>
        public void OnAddItemDetail()
        {
            DataGridCell cell = GetDataGridCell(SelectedDetailCell);

            if ((SelectedDetailCell.Item == Datas.Last()) && cell != null && cell.Column.DisplayIndex == _numberOfControls - 1)
            {
                SelectedIndexDetail = AddData();
                cell.MoveFocus(new TraversalRequest(FocusNavigationDirection.Right));
            }
        }

        /// <summary>
        /// Returns the index of the appended row, which is Count - 1 for a new instance; returns -1
        /// when Datas is null.
        /// </summary>
        private int AddData()
        {
            int index = -1;

            if (Datas != null)
            {
                Datas.Add(CreateDefaultData());
                index = Datas.IndexOf(Datas.Last());
            }
            return index;
        }

        /// <summary>
        /// Default data row: first value 10.0, then the lower bounds of overhang, forward speed,
        /// saw blade speed and scoring speed, three false flags and a trailing 1. Used for appended
        /// rows and for resetting the last remaining row.
        /// </summary>
        private Service.TechnologyDataBaseModel.Data CreateDefaultData()
        {
            return new Service.TechnologyDataBaseModel.Data(
                10.0,
                (double)_techDataConfigs.SawBladeOverhang.LowerBound,
                _techDataConfigs.ForwardSpeed.LowerBound,
                (double)_techDataConfigs.SawBladeSpeed.LowerBound,
                (double)_techDataConfigs.ScoringSpeed.LowerBound,
                false,
                false,
                false,
                1
           );
        }

        /// <summary>
        /// Appends a material only when the selected master cell is in the last column of the last
        /// material. Unlike the toolbar command, it selects the new material by index and then
        /// moves focus right.
        /// </summary>
        public void OnAddItemMaster()
        {
            DataGridCell cell = GetDataGridCell(SelectedMasterCell);

            if ((SelectedMasterCell.Item == Materials.Last()) && cell != null && cell.Column.DisplayIndex == _numberOfMaterialControls - 1)
            {
                Service.TechnologyDataBaseModel.Material material = AddMaterial();
                int index = Materials.IndexOf(material);
                SelectedIndexMaster = index;
                cell.MoveFocus(new TraversalRequest(FocusNavigationDirection.Right));
            }
        }

        /// <summary>
        /// A null or empty name clears the header detail; otherwise the name is wrapped in
        /// brackets, for example "Oak" becomes "[Oak]". The text is sent as a "SetPageHeaderDetail"
        /// message.
        /// </summary>
        private void SetPageHeader(string currentMaterial)
        {
            string currentMaterialText = String.Empty;

            if (!String.IsNullOrEmpty(currentMaterial))
            {
                currentMaterialText = String.Format("[{0}]", currentMaterial);
            }

            SendNotificationMessage("SetPageHeaderDetail", currentMaterialText);
        }

        #endregion Construction and Initialization
    }
}
