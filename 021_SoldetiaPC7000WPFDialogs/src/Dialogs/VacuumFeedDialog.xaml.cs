using Soldetia.PC7000.WPF.Dialogs.ViewModel;
using Soldetia.Shared.WPF.Lib.ViewModel;
using System.Windows;

namespace Soldetia.PC7000.WPF.Dialogs.Dialogs
{
    /// <summary>
    /// Interaction logic for VacuumFeedDialog.xaml
    /// </summary>
    public partial class VacuumFeedDialog : Window
    {
        /// <summary>
        /// Window for VacuumFeedViewModel; its OK command writes the values back before closing.
        /// </summary>
        public VacuumFeedDialog(VacuumFeedViewModel viewModel)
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
