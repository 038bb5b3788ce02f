using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;

namespace Soldetia.Shared.WPF.Lib.Controls.Notifications
{
    /// <summary>
    /// Shows notifications in the loaded <see cref="NotificationArea"/> of the given name. Without
    /// one, they go to an area in a transparent <see cref="NotificationsOverlayWindow"/> over the
    /// work area of the screen.
    /// </summary>
    public class NotificationManager : INotificationManager
    {
        private readonly Dispatcher _dispatcher;
        private NotificationArea _overlayArea;

        /// <param name="dispatcher">The UI thread's dispatcher; null takes the application's.</param>
        public NotificationManager(Dispatcher dispatcher)
        {
            _dispatcher = dispatcher ?? Application.Current?.Dispatcher ?? Dispatcher.CurrentDispatcher;
        }

        public void Show(object content, string areaName = "", TimeSpan? expirationTime = null, Action onClick = null,
            Action onClose = null)
        {
            // Areas are UI elements, so the work is moved to their thread when called from another.
            if (!_dispatcher.CheckAccess())
            {
                _dispatcher.BeginInvoke(new Action(() => Show(content, areaName, expirationTime, onClick, onClose)));
                return;
            }

            var area = NotificationArea.LoadedAreas.LastOrDefault(a => a.Name == areaName) ?? GetOverlayArea();
            area.Show(content, expirationTime, onClick, onClose);
        }

        private NotificationArea GetOverlayArea()
        {
            if (_overlayArea != null)
            {
                return _overlayArea;
            }

            var workArea = SystemParameters.WorkArea;
            var window = new NotificationsOverlayWindow
            {
                WindowStyle = WindowStyle.None,
                AllowsTransparency = true,
                Background = Brushes.Transparent,
                ShowInTaskbar = false,
                ShowActivated = false,
                Topmost = true,
                Left = workArea.Left,
                Top = workArea.Top,
                Width = workArea.Width,
                Height = workArea.Height
            };
            // Owned by the main window, the overlay closes with it.
            var mainWindow = Application.Current?.MainWindow;
            if (mainWindow != null && mainWindow.IsLoaded)
            {
                window.Owner = mainWindow;
            }
            window.Closed += (sender, e) => _overlayArea = null;

            _overlayArea = new NotificationArea();
            window.Content = _overlayArea;
            window.Show();
            return _overlayArea;
        }
    }
}
