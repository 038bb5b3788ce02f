using System;
using System.Windows;
using Soldetia.Shared.WPF.ViewModel.Interface;

namespace Soldetia.Shared.WPF.Controls.Dialogs
{
    /// <summary>
    /// A window that shows its view model through the view model's data template and closes when
    /// the view model raises CloseDialog.
    /// </summary>
    public partial class GeneralDialog
        : Window
    {
        private readonly IGeneralDialogViewModel _viewModel;

        public GeneralDialog(IGeneralDialogViewModel viewModel)
        {
            InitializeComponent();

            _viewModel = viewModel;
            DataContext = viewModel;
            _viewModel.CloseDialog += OnCloseDialog;
            Closed += (sender, e) => _viewModel.CloseDialog -= OnCloseDialog;
        }

        private void OnCloseDialog(object sender, EventArgs e)
        {
            Close();
        }
    }
}
