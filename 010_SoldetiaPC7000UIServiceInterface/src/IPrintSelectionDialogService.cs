namespace Soldetia.PC7000.UIService.Interface
{
    using System.Windows;

    /// <summary>
    /// Dialog interface for Print Selection.
    /// </summary>
    public interface IPrintSelectionDialogService
    {
        /// <summary>
        /// Open a view to select elements to be printed.
        /// </summary>
        /// <param name="setupParam">
        /// The setup parameter of the PrintSelection dialog box.
        /// </param>
        /// <param name="owner">
        /// (Optional) The owner window of the dialog box.
        /// </param>
        /// <returns>
        /// True if there is a dialog result from a user interaction; false, otherwise.
        /// </returns>
        bool OpenDialog(PrintSelectionParam setupParam, Window owner = null);
    }
}
