namespace Soldetia.PC7000.UIService.Interface
{
    using System.Windows;

    /// <summary>
    /// Interface for displaying the dialog to indicate setup parameters for using Multifeed in "Individual" or "Sequence" mode.
    /// </summary>
    public interface IMultiFeedSelectionModeDialogService
    {
        /// <summary>
        /// Open an view to set up Multifeed in "Individual" or "Sequence" mode.
        /// </summary>
        /// <param name="setupParam">
        /// The setup parameter of the Multifeed dialog box.
        /// </param>
        /// <param name="owner">
        /// (Optional) The owner window of the Multifeed dialog.
        /// </param>
        /// <returns>
        /// True if there is a dialog result from a user interaction; false, otherwise.
        /// </returns>
        bool OpenDialog(MultiFeedParam setupParam, Window owner = null);
        /// <summary>
        /// CreateWindow and OpenWindow accept the same MultiFeedParam as OpenDialog, whose
        /// SelectionType starts at zero until the caller or the view changes it.
        /// </summary>
        bool CreateWindow(MultiFeedParam setupParam, Window owner = null);
        bool OpenWindow(MultiFeedParam param, Window owner = null);
        /// <summary>
        /// Shows the window when true and hides it when false; it acts on a window created earlier.
        /// </summary>
        void ShowWindow(bool show);
    }
}
