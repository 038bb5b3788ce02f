/*
 * Lets the user pick a plan type (main, cross-head or along-head) and a target ".may" file, then
 * hands both back through DialogResult. MEF imports supply the file dialog and file info services
 * once ComposeParts runs in InitializeProperties. OK only closes the dialog when a path has been
 * chosen. The window title shows the current file name and a " *" marker when Modified is set.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Input;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Composition;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.UIService.Interface;
using Soldetia.Shared.WPF.Lib.ViewModel;
using Soldetia.Shared.WPF.Localization;
using GalaSoft.MvvmLight.CommandWpf;
using IFileInfoProvider = Soldetia.Shared.Interfaces.IO.IFileInfoProvider;

namespace Soldetia.PC7000.WPF.Dialogs.ViewModel;

public class NewCuttingPlanDialogViewModel : BaseViewModel
{
    /// <summary>
    /// Public name key, kept beside the dialog's private filter resource key.
    /// </summary>
    public const string OriginalPlanProcessPath = "PlanProcessOriginalPath";
    
    private const string PlanProcessFileFilter = "PlanProcessFileFilter";
    private const string PlanProcessFileExtension = "may";

    private string _filePathName;
    private string _buttonText;

    private PlanType _selectionType = PlanType.Main;

    #region Imported Attributes

    /// <summary>
    /// These imports stay null until ApplicationServices.ComposeParts(this) runs.
    /// </summary>
    [Import]
    private IFileDialogService FileDialogService { get; set; }

    [Import]
    private IFileInfoProvider FileInfoProvider { get; set; }

    #endregion

    public NewCuttingPlanDialogViewModel()
    {
        ButtonText = Phrase2String.GetString("ButtonOK");
        // Filled by OK with a single entry: the plan type as an int key and the chosen path as its
        // value.
        DialogResult = new Dictionary<int, string>();
        // SetPageTitle reads FileInfoProvider, so the imports must already be composed at this
        // point.
        SetPageTitle();
    }

    public IDictionary<int, string> DialogResult { get; set; }
    public PlanType SelectionType
    {
        get => _selectionType;
        set
        {
            // Raises a change notification even when the value is unchanged.
            _selectionType = value;
            OnPropertyChanged("SelectionType");
        }
    }
    public string FilePathName
    {
        get => _filePathName;
        set => Set(() => FilePathName, ref _filePathName, value);
    }
    public string ButtonText
    {
        get => _buttonText;
        set => Set(() => ButtonText, ref _buttonText, value);
    }

    public bool Modified { get; set; }

    public ICommand CommandButtonOk { get; set; }
    public ICommand SelectNewPlanProcessFilePathName { get; set; }
    public ICommand CommandSelectMainPlan { get; set; }
    public ICommand CommandSelectCrossHeadPlan { get; set; }
    public ICommand CommandSelectAlongHeadPlan { get; set; }

    public enum PlanType
    {
        /// <summary>
        /// Underlying values are None 0, Main 1, CrossHead 2 and AlineHead 3, so picking CrossHead
        /// stores key 2 in DialogResult.
        /// </summary>
        None,
        Main,
        CrossHead,
        AlineHead,
    }

    protected override void InitializeProperties()
    {
        base.InitializeProperties();
        ApplicationServices.ComposeParts(this);
    }

    protected override void InitializeCommands()
    {
        base.InitializeCommands();
        
        CommandSelectMainPlan = new RelayCommand(OnSelectMainPlan, () => true);
        CommandSelectCrossHeadPlan = new RelayCommand(OnSelectCrossHeadPlan, () => true);
        CommandSelectAlongHeadPlan = new RelayCommand(OnSelectAlongHeadPlan, () => true);
        CommandButtonOk = new RelayCommand(OnCommandButtonOk, () => true);
        SelectNewPlanProcessFilePathName =new RelayCommand(OnSelectNewPlanProcessFilePathName, () => true);
    }

    private void OnSelectMainPlan()
    {
        SelectionType = PlanType.Main;
    }

    private void OnSelectCrossHeadPlan()
    {
        SelectionType = PlanType.CrossHead;
    }

    private void OnSelectAlongHeadPlan()
    {
        SelectionType = PlanType.AlineHead;
    }

    private void OnCommandButtonOk()
    {
        // Without a path the dialog stays open and DialogResult stays empty.
        if (_filePathName.IsNullOrEmpty()) return;
        DialogResult.Add((int)SelectionType ,_filePathName);
        OnWindowClose();
    }

    private void OnSelectNewPlanProcessFilePathName()
    {
        if (FileDialogService != null)
        {
            // The starting folder comes from whoever answers this notification message. A
            // cancelled save dialog returns empty, which keeps the previous FilePathName.
            var defaultFolder = SendNotificationMessageAction<string>("GetPlanProcessFileOriginalFolder");
            var filePath = FileDialogService.GetNameOfFileToSave(Phrase2String.GetString(PlanProcessFileFilter), 
                defaultFolder, "newPlanFile", ".may");
            
            if (string.IsNullOrEmpty(filePath))
            {
                return;
            }

            FilePathName = filePath;
        }
    }

    protected bool OnCanClose()
    {
        // An unmodified dialog may always close. A modified one asks Yes, No or Cancel.
        if (Modified)
        {
            var messageBoxService = ApplicationServices.GetService<IMessageBoxService>();
            // Without a message box service the close is refused.
            if (messageBoxService == null)
                return false;
            var result = messageBoxService.ShowMessageDialog(new MessageDialogInfo
            {
                Title = Phrase2String.GetString("SaveModifiedTitle"),
                Text = Phrase2String.GetString("SaveModifiedDetail"),
                Icon = MessageBoxImage.Exclamation,
                AcceptButton = Phrase2String.GetString("ButtonYes"),
                DeclineButton = Phrase2String.GetString("ButtonNo"),
                CancelButton = Phrase2String.GetString("ButtonCancel"),
                DefaultResult = MessageDialogResult.Cancel
            });

            switch (result)
            {
                // Yes and No both allow closing, while Cancel and any other result keep the dialog
                // open.
                case MessageDialogResult.Accept:
                    return true;
                case MessageDialogResult.Cancel:
                    return false;
                case MessageDialogResult.Decline:
                    return true;
                default:
                    return false;
            }
        }

        return true;
    }

    protected void SetPageTitle()
    {
        var filePath = FileInfoProvider.Exists ? FileInfoProvider.Name : null;
        var pageTitle = Phrase2String.GetString("NewCuttingPlanDialog");
        var tabModified = Modified ? " *" : "";
        // For example, with file name "plan.may" and Modified set, this gives "<title> - [plan.may
        // *]". With no existing file it gives "<title> *".
        Title = $"{pageTitle}" + (!string.IsNullOrEmpty(filePath) ? $" - [{filePath}{tabModified}]" : tabModified);
    }
}
