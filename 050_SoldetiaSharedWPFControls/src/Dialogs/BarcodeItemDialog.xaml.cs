using System;
using System.Windows;
using Soldetia.Shared.WPF.Controls.UserControls;
using Soldetia.Shared.WPF.Lib.ViewModel;
using Neodynamic.SDK.Printing;

namespace Soldetia.Shared.WPF.Controls.Dialogs
{
    /// <summary>
    /// Setup dialog of a label's barcode item. It edits a copy of the item, so a cancelled dialog
    /// leaves the caller's item as it was.
    /// </summary>
    public partial class BarcodeItemDialog
        : Window
    {
        private readonly BarcodeItemDialogViewModel _viewModel;
        private BarcodeItem _barcodeItem;

        public BarcodeItemDialog(BarcodeItemDialogViewModel viewModel)
        {
            InitializeComponent();
            symbologyList.ItemsSource = Enum.GetValues(typeof(BarcodeSymbology));

            _viewModel = viewModel;
            DataContext = viewModel;
        }

        /// <summary>
        /// The edited copy, with the data field picked in the list.
        /// </summary>
        public BarcodeItem BarcodeItem
        {
            get
            {
                _barcodeItem.DataField = _viewModel.DataBindingVM.ItemData?.DataField ?? "";
                return _barcodeItem;
            }
            set
            {
                _barcodeItem = new BarcodeItem();
                _barcodeItem.UpdateFrom(value);
                itemPanel.DataContext = _barcodeItem;
                _viewModel.DataBindingVM.ItemData = _viewModel.DataBindingVM.DataFieldItems?.FindData(string.IsNullOrEmpty(value.DataField) ? null : value.DataField);
            }
        }

        public void CloseWindow(object sender, CloseRequestEventArgs e)
        {
            Close();
        }
    }
}
