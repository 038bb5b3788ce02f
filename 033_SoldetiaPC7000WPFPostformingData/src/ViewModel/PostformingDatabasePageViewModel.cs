/*
 * Drives the postforming database page. It binds the Postformings collection from the imported
 * IPostformingDataService to a data grid, tracks the selected item, index and cell, and offers
 * add, delete, delete-all, select and reset commands. InitializeProperties composes the imports
 * first, then uses notification messages to ask for the current postforming name and the table
 * width, and preselects the entry whose Description matches that name. Choosing or clearing a
 * postforming always goes through SetCurrentPostforming, which updates the page header, the data
 * service, a notification message and, when one is imported, the workflow service. The remaining
 * handlers steer focus and editing inside the grid for the Return, arrow, Home and Shift+Tab keys.
 * Terminate saves the configuration and detaches from the collection's Modified event.
 */
using Soldetia.PC7000.BusinessLogic.Interface.WorkFlow;
using Soldetia.PC7000.Service.Interface;
using Soldetia.PC7000.Service.Interface.PostformingDataBaseModel;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Composition;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.WPF.Localization;
using Soldetia.Shared.WPF.Lib.Controls;
using Soldetia.Shared.WPF.Lib.Settings;
using Soldetia.Shared.WPF.Lib.ViewModel;
using GalaSoft.MvvmLight.CommandWpf;
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Soldetia.Shared.UIService.Interface;
using Soldetia.Shared.Interfaces.IO;

using DataEventArgs = Soldetia.Shared.Common.DataEventArgs<Soldetia.PC7000.Service.Interface.PostformingDataBaseModel.Postforming>;


namespace Soldetia.PC7000.WPF.PostformingDatabasePage.ViewModel
{
    public class PostformingDatabasePageViewModel : PageViewModel
    {

        #region fields

        /// <summary>
        /// The number of grid columns the keyboard code treats as navigable. DisplayIndex 5 (6 - 1)
        /// counts as the last column, both for blocking the Right arrow and for the
        /// append-on-Return check in OnAddItem.
        /// </summary>
        private int _numberOfControls = 6;

        private readonly UnitTextViewModel _elementMeasureText = new UnitTextViewModel("ItemMeasure");

        private readonly MeasureUnits _measureUnits = new MeasureUnits();

        private Postformings _postformings = new Postformings();

        /// <summary>
        /// Starts as a blank Postforming, so SelectedItem is not null before InitializeProperties
        /// runs. It keeps this blank item when the service's collection is empty.
        /// </summary>
        private Postforming _selectedItem = new Postforming();
        private int _selectedIndex;

        [Import]
        private IFileInfoProvider FileInfoProvider { get; set; }

        [Import]
        private IPostformingDataService PostformingDataService { get; set; }

        [Import] 
        private IWorkFlowService WorkFlowService { get; set; }

        /// <summary>
        /// Bounds for the forward speed input, 5 to 100, exposed to the view through ForwardSpeed.
        /// </summary>
        private readonly Range<double> _forwardSpeed = Ranges.Create(5.0, 100.0);

        /// <summary>
        /// Bounds for the popup measure input. InitializeProperties replaces the upper bound of
        /// 4000 with the table width reported by the "GetTableWidth" message.
        /// </summary>
        private readonly Range<double> _popupMeasure = Ranges.Create<double>(0.0, 4000.0);
        private DataGridCellInfo _selectedCell;

        #endregion

        #region properties

