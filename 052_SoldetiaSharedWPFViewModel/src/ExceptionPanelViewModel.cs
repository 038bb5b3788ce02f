/*
 * Presents one exception to a view: its message, a caller-given description, and three commands.
 * Retry always raises Retry, copy puts the full exception text on the clipboard, and close raises
 * UseLocalDate only when CanUseLocal has been set to true.
 */
using System;
using Soldetia.Shared.Common;
using Soldetia.Shared.Interfaces.Clipboards;
using GalaSoft.MvvmLight.Command;

namespace Soldetia.Shared.WPF.ViewModel
{
    public class ExceptionPanelViewModel
    {
        private readonly Exception _exception;

        private readonly IClipboard _clipboard;

        /// <summary>
        /// exception and clipboard go through Assert.IfNull before anything is stored; description
        /// is stored as given, null included.
        /// </summary>
        public ExceptionPanelViewModel(string description, Exception exception, IClipboard clipboard)
        {
            Assert.IfNull(exception, "exception");
            Assert.IfNull(clipboard, "clipboard");

            Description = description;
            _exception = exception;
            _clipboard = clipboard;

            RetryCommand = new RelayCommand(OnRetry);
            this.CopyToClipboardCommand = new RelayCommand(CopyToClipboard);
            this.CloseExceptionCommand = new RelayCommand(OnUseLocalData);
        }

        public event EventHandler Retry;
        public event EventHandler UseLocalDate;

        /// <summary>
        /// Plain auto-property that raises no change notification; it starts false, and while it
        /// stays false CloseExceptionCommand does nothing.
        /// </summary>
        public bool CanUseLocal
        {
            get;
            set;
        }

        public string ExceptionMessage
        {
            get
            {
                return _exception.Message;
            }
        }

        public string Description
        {
            get;
            private set;
        }

        public RelayCommand RetryCommand
        {
            get;
            private set;
        }

        public RelayCommand CopyToClipboardCommand
        {
            get;
            private set;
        }

        public RelayCommand CloseExceptionCommand
        {
            get;
            private set;
        }

        private void OnRetry()
        {
            this.Retry.RaiseWith(this, new EventArgs());
        }

        private void CopyToClipboard()
        {
            // ToString on an Exception yields the type, message and stack trace plus any inner
            // exceptions, so the copied text holds more than ExceptionMessage shows.
            this._clipboard.SetText(_exception.ToString());
        }

        private void OnUseLocalData()
        {
            if (this.CanUseLocal)
            {
                this.UseLocalDate.RaiseWith(this, new EventArgs());
            }
        }
    }
}
