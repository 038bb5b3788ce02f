/*
 * Shows the modal print-job dialog through Marshal.ToUiThread. The view model is constructed
 * directly from PrintJobSetupParam, and nothing is copied back in this class. Its only result is
 * the returned DialogResult; any edits reach the caller only if the view model writes to that same
 * object.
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
    [Export(typeof(IPrintJobSetupDialogService))]
    public class PrintJobSetupDialogService : IPrintJobSetupDialogService, IService
    {
        private PrintJobDialogViewModel _viewModel;

        [Import]
        public IMarshal Marshal { get; set; }

        public bool OpenDialog(PrintJobSetupParam setupParam, Window owner = null)
        {
            return Marshal.ToUiThread(() => ShowDialog(setupParam, owner));
        }

        private bool ShowDialog(PrintJobSetupParam setupParam, Window owner)
        {
            // Replaces the view model from any earlier call.
            _viewModel = new PrintJobDialogViewModel(setupParam);
            var dialog = new PrintJobDialog(_viewModel) { Owner = FindOwner(owner)};
            // Lets the view model close the window through CloseWindow; attached before the
            // blocking ShowDialog.
            _viewModel.CloseRequest += dialog.CloseWindow;
            dialog.ShowDialog();
            return _viewModel.DialogResult;
        }

        private static Window FindOwner(Window defaultOwner)
        {
            if (defaultOwner != null)
            {
                 return defaultOwner;
            }

            // A hidden main window gives no owner. Otherwise the active window is used, falling
            // back to the main window.
            if (Application.Current.MainWindow.IsVisible)
            {
                return Application.Current.Windows.Cast<Window>().SingleOrDefault(x => x.IsActive) ?? Application.Current.MainWindow;
            }
            return null;
        }
    }
}
