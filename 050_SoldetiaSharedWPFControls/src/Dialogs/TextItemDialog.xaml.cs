using System.Windows;
using Soldetia.Shared.WPF.Controls.UserControls;
using Soldetia.Shared.WPF.Lib.ViewModel;
using Neodynamic.SDK.Printing;

namespace Soldetia.Shared.WPF.Controls.Dialogs
{
    /// <summary>
    /// Setup dialog of a label's text item. It edits a copy of the item, so a cancelled dialog
    /// leaves the caller's item as it was.
    /// </summary>
    public partial class TextItemDialog
        : Window
    {
        private readonly TextItemDialogViewModel _viewModel;
        private TextItem _textItem;

        public TextItemDialog(TextItemDialogViewModel viewModel)
        {
            InitializeComponent();

            _viewModel = viewModel;
            DataContext = viewModel;
        }

        /// <summary>
        /// The edited copy, with the data field picked in the list.
        /// </summary>
        public TextItem TextItem
        {
            get
            {
                _textItem.DataField = _viewModel.DataBindingVM.ItemData?.DataField ?? "";
                return _textItem;
            }
            set
            {
                _textItem = new TextItem();
                _textItem.UpdateFrom(value);
                itemPanel.DataContext = _textItem;
                _viewModel.DataBindingVM.ItemData = _viewModel.DataBindingVM.DataFieldItems?.FindData(string.IsNullOrEmpty(value.DataField) ? null : value.DataField);
            }
        }

        public void CloseWindow(object sender, CloseRequestEventArgs e)
        {
            Close();
        }
    }
}
