using System;
using System.Windows;
using Soldetia.Shared.WPF.Lib.ViewModel;
using Neodynamic.SDK.Printing;

namespace Soldetia.Shared.WPF.Controls.Dialogs
{
    /// <summary>
    /// Setup dialog of a label's shape item. It edits a copy of the item, so a cancelled dialog
    /// leaves the caller's item as it was.
    /// </summary>
    public partial class ShapeItemDialog
        : Window
    {
        private readonly ShapeItemDialogViewModel _viewModel;
        private ShapeItem _shapeItem;

        public ShapeItemDialog(ShapeItemDialogViewModel viewModel)
        {
            InitializeComponent();

            _viewModel = viewModel;
            DataContext = viewModel;
        }

        /// <summary>
        /// The edited copy.
        /// </summary>
        public ShapeItem ShapeItem
        {
            get
            {
                return _shapeItem;
            }
            set
            {
                _shapeItem = (ShapeItem)Activator.CreateInstance(value.GetType());
                _shapeItem.UpdateFrom(value);
                itemPanel.DataContext = _shapeItem;
            }
        }

        public void CloseWindow(object sender, CloseRequestEventArgs e)
        {
            Close();
        }
    }
}
