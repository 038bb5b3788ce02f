using System.Windows;
using Soldetia.Shared.WPF.Controls.UserControls;
using Soldetia.Shared.WPF.Lib.ViewModel;
using Neodynamic.SDK.Printing;

namespace Soldetia.Shared.WPF.Controls.Dialogs
{
    /// <summary>
    /// Setup dialog of a label's image item. It edits a copy of the item, so a cancelled dialog
    /// leaves the caller's item as it was.
    /// </summary>
    public partial class ImageItemDialog
        : Window
    {
        private readonly ImageItemDialogViewModel _viewModel;
        private ImageItem _imageItem;

        public ImageItemDialog(ImageItemDialogViewModel viewModel)
        {
            InitializeComponent();

            _viewModel = viewModel;
            DataContext = viewModel;
        }

        /// <summary>
        /// The edited copy, with the data field picked in the list.
        /// </summary>
        public ImageItem ImageItem
        {
            get
            {
                _imageItem.DataField = _viewModel.DataBindingVM.ItemData?.DataField ?? "";
                return _imageItem;
            }
            set
            {
                _imageItem = new ImageItem();
                _imageItem.UpdateFrom(value);
                itemPanel.DataContext = _imageItem;
                _viewModel.DataBindingVM.ItemData = _viewModel.DataBindingVM.DataFieldItems?.FindData(string.IsNullOrEmpty(value.DataField) ? null : value.DataField);
            }
        }

        public void CloseWindow(object sender, CloseRequestEventArgs e)
        {
            Close();
        }
    }
}
