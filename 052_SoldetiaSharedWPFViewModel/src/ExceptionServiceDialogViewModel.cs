/*
 * Drives an exception dialog built on GeneralDialogViewModel: it shows a title, a description and
 * a message string, copies that message to the clipboard, and can offer a retry button that starts
 * hidden. Close and retry both go through the base Close, which raises CloseDialog; retry then
 * also raises RetryButtonClicked.
 */
using System;
using System.Windows;
using Soldetia.Shared.Common;
using Soldetia.Shared.Interfaces.Clipboards;
using GalaSoft.MvvmLight.Command;

namespace Soldetia.Shared.WPF.ViewModel
{
    public sealed class ExceptionServiceDialogViewModel : GeneralDialogViewModel
    {
        private readonly string _exceptionMessage;

        private readonly IClipboard _clipboard;

        private bool _isRetryButtonVisible;

        /// <summary>
        /// Only clipboard goes through Assert.IfNull; title, description and the message string are
        /// stored as given.
        /// </summary>
        public ExceptionServiceDialogViewModel(string title, string description, string exceptionMessage, IClipboard clipboard)
        {
            Assert.IfNull(clipboard, "clipboard");

            Title = title;
            this.Description = description;
            this._exceptionMessage = exceptionMessage;
            this._clipboard = clipboard;
            this._isRetryButtonVisible = false;

            this.CloseCommand = new RelayCommand(this.Close);
            this.CopyToClipboardCommand = new RelayCommand(this.CopyToClipboard);
            this.RetryCommand = new RelayCommand(this.Retry);
        }

        public event EventHandler RetryButtonClicked;

        /// <summary>
        /// This is the one setter here that calls OnPropertyChanged, so it is the one property a
        /// view learns about after construction; Description and CloseButtonText change silently.
        /// </summary>
        public bool IsRetryButtonVisible
        {
            get
            {
                return this._isRetryButtonVisible;
            }

            set
            {
                this._isRetryButtonVisible = value;
                OnPropertyChanged("IsRetryButtonVisible");
            }
        }

        public string ExceptionMessage
        {
            get
            {
                return _exceptionMessage;
            }
        }

        public string CloseButtonText
        {
            get;
            set;
        }

        public string Description
        {
            get;
            set;
        }

        public RelayCommand CloseCommand
        {
            get;
            private set;
        }

        public RelayCommand CopyToClipboardCommand
        {
            get;
            private set;
        }

        public RelayCommand RetryCommand
        {
            get;
            private set;
        }

        private void CopyToClipboard()
        {
            this._clipboard.SetText(ExceptionMessage);
        }

        private void Retry()
        {
            // Close runs first, so handlers of RetryButtonClicked run after the dialog has already
            // asked to close; because Close is virtual, an override changes what happens before
            // the event.
            this.Close();

            this.RetryButtonClicked.RaiseWith(this, EventArgs.Empty);
        }
    }
}
