namespace Soldetia.PC7000.UIService.Interface
{
    using System.Windows;

    /// <summary>
    /// Interface for displaying the dialog to give all information for the vacuum plate feeder.
    /// </summary>
    public interface IVacuumFeedDialogService
    {
        /// <summary>
        /// Open an view for vacuum plate feeder.
        /// </summary>
        /// <param name="setupParam">
        /// The setup parameter of the Vacuum dialog box.
        /// </param>
        /// <param name="owner">
        /// (Optional) The owner window of the Vacuum dialog.
        /// </param>
        /// <returns>
        /// True if there is a dialog result from a user interaction; false, otherwise.
        /// </returns>
        bool OpenDialog(VacuumFeedParam setupParam, Window owner = null);
        /// <summary>
        /// CreateWindow and OpenWindow take the same VacuumFeedParam as OpenDialog, which starts
        /// with the vacuum rack feed type and one plate.
        /// </summary>
        bool CreateWindow(VacuumFeedParam setupParam, Window owner = null);
        bool OpenWindow(VacuumFeedParam param, Window owner = null);
        /// <summary>
        /// Shows the window when true and hides it when false; it acts on a window created earlier.
        /// </summary>
        void ShowWindow(bool show);
    }
}
