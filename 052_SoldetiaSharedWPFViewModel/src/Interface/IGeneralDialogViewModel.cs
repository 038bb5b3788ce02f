using System;

namespace Soldetia.Shared.WPF.ViewModel.Interface
{
    /// <summary>
    /// View model of a GeneralDialog: the window shows Title and closes when CloseDialog is raised.
    /// </summary>
    public interface IGeneralDialogViewModel
    {
        string Title { get; set; }

        event EventHandler CloseDialog;
    }
}
