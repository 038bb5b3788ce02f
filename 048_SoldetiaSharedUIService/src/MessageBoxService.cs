/*
 * Shows either a standard WPF MessageBox or the custom MessageDialog, in both cases inside
 * Marshal.ToUiThread after asserting that info is not null. The owner comes from FindOwner, which
 * prefers info.Owner, then an active application window, then a visible main window.
 * ShowMessageDialog also hands the imported Keyboard to the dialog's view model and returns its
 * DialogResult after the modal window closes.
 */
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using Soldetia.Shared.Common;
using Soldetia.Shared.Interfaces.Keyboard;
using Soldetia.Shared.Interfaces.Composition;
using Soldetia.Shared.Interfaces.Marshal;
using Soldetia.Shared.UIService.Interface;
using Soldetia.Shared.WPF.Controls.Dialogs;
using Soldetia.Shared.WPF.ViewModel;

namespace Soldetia.Shared.UIService
{
    [Export(typeof(IMessageBoxService))]
    public class MessageBoxService : IMessageBoxService, IService
    {
        [Import]
        public IMarshal Marshal { get; set; }

        [Import]
        public IKeyboard Keyboard { get; set; }

        public MessageBoxResult ShowMessageBox(MessageBoxInfo info)
        {
            // Checked on the calling thread, before anything is marshalled.
            Assert.IfNull(info, "info");
            return Marshal.ToUiThread(() =>
            {
                Window owner = FindOwner(info.Owner);

                // UseDefaultOwner selects the ownerless overload even when an owner was found, and
                // a null owner falls back to that overload too.
                return info.UseDefaultOwner || owner == null
                    ? MessageBox.Show(info.Text, info.Title, info.Buttons, info.Icon, info.DefaultResult)
                    : MessageBox.Show(owner, info.Text, info.Title, info.Buttons, info.Icon, info.DefaultResult);
            });
        }

        public MessageDialogResult ShowMessageDialog(MessageDialogInfo info)
        {
            Assert.IfNull(info, "info");
            return Marshal.ToUiThread(() =>
            {
                Window owner = FindOwner(info.Owner);

                MessageDialogViewModel viewModel = new MessageDialogViewModel(info, Keyboard);
                // Owner may be null here, in which case the window is shown without an owner.
                Window dlgWindow = new MessageDialog(viewModel)
                                       {
                                           ShowInTaskbar = false,
                                           Owner = owner
                                       };
                dlgWindow.ShowDialog();
                return viewModel.DialogResult;
            });
        }

        private static Window FindOwner(Window defaultOwner)
        {
            if (defaultOwner != null)
            {
                return defaultOwner;
            }

            // MainWindow is checked for null first, so FindOwner returns null when no main window
            // exists.
            if (Application.Current.MainWindow != null && Application.Current.MainWindow.IsVisible)
            {
                return Application.Current.Windows.Cast<Window>().SingleOrDefault(x => x.IsActive) ??
                       Application.Current.MainWindow;
            }
            return null;
        }
    }
}
