using Soldetia.PC7000.WPF.Dialogs.ViewModel;
using Soldetia.Shared.WPF.Lib.ViewModel;
using System.Windows;

namespace Soldetia.PC7000.WPF.Dialogs.Dialogs
{
    /// <summary>
    /// Interaction logic for PrintSelectionDialog.xaml
    /// </summary>
    public partial class PrintSelectionDialog : Window
    {
        /// <summary>
        /// Window for PrintSelectionDialogViewModel: all elements, the first one leading.
        /// </summary>
        public PrintSelectionDialog(PrintSelectionDialogViewModel viewModel)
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
