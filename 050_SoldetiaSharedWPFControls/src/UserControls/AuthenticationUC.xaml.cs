using System.Windows;
using Soldetia.Shared.WPF.Controls.Dialogs;

namespace Soldetia.Shared.WPF.Controls.UserControls
{
    /// <summary>
    /// Password entry of the authentication dialog. A PasswordBox cannot be bound, so each change is
    /// handed to the dialog's view model here.
    /// </summary>
    public partial class AuthenticationUC
    {
        public AuthenticationUC()
        {
            InitializeComponent();
        }

        private void PwBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            if (DataContext is AuthenticationDialogViewModel viewModel)
            {
                viewModel.Password = PwBox.Password;
            }
        }
    }
}
