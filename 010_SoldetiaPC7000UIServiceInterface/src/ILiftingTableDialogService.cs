namespace Soldetia.PC7000.UIService.Interface
{
    using System.Windows;

    /// <summary>
    /// Interface for displaying the dialog to set up the lifting table.
    /// </summary>
    public interface ILiftingTableDialogService
    {
        /// <summary>
        /// Open an LiftingTable Setup dialog.
        /// </summary>
        /// <param name="setupParam">
        /// The setup parameter of the LiftingTable dialog.
        /// </param>
        /// <param name="owner">
        /// (Optional) The owner window of the LiftingTable dialog.
        /// </param>
        /// <returns>
        /// True if there is a dialog result from a user interaction; false, otherwise.
        /// </returns>
        bool OpenDialog(LiftingTableParam setupParam, Window owner = null);
        /// <summary>
        /// CreateWindow and OpenWindow take the same parameter type as OpenDialog, so one
        /// LiftingTableParam instance can serve every way of opening the view.
        /// </summary>
        bool CreateWindow(LiftingTableParam setupParam, Window owner = null);
        bool OpenWindow(LiftingTableParam param, Window owner = null);
        /// <summary>
        /// Shows the window when true and hides it when false; it acts on a window created earlier.
        /// </summary>
        void ShowWindow(bool show);
    }
}
