/*
 * Shows a modal authentication dialog and reports whether the user confirmed it. OpenDialog passes
 * the work through Marshal.ToUiThread. ShowDialog builds a view model seeded with the password
 * from AuthenticationParam and attaches it to an AuthenticationDialog whose owner FindOwner picks.
 * It then blocks until the dialog closes and returns the view model's DialogResult. Nothing is
 * copied back into the parameter object.
 */
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using Soldetia.Shared.Common;
using Soldetia.Shared.Interfaces.Composition;
using Soldetia.Shared.Interfaces.Marshal;
using Soldetia.Shared.UIService.Interface;
using Soldetia.Shared.WPF.Controls.Dialogs;
using Soldetia.Shared.WPF.Lib.ViewModel;

namespace Soldetia.Shared.UIService
{
    [Export(typeof(IAuthenticationDialogService))]
    public class AuthenticationDialogService : IAuthenticationDialogService, IService
    {
        /// <summary>
        /// Replaced on every ShowDialog call, so it holds the most recent dialog's view model until
        /// the next call.
        /// </summary>
        private AuthenticationDialogViewModel _viewModel;

        [Import]
        public IMarshal Marshal { get; set; }

        public bool OpenDialog(AuthenticationParam setupParam, Window owner = null)
        {
            return Marshal.ToUiThread(() => ShowDialog(setupParam, owner));
        }

        private bool ShowDialog(AuthenticationParam setupParam, Window owner)
        {
            _viewModel = new AuthenticationDialogViewModel
            {
                PasswordOriginal = setupParam.Password
            };
            var dialog = new AuthenticationDialog(_viewModel) {Owner = FindOwner(owner)};
            // Raising CloseRequest from the view model calls the dialog's CloseWindow. It has to
            // be attached before ShowDialog, which blocks until the window closes.
            _viewModel.CloseRequest += dialog.CloseWindow;
            dialog.ShowDialog();
            return _viewModel.DialogResult;
        }

        private static Window FindOwner(Window defaultOwner)
        {
            // An explicit owner is used as given.
            if (defaultOwner != null)
            {
                 return defaultOwner;
            }

            // Returns null if there is no main window, like the null-checked version in
            // MessageBoxService.
            if (Application.Current.MainWindow?.IsVisible == true)
            {
                return Application.Current.Windows.Cast<Window>().SingleOrDefault(x => x.IsActive) ?? Application.Current.MainWindow;
            }
            return null;
        }
    }
}
