/*
 * Drives a dialog where the user steps through an element collection in a DataGrid and confirms
 * with OK. Focus and key events from the grid arrive as commands that carry the WPF event args.
 * Focus events start editing and put focus into the cell, with the first cell taking focus when
 * the grid itself is focused. Return or Tab commits the edit and moves down one row, keeping
 * SelectedIndex in step with the grid. OK sets DialogResult and then closes the window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Soldetia.PC7000.Service.Interface;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.WPF.Lib.Controls;
using Soldetia.Shared.WPF.Lib.ViewModel;
using GalaSoft.MvvmLight.CommandWpf;

namespace Soldetia.PC7000.WPF.Dialogs.ViewModel;

public class ElementSelectionDialogViewModel : BaseViewModel
{
    private readonly MeasureUnits _measureUnits = new();
    /// <summary>
    /// Unit-aware captions for the length and width columns, looked up by these keys and exposed
    /// through ItemLengthText and ItemWidthText.
    /// </summary>
    private readonly UnitTextViewModel _itemLengthText = new("ElementLength");
    private readonly UnitTextViewModel _itemWidthText = new("ElementWidth");
    private int _selectedIndex;

    public ElementSelectionDialogViewModel(ElementCollection elements)
    {
        Elements = elements;
        // _selectedIndex already starts at 0, so this assignment raises no change notification.
        SelectedIndex = 0;
    }

    public MeasureUnits MeasureUnits => _measureUnits;
    public string ItemLengthText => _itemLengthText.Text;
    public string ItemWidthText => _itemWidthText.Text;
    public ElementCollection Elements { get; set; }
    public bool DialogResult { get; set; }

    public int SelectedIndex
    {
        get => _selectedIndex;
        set
        {
            if (_selectedIndex == value) return;
            _selectedIndex = value;
            OnPropertyChanged("SelectedIndex");
        }
    }

    public ICommand CommandButtonOk { get; set; }
    public ICommand GotFocusToCommand { get; set; }
    public ICommand GotKeyboardFocusToCommand { get; set; }
    public ICommand PreviewKeyDownToCommand { get; set; }

    protected override void InitializeCommands()
    {
        base.InitializeCommands();
        // The OK command can always execute.
        CommandButtonOk = new RelayCommand(OnCommandButtonOk, () => true);

        GotFocusToCommand = new RelayCommand<RoutedEventArgs>(OnDataGridCellGotFocus);
        GotKeyboardFocusToCommand = new RelayCommand<RoutedEventArgs>(OnDataGridCellGotKeyboardFocus);
        PreviewKeyDownToCommand = new RelayCommand<KeyEventArgs>(OnDataGridCellPreviewKeyDown);
    }

    /// <summary>
    /// Shared by Return and Tab: instead of the grid's own handling, focus moves to the next row,
    /// and the key is always marked handled. The method expects the event source to be the
    /// DataGrid.
    /// </summary>
    private void ProcessTabKey(InputEventArgs e)
    {
        if (Keyboard.PrimaryDevice != null && Keyboard.PrimaryDevice.ActiveSource != null)
        {
            var dataGrid = (DataGrid)e.Source;
            var cell = GetDataGridCell(dataGrid.CurrentCell);
            FocusNavigationDirection focusDirection;

            // With no realized current cell, a synthetic Down key press is fed through the input
            // manager, so the grid moves itself.
            if (cell == null)
            {
                var newEventArgs = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource,
                    e.Timestamp, Key.Down) { RoutedEvent = Keyboard.KeyDownEvent };
                InputManager.Current.ProcessInput(newEventArgs);
                e.Handled = true;
                return;
            }

            e.Handled = true;
            focusDirection = FocusNavigationDirection.Down;

            // On the last row the key is swallowed and focus stays put; with 3 elements and
            // SelectedIndex 2, 3 == 2 + 1 and nothing moves.
            if (Elements.Count == SelectedIndex + 1)
            {
                return;
            }

            // The edit is committed before focus leaves the cell, and SelectedIndex is then raised
            // by one to follow the focus move.
            dataGrid.CommitEdit();
            cell.MoveFocus(new TraversalRequest(focusDirection));

            SelectedIndex = SelectedIndex + 1;

            return;
        }

        e.Handled = true;
    }

    private void OnDataGridCellPreviewKeyDown(KeyEventArgs e)
    {
        var control = (DataGrid)e.Source;
        // A masked text box leaves editing mode before navigation, so the value typed in it is
        // committed with the row.
        if (e.Key == Key.Return || e.Key == Key.Tab)
        {
            if (e.OriginalSource is TextBoxMaskable textBox)
            {
                textBox.IsEditing = false;
            }

            ProcessTabKey(e);
        }
    }

    private void OnDataGridCellGotKeyboardFocus(RoutedEventArgs e)
    {
        // Exact type checks, so subclasses of DataGrid or TextBoxMaskable fall through unhandled.
        // Focus on the grid starts editing, and focus on a masked text box puts it into editing
        // mode.
        if (e.OriginalSource.GetType() == typeof(DataGrid))
        {
            if (e.OriginalSource is DataGrid dataGrid)
            {
                dataGrid.BeginEdit(e);
            }

            e.Handled = true;
        }
        else if (e.OriginalSource.GetType() == typeof(TextBoxMaskable))
        {
            if (e.OriginalSource is TextBoxMaskable textBox)
            {
                textBox.IsEditing = true;
            }

            e.Handled = true;
        }
    }

    /// <summary>
    /// Returns null when the cell info has no column or no generated content. Otherwise the content
    /// element's parent is taken as the DataGridCell.
    /// </summary>
    public DataGridCell GetDataGridCell(DataGridCellInfo cellInfo)
    {
        if (cellInfo.Column == null)
        {
            return null;
        }

        var cellContent = cellInfo.Column.GetCellContent(cellInfo.Item);
        return (DataGridCell)cellContent?.Parent;
    }

    public DataGridCell GetCell(DataGrid dataGrid, DataGridRow rowContainer, int column)
    {
        // A null row fails this test and yields null.
        if (rowContainer is DataGridRow)
        {
            var presenter = GetFirstChildByType<DataGridCellsPresenter>(rowContainer);
            if (presenter == null)
            {
                // The cells presenter may not exist until the row template is applied, so the
                // lookup is retried once after ApplyTemplate.
                rowContainer.ApplyTemplate();
                presenter = GetFirstChildByType<DataGridCellsPresenter>(rowContainer);
            }

            if (presenter != null)
            {
                var cell = presenter.ItemContainerGenerator.ContainerFromIndex(column) as DataGridCell;
                if (cell == null)
                {
                    // A virtualized cell may not be generated yet; scrolling the row and column
                    // into view creates it before the second lookup.
                    dataGrid.ScrollIntoView(rowContainer, dataGrid.Columns[column]);
                    cell = presenter.ItemContainerGenerator.ContainerFromIndex(column) as DataGridCell;
                }

                return cell;
            }
        }

        return null;
    }

    private void OnDataGridCellGotFocus(RoutedEventArgs e)
    {
        // When a cell is focused, editing starts, keyboard focus goes to the first Control found
        // inside the cell, and the cell is selected unless the grid selects whole rows.
        if (e.OriginalSource.GetType() == typeof(DataGridCell))
        {
            var dataGrid = (DataGrid)e.Source;
            dataGrid.BeginEdit(e);

            var control = GetFirstChildByType<Control>(e.OriginalSource as DataGridCell);
            if (control != null)
            {
                control.Focus();
            }

            var cell = GetDataGridCell(dataGrid.CurrentCell);
            var dataGridParent = FindVisualParent<DataGrid>(cell);
            if (dataGridParent != null)
            {
                if (dataGridParent.SelectionUnit != DataGridSelectionUnit.FullRow)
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
            // When the grid itself takes focus, the selection resets to the first row and the cell
            // at row 0, column 0 is focused. That cell is null if row 0 is not generated.
            SelectedIndex = 0;
            var dataGrid = (DataGrid)e.Source;
            dataGrid.BeginEdit(e);

            var row = dataGrid.ItemContainerGenerator.ContainerFromIndex(0) as DataGridRow;
            var cell = GetCell(dataGrid, row, 0);
            if (cell != null)
            {
                cell.Focus();
            }
        }
    }

    private void OnCommandButtonOk()
    {
        // DialogResult is set before closing so the caller can read it once the window is gone.
        DialogResult = true;
        OnWindowClose();
    }
}