        public ICommand CommandAddItem { get; set; }
        public ICommand CommandDeleteSelected { get; set; }
        public ICommand CommandDeleteAll { get; set; }
        public ICommand CommandSelect { get; set; }
        public ICommand CommandReset { get; set; }
        public ICommand GotFocusToCommand { get; set; }
        public ICommand GotKeyboardFocusToCommand { get; set; }
        public ICommand PreviewKeyDownToCommand { get; set; }
        public ICommand GridLoadedToCommand { get; set; }
        public string ElementMeasureText => _elementMeasureText.Text;
        public MeasureUnits MeasureUnits => _measureUnits;
        public Postformings Postformings
        {
            get { return _postformings; }
            set { Set(() => Postformings, ref _postformings, value); }
        }
        public Postforming SelectedItem
        {
            get { return _selectedItem; }
            set { Set(() => SelectedItem, ref _selectedItem, value); }
        }
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set { Set(() => SelectedIndex, ref _selectedIndex, value); }
        }
        public DataGridCellInfo SelectedCell
        {
            get { return _selectedCell; }
            set { Set(() => SelectedCell, ref _selectedCell, value); }
        }
        public Range<double> ForwardSpeed => _forwardSpeed;
        public Range<double> PopupMeasure => _popupMeasure;

        #endregion

        #region ctors

        public PostformingDatabasePageViewModel()
        {
        }

        #endregion

        #region protected overrides

        protected override void OnWindowLoaded(RoutedEventArgs e)
        {
            base.OnWindowLoaded(e);
        }

        /// <summary>
        /// Passes null for both arguments of SaveConfiguration. It then removes the Modified
        /// handler, so later changes to the collection no longer reach this view model.
        /// </summary>
        protected override void Terminate()
        {
            PostformingDataService.SaveConfiguration(null, null);
            Postformings.Modified -= OnPostformingsItemChanged;

            base.Terminate();
        }

        protected override void InitializeProperties()
        {
            base.InitializeProperties();
            // Composition must happen before anything below touches PostformingDataService or
            // WorkFlowService, because both are filled only through [Import].
            ApplicationServices.ComposeParts(this);

            // The current postforming is known only by name. That name is matched against each
            // entry's Description below.
            var currentPostForming = SendNotificationMessageAction<string>("GetCurrentPostforming");
            _popupMeasure.UpperBound = SendNotificationMessageAction<double>("GetTableWidth");

            var foundCurrentPosting = false;

            Postformings = PostformingDataService.Postformings;
            // Subscribes so that edits to the current postforming are passed on through
            // OnPostformingsItemChanged. Terminate removes this subscription.
            Postformings.Modified += OnPostformingsItemChanged;
            if (Postformings.Count > 0)
            {
                foreach (var postforming in Postformings)
                {
                    if (postforming.Description == currentPostForming)
                    {
                        SelectedItem = postforming;
                        foundCurrentPosting = true;
                        break;
                    }
                }

                // Falls back to the first entry when no Description matches. For example, a
                // current name "A" with entries "B" and "C" selects "B".
                if (!foundCurrentPosting)
                {
                    SelectedItem = Postformings[0];
                }
            }

            // The header shows the current name even when no entry matched it, because it uses the
            // message result, not SelectedItem.
            SetPageHeader(currentPostForming);
        }

        /// <summary>
        /// Reacts only when the modified entry is the service's current postforming. An entry that
        /// is still enabled is reapplied, so the header, service and workflow pick up its new
        /// values. An entry that has just been disabled clears the current postforming instead.
        /// </summary>
        private void OnPostformingsItemChanged(object sender, EventArgs e)
        {
            if (e is DataEventArgs dataEventArgs && dataEventArgs.Data == PostformingDataService.CurrentPostforming)
            {
                SetCurrentPostforming(dataEventArgs.Data.Enable ? dataEventArgs.Data : null);
            }
        }

        #endregion

        #region private overrides

        /// <summary>
        /// The four generic commands pass grid focus, key and load events from the view to the
        /// handlers below. The five button commands have CanExecute predicates that decide when
        /// their buttons are enabled.
        /// </summary>
        protected override void InitializeCommands()
        {
            base.InitializeCommands();
            GotFocusToCommand = new RelayCommand<RoutedEventArgs>(OnDataGridCellGotFocus);
            GotKeyboardFocusToCommand = new RelayCommand<RoutedEventArgs>(OnDataGridCellGotKeyboardFocus);
            PreviewKeyDownToCommand = new RelayCommand<KeyEventArgs>(OnDataGridCellPreviewKeyDown);
            GridLoadedToCommand = new RelayCommand<RoutedEventArgs>(OnDataGridLoaded);
            CommandAddItem = new RelayCommand(OnCommandAddPostforming, CanExecuteAddPostforming);
            CommandDeleteSelected = new RelayCommand(OnCommandDeleteSelected, CanExecuteDeleteSelected);
            CommandDeleteAll = new RelayCommand(OnCommandDeleteAll, CanExecuteDeleteAll);
            CommandSelect = new RelayCommand(OnCommandSelectPostforming, CanExecuteSelectPostforming);
            CommandReset = new RelayCommand(OnCommandResetPostforming, CanExecuteResetPostforming);
        }

