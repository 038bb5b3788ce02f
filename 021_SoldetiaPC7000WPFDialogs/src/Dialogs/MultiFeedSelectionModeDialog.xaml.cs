using Soldetia.PC7000.WPF.Dialogs.ViewModel;
using Soldetia.Shared.WPF.Lib.ViewModel;
using System.Windows;

namespace Soldetia.PC7000.WPF.Dialogs.Dialogs
{
    /// <summary>
    /// Interaction logic for MultiFeedSelectionModeDialog.xaml
    /// </summary>
    public partial class MultiFeedSelectionModeDialog : Window
    {
        /// <summary>
        /// Window for MultiFeedSelectionModeViewModel; the chosen mode goes straight into the parameter object.
        /// </summary>
        public MultiFeedSelectionModeDialog(MultiFeedSelectionModeViewModel viewModel)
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
