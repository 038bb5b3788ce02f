/*
 * Code-behind for the notifications overlay window; construction only loads its XAML content.
 */
using System.Windows;

namespace Soldetia.Shared.WPF.Lib.Controls.Notifications
{
    public partial class NotificationsOverlayWindow : Window
    {
        public NotificationsOverlayWindow()
        {
            InitializeComponent();
        }

    }
}
