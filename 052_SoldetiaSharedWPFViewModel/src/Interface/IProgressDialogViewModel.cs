using System;

namespace Soldetia.Shared.WPF.ViewModel.Interface
{
    /// <summary>
    /// View model of the ProgressDialog: the text shown, whether cancel can be pressed, and the
    /// event raised when it is.
    /// </summary>
    public interface IProgressDialogViewModel
    {
        string ProgressDisplayInformation { get; set; }

        bool CancelButtonEnabled { get; set; }

        event EventHandler Canceled;
    }
}
