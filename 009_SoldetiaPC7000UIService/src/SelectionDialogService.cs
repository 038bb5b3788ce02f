using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Security;
using System.Windows;
using Soldetia.PC7000.Service.Interface;
using Soldetia.PC7000.UIService.Interface;
using Soldetia.PC7000.WPF.Dialogs.Dialogs;
using Soldetia.PC7000.WPF.Dialogs.ViewModel;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.Interfaces.IO;
using Soldetia.Shared.Interfaces.Marshal;
using Soldetia.Shared.UIService.Interface;
using Soldetia.Shared.WPF.Localization;
using Soldetia.Shared.WPF.Lib.ViewModel;

namespace Soldetia.PC7000.UIService
{
  /// <summary>
  /// Exported through MEF as ISelectionDialogService. It keeps one reusable window and the last
  /// collection that was read, so calls on one instance share that state.
  /// </summary>
  [Export(typeof(ISelectionDialogService))]
  public class SelectionDialogService : ISelectionDialogService
  {
    #region Attributes

    /// <summary>
    /// Set both by the modal path and by the reusable-window path. A modal call therefore replaces
    /// the view model that ShowWindow(bool) checks.
    /// </summary>
    private SelectionDialogViewModel _viewModel;
    /// <summary>
    /// Only the reusable-window path assigns this. Once set, it is reused and never rebuilt, so
    /// later params and owners are ignored.
    /// </summary>
    private SelectionDialog _dialog;
    /// <summary>
    /// Holds the last result of ManageFilesFromPath. DeleteFile works only on this collection, not
    /// on the disk.
    /// </summary>
    private SelectionCollection _selectionCollection;

    #endregion

    #region Properties

    [Import]
    public IMarshal Marshal { get; set; }

    [Import]
    public IDirectoryInfoProvider DirectoryInfoProvider { get; set; }

    [Import]
    public IExceptionDialogService ExceptionDialogService { get; set; }

    #endregion

    /// <summary>
    /// Opens a selection dialog
    /// </summary>
    /// <param name="param">The param.</param>
    /// <param name="owner">The owner.</param>
    /// <returns></returns>
    public bool OpenDialog(SelectionSetupParam param, Window owner = null)
    {
      // Runs on the UI thread and blocks until the modal dialog closes. The caller gets the view
      // model's DialogResult.
      return Marshal.ToUiThread(() => ShowDialog(param, owner));
    }

    /// <summary>
    /// Creates a selection dialog
    /// </summary>
    /// <param name="param">The param.</param>
    /// <param name="owner">The owner.</param>
    /// <returns></returns>
    public bool CreateWindow(SelectionSetupParam param, Window owner = null)
    {
      // Builds the window hidden. The return value is the DialogResult at creation time, not an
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

      // Does nothing until CreateWindow or OpenWindow has built the window. Hide keeps the
      // instance so it can be shown again.
      if (show)
        _dialog.Show();
      else
        _dialog.Hide();
    }

    /// <summary>
    /// Opens a selection dialog
    /// </summary>
    /// <param name="param">The param.</param>
    /// <param name="owner">The owner.</param>
    /// <returns></returns>
    public bool OpenWindow(SelectionSetupParam param, Window owner = null)
    {
      // Same as CreateWindow but shows the window. It does not wait for the operator, so the
      // result is whatever DialogResult holds now.
      return Marshal.ToUiThread(() => ShowWindow(param, owner, true));
    }

