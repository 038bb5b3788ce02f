using Soldetia.PC7000.WPF.Dialogs.ViewModel;
using Soldetia.Shared.WPF.Lib.ViewModel;
using System.Windows;

namespace Soldetia.PC7000.WPF.Dialogs.Dialogs
{
    /// <summary>
    /// Interaction logic for LiftingTableDialog.xaml
    /// </summary>
    public partial class LiftingTableDialog : Window
    {
        /// <summary>
        /// Window for LiftingTableViewModel; its OK command writes the values back before closing.
        /// </summary>
        public LiftingTableDialog(LiftingTableViewModel viewModel)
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
