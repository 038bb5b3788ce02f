/*
 * Opens the text item setup dialog through Marshal, offers the caller's binding items as data
 * fields, and copies the edited text item back into the parameter only when the dialog reports
 * success.
 */
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using Soldetia.Shared.Interfaces.Composition;
using Soldetia.Shared.Interfaces.Marshal;
using Soldetia.Shared.UIService.Interface;
using Soldetia.Shared.WPF.Controls.Dialogs;
using Soldetia.Shared.WPF.Controls.UserControls;
using Soldetia.Shared.WPF.Lib.ViewModel;

namespace Soldetia.Shared.UIService
{
    /// <summary>
    /// 文本模块设置界面服务实例
    /// </summary>
    [Export(typeof(ITextItemSetupDialogService))]
    public class TextItemSetupDialogService : ITextItemSetupDialogService, IService
    {
        private TextItemDialogViewModel _viewModel;

        [Import]
        public IMarshal Marshal { get; set; }

        /// <inheritdoc />
        public bool OpenDialog(TextItemSetupParam setupParam, Window owner = null)
        {
            return Marshal.ToUiThread(() => ShowDialog(setupParam, owner));
        }

        private bool ShowDialog(TextItemSetupParam setupParam, Window owner)
        {
            _viewModel = new TextItemDialogViewModel ();
            // The binding items are wrapped and set before the dialog is created, so the data
            // field list is in place when the dialog receives the view model.
            _viewModel.DataBindingVM.DataFieldItems = new DataItemCollection(setupParam.BindingItems);

            var dlg = new TextItemDialog(_viewModel)
            {
                Owner = FindOwner(owner),
                TextItem = setupParam.TextItem
            };

            // Connects the view model's close request to the dialog, so the view model can end the
            // dialog itself.
            _viewModel.CloseRequest += dlg.CloseWindow;
            dlg.ShowDialog();

            // When DialogResult is false, setupParam.TextItem is left unchanged.
            if(_viewModel.DialogResult)
            {
                setupParam.TextItem = dlg.TextItem;
            }

            return _viewModel.DialogResult;
        }

        private static Window FindOwner(Window defaultOwner)
        {
            if(defaultOwner != null)
                return defaultOwner;

            // An explicit owner wins. Otherwise the single active window is used, or the main
            // window if none is active, but only while the main window is visible. SingleOrDefault
            // throws when several windows are active.
            if( Application.Current.MainWindow.IsVisible )
                return Application.Current.Windows.Cast<Window>().SingleOrDefault( x => x.IsActive ) ?? Application.Current.MainWindow;
            else
                return null;
        }
    }
}
