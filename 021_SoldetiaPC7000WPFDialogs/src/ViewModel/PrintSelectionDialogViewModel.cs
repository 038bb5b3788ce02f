/*
 * Extends the single-element print dialog to edit a whole collection. The first element acts as
 * master: its Width, Thickness and MaterialCode are pushed to every later element. The class keeps
 * two collections: ElementsFromSource, filled from the collection passed in, and ElementsFromFile,
 * filled from the last loaded printer file. SourceFromFile chooses which of the two Elements is
 * rebuilt from. The overridden file hooks save the whole collection, and on load they either merge
 * or replace. The remaining handlers drive keyboard editing in a DataGrid: focus enters edit mode,
 * and Return is turned into a Tab press.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Soldetia.PC7000.Service.Interface;
using Soldetia.PC7000.WPF.Dialogs.Component;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.WPF.Lib.Controls;
using Soldetia.Shared.WPF.Lib.ViewModel;
using GalaSoft.MvvmLight.Command;

namespace Soldetia.PC7000.WPF.Dialogs.ViewModel
{
    public class PrintSelectionDialogViewModel : PrintSelectionElementDialogViewModel
    {
        public PrintSelectionDialogViewModel(ElementCollection elements) : base(elements)
        {
            // The base constructor may already have loaded a printer file through the overridden
            // GetFileInfos, which merged file values into this same collection. ElementsFromSource
            // is therefore filled with the collection as it stands after that merge.
            ElementsFromSource.CopyFrom(elements);

            // The setter also calls Elements.EnableAll(true).
            IsMainSelected = true;
            // Nothing has set SourceFromFile yet, so it is still false and the later elements are
            // aligned to the master.
            if (!SourceFromFile)
            {
                for (var i = 1; i < Elements.Count; i++)
                {
                    Elements[i].Width = Element.Width;
                    Elements[i].Thickness = Element.Thickness;
                    Elements[i].MaterialCode = Element.MaterialCode;
                }
            }
            // Clears any flag raised during setup, so the title starts without the modified
            // marker.
            Modified = false;

            // Attached only after the alignment above, so those writes do not count as user edits.
            Element.PropertyChanged += OnPropertyChangedElement;
            Elements.Modified += OnPropertyChanged;
            Elements.EnableNotification = true;

            SetPageTitle();
        }

        #region Properties

        private ElementCollection _elementsFromSource = new ElementCollection();
        public ElementCollection ElementsFromSource
        {
            get { return _elementsFromSource; }
            set { Set(() => ElementsFromSource, ref _elementsFromSource, value); }
        }

        private ElementCollection _elementsFromFile = new ElementCollection();
        public ElementCollection ElementsFromFile
        {
            get { return _elementsFromFile; }
            set { Set(() => ElementsFromFile, ref _elementsFromFile, value); }
        }

        private int _selectedIndex;
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                Set(() => SelectedIndex, ref _selectedIndex, value);
            }
        }

        private ComponentInfo _selectedItem;
        public ComponentInfo SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                Set(() => SelectedItem, ref _selectedItem, value);
            }
        }

        private bool _isMainSelected;
        public bool IsMainSelected
        {
            get { return _isMainSelected; }
            set
            {
                Set(() => IsMainSelected, ref _isMainSelected, value);
                // Runs on every assignment after the change notification, so enabling follows the
                // flag even when the value is unchanged.
                Elements.EnableAll(value);
            }
        }

        private bool _sourceFromFile;
        public bool SourceFromFile
        {
            get { return _sourceFromFile; }
            set
            {
                Set(() => SourceFromFile, ref _sourceFromFile, value);
                // Runs on every assignment. True replaces Elements with the file content, but only
                // if a file was loaded; otherwise Elements is left as it is. False rebuilds
                // Elements from the source and then merges any file values over it.
                if (value)
                {
                    if (ElementsFromFile.Any())
                        Elements.CopyFrom(ElementsFromFile);
                }
                else
                {
                    Elements.CopyFrom(ElementsFromSource);
                    if (ElementsFromFile.Any())
                    {
                        Elements.MergeFrom(ElementsFromFile);
                    }
                }
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Bound to DataGrid events, each receiving the routed event arguments.
        /// </summary>
        public ICommand GotFocusToCommand { get; set; }
        public ICommand GotKeyboardFocusToCommand { get; set; }
        public ICommand PreviewKeyDownToCommand { get; set; }

        #endregion

        #region BaseViewModel

        protected override void InitializeCommands()
        {
            base.InitializeCommands();

            GotFocusToCommand = new RelayCommand<RoutedEventArgs>(OnDataGridCellGotFocus);
            GotKeyboardFocusToCommand = new RelayCommand<RoutedEventArgs>(OnDataGridCellGotKeyboardFocus);
            PreviewKeyDownToCommand = new RelayCommand<KeyEventArgs>(OnDataGridCellPreviewKeyDown);
        }

        /// <summary>
        /// Detaches both handlers added in the constructor, so the collection and the master
        /// element stop referencing this view model after unload.
        /// </summary>
        protected override void OnWindowUnloaded(RoutedEventArgs e)
        {
            Elements.Modified -= OnPropertyChanged;
            Element.PropertyChanged -= OnPropertyChangedElement;
            base.OnWindowUnloaded(e);
        }

        #endregion

        #region Events

        /// <summary>
        /// Copies one changed property from the master to items 1 through Count-1, skipping item 0,
        /// which is the master. For example, setting Width to 1200 gives every later element a
        /// Width of 1200. Other property names are ignored.
        /// </summary>
        private void OnPropertyChangedElement(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("Width"))
            {
                for (var i = 1; i < Elements.Count; i++)
                {
                    Elements[i].Width = Element.Width;
                }
            }
            else if (e.PropertyName.Equals("Thickness"))
            {
                for (var i = 1; i < Elements.Count; i++)
                {
                    Elements[i].Thickness = Element.Thickness;
                }
            }
            else if (e.PropertyName.Equals("MaterialCode"))
            {
                for (var i = 1; i < Elements.Count; i++)
                {
                    Elements[i].MaterialCode = Element.MaterialCode;
                }
            }
        }

        /// <summary>
        /// Saves the whole collection, where the base saves only the first element.
        /// </summary>
        protected override void SetFileInfos(PrinterInfoFile infoFile)
        {
            infoFile.FileContent.CopyFrom(Elements);
        }

        protected override void GetFileInfos(PrinterInfoFile infoFile)
        {
            ElementsFromFile.CopyFrom(infoFile.FileContent);

            // A loaded file only overlays the current values while the source is selected, and
            // replaces them when the file is the source. Either way the loaded state becomes the
            // unmodified baseline.
            if (!SourceFromFile)
            {
                Elements.MergeFrom(ElementsFromFile);
            }
            else
            {
                Elements.CopyFrom(ElementsFromFile);
            }

            Modified = false;
        }

        /// <summary>
        /// Any change reported by the collection marks the dialog dirty and refreshes the title
        /// marker.
        /// </summary>
        private void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Modified = true;
            SetPageTitle();
        }

        /// <summary>
        /// Builds a KeyDown event for Tab and feeds it to the input manager, so focus moves as if
        /// Tab had been pressed. Without a primary keyboard or an active source nothing is
        /// injected, but the original event is still marked handled.
        /// </summary>
        private static void ProcessTabKey(InputEventArgs e)
        {
            if (Keyboard.PrimaryDevice != null)
            {
                if (Keyboard.PrimaryDevice.ActiveSource != null)
                {
                    var keyEvent = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, e.Timestamp, Key.Tab)
                    { RoutedEvent = Keyboard.KeyDownEvent };
                    InputManager.Current.ProcessInput(keyEvent);
                }
            }
            e.Handled = true;
        }

        private void OnDataGridCellPreviewKeyDown(KeyEventArgs e)
        {
            var dataGrid = (DataGrid)e.Source;
            // Return first ends editing in a masked text box and then moves on like Tab. Other
            // keys pass through untouched.
            if (e.Key == Key.Return)
            {
                if (e.OriginalSource is TextBoxMaskable mask) mask.IsEditing = false;
                ProcessTabKey(e);
            }
        }

        private void OnDataGridCellGotKeyboardFocus(RoutedEventArgs e)
        {
            // Matches exact runtime types with GetType, so subclasses of DataGrid or
            // TextBoxMaskable are not handled here.
            if (e.OriginalSource.GetType() == typeof(DataGrid))
            {
                var dataGrid = (DataGrid)e.OriginalSource;
                dataGrid?.BeginEdit(e);
                e.Handled = true;
            }
            else if (e.OriginalSource.GetType() == typeof(TextBoxMaskable))
            {
                var mask = (TextBoxMaskable)e.OriginalSource;
                if (mask != null) mask.IsEditing = true;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Reaches the visual cell through the parent of the column's content element. It returns
        /// null when there is no column or when no content has been generated for the item.
        /// </summary>
        public DataGridCell GetDataGridCell(DataGridCellInfo cellInfo)
        {
            if (cellInfo.Column == null) return null;

            var cellContent = cellInfo.Column.GetCellContent(cellInfo.Item);
            return cellContent != null ? (DataGridCell)cellContent.Parent : null;
        }

        /// <summary>
        /// Finds the row's cells presenter, applying the row template once if it is missing. If the
        /// cell container is not generated, it scrolls the column into view and asks again. The
        /// result can still be null.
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

        private void OnDataGridCellGotFocus(RoutedEventArgs e)
        {
            // Focus landing on a cell starts editing, moves focus to the first control inside the
            // cell, and selects the current cell unless the grid selects whole rows.
            if (e.OriginalSource.GetType() == typeof(DataGridCell))
            {
                var dataGrid = (DataGrid)e.Source;
                dataGrid.BeginEdit(e);
                var control = GetFirstChildByType<Control>(e.OriginalSource as DataGridCell);
                control?.Focus();

                var cell = GetDataGridCell(dataGrid.CurrentCell);
                var dg = FindVisualParent<DataGrid>(cell);
                if (dg != null)
                {
                    if (dg.SelectionUnit != DataGridSelectionUnit.FullRow)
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
                // Focus landing on the grid itself starts at row 0. If that row's container is not
                // generated, row is null, GetCell returns null and focus is not moved.
                SelectedIndex = 0;
                var dataGrid = (DataGrid)e.Source;
                dataGrid.BeginEdit(e);
                var row = dataGrid.ItemContainerGenerator.ContainerFromIndex(0) as DataGridRow;
                var cell = GetCell(dataGrid, row, 0);
                cell?.Focus();
            }
        }

        #endregion
    }
}
