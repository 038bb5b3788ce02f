using Soldetia.PC7000.WPF.Dialogs.ViewModel;
using Soldetia.Shared.WPF.Lib.ViewModel;
using System.Windows;

namespace Soldetia.PC7000.WPF.Dialogs.Dialogs
{
    /// <summary>
    /// Interaction logic for PrintSelectionElementDialog.xaml
    /// </summary>
    public partial class PrintSelectionElementDialog : Window
    {
        /// <summary>
        /// Window for PrintSelectionElementDialogViewModel: one element and its printer file.
        /// </summary>
        public PrintSelectionElementDialog(PrintSelectionElementDialogViewModel viewModel)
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
