/*
 * Asks listeners through the default messenger whether to shut down and, unless any of them
 * vetoes, announces the shutdown and ends the application.
 */
using System.Windows;
using GalaSoft.MvvmLight.Messaging;

namespace Soldetia.Shared.WPF.Lib
{
    /// <summary>
    /// ShutdownService
    /// </summary>
    public static class ShutdownService
    {
        /// <summary>
        /// RequestShutdown
        /// </summary>
        /// <param name="sender"></param>
        public static void RequestShutdown(object sender = null)
        {
            bool shouldAbortShutdown = false;

            // Each recipient may call back with true; because of the |=, one true aborts and later
            // false answers cannot undo it, and with no recipients the shutdown proceeds.
            Messenger.Default.Send(
                new NotificationMessageAction<bool>(
                    "ConfirmShutdown",
                    (shouldAbort) => { shouldAbortShutdown |= shouldAbort; }));

            if (!shouldAbortShutdown)
            {
                Messenger.Default.Send(new NotificationMessage(sender, "NotifyShutdown"));
                Application.Current.Shutdown();
            }
        }
    }
}
