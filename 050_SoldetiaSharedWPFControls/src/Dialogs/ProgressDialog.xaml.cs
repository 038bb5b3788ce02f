namespace Soldetia.Shared.WPF.Controls.Dialogs
{
    #region Using
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Input;
    using Soldetia.Shared.WPF.ViewModel.Interface;
    #endregion

    /// <summary>
    ///     Interaction logic for ProgressDialog.xaml
    /// </summary>
    public partial class ProgressDialog
    {
        #region Fields

        /// <summary>
        /// Stays false while the dialog is shown. Only CloseProgressDialog sets it true, so the
        /// close button and Alt+F4 are cancelled in WindowClosing.
        /// </summary>
        private bool _canBeClosed;

        #endregion

        #region Constructors

        public ProgressDialog(IProgressDialogViewModel progressDialogViewModel)
        {
            this.InitializeComponent();
            this.DataContext = progressDialogViewModel;
        }
        #endregion

        #region PublicMethods

        /// <summary>
        /// Shows a progress dialog where the user is not able to close it.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="displayCancelButton">Should the cancel button be visible.</param>
        public void ShowProgressDialog(Window owner, bool displayCancelButton)
        {
            // Hidden keeps the button's layout space, so the dialog looks the same either way.
            this.progressDialogCancelbutton.Visibility = displayCancelButton ? Visibility.Visible : Visibility.Hidden;
            // The main window is used as owner only when it is active. Otherwise the owner may
            // stay null.
            if (owner == null && Application.Current.MainWindow != null && Application.Current.MainWindow.IsActive)
            {
                owner = Application.Current.MainWindow;
            }

            this.Owner = owner;
            this.ShowInTaskbar = false;
            // Reset on each show so a reused dialog again blocks user closing. ShowDialog blocks
            // until CloseProgressDialog runs.
            this._canBeClosed = false;
            this.ShowDialog();
        }

        /// <summary>
        /// Closes the progress dialog.
        /// </summary>
        public void CloseProgressDialog()
        {
            // The flag must be set before Close, or WindowClosing cancels the close.
            this._canBeClosed = true;
            this.Close();
        }
        #endregion

        #region Events

        /// <summary>
        /// Handles the MouseDown event of the Grid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="MouseButtonEventArgs" /> instance containing the event data.</param>
        private void GridMouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove requires the left button to be down and throws otherwise.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }

        /// <summary>
        /// Handles the Closing event of the Window control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="CancelEventArgs" /> instance containing the event data.</param>
        private void WindowClosing(object sender, CancelEventArgs e)
        {
            if (!this._canBeClosed)
            {
                e.Cancel = true;
            }
        }
        #endregion
    }
}