        #region Commands

        private bool CanExecuteAddPostforming()
        {
            return true;
        }
        private void OnCommandAddPostforming()
        {
            SelectedItem = AddPostforming();
        }

        /// <summary>
        /// New entries always get the description "Postforming neu" and Stack 1, and are appended
        /// to the end of the collection.
        /// </summary>
        private Postforming AddPostforming()
        {
            var postforming = new Postforming
            {
                Description = "Postforming neu",
                Stack = 1
            };

            Postformings.Add(postforming);

            return postforming;
        }

        private bool CanExecuteDeleteSelected()
        {
            return SelectedItem != null;
        }

        /// <summary>
        /// Deleting never leaves the list empty. With more than one entry, only the selected one is
        /// removed. With a single entry, the list is cleared, a fresh default entry is added and
        /// selected, and the current postforming is reset. With zero entries, nothing happens.
        /// </summary>
        private void OnCommandDeleteSelected()
        {
            var currentPostForming = SendNotificationMessageAction<string>("GetCurrentPostforming");
            if (Postformings.Count > 1)
            {
                if (SelectedItem != null)
                {
                    // Current and selected entries are compared by Description. If they match, the
                    // current postforming is reset before removal, so the header and the service
                    // do not keep a name that is no longer in the list.
                    if (SelectedItem.Description == currentPostForming)
                    {
                        SetCurrentPostforming(null);
                    }
                    Postformings.Remove(SelectedItem);
                }
            }
            else if (Postformings.Count == 1)
            {
                Postformings.Clear();
                OnCommandAddPostforming();
                SetCurrentPostforming(null);
            }
        }
        /// <summary>
        /// A null argument resets the current postforming: the header detail becomes empty, and the
        /// service and the notification both receive a null name. The workflow update is skipped
        /// for null, or when no IWorkFlowService was imported.
        /// </summary>
        private void SetCurrentPostforming(Postforming postforming)
        {
            var postFormingName = postforming?.Description;
            SetPageHeader(postFormingName);
            PostformingDataService.SetCurrentPostforming(postFormingName);
            SendNotificationMessage("SetCurrentPostforming", postFormingName);

            if (WorkFlowService != null && postforming != null)
            {
                // Only the saw carriage speed and the popup measure of the chosen entry go to the
                // workflow service.
                var dataSetting = new PostformingDataSettings(postforming.SawCarriageSpeed, postforming.PopupMeasure);
                WorkFlowService.UpdatePostformingData(dataSetting);
            }
        }


        private bool CanExecuteDeleteAll()
        {
            return true;
        }

        /// <summary>
        /// The command does nothing if no IMessageBoxService is registered, or if the dialog
        /// returns anything other than Accept; the default result is Cancel. On Accept the outcome
        /// matches deleting the last entry: one new default entry is selected and the current
        /// postforming is cleared.
        /// </summary>
        private void OnCommandDeleteAll()
        {
            var messageBoxService = ApplicationServices.GetService<IMessageBoxService>();
            if (messageBoxService == null)
            {
                return;
            }

            var dialogInfo = new MessageDialogInfo()
            {
                Title = Phrase2String.GetString("ResetInputTitle"),
                Text = Phrase2String.GetString("ResetInputDetail"),

                Icon = MessageBoxImage.Warning,
                AcceptButton = Phrase2String.GetString("ButtonYes"),
                CancelButton = Phrase2String.GetString("ButtonNo"),
                DefaultResult = MessageDialogResult.Cancel
            };

            var result = messageBoxService.ShowMessageDialog(dialogInfo);

            if (result == MessageDialogResult.Accept)
            {
                Postformings.Clear();
                OnCommandAddPostforming();
                SetCurrentPostforming(null);
                return;
            }
        }
        /// <summary>
        /// Only enabled entries can be made current, which also keeps the select button disabled
        /// for disabled rows.
        /// </summary>
        private bool CanExecuteSelectPostforming()
        {
            return SelectedItem != null && SelectedItem.Enable;
        }
        private void OnCommandSelectPostforming()
        {
            if (SelectedItem != null)
            {
                SetCurrentPostforming(SelectedItem);
            }
        }
        private bool CanExecuteResetPostforming()
        {
            return true;
        }

