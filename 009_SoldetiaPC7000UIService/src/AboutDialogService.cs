/*
 * Shows a modal about box for a given assembly on the UI thread and returns the view model's
 * DialogResult once the box closes. OpenDialog marshals to ShowDialog, which builds a new view
 * model, links its CloseRequest to the window's CloseWindow, and blocks until the window closes.
 * FindOwner picks the owner window.
 */
using System.ComponentModel.Composition;
using System.Linq;
using System.Reflection;
using System.Windows;
using Soldetia.PC7000.UIService.Interface;
using Soldetia.PC7000.WPF.Dialogs.Dialogs;
using Soldetia.PC7000.WPF.Dialogs.ViewModel;
using Soldetia.Shared.Interfaces.Marshal;

namespace Soldetia.PC7000.UIService
{
    [Export(typeof(IAboutDialogService))]
    public class AboutDialogService : IAboutDialogService
    {
        /// <summary>
        /// Replaced on every ShowDialog call, so it only ever refers to the latest dialog's view
        /// model.
        /// </summary>
        private AboutDialogViewModel _viewModel;

        [Import]
        public IMarshal Marshal { get; set; }

        public bool OpenDialog(Assembly assembly, Window owner = null)
        {
            return Marshal.ToUiThread(() => { return ShowDialog(assembly, owner); });
        }

        private bool ShowDialog(Assembly assembly, Window owner)
        {
            _viewModel = new AboutDialogViewModel(assembly);

            var aboutDialog = new AboutDialog(_viewModel, owner) { Owner = FindOwner(owner) };

            _viewModel.CloseRequest += aboutDialog.CloseWindow;
            aboutDialog.ShowDialog();

            var _ = _viewModel.DialogResult;
            return _viewModel.DialogResult;
        }

        /// <summary>
        /// Uses the given owner if there is one. Otherwise, while the main window is visible, it
        /// picks the single active window, falling back to the main window. It returns null when
        /// the main window is hidden, and SingleOrDefault throws if several windows report
        /// IsActive.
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
