/*
 * Opens the modal image-item editor and writes the edited item back only on a confirmed close. The
 * view model's data-binding field list is filled from setupParam.BindingItems, and the dialog
 * starts with the current ImageItem. After the blocking ShowDialog returns, DialogResult decides
 * whether dialog.ImageItem replaces setupParam.ImageItem. Everything runs inside
 * Marshal.ToUiThread, with the owner picked by FindOwner.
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
    [Export(typeof(IImageItemSetupDialogService))]
    public class ImageItemSetupDialogService : IImageItemSetupDialogService, IService
    {
        /// <summary>
        /// Replaced on every ShowDialog call and held until the next.
        /// </summary>
        private ImageItemDialogViewModel _viewModel;

        [Import]
        public IMarshal Marshal { get; set; }

        public bool OpenDialog(ImageItemSetupParam setupParam, Window owner = null)
        {
            return Marshal.ToUiThread(() => ShowDialog(setupParam, owner));
        }

        private bool ShowDialog(ImageItemSetupParam setupParam, Window owner)
        {
            // Nested initializer: fills DataFieldItems on the view model's existing DataBindingVM
            // instead of assigning a new object.
            _viewModel = new ImageItemDialogViewModel
            {
                DataBindingVM =
                    {
                        DataFieldItems =
                            new DataItemCollection(setupParam.BindingItems)
                    }
            };
            var dialog = new ImageItemDialog(_viewModel)
                             {
                                 Owner = FindOwner(owner),
                                 ImageItem = setupParam.ImageItem
                             };
            // Lets the view model close the window through CloseWindow; it must be attached before
            // the blocking ShowDialog.
            _viewModel.CloseRequest += dialog.CloseWindow;
            dialog.ShowDialog();
            // On cancel setupParam.ImageItem keeps the value the caller passed in.
            if (_viewModel.DialogResult)
            {
                setupParam.ImageItem = dialog.ImageItem;
            }
            return _viewModel.DialogResult;
        }

        private static Window FindOwner(Window defaultOwner)
        {
            if (defaultOwner != null)
            {
                 return defaultOwner;
            }

            // A hidden main window means no owner. Otherwise the active window is used, falling
            // back to the main window.
            if (Application.Current.MainWindow.IsVisible)
            {
                return Application.Current.Windows.Cast<Window>().SingleOrDefault(x => x.IsActive) ?? Application.Current.MainWindow;
            }
            return null;
        }
    }
}
