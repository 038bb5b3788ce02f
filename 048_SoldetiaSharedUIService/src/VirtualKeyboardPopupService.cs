/*
 * Starts, detects and closes the system on-screen keyboard process named by FileName. Detection
 * and closing look the process up by name. Starting launches it by that name, with WOW64
 * file-system redirection turned off for the calling thread around Process.Start. Any
 * Win32Exception from these calls is logged as fatal and, when an IExceptionDialogService can be
 * found, shown to the user instead of being rethrown.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Composition;
using Soldetia.Shared.Interfaces.Composition;
using Soldetia.Shared.UIService.Interface;
using Soldetia.Shared.WPF.Localization;

namespace Soldetia.Shared.UIService
{
    [Export(typeof(IVirtualKeyboardPopupService))]
    public class VirtualKeyboardPopupService : IVirtualKeyboardPopupService, IService
    {
        /// <summary>
        /// Used both as the executable to start and as the name to search for; process names carry
        /// no .exe suffix.
        /// </summary>
        private const string FileName = "osk";

        /// <summary>
        /// Lets a 32-bit process on 64-bit Windows resolve system-folder paths to the native folder
        /// instead of the redirected one. ptr receives the state that the revert call needs.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern Boolean Wow64DisableWow64FsRedirection(ref IntPtr ptr);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern Boolean Wow64RevertWow64FsRedirection(IntPtr ptr);

        private static string CreateDetailedErrorMessage(Exception exception)
        {
            // Walks down to the innermost exception. The result is that exception's message
            // followed by its ToString(): an outer "A" wrapping an inner "B" yields "B" plus the
            // inner exception's ToString().
            string result = exception.Message;
            while (exception.InnerException != null)
            {
                result = exception.InnerException.Message;
                exception = exception.InnerException;
            }
            result += exception.ToString();
            return result;
        }

        private static void ShowMessageException(Win32Exception e)
        {
            String detailedMessage = CreateDetailedErrorMessage(e);
            var logger = Loggers.GetLoggerFor(typeof(VirtualKeyboardPopupService));
            logger.Fatal.Write(detailedMessage, e);

            // If this lookup returns null, the error is only logged.
            var dialogService = ApplicationServices.GetService<IExceptionDialogService>();
            if (dialogService != null)
            {
                dialogService.ShowDialog(Phrase2String.GetString("TitleError"),
                    Phrase2String.GetString("MessageProcessUnhandledException"), e);
            }
        }

        public bool IsKeyboardOpen
        {
            get
            {
                try
                {
                    // True when at least one process with that name is running. A Win32Exception
                    // is reported and counts as not open.
                    return Process.GetProcessesByName(FileName).Any();
                }
                catch (Win32Exception e)
                {
                    ShowMessageException(e);
                    return false;
                }
            }
        }

        public void CloseKeyboard()
        {
            try
            {
                // Kills every matching process. A Win32Exception from one of them ends the loop,
                // so any remaining processes are left running.
                foreach (var p in Process.GetProcessesByName(FileName))
                {
                    p.Kill();
                }
            }
            catch (Win32Exception e)
            {
                ShowMessageException(e);
            }
        }
        public void ShowKeyboard()
        {
            try
            {
                IntPtr ptr = IntPtr.Zero;
                var process = new Process();

                process.StartInfo.FileName = FileName;
                process.StartInfo.Arguments = "";

                // Turned off immediately before Start so that only the launch resolves paths
                // without redirection.
                Wow64DisableWow64FsRedirection(ref ptr);
                try
                {
                    process.Start();
                }
                finally
                {
                    // Runs even if Start throws, so redirection is turned back on for this thread.
                    Wow64RevertWow64FsRedirection(ptr);
                }
            }
            catch (Win32Exception e)
            {
                ShowMessageException(e);
            }
        }
    }
}
