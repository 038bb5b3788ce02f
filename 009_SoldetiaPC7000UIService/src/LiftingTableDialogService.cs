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
using Soldetia.Shared.WPF.Lib.ViewModel;

namespace Soldetia.PC7000.UIService
{
  /// <summary>
  /// Exported through MEF. It keeps one reusable lifting-table window per service instance.
  /// </summary>
  [Export(typeof(ILiftingTableDialogService))]
  public class LiftingTableDialogService : ILiftingTableDialogService
  {
    #region Attributes

    /// <summary>
    /// Shared by the modal and reusable paths. A modal call replaces the view model that
    /// ShowWindow(bool) checks.
    /// </summary>
    private LiftingTableViewModel _viewModel;
    private LiftingTableDialog _dialog;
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
    public bool OpenDialog(LiftingTableParam param, Window owner = null)
    {
      // Runs on the UI thread and blocks until the modal dialog closes.
      return Marshal.ToUiThread(() => ShowDialog(param, owner));
    }

    /// <summary>
    /// Creates the window.
    /// </summary>
    /// <param name="param">The param.</param>
    /// <param name="owner">The owner.</param>
    /// <returns></returns>
    public bool CreateWindow(LiftingTableParam param, Window owner = null)
    {
      // Builds the window hidden. It returns the view model's DialogResult at creation, not an
      // operator answer.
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

      // Ignored until a window has been built. Hide keeps the instance for reuse.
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
    public bool OpenWindow(LiftingTableParam param, Window owner = null)
    {
      // Shows the window without waiting, so the result is the current DialogResult.
      return Marshal.ToUiThread(() => ShowWindow(param, owner, true));
    }

    #region Methods...

    /// <summary>
    /// Shows the dialog
    /// </summary>
    /// <param name="param">The setup params</param>
    /// <param name="owner">The owner window</param>
    /// <returns>true, if dialog result is positive</returns>
    private bool ShowDialog(LiftingTableParam param, Window owner)
    {
      // Manual feed overrides the feed type. Otherwise the enum's description text is used as the
      // phrase key for the localized title.
      var feedType = Phrase2String.GetString((param.UseForManuelFeed) ? "ManuelFeedPage" : EnumUtil.GetDescription(param.FeedType));
      // The localized FeedInfo phrase is a format string that receives the localized feed type.
      var feedInfos = Phrase2String.GetString("FeedInfo").FormatWith(feedType);
      _viewModel = new LiftingTableViewModel(param, feedType, feedInfos);
      var dialog = new LiftingTableDialog(_viewModel)
      {
        Owner = FindOwner(owner)
      };
      // Lets the view model close the window that shows it.
      _viewModel.CloseRequest += dialog.CloseWindow;      
      dialog.ShowDialog();

      // Read after the modal loop ends.
      return _viewModel.DialogResult;
    }

    /// <summary>
    /// Shows the window.
    /// </summary>
    /// <param name="param">The param.</param>
    /// <param name="owner">The owner.</param>
    /// <param name="show">if set to <c>true</c> [show].</param>
    /// <returns></returns>
    private bool ShowWindow(LiftingTableParam param, Window owner, bool show)
    {
      // If the dialog already exists, then show if wanted
      if (_viewModel != null && _dialog != null)
      {
        // The window already exists, so the new param and owner are not applied.
        if (show)
          _dialog.Show();
        return _viewModel.DialogResult;
      }
      // Same title rules as the modal path, so both windows label the feed alike.
      var feedType = Phrase2String.GetString((param.UseForManuelFeed) ? "ManuelFeedPage" : EnumUtil.GetDescription(param.FeedType));
      var feedInfos = Phrase2String.GetString("FeedInfo").FormatWith(feedType);
      _viewModel = new LiftingTableViewModel(param, feedType, feedInfos);
      _dialog = new LiftingTableDialog(_viewModel)
      {
        Owner = FindOwner(owner)
      };
      // Subscribed only on creation, so it is never wired twice.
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
        // Prefers the active window, falling back to the main window. SingleOrDefault throws if
        // more than one window is active.
        return Application.Current.Windows.Cast<Window>().SingleOrDefault(x => x.IsActive) ?? Application.Current.MainWindow;
      }
      return null;
    }
    #endregion
  }
}
