/*
 * Window bound to a DoublePlansDialogViewModel. It is set as data context before
 * InitializeComponent so the XAML bindings resolve against it. CloseWindow closes the window on a
 * close request.
 */
using Soldetia.PC7000.WPF.Dialogs.ViewModel;
using Soldetia.Shared.WPF.Lib.ViewModel;
using System.Windows;

namespace Soldetia.PC7000.WPF.Dialogs.Dialogs
{
    /// <summary>
    /// Interaction logic for DoublePlansDialog.xaml
    /// </summary>
    public partial class DoublePlansDialog : Window
    {
        public DoublePlansDialog(DoublePlansDialogViewModel viewModel)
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
