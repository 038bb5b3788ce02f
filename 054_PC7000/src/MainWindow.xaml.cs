using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.Messaging;
using Soldetia.Shared.WPF.Lib;

namespace PC7000
{
    /// <summary>
    /// Navigation bar, page header, current page, quick-launch, quick-view and status bar, each
    /// bound to its view model on the locator.
    /// </summary>
    public partial class MainWindow : Window
    {
        private bool _shutdown;

        public MainWindow()
        {
            InitializeComponent();
            Messenger.Default.Register<NotificationMessage>(this, msg => _shutdown |= msg.Notification == "NotifyShutdown");
        }

        /// <summary>
        /// X and Alt+F4 take the Shutdown button's way (the page confirms, the settings are saved);
        /// the closing of a confirmed shutdown goes through.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            if (!_shutdown)
            {
                e.Cancel = true;
                ShutdownService.RequestShutdown(this);
            }
        }

        /// <summary>
        /// The pages' hot keys arrive over the messenger.
        /// </summary>
        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            Messenger.Default.Send(e);
        }
    }
}