        private void OnCommandResetPostforming()
        {
            SetCurrentPostforming(null);
        }

        #endregion


        /// <summary>
        /// Renumbers the visible columns' DisplayIndex values consecutively from 0, so the column
        /// limits used by the arrow-key handling (0 and _numberOfControls - 1) count only visible
        /// positions. The event is marked handled only when the source is exactly a DataGrid.
        /// </summary>
        private void OnDataGridLoaded(RoutedEventArgs e)
        {
            if (e.OriginalSource.GetType() == typeof(DataGrid))
            {
                if (e.OriginalSource is DataGrid grid)
                {
                    var index = 0;
                    foreach (var column in grid.Columns)
                    {
                        if (column.Visibility == Visibility.Visible)
                        {
                            column.DisplayIndex = index++;
                        }
                    }
                }
                e.Handled = true;
            }
        }

        /// <summary>
        /// When the grid itself gains keyboard focus, it starts editing. When a TextBoxMaskable
        /// gains focus, it switches that box into editing mode. Both checks compare exact types, so
        /// controls derived from these types are ignored.
        /// </summary>
        private void OnDataGridCellGotKeyboardFocus(RoutedEventArgs e)
        {
            if (e.OriginalSource.GetType() == typeof(DataGrid))
            {
                if ((e.OriginalSource as DataGrid) is { } grid)
                {
                    grid.BeginEdit(e);
                }
                e.Handled = true;
            }
            else if (e.OriginalSource.GetType() == typeof(TextBoxMaskable))
            {
                if ((e.OriginalSource as TextBoxMaskable) is { } textBox)
                {
                    textBox.IsEditing = true;
                }
                e.Handled = true;
            }
        }

        /// <summary>
        /// When a cell gets focus, the grid enters edit mode, focus moves into the first Control
        /// inside the cell, and the current cell is marked selected (or its row, in FullRow mode).
        /// When the grid itself gets focus, the first row is selected and its first cell is
        /// focused.
        /// </summary>
        private void OnDataGridCellGotFocus(RoutedEventArgs e)
        {
            if (e.OriginalSource.GetType() == typeof(DataGridCell))
            {
                var grid = (DataGrid)e.Source;
                grid.BeginEdit(e);

                var control = GetFirstChildByType<Control>((e.OriginalSource as DataGridCell)!);
                control?.Focus();

                // The cell to select is looked up from grid.CurrentCell, not from the element that
                // raised the event.
                var cell = GetDataGridCell(grid.CurrentCell);

                var parentGrid = FindVisualParent<DataGrid>(cell);

                if (parentGrid != null)
                {

                    if (parentGrid.SelectionUnit != DataGridSelectionUnit.FullRow)
                    {
                        if (!cell.IsSelected)
                        {
                            cell.IsSelected = true;
                        }
                    }
                    else
                    {
                        var row = FindVisualParent<DataGridRow>(cell);

                        if (row is { IsSelected: false })
                        {
                            row.IsSelected = true;
                        }
                    }
                }
            }
            else if (e.OriginalSource.GetType() == typeof(DataGrid))
            {
                SelectedIndex = 0;
                var grid = (DataGrid)e.Source;
                grid.BeginEdit(e);

                var gridRow = grid.ItemContainerGenerator.ContainerFromIndex(0) as DataGridRow;
                var cell = GetCell(grid, gridRow, 0);
                cell?.Focus();
            }
        }

