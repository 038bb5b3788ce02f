/*
 * Asks the user for the data of a new cutting plan in a modal dialog on the UI thread and returns
 * the view model's dictionary result. OpenDialog marshals to ShowDialog, which creates the view
 * model and window, links CloseRequest to CloseWindow, and blocks until the window closes.
 * GetNameOfNewPlanFile wraps OpenDialog and returns a copy of its result.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using Soldetia.PC7000.UIService.Interface;
using Soldetia.PC7000.WPF.Dialogs.Dialogs;
using Soldetia.PC7000.WPF.Dialogs.ViewModel;
using Soldetia.Shared.Interfaces.IO;
using Soldetia.Shared.Interfaces.Marshal;
using Soldetia.Shared.UIService.Interface;

namespace Soldetia.PC7000.UIService
{
    [Export(typeof(INewCuttingPlanDialogService))]
    public class NewCuttingPlanDialogService : INewCuttingPlanDialogService
    {
        /// <summary>
        /// Replaced on every ShowDialog call.
        /// </summary>
        private NewCuttingPlanDialogViewModel _viewModel;

        [Import]
        public IMarshal Marshal { get; set; }

        [Import]
        public IDirectoryInfoProvider DirectoryInfoProvider { get; set; }

        [Import]
        public IExceptionDialogService ExceptionDialogService { get; set; }

        public IDictionary<int, string> OpenDialog(Window owner = null)
        {
            // The dialog must be built and shown on the UI thread, so ShowDialog runs through
            // Marshal.
            return Marshal.ToUiThread(() => ShowDialog(owner));
        }

        private IDictionary<int, string> ShowDialog(Window owner)
        {
            _viewModel = new NewCuttingPlanDialogViewModel();
            var newCuttingPlanDialog = new NewCuttingPlanDialog(_viewModel) { Owner = FindOwner(owner) };

            _viewModel.CloseRequest += newCuttingPlanDialog.CloseWindow;
            // Blocks until the window closes, so DialogResult is read only after the user has
            // finished.
            newCuttingPlanDialog.ShowDialog();

            return _viewModel.DialogResult;
        }

        /// <summary>
        /// Copies the dialog's result into a new Dictionary, so later edits to the copy do not
        /// touch the view model's dictionary. The copy constructor throws if the result is null.
        /// </summary>
        public IDictionary<int, string> GetNameOfNewPlanFile(string directory, Window owner = null)
        {
            return new Dictionary<int, string>(OpenDialog(owner));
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
