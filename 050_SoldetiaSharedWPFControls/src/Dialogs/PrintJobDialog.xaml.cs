using System.Windows;
using Soldetia.Shared.WPF.Lib.ViewModel;

namespace Soldetia.Shared.WPF.Controls.Dialogs
{
    /// <summary>
    /// Print job setup: printer, language, orientation, copies and how the printer is reached.
    /// </summary>
    public partial class PrintJobDialog
        : Window
    {
        public PrintJobDialog(PrintJobDialogViewModel viewModel)
        {
            InitializeComponent();

            // The view model counts the tabs without the serial and parallel tab when the machine
            // has no such port, so those tabs are taken out before the selection is bound.
            if (!viewModel.HasSerialPort)
            {
                communicationTabs.Items.Remove(serialTab);
            }

            if (!viewModel.HasParallelPort)
            {
                communicationTabs.Items.Remove(parallelTab);
            }

            DataContext = viewModel;
        }

        public void CloseWindow(object sender, CloseRequestEventArgs e)
        {
            Close();
        }
    }
}
