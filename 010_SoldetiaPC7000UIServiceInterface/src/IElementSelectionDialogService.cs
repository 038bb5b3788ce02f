namespace Soldetia.PC7000.UIService.Interface
{
    using System.Windows;

    /// <summary>
    /// Dialog interface for Element Selection.
    /// </summary>
    public interface IElementSelectionDialogService
    {
        /// <summary>
        /// Open a ElementSelection dialog.
        /// </summary>
        /// <param name="setupParam">
        /// The setup parameter of the ElementSelection dialog box.
        /// </param>
        /// <param name="owner">
        /// (Optional) The owner window of the dialog box.
        /// </param>
        /// <returns>
        /// True if there is a dialog result from a user interaction; false, otherwise.
        /// </returns>
        bool OpenDialog(ElementSelectionSetupParam setupParam, Window owner = null);
    }
}
