using System.Windows;
using Soldetia.Shared.WPF.Lib.ViewModel;

namespace Soldetia.Shared.WPF.Controls.Dialogs
{
    /// <summary>
    /// The message dialog; it closes itself when a button of its view model asks to.
    /// </summary>
    public partial class MessageDialog
        : Window
    {
        public MessageDialog(MessageDialogViewModel viewModel)
        {
            InitializeComponent();

            DataContext = viewModel;
            viewModel.CloseRequest += CloseWindow;
        }

        public void CloseWindow(object sender, CloseRequestEventArgs e)
        {
            Close();
        }
    }
}
