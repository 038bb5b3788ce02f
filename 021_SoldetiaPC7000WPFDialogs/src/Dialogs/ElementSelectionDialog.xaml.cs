using Soldetia.PC7000.WPF.Dialogs.ViewModel;
using Soldetia.Shared.WPF.Lib.ViewModel;
using System.Windows;

namespace Soldetia.PC7000.WPF.Dialogs.Dialogs
{
    /// <summary>
    /// Interaction logic for ElementSelectionDialog.xaml
    /// </summary>
    public partial class ElementSelectionDialog : Window
    {
        /// <summary>
        /// Window for ElementSelectionDialogViewModel; the grid's focus and key events go to its commands.
        /// </summary>
        public ElementSelectionDialog(ElementSelectionDialogViewModel viewModel)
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
