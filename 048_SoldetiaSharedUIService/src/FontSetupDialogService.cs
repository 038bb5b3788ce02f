/*
 * Opens the modal font dialog with the font from FontSetupParam. When the view model reports a
 * confirmed result, it copies the dialog's Font back into the parameter. OpenDialog routes the
 * call through Marshal.ToUiThread. ShowDialog builds a fresh view model, wires its CloseRequest to
 * the dialog, blocks until close and returns DialogResult.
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
    [Export(typeof(IFontSetupDialogService))]
    public class FontSetupDialogService : IFontSetupDialogService, IService
    {
        private FontDialogViewModel _viewModel;

        [Import]
        public IMarshal Marshal { get; set; }

        public bool OpenDialog(FontSetupParam setupParam, Window owner = null)
        {
            return Marshal.ToUiThread(() => ShowDialog(setupParam, owner));
        }

        private bool ShowDialog(FontSetupParam setupParam, Window owner)
        {
            _viewModel = new FontDialogViewModel();
            // Font is set on the dialog rather than the view model, and it is read back from the
            // dialog after closing.
            var dialog = new FontDialog(_viewModel) { Owner = FindOwner(owner), Font = setupParam.Font};
            // Attached before ShowDialog so the view model can close the window while it is modal.
            _viewModel.CloseRequest += dialog.CloseWindow;
            dialog.ShowDialog();
            // A false result leaves setupParam.Font unchanged.
            if (_viewModel.DialogResult)
            {
                setupParam.Font = dialog.Font;
            }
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
                return Application.Current.Windows.Cast<Window>().SingleOrDefault(x => x.IsActive) ?? Application.Current.MainWindow;
            }
            return null;
        }
    }
}
