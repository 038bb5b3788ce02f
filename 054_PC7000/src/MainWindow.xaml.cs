using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.Messaging;

namespace PC7000
{
    /// <summary>
    /// Navigation bar, page header, current page, quick-launch, quick-view and status bar, each
    /// bound to its view model on the locator.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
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