        /// <summary>
        /// Return ends editing of a masked text box, may append a row when pressed on a check box,
        /// and is then turned into a Tab. Shift+Tab and the arrow and Home keys move between cells
        /// and keep SelectedIndex in step with the grid's current item.
        /// </summary>
        private void OnDataGridCellPreviewKeyDown(KeyEventArgs e)
        {
            var grid = (DataGrid)e.Source;
            if (e.Key == Key.Return)
            {
                if (e.OriginalSource as TextBoxMaskable is { } textBox)
                {
                    textBox.IsEditing = false;
                }

                // OnAddItem appends a new row only when SelectedCell is in the last column of the
                // last item. Otherwise Return on a check box just acts as Tab.
                if (e.OriginalSource is CheckBox)
                {
                    OnAddItem();
                }

                ProcessTabKey(e);
            }
            else if (e.Key == Key.Tab && Keyboard.Modifiers == ModifierKeys.Shift)
            {
                // If the current cell has no generated element, the key is left unhandled and
                // WPF's default handling applies.
                var cell = GetDataGridCell(grid.CurrentCell);
                if (cell == null)
                {
                    return;
                }

                e.Handled = true;
                cell.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));

                // If the current cell has no item after the move, SelectedIndex is left unchanged.
                if (grid.CurrentCell.Item == DependencyProperty.UnsetValue)
                {
                    return;
                }

