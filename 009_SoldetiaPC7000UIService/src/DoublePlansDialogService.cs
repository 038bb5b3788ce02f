/*
 * Shows old and new plans side by side in two ways, both marshalled to the UI thread. ShowDialog
 * builds a throwaway modal dialog and returns its int result after the dialog closes. CreateWindow
 * and OpenWindow build one modeless window, cache it in _dialog, and reuse it on later calls;
 * ShowWindow(bool) then shows or hides it. Both paths write the same _viewModel field, so after a
 * modal call the cached-window path reports the modal view model's result.
 */
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using Soldetia.PC7000.UIService.Interface;
using Soldetia.PC7000.WPF.Dialogs.Dialogs;
using Soldetia.PC7000.WPF.Dialogs.ViewModel;
using Soldetia.Shared.Interfaces.Marshal;
using Soldetia.Shared.UIService.Interface;
using Soldetia.Shared.WPF.Localization;

namespace Soldetia.PC7000.UIService
{
    [Export(typeof(IDoublePlansDialogService))]
    public class DoublePlansDialogService : IDoublePlansDialogService
    {
        /// <summary>
        /// Shared by the modal and modeless paths, and overwritten by each modal call and by the
        /// first modeless build.
        /// </summary>
        private DoublePlansDialogViewModel _viewModel;
        /// <summary>
        /// Set only by the modeless path and never cleared, so a window is built at most once per
        /// service instance.
        /// </summary>
        private DoublePlansDialog _dialog;

        [Import]
        public IMarshal Marshal { get; set; }

        [Import]
        public IExceptionDialogService ExceptionDialogService { get; set; }

        public int OpenDialog(DoublePlansDialogParam param, Window owner = null)
        {
            return Marshal.ToUiThread(() => { return ShowDialog(param, owner); });
        }

        /// <summary>
        /// Builds the modeless window without showing it, so a later ShowWindow(true) or OpenWindow
        /// can display it.
        /// </summary>
        public int CreateWindow(DoublePlansDialogParam param, Window owner = null)
        {
            return Marshal.ToUiThread(() => { return ShowWindow(param, owner, false); });
        }

        /// <summary>
        /// Does nothing until CreateWindow or OpenWindow has built the window. Hide keeps the
        /// window and its view model for reuse. This method does not go through Marshal, so the
        /// caller must already be on the UI thread.
        /// </summary>
        public void ShowWindow(bool show)
        {
            if (_viewModel != null && _dialog != null)
            {
                if (show)
                {
                    _dialog.Show();
                    return;
                }

                _dialog.Hide();
            }
        }

        public int OpenWindow(DoublePlansDialogParam param, Window owner = null)
        {
            return Marshal.ToUiThread(() => { return ShowWindow(param, owner, true); });
        }

        private int ShowDialog(DoublePlansDialogParam param, Window owner)
        {
            // The modal path uses a different pair of localization keys for its title and text
            // than the modeless window does.
            var title = Phrase2String.GetString("DoublePlansDialogTitle");
            var text = Phrase2String.GetString("DoublePlansInfo");
            _viewModel = new DoublePlansDialogViewModel(param.OldPlans, param.NewPlans, title, text);

            // Kept in a local variable, so the modal dialog never becomes the cached _dialog.
            var dialog = new DoublePlansDialog(_viewModel) { Owner = FindOwner(owner) };

            _viewModel.CloseRequest += dialog.CloseWindow;
            // Blocks until the window closes, for example after the view model raises
            // CloseRequest.
            dialog.ShowDialog();

            var _ = _viewModel.DialogResult;
            return _viewModel.DialogResult;
        }

        private int ShowWindow(DoublePlansDialogParam param, Window owner, bool show)
        {
            // Once the window exists, param is ignored and the current view model's result comes
            // back at once, without waiting for the user.
            if (_viewModel != null && _dialog != null)
            {
                if (show)
                    _dialog.Show();

                return _viewModel.DialogResult;
            }

            var title = Phrase2String.GetString("RobotFeedPage");
            var text = Phrase2String.GetString("FeedInfo");
            _viewModel = new DoublePlansDialogViewModel(param.OldPlans, param.NewPlans, title, text);

            _dialog = new DoublePlansDialog(_viewModel) { Owner = FindOwner(owner) };

            _viewModel.CloseRequest += _dialog.CloseWindow;
            if (show)
                _dialog.Show();

            // Show does not block, so this is the result at creation time rather than the user's
            // choice.
            return _viewModel.DialogResult;
        }

        private static Window FindOwner(Window defaultOwner)
        {
            if (defaultOwner != null)
            {
                return defaultOwner;
            }

            if (Application.Current.MainWindow.IsVisible)
            {
                return Application.Current.Windows.Cast<Window>().SingleOrDefault(x => x.IsActive) ??
                       Application.Current.MainWindow;
            }

            return null;
        }
    }
}
