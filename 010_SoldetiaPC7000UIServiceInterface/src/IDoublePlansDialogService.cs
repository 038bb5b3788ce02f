namespace Soldetia.PC7000.UIService.Interface
{
    using System.Windows;

    /// <summary>
    /// Dialog interface for displaying a dialog about double plans.
    /// </summary>
    public interface IDoublePlansDialogService
    {
        /// <summary>
        /// Open a Double Plans dialog.
        /// </summary>
        /// <param name="setupParam">
        /// The setup parameter of the Double Plans dialog box.
        /// </param>
        /// <param name="owner">
        /// (Optional) The owner window of the dialog box.
        /// </param>
        int OpenDialog(DoublePlansDialogParam setupParam, Window owner = null);
        /// <summary>
        /// Unlike OpenDialog, these members return an int rather than a bool; the meaning of the
        /// value is set by the implementation.
        /// </summary>
        int CreateWindow(DoublePlansDialogParam setupParam, Window owner = null);
        int OpenWindow(DoublePlansDialogParam param, Window owner = null);
        /// <summary>
        /// Shows or hides a window created earlier through CreateWindow or OpenWindow.
        /// </summary>
        void ShowWindow(bool show);
    }
}