                var index = Postformings.IndexOf(grid.CurrentCell.Item as Postforming);
                SelectedIndex = index;
            }
            else if (e.Key == Key.Down || e.Key == Key.Up || e.Key == Key.Left || e.Key == Key.Right ||
                     e.Key == Key.Home)
            {
                // Arrow and Home keys on a check box are not intercepted here.
                if (!(e.OriginalSource is CheckBox))
                {
                    var cell = GetDataGridCell(grid.CurrentCell);
                    if (cell == null)
                    {
                        return;
                    }

                    e.Handled = true;
                    // Down is only an initial value. Each key handled by the switch sets its own
                    // direction, and Home returns early after jumping to the first cell.
                    FocusNavigationDirection direction = FocusNavigationDirection.Down;
                    switch (e.Key)
                    {
                        case Key.Down:
                            {
                                direction = FocusNavigationDirection.Down;
                                break;
                            }
                        case Key.Up:
                            {
                                direction = FocusNavigationDirection.Up;
                                break;
                            }
                        case Key.Left:
                            {
                                direction = FocusNavigationDirection.Left;
                                break;
                            }
                        case Key.Right:
                            {
                                direction = FocusNavigationDirection.Right;
                                break;
                            }
                        case Key.Home:
                            {
                                SelectedIndex = 0;
                                SelectFirstCell(grid);
                                return;
                            }
                    }

                    // The event is already marked handled, so at the grid's edges (first column
                    // going left, last column going right, last item going down, first item going
                    // up) the key press does nothing at all.
                    if (cell.Column.DisplayIndex == 0 && direction == FocusNavigationDirection.Left)
                    {
                        return; // left index 0 - do nothing
                    }

                    if (cell.Column.DisplayIndex == _numberOfControls - 1 &&
                        direction == FocusNavigationDirection.Right)
                    {
                        return; // right index max - do nothing
                    }
                    if (Postformings.Last() == grid.CurrentCell.Item && direction == FocusNavigationDirection.Down)
                    {
                        return; // last item - do nothing
                    }
                    if (Postformings.First() == grid.CurrentCell.Item && direction == FocusNavigationDirection.Up)
                    {
                        return; // Top item - do nothing
                    }

                    // Commits the pending edit before focus leaves the cell, so a value typed into
                    // it is written to the item first.
                    grid.CommitEdit();
                    cell.MoveFocus(new TraversalRequest(direction));


                    var index = Postformings.IndexOf(grid.CurrentCell.Item as Postforming);
                    SelectedIndex = index;
                }
            }
        }

        private void SelectFirstCell(DataGrid grid)
        {
            var gridRow = grid.ItemContainerGenerator.ContainerFromIndex(0) as DataGridRow;
            var cell = GetCell(grid, gridRow, 0);
            cell?.Focus();
        }

        //https://stackoverflow.com/questions/1027314/move-focus-towards-the-next-cell-in-datagrid
        public DataGridCell? GetCell(DataGrid dataGrid, DataGridRow? rowContainer, int column)
        {
            // Returns null when the row has no container. Otherwise it finds the cells presenter,
            // applying the row template if the presenter does not exist yet. If the cell container
            // is still missing, it scrolls the cell into view and looks again, which can still
            // yield null.
            if (rowContainer != null)
            {
                var presenter = GetFirstChildByType<DataGridCellsPresenter>(rowContainer);

                if (presenter == null)
                {
                    /* if the row has been virtualized away, call its ApplyTemplate() method to build its visual tree in order for the DataGridCellsPresenter
                    and the DataGridCells to be created */
                    rowContainer.ApplyTemplate();
                    presenter = GetFirstChildByType<DataGridCellsPresenter>(rowContainer);
                }

                if (presenter != null)
                {
                    var cell = presenter.ItemContainerGenerator.ContainerFromIndex(column) as DataGridCell;
                    if (cell == null)
                    {
                        // now try to bring into view and retrieve the cell
                        dataGrid.ScrollIntoView(rowContainer, dataGrid.Columns[column]);
                        cell = presenter.ItemContainerGenerator.ContainerFromIndex(column) as DataGridCell;
                    }

                    return cell;
                }
            }

            return null;
        }

        /// <summary>
        /// Simulates a Tab key: it raises a KeyDown for Tab on the active input source, with the
        /// original timestamp, so Return moves focus as Tab would. The original event is then
        /// marked handled so the Return itself goes no further.
        /// </summary>
        private static void ProcessTabKey(InputEventArgs? e)
        {
            if (Keyboard.PrimaryDevice != null)
            {
                if (Keyboard.PrimaryDevice.ActiveSource != null)
                {
                    var keyEventArg =
                        new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource,
                                         e.Timestamp, Key.Tab) { RoutedEvent = Keyboard.KeyDownEvent };
                    InputManager.Current.ProcessInput(keyEventArg);
                }
            }
            e.Handled = true;
        }

        /// <summary>
        /// Finds the cell through the element the column generated for the item, whose Parent is
        /// the DataGridCell. Returns null when the cell info has no column or the content has not
        /// been generated.
        /// </summary>
        public DataGridCell? GetDataGridCell(DataGridCellInfo cellInfo)
        {
            var cellContent = cellInfo.Column?.GetCellContent(cellInfo.Item);

            if (cellContent != null)
            {
                return (DataGridCell)cellContent.Parent;
            }

            return null;
        }

        /// <summary>
        /// Uses SelectedCell, which the view binds, rather than the grid's CurrentCell. After
        /// appending, it selects the new row by index and moves focus right from the last column.
        /// </summary>
        public void OnAddItem()
        {
            var grid = GetDataGridCell(SelectedCell);

            if (SelectedCell.Item == Postformings.Last() && grid != null && grid.Column.DisplayIndex == _numberOfControls - 1)
            {
                var dataBase = AddPostforming();

                var index = Postformings.IndexOf(dataBase);
                SelectedIndex = index;
                grid.MoveFocus(new TraversalRequest(FocusNavigationDirection.Right));
            }
        }

        /// <summary>
        /// A null or empty name clears the header detail. A name such as "Profil A" is shown as
        /// "[Profil A]".
        /// </summary>
        private void SetPageHeader(string? currentPostforming)
        {
            var detail = string.Empty;
            if (!string.IsNullOrEmpty(currentPostforming))
            {
                detail = $"[{currentPostforming}]";
            }

            SendNotificationMessage("SetPageHeaderDetail", detail);
        }

        #endregion
    }
}
