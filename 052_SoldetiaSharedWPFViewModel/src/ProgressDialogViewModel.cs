using System;
using System.ComponentModel.Composition;
using System.Windows.Input;
using Soldetia.Shared.Common;
using Soldetia.Shared.WPF.Lib.ViewModel;
using Soldetia.Shared.WPF.ViewModel.Interface;
using GalaSoft.MvvmLight.Command;

namespace Soldetia.Shared.WPF.ViewModel
{
    /// <summary>
    /// The progress dialog's view model, imported by the progress dialog service. CancelCommand
    /// raises Canceled; the service then closes the dialog.
    /// </summary>
    [Export(typeof(IProgressDialogViewModel))]
    public class ProgressDialogViewModel : BaseViewModel, IProgressDialogViewModel
    {
        private string _progressDisplayInformation;
        private bool _cancelButtonEnabled;

        public event EventHandler Canceled;

        public string ProgressDisplayInformation
        {
            get => _progressDisplayInformation;
            set => Set(() => ProgressDisplayInformation, ref _progressDisplayInformation, value);
        }

        public bool CancelButtonEnabled
        {
            get => _cancelButtonEnabled;
            set => Set(() => CancelButtonEnabled, ref _cancelButtonEnabled, value);
        }

        public ICommand CancelCommand => new RelayCommand(OnCancel);

        private void OnCancel()
        {
            Canceled.RaiseWith(this, EventArgs.Empty);
        }
    }
}
