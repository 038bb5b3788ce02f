namespace Soldetia.Shared.WPF.Lib.Controls.Notifications
{
    /// <summary>
    /// The kind of a notification; it sets the colour it is shown in.
    /// </summary>
    public enum NotificationType
    {
        Notification,
        Error
    }
}
