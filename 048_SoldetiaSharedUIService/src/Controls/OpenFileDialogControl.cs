using System.Windows.Forms;

namespace Soldetia.Shared.Controls
{
    /// <summary>
    /// Hidden Windows Forms control that goes with a file dialog while it is shown: it carries the
    /// folder the dialog opens in. Dispose it once the dialog has returned.
    /// </summary>
    public class OpenFileDialogControl : Control
    {
        public string FileDlgInitialDirectory { get; set; }
    }

    public static class FileDialogControlExtensions
    {
        /// <summary>
        /// Shows the dialog modally, over the given owner or, without one, over the active window.
        /// A dialog without an initial folder opens in the control's folder.
        /// </summary>
        public static DialogResult ShowDialog(this FileDialog dialog, OpenFileDialogControl control, IWin32Window owner)
        {
            if (string.IsNullOrEmpty(dialog.InitialDirectory))
            {
                dialog.InitialDirectory = control.FileDlgInitialDirectory;
            }

            return owner == null ? dialog.ShowDialog() : dialog.ShowDialog(owner);
        }
    }
}
