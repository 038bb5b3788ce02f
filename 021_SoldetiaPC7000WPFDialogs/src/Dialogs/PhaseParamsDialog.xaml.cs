/*
 * Window bound to a PhaseParamsDialogViewModel. The view model is set as data context ahead of
 * InitializeComponent. CloseWindow takes the CloseRequestEventArgs handler form and simply closes
 * the window.
 */
using System.Windows;
using System.Windows.Controls;
using Soldetia.PC7000.WPF.Dialogs.ViewModel;
using Soldetia.Shared.WPF.Lib.ViewModel;

namespace Soldetia.PC7000.WPF.Dialogs.Dialogs
{
    /// <summary>
    /// Interaction logic for PhaseParamsDialog.xaml
    /// </summary>
    public partial class PhaseParamsDialog : Window
    {
        public PhaseParamsDialog(PhaseParamsDialogViewModel viewModel)
        {
            DataContext = viewModel;      
            InitializeComponent();
        }
        public void CloseWindow(object sender, CloseRequestEventArgs e)
        {
            Close();
        }
    }
}
