/*
 * Edits an MA205 parameter set in a phase-parameters window, marshalled to the UI thread.
 * ShowDialog opens a new modal dialog and returns the view model's MA205 result after it closes.
 * CreateWindow and OpenWindow build one modeless window, cache it in _dialog, and reuse it
 * afterwards, while ShowWindow(bool) shows or hides it. Both paths share _viewModel.
 */
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using Soldetia.PC7000.Model.PlanProcessModel.Allgemein;
using Soldetia.PC7000.UIService.Interface;
using Soldetia.PC7000.WPF.Dialogs.Dialogs;
using Soldetia.PC7000.WPF.Dialogs.ViewModel;
using Soldetia.Shared.Interfaces.Marshal;
using Soldetia.Shared.UIService.Interface;
using Soldetia.Shared.WPF.Localization;

namespace Soldetia.PC7000.UIService
{
    [Export(typeof(IShowExtendedParamsDialogService))]
    public class ShowExtendedParamsDialogService : IShowExtendedParamsDialogService
    {
        /// <summary>
        /// _viewModel is overwritten by each modal call; _dialog is set only by the first modeless
        /// build and never cleared.
        /// </summary>
        private PhaseParamsDialogViewModel _viewModel;
        private PhaseParamsDialog _dialog;

        [Import]
        public IMarshal Marshal { get; set; }

        [Import]
        public IExceptionDialogService ExceptionDialogService { get; set; }

        public MA205 OpenDialog(MA205 param, Window owner = null)
        {
            return Marshal.ToUiThread(() => { return ShowDialog(param, owner); });
        }

        /// <summary>
        /// Builds the modeless window hidden; a later OpenWindow or ShowWindow(true) displays it.
        /// </summary>
        public MA205 CreateWindow(MA205 param, Window owner = null)
        {
            return Marshal.ToUiThread(() => { return ShowWindow(param, owner, false); });
        }

        /// <summary>
        /// Has no effect before a window exists. It is not marshalled, so the caller must already
        /// be on the UI thread.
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

        public MA205 OpenWindow(MA205 param, Window owner = null)
        {
            return Marshal.ToUiThread(() => { return ShowWindow(param, owner, true); });
        }

        private MA205 ShowDialog(MA205 param, Window owner)
        {
            var title = Phrase2String.GetString("EditExtendedPlanParams");
            // param is passed by ref, so a reassignment made inside the constructor changes only
            // this method's parameter, not the caller's variable. The caller receives DialogResult
            // instead.
            _viewModel = new PhaseParamsDialogViewModel(ref param, title);

            var dialog = new PhaseParamsDialog(_viewModel) { Owner = FindOwner(owner) };

            _viewModel.CloseRequest += dialog.CloseWindow;
            dialog.ShowDialog();

            // Read after ShowDialog returns, so it reflects the closed dialog's final state.
            return _viewModel.DialogResult;
        }

        private MA205 ShowWindow(MA205 param, Window owner, bool show)
        {
            // Once the window exists, the new param is returned unchanged and is not given to the
            // existing view model.
            if (_viewModel != null && _dialog != null)
            {
                if (show)
                    _dialog.Show();
                return param;
            }

            var title = Phrase2String.GetString("EditExtendedPlanParams");
            _viewModel = new PhaseParamsDialogViewModel(ref param, title);

            _dialog = new PhaseParamsDialog(_viewModel) { Owner = FindOwner(owner) };

            _viewModel.CloseRequest += _dialog.CloseWindow;
            if (show)
                _dialog.Show();

            // Show does not block, so this is the view model's result at creation time, not after
            // the user has edited anything.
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
