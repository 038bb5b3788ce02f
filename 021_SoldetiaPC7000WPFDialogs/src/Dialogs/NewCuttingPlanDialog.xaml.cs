/*
 * Window for a NewCuttingPlanDialogViewModel. The view model is assigned as data context before
 * the XAML is loaded. CloseWindow matches the close-request handler signature and closes the
 * window.
 */
using System.Windows;
using System.Windows.Controls;
using Soldetia.PC7000.WPF.Dialogs.ViewModel;
using Soldetia.Shared.WPF.Lib.ViewModel;

namespace Soldetia.PC7000.WPF.Dialogs.Dialogs
{
    /// <summary>
    /// Interaction logic for NewCuttingPlanDialog.xaml
    /// </summary>
    public partial class NewCuttingPlanDialog : Window
    {
        public NewCuttingPlanDialog(NewCuttingPlanDialogViewModel viewModel)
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
