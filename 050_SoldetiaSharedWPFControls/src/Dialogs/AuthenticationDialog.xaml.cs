using System.Windows;
using Soldetia.Shared.WPF.Lib.ViewModel;

namespace Soldetia.Shared.WPF.Controls.Dialogs
{
    /// <summary>
    /// AuthenticationDialog.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class AuthenticationDialog
        : Window
    {
        /// <summary>
        /// 생성자입니다.
        /// </summary>
        public AuthenticationDialog(AuthenticationDialogViewModel viewModel)
        {
            InitializeComponent();

            DataContext = viewModel;
        }

        /// <summary>
        /// ClosedRequested Event Handling
        /// </summary>
        public void CloseWindow(object sender, CloseRequestEventArgs e)
        {
            // Matches the close-request handler signature, and closing here ends the dialog.
            Close();
        }

        /// <summary>
        /// 윈도우가 로드되면 이 함수가 실행됨
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Done in Loaded rather than the constructor, so the password box is in the visual
            // tree and can take keyboard focus.
            this.AuthenticationUC.PwBox.Focus();
        }
    }
}
