/*
 * Lets the user pick from a list of elements in a modal dialog on the UI thread and returns the
 * view model's bool DialogResult once the dialog closes. OpenDialog marshals to ShowDialog, which
 * builds a new view model and wires its CloseRequest to the window. FindOwner chooses the owner
 * window.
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
    [Export(typeof(IElementSelectionDialogService))]
    public class ElementSelectionDialogService : IElementSelectionDialogService
    {
        /// <summary>
        /// Replaced on each call; holds the last dialog's view model after it has closed.
        /// </summary>
        private ElementSelectionDialogViewModel _viewModel;

        [Import]
        public IMarshal Marshal { get; set; }

        public bool OpenDialog(ElementSelectionSetupParam param, Window owner = null)
        {
            return Marshal.ToUiThread(() => { return ShowDialog(param, owner); });
        }

        private bool ShowDialog(ElementSelectionSetupParam param, Window owner)
        {
            _viewModel = new ElementSelectionDialogViewModel(param.Elements);

            var elementSelectionDialog = new ElementSelectionDialog(_viewModel) { Owner = FindOwner(owner) };

            _viewModel.CloseRequest += elementSelectionDialog.CloseWindow;
            // Blocks until the window closes, so the result read below is final.
            elementSelectionDialog.ShowDialog();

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
