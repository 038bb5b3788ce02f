/*
 * Lets the user choose what to print in a modal dialog on the UI thread and returns a bool result.
 * ShowDialog chooses between a single-element dialog and a list dialog based on how many elements
 * are passed. Both branches store their view model in one field, wire CloseRequest to the window,
 * and block until it closes before reading DialogResult.
 */
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using Soldetia.PC7000.UIService.Interface;
using Soldetia.PC7000.WPF.Dialogs.Dialogs;
using Soldetia.PC7000.WPF.Dialogs.ViewModel;
using Soldetia.Shared.Interfaces.Marshal;

namespace Soldetia.PC7000.UIService
{
    [Export(typeof(IPrintSelectionDialogService))]
    public class PrintSelectionDialogService : IPrintSelectionDialogService
    {
        /// <summary>
        /// Declared as the single-element view model type. The list branch stores a
        /// PrintSelectionDialogViewModel here, so that type must derive from this one.
        /// </summary>
        private PrintSelectionElementDialogViewModel _viewModel;

        [Import]
        public IMarshal Marshal { get; set; }

        public bool OpenDialog(PrintSelectionParam param, Window owner = null)
        {
            return Marshal.ToUiThread(() => { return ShowDialog(param, owner); });
        }

        private bool ShowDialog(PrintSelectionParam param, Window owner)
        {
            // Exactly one element opens the single-element dialog with the flag set to true. Null,
            // zero or several elements go to the list dialog; for example, a Count of 3 takes the
            // else branch.
            if (param.Elements != null && param.Elements.Count == 1)
            {
                _viewModel = new PrintSelectionElementDialogViewModel(param.Elements, true);

                var printSelectionDialog = new PrintSelectionElementDialog(_viewModel) { Owner = FindOwner(owner) };

                _viewModel.CloseRequest += printSelectionDialog.CloseWindow;
                printSelectionDialog.ShowDialog();
            }
            else
            {
                _viewModel = new PrintSelectionDialogViewModel(param.Elements);

                // Cast back to the derived type the dialog constructor needs. The cast succeeds
                // because the line above has just created that type.
                var printSelectionDialog = new PrintSelectionDialog((PrintSelectionDialogViewModel)_viewModel)
                { Owner = FindOwner(owner) };

                _viewModel.CloseRequest += printSelectionDialog.CloseWindow;
                printSelectionDialog.ShowDialog();
            }

            var _ = _viewModel.DialogResult;
            return _viewModel.DialogResult;
        }

        /// <summary>
        /// Uses the given owner if there is one. Otherwise it picks the active window or the main
        /// window while the main window is visible, and null while it is hidden.
        /// </summary>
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
