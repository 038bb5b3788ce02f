using System;

namespace Soldetia.Shared.WPF.Lib.Controls.Notifications
{
    /// <summary>
    /// Shows notifications (toasts) in a <see cref="NotificationArea"/>.
    /// </summary>
    public interface INotificationManager
    {
        /// <summary>
        /// Shows <paramref name="content"/> in the area named <paramref name="areaName"/> until
        /// <paramref name="expirationTime"/> has passed or it is clicked.
        /// </summary>
        /// <param name="content">A <see cref="NotificationContent"/> or any other content.</param>
        /// <param name="areaName">The name of the area; without a loaded area of that name the
        /// notification is shown in an overlay window.</param>
        /// <param name="expirationTime">How long it stays; null keeps it until it is clicked.</param>
        /// <param name="onClick">Called when the notification is clicked.</param>
        /// <param name="onClose">Called when it is closed, by time or by click.</param>
        void Show(object content, string areaName = "", TimeSpan? expirationTime = null, Action onClick = null,
            Action onClose = null);
    }
}
