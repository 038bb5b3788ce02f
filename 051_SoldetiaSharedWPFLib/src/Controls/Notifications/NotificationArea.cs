/*
 * Hosts notifications as a stack of coloured boxes, aligned right and bottom in its parent, and
 * keeps itself in a static list while loaded so the manager can find it by name. Show builds a box
 * for the content and adds it to Items. The box is removed on a left click or, when an expiration
 * time is given, when a DispatcherTimer ticks. Both paths go through one local Close function,
 * whose flag makes the removal and onClose happen once.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace Soldetia.Shared.WPF.Lib.Controls.Notifications
{
    /// <summary>
    /// The place in a view where notifications appear, stacked in its lower right corner. A
    /// <see cref="NotificationManager"/> finds it by its Name while it is loaded.
    /// </summary>
    public class NotificationArea : ItemsControl
    {
        /// <summary>
        /// The areas loaded at present, in the order they were loaded.
        /// </summary>
        internal static readonly List<NotificationArea> LoadedAreas = new List<NotificationArea>();

        public NotificationArea()
        {
            HorizontalAlignment = HorizontalAlignment.Right;
            VerticalAlignment = VerticalAlignment.Bottom;
            MaxWidth = 400;
            Focusable = false;
            // Each Loaded adds one entry and each Unloaded removes one, so an area that is
            // reloaded is listed again.
            Loaded += (sender, e) => LoadedAreas.Add(this);
            Unloaded += (sender, e) => LoadedAreas.Remove(this);
        }

        /// <summary>
        /// Adds a notification; it is removed after <paramref name="expirationTime"/> or when it is
        /// clicked, and <paramref name="onClose"/> is called once either way.
        /// </summary>
        internal void Show(object content, TimeSpan? expirationTime, Action onClick, Action onClose)
        {
            var notification = CreateNotification(content);
            DispatcherTimer timer = null;
            // Shared by the click handler and the timer callback; the first call to Close sets it,
            // so a click just before the tick does not remove the box or call onClose a second
            // time.
            var closed = false;

            void Close()
            {
                if (closed)
                {
                    return;
                }
                closed = true;
                // A DispatcherTimer keeps ticking until stopped, so it is stopped here; it is null
                // when no expiration time was given.
                timer?.Stop();
                Items.Remove(notification);
                onClose?.Invoke();
            }

            notification.MouseLeftButtonUp += (sender, e) =>
            {
                // Marked handled so the click does not bubble to the elements around the area.
                e.Handled = true;
                onClick?.Invoke();
                Close();
            };

            Items.Add(notification);

            if (expirationTime.HasValue)
            {
                // This constructor starts the timer at once, and Close stops it on the first tick.
                // For example, five seconds removes the box five seconds after Show unless it is
                // clicked first.
                timer = new DispatcherTimer(expirationTime.Value, DispatcherPriority.Normal, (sender, e) => Close(), Dispatcher);
            }
        }

        private static Border CreateNotification(object content)
        {
            var border = new Border
            {
                Margin = new Thickness(8),
                Padding = new Thickness(12, 8, 12, 8),
                CornerRadius = new CornerRadius(4),
                Cursor = Cursors.Hand
            };

            if (content is NotificationContent notificationContent)
            {
                // Error gets Firebrick; every other type, Notification included, gets SteelBlue.
                border.Background = notificationContent.Type == NotificationType.Error ? Brushes.Firebrick : Brushes.SteelBlue;
                var panel = new StackPanel();
                panel.Children.Add(new TextBlock
                {
                    Text = notificationContent.Title,
                    FontWeight = FontWeights.Bold,
                    Foreground = Brushes.White,
                    TextWrapping = TextWrapping.Wrap
                });
                panel.Children.Add(new TextBlock
                {
                    Text = notificationContent.Message,
                    Foreground = Brushes.White,
                    TextWrapping = TextWrapping.Wrap
                });
                border.Child = panel;
            }
            else
            {
                // Content that is not a NotificationContent is shown through a ContentPresenter on
                // the system info colour.
                border.Background = SystemColors.InfoBrush;
                border.Child = new ContentPresenter { Content = content };
            }

            return border;
        }
    }
}
