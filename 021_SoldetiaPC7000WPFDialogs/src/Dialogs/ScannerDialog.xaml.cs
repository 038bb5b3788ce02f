using Soldetia.PC7000.WPF.Dialogs.ViewModel;
using Soldetia.Shared.WPF.Lib.ViewModel;
using System.Windows;

namespace Soldetia.PC7000.WPF.Dialogs.Dialogs
{
    /// <summary>
    /// Interaction logic for ScannerDialog.xaml
    /// </summary>
    public partial class ScannerDialog : Window
    {
        /// <summary>
        /// Window for ScannerViewModel; a scanned plan file name closes it by itself.
        /// </summary>
        public ScannerDialog(ScannerViewModel viewModel)
        {
            DataContext = viewModel;
            InitializeComponent();
        }
        /// <summary>
        /// Handler for a close request; it closes this window.
        /// </summary>
        public void CloseWindow(object sender, CloseRequestEventArgs e)
        {
            Close();
        }
    }
}
