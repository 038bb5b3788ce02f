/*
 * Shows a vacuum feed dialog either modally or as a reusable modeless window, and runs all of that
 * work on the UI thread through the imported Marshal. The modal path builds a new view model and
 * dialog on each call and returns the view model's result once the dialog closes. The modeless
 * path builds the view model and dialog on the first call and keeps them in fields. Later calls
 * only show that window and return its current result, and ShowWindow(bool) toggles it. Both paths
 * build a localized feed description and info text, wire the view model's close request to the
 * dialog, and pick an owner window.
 */
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using Soldetia.PC7000.UIService.Interface;
using Soldetia.PC7000.WPF.Dialogs.Dialogs;
using Soldetia.PC7000.WPF.Dialogs.ViewModel;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.Interfaces.Marshal;
using Soldetia.Shared.UIService.Interface;
using Soldetia.Shared.WPF.Localization;

namespace Soldetia.PC7000.UIService
{
    [Export(typeof(IVacuumFeedDialogService))]
    public class VacuumFeedDialogService : IVacuumFeedDialogService
    {
        #region Members

        /// <summary>
        /// Shared by both paths, but only the modeless path also stores its dialog in _dialog.
        /// </summary>
        private VacuumFeedViewModel _viewModel;
        private VacuumFeedDialog _dialog;

        #endregion

        #region Properties

        [Import]
        public IMarshal Marshal
        {
            get; 
            set;
        }
        [Import]
        public IExceptionDialogService ExceptionDialogService
        {
            get;
            set;
        }

        #endregion

        #region Methods

        public bool OpenDialog(VacuumFeedParam param, Window owner = null)
        {
            return Marshal.ToUiThread(() => ShowDialog(param, owner));
        }

        public bool CreateWindow(VacuumFeedParam param, Window owner = null)
        {
            return Marshal.ToUiThread(() => ShowWindow(param, owner, false));
        }

        public void ShowWindow(bool show)
        {
            // Does nothing until CreateWindow or OpenWindow has built the window.
            if (_viewModel == null || _dialog == null)
                return;

            if (show)
                _dialog.Show();
            else
                _dialog.Hide();
        }

        public bool OpenWindow(VacuumFeedParam param, Window owner = null)
        {
            return Marshal.ToUiThread(() => ShowWindow(param, owner, true));
        }

        private bool ShowDialog(VacuumFeedParam param, Window owner)
        {
            var feedTypeDesc = param.UseForWarehouse ? "WarehouseFeedPage".GetString() : param.FeedType.GetDescription().GetString();
            var info = "FeedInfo".GetString().FormatWith(feedTypeDesc);
            _viewModel = new VacuumFeedViewModel(param, feedTypeDesc, info);

            var dialog = new VacuumFeedDialog(_viewModel) { Owner = FindOwner(owner) };
            _viewModel.CloseRequest += dialog.CloseWindow;
            dialog.ShowDialog();

            // Read after ShowDialog returns, so it reflects the closed dialog.
            return _viewModel.DialogResult;
        }

        private bool ShowWindow(VacuumFeedParam param, Window owner, bool show)
        {
            // Once the window exists, param and owner are ignored, and with show false the
            // window's visibility is left unchanged.
            if (_viewModel != null && _dialog != null)
            {
                if (show)
                {
                    _dialog.Show();
                }
                return _viewModel.DialogResult;
            }

            var feedTypeDesc = param.UseForWarehouse ? "WarehouseFeedPage".GetString() : param.FeedType.GetDescription().GetString();
            var info = "FeedInfo".GetString().FormatWith(feedTypeDesc);
            _viewModel = new VacuumFeedViewModel(param, feedTypeDesc, info);

            _dialog = new VacuumFeedDialog(_viewModel) { Owner = FindOwner(owner) };
            _viewModel.CloseRequest += _dialog.CloseWindow;

            // CreateWindow passes false, so the window stays hidden until ShowWindow(true) or
            // OpenWindow.
            if(show) _dialog.Show();

            return _viewModel.DialogResult;
        }

        private static Window FindOwner(Window defaultOwner)
        {
            // A caller-supplied owner always wins.
            if (defaultOwner != null)
            {
                return defaultOwner;
            }

            // On some PCs app.MainWindow is not visible.
            if (Application.Current.MainWindow.IsVisible)
            {
                // Falls back to MainWindow when no window reports itself active.
                return Application.Current.Windows.Cast<Window>().SingleOrDefault(x => x.IsActive)
                       ?? Application.Current.MainWindow;
            }

            // With no visible main window, the dialog is shown without an owner.
            return null;
        }


        #endregion
    }
}
