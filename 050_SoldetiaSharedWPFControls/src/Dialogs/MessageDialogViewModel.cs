using System.Windows;
using System.Windows.Input;
using Soldetia.Shared.Common;
using Soldetia.Shared.Interfaces.Keyboard;
using Soldetia.Shared.WPF.Lib.ViewModel;
using GalaSoft.MvvmLight.Command;

namespace Soldetia.Shared.WPF.Controls.Dialogs
{
    /// <summary>
    /// The message dialog: title, text, icon and up to three buttons (accept, decline, cancel); a
    /// button shows only when its text is set. DialogResult tells which button closed the dialog,
    /// None when it was closed otherwise. DefaultResult names the button Enter presses.
    /// </summary>
    public class MessageDialogViewModel : BaseViewModel
    {
        private readonly MessageDialogInfo _info;

        public MessageDialogViewModel(MessageDialogInfo info, IKeyboard keyboard)
        {
            Assert.IfNull(info, nameof(info));

            _info = info;
            Title = info.Title;
        }

        public string Text => _info.Text;

        public MessageBoxImage Icon => _info.Icon;

        public string AcceptButton => _info.AcceptButton;

        public string DeclineButton => _info.DeclineButton;

        public string CancelButton => _info.CancelButton;

        public bool AcceptIsDefault => _info.DefaultResult == MessageDialogResult.Accept;

        public bool DeclineIsDefault => _info.DefaultResult == MessageDialogResult.Decline;

        public bool CancelIsDefault => _info.DefaultResult == MessageDialogResult.Cancel;

        public MessageDialogResult DialogResult { get; private set; }

        public ICommand AcceptCommand => new RelayCommand(() => CloseWith(MessageDialogResult.Accept));

        public ICommand DeclineCommand => new RelayCommand(() => CloseWith(MessageDialogResult.Decline));

        public ICommand CancelCommand => new RelayCommand(() => CloseWith(MessageDialogResult.Cancel));

        private void CloseWith(MessageDialogResult result)
        {
            DialogResult = result;
            OnWindowClose();
        }
    }
}
