/*
 * Window that displays an AboutDialogViewModel. The view model becomes the data context before
 * InitializeComponent. The public constructor also sets an owner window. CloseWindow closes the
 * window when a close request arrives.
 */
using System.Windows;
using System.Windows.Controls;
using Soldetia.PC7000.WPF.Dialogs.ViewModel;
using Soldetia.Shared.WPF.Lib.ViewModel;

namespace Soldetia.PC7000.WPF.Dialogs.Dialogs
{
    /// <summary>
    /// Interaction logic for AboutDialog.xaml
    /// </summary>
    public partial class AboutDialog : Window
    {
        protected AboutDialog(AboutDialogViewModel vm)
        {
            DataContext = vm;

            InitializeComponent();
         }
        public AboutDialog(AboutDialogViewModel vm, Window parent)
            : this(vm)
        {
            Owner = parent;
        }
        public void CloseWindow(object sender, CloseRequestEventArgs e)
        {
            Close();
        }
    }
}
