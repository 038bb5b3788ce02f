namespace Soldetia.Shared.WPF.Lib.Controls.Notifications
{
    /// <summary>
    /// The title and message of a notification shown by <see cref="NotificationManager"/>.
    /// </summary>
    public class NotificationContent
    {
        public string Title { get; set; }

        public string Message { get; set; }

        public NotificationType Type { get; set; }
    }
}
