/*
 * Opens the modal barcode-item editor and writes the edited item back only when the user confirms.
 * The view model's data-binding field list is built from setupParam.BindingItems, and the dialog
 * receives the current BarcodeItem. After the blocking ShowDialog returns, the view model's
 * DialogResult decides whether dialog.BarcodeItem replaces setupParam.BarcodeItem. The whole
 * sequence runs inside Marshal.ToUiThread, with the owner chosen by FindOwner.
 */
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using Soldetia.Shared.Common;
using Soldetia.Shared.Interfaces.Composition;
using Soldetia.Shared.Interfaces.Marshal;
using Soldetia.Shared.UIService.Interface;
using Soldetia.Shared.WPF.Controls.Dialogs;
using Soldetia.Shared.WPF.Controls.UserControls;
using Soldetia.Shared.WPF.Lib.ViewModel;

namespace Soldetia.Shared.UIService
{
    [Export(typeof(IBarcodeItemSetupDialogService))]
    public class BarcodeItemSetupDialogService : IBarcodeItemSetupDialogService, IService
    {
        /// <summary>
        /// Overwritten on each ShowDialog call and kept until the next one.
        /// </summary>
        private BarcodeItemDialogViewModel _viewModel;

        [Import]
        public IMarshal Marshal { get; set; }

        public bool OpenDialog(BarcodeItemSetupParam setupParam, Window owner = null)
        {
            return Marshal.ToUiThread(() => ShowDialog(setupParam, owner));
        }

        private bool ShowDialog(BarcodeItemSetupParam setupParam, Window owner)
        {
            // Nested object initializer: it sets DataFieldItems on the DataBindingVM instance the
            // view model already holds instead of assigning a new one.
            _viewModel = new BarcodeItemDialogViewModel
            {
                DataBindingVM =
                {
                    DataFieldItems =
                        new DataItemCollection(setupParam.BindingItems)
                }
            };
            var dialog = new BarcodeItemDialog(_viewModel)
            {
                Owner = FindOwner(owner),
                BarcodeItem = setupParam.BarcodeItem
            };
            // Lets the view model close the dialog through CloseWindow; attached before the
            // blocking ShowDialog.
            _viewModel.CloseRequest += dialog.CloseWindow;
            dialog.ShowDialog();
            // On cancel the caller's BarcodeItem stays as passed in. The edit reaches the caller
            // only through the mutated setupParam together with a true return.
            if (_viewModel.DialogResult)
            {
                setupParam.BarcodeItem = dialog.BarcodeItem;
            }
            return _viewModel.DialogResult;
        }

        private static Window FindOwner(Window defaultOwner)
        {
            if (defaultOwner != null)
            {
                 return defaultOwner;
            }

            // When the main window is not visible the dialog gets no owner. Otherwise an active
            // application window is preferred and the main window is the fallback.
            if (Application.Current.MainWindow.IsVisible)
            {
                return Application.Current.Windows.Cast<Window>().SingleOrDefault(x => x.IsActive) ?? Application.Current.MainWindow;
            }
            return null;
        }
    }
}