    /// <summary>
    /// Reads the files from path.
    /// </summary>
    /// <param name="directory">The search file path.</param>
    /// <returns></returns>
    public SelectionCollection ReadFilesFromPath(string directory)
    {
      // A null or empty directory gives an empty collection, never null, so callers can test Count
      // directly.
      var selectionCollection = new SelectionCollection();
      if (string.IsNullOrEmpty(directory))
        return selectionCollection;

      // The provider is stateful. Init must run before Exists and GetFiles, which then refer to
      // this directory.
      DirectoryInfoProvider.Init(directory);
      // A missing directory is not an error here. It yields an empty, sorted collection.
      if (DirectoryInfoProvider.Exists)
      {
        try
        {
          // Only *.may files directly in the folder are taken; subfolders are ignored.
          var defaultsMayInfos = DirectoryInfoProvider.GetFiles("*.may", SearchOption.TopDirectoryOnly);
          if (defaultsMayInfos != null)
          {
            foreach (var providerInfo in defaultsMayInfos)
            {
              // The write time is read again through FileInfo from the full path. The provider
              // entry itself is stored in the SelectionInfo as well.
              var mayInfo = new FileInfo(providerInfo.FullName);
              // The full path becomes the entry's key. IsFileValid and DeleteFile match on this
              // exact string.
              var mayInfoSelectionInfo = new SelectionInfo(providerInfo.FullName, mayInfo.LastWriteTime, providerInfo);
              selectionCollection.Add(mayInfoSelectionInfo);
            }
          }
        }
        catch (SecurityException securityException)
        {
          // Security and access failures are logged and shown to the operator. The method then
          // returns whatever was collected before the failure.
          Loggers.GetLoggerFor(typeof(SelectionDialogService)).Error.Write(securityException.Message, securityException);
          ExceptionDialogService.ShowDialog(Phrase2String.GetString("TitleError"), Phrase2String.GetString("SecurityException"), securityException);
        }
        catch (UnauthorizedAccessException unauthorizedAccessException)
        {
          Loggers.GetLoggerFor(typeof(SelectionDialogService)).Error.Write(unauthorizedAccessException.Message, unauthorizedAccessException);
          ExceptionDialogService.ShowDialog(Phrase2String.GetString("TitleError"), Phrase2String.GetString("UnauthorizedAccessException"), unauthorizedAccessException);
        }
      }
      // Sort by date
      selectionCollection.Sort((a, b) => a.CompareTo(b.DateTime));
      // Either way the caller gets a collection, never null.
      return selectionCollection;
    }

    /// <summary>
    /// Determines whether [is file valid] [the specified search file path].
    /// </summary>
    /// <param name="searchFilePath">The search file path.</param>
    /// <param name="fullFileName">Full name of the file.</param>
    /// <returns>True, if the file exists</returns>
    public bool IsFileValid(string searchFilePath, string fullFileName)
    {
      // Stays false on an empty or missing directory and on any caught failure, so an unreadable
      // folder counts as "file not present".
      var result = false;
      try
      {
        // The folder is read again on every call, so the answer reflects the disk now, not the
        // cached _selectionCollection.
        var defaultsMayInfos = ReadFilesFromPath(searchFilePath);
        // Exact, case-sensitive ordinal comparison with the full path. A path differing only in
        // case or separators does not match.
        if (defaultsMayInfos.Any(file => file.Description.Equals(fullFileName)))
          result = true;
      }
      catch (DirectoryNotFoundException dex)
      {
        // Failures here are only logged, with no operator dialog, unlike ManageFilesFromPath.
        Loggers.GetLoggerFor(typeof(SelectionDialogService)).Error.Write(dex.Message, dex);
      }
      catch (SecurityException sex)
      {
        Loggers.GetLoggerFor(typeof(SelectionDialogService)).Error.Write(sex.Message, sex);
      }
      catch (UnauthorizedAccessException uaex)
      {
        Loggers.GetLoggerFor(typeof(SelectionDialogService)).Error.Write(uaex.Message, uaex);
      }
      return result;
    }

