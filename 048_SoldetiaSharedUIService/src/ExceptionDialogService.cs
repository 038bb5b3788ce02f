/*
 * Shows error dialogs built on GeneralDialog with an ExceptionServiceDialogViewModel. The view
 * model is given the title, the description, the exception text and the imported Clipboard. The
 * two ShowDialog overloads only display a dialog with a localized OK button. The communication
 * variants also show a retry button and report whether it was clicked, using OK or Cancel as the
 * close caption. Every path runs through Marshal.ToUiThread and ends in the static
 * ShowExceptionDialog, which sizes the window by message length and picks an owner before
 * blocking.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using Soldetia.Shared.Common;
using Soldetia.Shared.Interfaces.Composition;
using Soldetia.Shared.Interfaces.Clipboards;
using Soldetia.Shared.Interfaces.Marshal;
using Soldetia.Shared.UIService.Interface;
using Soldetia.Shared.WPF.Controls.Dialogs;
using Soldetia.Shared.WPF.Localization;
using Soldetia.Shared.WPF.ViewModel;
using Soldetia.Shared.WPF.ViewModel.Interface;

namespace Soldetia.Shared.UIService
{
    [Export(typeof(IExceptionDialogService))]
    public class ExceptionDialogService : IExceptionDialogService, IService
    {
        [Import]
        public IMarshal Marshal { get; set; }

        [Import]
        public IClipboard Clipboard { get; set; }

        /// <summary>
        /// Only exception.Message reaches the view model and the width rule; the stack trace and
        /// inner exceptions are not passed on.
        /// </summary>
        public void ShowDialog(string title, string description, Exception exception)
        {
            Marshal.ToUiThread(() =>
            {
                var viewModel = new ExceptionServiceDialogViewModel(title, description, exception.Message, Clipboard)
                {
                    CloseButtonText = Phrase2String.GetString("ButtonOK")
                };
                ShowExceptionDialog(exception, viewModel);
            });
        }

        /// <summary>
        /// Overload for an error already held as text. The same string is shown and is measured for
        /// the width rule.
        /// </summary>
        public void ShowDialog(string title, string description, string exception)
        {
            Marshal.ToUiThread(() =>
            {
                var viewModel =
                    new ExceptionServiceDialogViewModel(title, description, exception, Clipboard)
                    {
                        CloseButtonText = Phrase2String.GetString("ButtonOK")
                    };
                ShowExceptionDialog(exception, viewModel);
            });
        }

        /// <summary>
        /// The close caption is OK. Returns Retry if the retry button was pressed before the dialog
        /// closed, otherwise Close.
        /// </summary>
        public ExceptionDialogResult ShowCommunicationExceptionDialog(string title, string description, Exception exception)
        {
            return ShowCommunicationExceptionDialog(Phrase2String.GetString("ButtonOK"), title, description, exception);
        }

        /// <summary>
        /// Same dialog as the OK variant, except the close button reads Cancel.
        /// </summary>
        public ExceptionDialogResult ShowCancelableCommunicationExceptionDialog(string title, string description, Exception exception)
        {
            return ShowCommunicationExceptionDialog(Phrase2String.GetString("ButtonCancel"), title, description, exception);
        }

        private ExceptionDialogResult ShowCommunicationExceptionDialog(string closeButtonText, string title, string description, Exception exception)
        {
            return Marshal.ToUiThread(() =>
            {
                // Starts as Close, and the handler below switches it to Retry. The captured
                // variable is read only after ShowExceptionDialog returns, so it reflects any
                // retry press made while the dialog was open.
                var dialogResult = ExceptionDialogResult.Close;
                var viewModel = new ExceptionServiceDialogViewModel(title, description, exception.Message, Clipboard)
                                    {
                                        CloseButtonText = closeButtonText,
                                        IsRetryButtonVisible = true
                                    };
                viewModel.RetryButtonClicked += (sender, e) =>
                                                    {
                                                        dialogResult = ExceptionDialogResult.Retry;
                                                    };
                ShowExceptionDialog(exception, viewModel);
                return dialogResult;
            });
        }

        private static void ShowExceptionDialog(Exception exception, IGeneralDialogViewModel viewModel)
        {
            ShowExceptionDialog(exception.Message, viewModel);
        }

        private static void ShowExceptionDialog(string exception, IGeneralDialogViewModel viewModel)
        {
            var dialog = new GeneralDialog(viewModel)
                             {
                                 ShowInTaskbar = true,
                                 ResizeMode = ResizeMode.NoResize,
                                 MaxWidth = exception.Length < 2000 ? 600D : 1024D,
                             };

            // When the main window is hidden the dialog gets no owner. With ShowInTaskbar true it
            // still appears in the taskbar.
            if (Application.Current.MainWindow.IsVisible)
            {
                dialog.Owner = Application.Current.Windows.Cast<Window>().SingleOrDefault(x => x.IsActive) ?? Application.Current.MainWindow;
            }

            dialog.ShowDialog();
        }
    }
}
