using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using Soldetia.PC7000.UIService.Interface;
using Soldetia.PC7000.WPF.Dialogs.Dialogs;
using Soldetia.PC7000.WPF.Dialogs.ViewModel;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.Interfaces.Marshal;
using Soldetia.Shared.UIService.Interface;
using Soldetia.Shared.WPF.Localization;
using Soldetia.Shared.WPF.Lib.ViewModel;

namespace Soldetia.PC7000.UIService
{
  /// <summary>
  /// Exported through MEF. It keeps one reusable scanner window per service instance.
  /// </summary>
  [Export(typeof(IScannerDialogService))]
  public class ScannerDialogService : IScannerDialogService
  {
    #region Attributes

    /// <summary>
    /// Shared by the modal and reusable paths. A modal call replaces the view model checked by
    /// ShowWindow(bool).
    /// </summary>
    private ScannerViewModel _viewModel;
    private ScannerDialog _dialog;

    #endregion

    #region Properties
    [Import]
    public IMarshal Marshal { get; set; }

    [Import]
    public IExceptionDialogService ExceptionDialogService { get; set; }

    #endregion

    /// <summary>
    /// Opens the dialog.
    /// </summary>
    /// <param name="param">The param.</param>
    /// <param name="owner">The owner.</param>
    /// <returns></returns>
    public bool OpenDialog(ScannerParam param, Window owner = null)
    {
      // Marshalled to the UI thread. It blocks until the operator closes the dialog.
      return Marshal.ToUiThread(() => ShowDialog(param, owner));
    }

    /// <summary>
    /// Creates the window.
    /// </summary>
    /// <param name="param">The param.</param>
    /// <param name="owner">The owner.</param>
    /// <returns></returns>
    public bool CreateWindow(ScannerParam param, Window owner = null)
    {
      // Creates the window hidden and returns the DialogResult as it stands at creation.
      return Marshal.ToUiThread(() => ShowWindow(param, owner, false));
    }

    /// <summary>
    /// Shows the window.
    /// </summary>
    /// <param name="show">if set to <c>false</c> [show].</param>
    public void ShowWindow(bool show)
    {
      // Must be show or hide
      if (_viewModel == null || _dialog == null)
        return;

      // Has no effect before a window exists. Hide keeps it for later reuse.
      if (show)
        _dialog.Show();
      else
        _dialog.Hide();
    }

    /// <summary>
    /// Opens the window.
    /// </summary>
    /// <param name="param">The param.</param>
    /// <param name="owner">The owner.</param>
    /// <returns></returns>
    public bool OpenWindow(ScannerParam param, Window owner = null)
    {
      // Non-blocking show. The returned value is the current DialogResult.
      return Marshal.ToUiThread(() => ShowWindow(param, owner, true));
    }

    #region Methods...

    /// <summary>
    /// Shows the dialog
    /// </summary>
    /// <param name="param">The setup params</param>
    /// <param name="owner">The owner window</param>
    /// <returns>true, if dialog result is positive</returns>
    private bool ShowDialog(ScannerParam param, Window owner)
    {
      // The title is always the scanner page, whatever the param holds.
      var feedType = Phrase2String.GetString("ScannerPage");
      // Unlike the feed dialogs, this uses the ScannerInfo format string.
      var feedInfos = Phrase2String.GetString("ScannerInfo").FormatWith(feedType);
      _viewModel = new ScannerViewModel(param, feedType, feedInfos);
      var dialog = new ScannerDialog(_viewModel)
      {
        Owner = FindOwner(owner)
      };
      // Lets the view model end the modal loop by closing the window.
      _viewModel.CloseRequest += dialog.CloseWindow;      
      dialog.ShowDialog();

      // Read once the modal window has closed.
      return _viewModel.DialogResult;
    }

    /// <summary>
    /// Shows the window.
    /// </summary>
    /// <param name="param">The param.</param>
    /// <param name="owner">The owner.</param>
    /// <param name="show">if set to <c>true</c> [show].</param>
    /// <returns></returns>
    private bool ShowWindow(ScannerParam param, Window owner, bool show)
    {
      // If the dialog already exists, then show if wanted
      if (_viewModel != null && _dialog != null)
      {
        // On reuse, param and owner are ignored and only visibility changes.
        if (show)
          _dialog.Show();
        return _viewModel.DialogResult;
      }
      var feedType = Phrase2String.GetString("ScannerPage");
      var feedInfos = Phrase2String.GetString("ScannerInfo").FormatWith(feedType);
      // The view model is built once for the reusable window. Later params do not reach it.
      _viewModel = new ScannerViewModel(param, feedType, feedInfos);
      _dialog = new ScannerDialog(_viewModel)
      {
        Owner = FindOwner(owner)
      };
      // Wired only at creation, so repeated OpenWindow calls never stack handlers.
      _viewModel.CloseRequest += _dialog.CloseWindow;      
      if (show)
        _dialog.Show();
      return _viewModel.DialogResult;
    }

    /// <summary>
    /// Finds the owner
    /// </summary>
    /// <param name="defaultOwner">The default owner</param>
    /// <returns>Window, as owner for the dialog</returns>
    private static Window FindOwner(Window defaultOwner)
    {
      // An explicit owner always wins.
      if (defaultOwner != null)
        return defaultOwner;

      // When the owner is already visible, we have to overtake it as owner
      if (Application.Current.MainWindow.IsVisible)
      {
        // The active window, else the main window. SingleOrDefault throws if more than one window
        // reports IsActive.
        return Application.Current.Windows.Cast<Window>().SingleOrDefault(x => x.IsActive) ?? Application.Current.MainWindow;
      }
      return null;
    }
    #endregion
  }
}
