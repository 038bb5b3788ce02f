/*
 * Opens the shape item setup dialog through Marshal and copies the edited shape back into the
 * caller's parameter only when the dialog reports success. The owner window comes from the caller
 * or from the application's windows.
 */
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using Soldetia.Shared.Interfaces.Composition;
using Soldetia.Shared.Interfaces.Marshal;
using Soldetia.Shared.UIService.Interface;
using Soldetia.Shared.WPF.Controls.Dialogs;
using Soldetia.Shared.WPF.Lib.ViewModel;

namespace Soldetia.Shared.UIService
{
    /// <summary>
    /// 图形模块设置界面服务实例
    /// </summary>
    [Export(typeof(IShapeItemSetupDialogService))]
    public class ShapeItemSetupDialogService : IShapeItemSetupDialogService, IService
    {
        private ShapeItemDialogViewModel _viewModel;

        [Import]
        public IMarshal Marshal { get; set; }

        /// <inheritdoc />
        public bool OpenDialog(ShapeItemSetupParam setupParam, Window owner = null)
        {
            return Marshal.ToUiThread(() => ShowDialog(setupParam, owner));
        }

        private bool ShowDialog(ShapeItemSetupParam setupParam, Window owner)
        {
            // A new view model is made for each call, so no result from an earlier dialog carries
            // over.
            _viewModel = new ShapeItemDialogViewModel();
            var dlg = new ShapeItemDialog(_viewModel)
            {
                Owner = FindOwner(owner),
                ShapeItem = setupParam.ShapeItem,
                Title = setupParam.Title
            };

            _viewModel.CloseRequest += dlg.CloseWindow;
            dlg.ShowDialog();

            // On cancel, setupParam keeps its original ShapeItem, and the returned value tells the
            // caller which case happened.
            if(_viewModel.DialogResult)
            {
                setupParam.ShapeItem = dlg.ShapeItem;
            }

            return _viewModel.DialogResult;
        }

        private static Window FindOwner(Window defaultOwner)
        {
            if(defaultOwner != null)
                return defaultOwner;

            // With a visible main window, the one active window is used, falling back to the main
            // window. A hidden main window gives no owner. SingleOrDefault throws if more than one
            // window is active.
            if( Application.Current.MainWindow.IsVisible )
                return Application.Current.Windows.Cast<Window>().SingleOrDefault( x => x.IsActive ) ?? Application.Current.MainWindow;
            else
                return null;
        }
    }
}