    /// <summary>
    /// Deletes the file.
    /// </summary>
    /// <param name="fullFileName">Full file name.</param>
    public bool DeleteFile(string fullFileName)
    {
      // Null until ManageFilesFromPath has run once. Before that, every delete returns false.
      if (_selectionCollection != null)
      {
        // Matches the same full path string used as the key in ReadFilesFromPath.
        foreach (var selectionInfo in _selectionCollection.Cast<SelectionInfo>().Where(selectionInfo => selectionInfo.Description.Equals(fullFileName)))
        {
          // Only the first match is removed. Returning at once stops the foreach before it can
          // continue over the collection it just changed. The file on disk is untouched.
          _selectionCollection.Remove(selectionInfo);
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Manages the files from path.
    /// </summary>
    /// <param name="directory">The search file path.</param>
    public bool ManageFilesFromPath(string directory)
    {
      // Defaults to true, so an empty folder returns true without opening any dialog.
      var result = true;
      try
      {
        // Cached so that DeleteFile can later remove entries from the same collection shown in the
        // dialog.
        _selectionCollection = ReadFilesFromPath(directory);
        if (_selectionCollection.Count > 0)
        {
          // Setup param elements
          var param = new SelectionSetupParam
          {
            Elements = _selectionCollection,
            Title = Phrase2String.GetString("AutomaticPlanProcess"),
            Info = Phrase2String.GetString("HandleAutomaticPlanProcessFiles"),
            FlashText = Phrase2String.GetString("HandleAutomaticPlanProcessFilesWaiting")
          };
          // Modal and blocking. The result is the operator's choice in the dialog.
          result = OpenDialog(param);
        }
      }
      catch (DirectoryNotFoundException directoryNotFoundException)
      {
        Loggers.GetLoggerFor(typeof(SelectionDialogService)).Error.Write(directoryNotFoundException.Message, directoryNotFoundException);
        ExceptionDialogService.ShowDialog(Phrase2String.GetString("TitleError"), Phrase2String.GetString("DirectoryNotFoundException"), directoryNotFoundException);
      }
      catch (SecurityException securityException)
      {
        Loggers.GetLoggerFor(typeof(SelectionDialogService)).Error.Write(securityException.Message, securityException);
        ExceptionDialogService.ShowDialog(Phrase2String.GetString("TitleError"), Phrase2String.GetString("SecurityException"), securityException);
      }
      catch (UnauthorizedAccessException unauthorizedAccessException)
      {
        Loggers.GetLoggerFor(typeof(SelectionDialogService)).Error.Write(unauthorizedAccessException.Message, unauthorizedAccessException);
        ExceptionDialogService.ShowDialog(Phrase2String.GetString("TitleError"), Phrase2String.GetString("UnauthorizedAccessException"), unauthorizedAccessException);
      }
      // After a caught failure, the result is still true unless the dialog had already returned.
      return result;
    }

    #region Methods...

    /// <summary>
    /// Shows the dialog
    /// </summary>
    /// <param name="param">The setup params</param>
    /// <param name="owner">The owner window</param>
    /// <returns>true, if dialog result is positive</returns>
    private bool ShowDialog(SelectionSetupParam param, Window owner)
    {
      // A new view model and window are built on every call. The reusable _dialog is not used
      // here.
      _viewModel = new SelectionDialogViewModel(param.Elements, param.Title, param.Info, param.FlashText);
      var dialog = new SelectionDialog(_viewModel)
      {
        Owner = FindOwner(owner)
      };
      // Wires the view model's close request to the window so the view model can end the modal
      // loop.
      _viewModel.CloseRequest += dialog.CloseWindow;      
      dialog.ShowDialog();

      // Read after ShowDialog returns, so it holds the state left when the window closed.
      return _viewModel.DialogResult;
    }

    /// <summary>
    /// Shows the window.
    /// </summary>
    /// <param name="param">The param.</param>
    /// <param name="owner">The owner.</param>
    /// <param name="show">if set to <c>true</c> [show].</param>
    /// <returns></returns>
    private bool ShowWindow(SelectionSetupParam param, Window owner, bool show)
    {
      // If the dialog already exists, then show if wanted
      if (_viewModel != null && _dialog != null)
      {
        // The window already exists, so param and owner are ignored. Only visibility can change
        // here.
        if (show)
          _dialog.Show();
        // No waiting here. This is the current DialogResult of the existing view model.
        return _viewModel.DialogResult;
      }
      _viewModel = new SelectionDialogViewModel(param.Elements, param.Title, param.Info, param.FlashText);
      _dialog = new SelectionDialog(_viewModel)
      {
        Owner = FindOwner(owner)
      };
      // Subscribed once, when the window is created, because the early return above skips this on
      // reuse.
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
      // An explicit owner always wins over any detection.
      if (defaultOwner != null)
        return defaultOwner;

      // When the owner is already visible, we have to overtake it as owner
      if (Application.Current.MainWindow.IsVisible)
      {
        // Prefers the active window, so a dialog opened from another dialog stays above it.
        // SingleOrDefault throws if more than one window reports IsActive. With none active, the
        // main window is used.
        return Application.Current.Windows.Cast<Window>().SingleOrDefault(x => x.IsActive) ?? Application.Current.MainWindow;
      }
      return null;
    }

    #endregion
  }
}
