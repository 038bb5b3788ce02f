namespace Soldetia.PC7000.UIService.Interface
{
    using System.Collections.Generic;
    using System.Windows;

    /// <summary>
    /// Dialog interface for displaying a dialog of all cutting plan.
    /// </summary>
    public interface INewCuttingPlanDialogService
    {
        /// <summary>
        /// Open a new Cutting Plan dialog.
        /// </summary>
        /// <param name="owner">
        /// (Optional) The owner window of the Cutting Plan dialog.
        /// </param>
        IDictionary<int, string> OpenDialog(Window owner = null);
        /// <summary>
        /// Returns a dictionary keyed by int, like OpenDialog, for a new plan file inside the given
        /// directory.
        /// </summary>
        IDictionary<int, string> GetNameOfNewPlanFile(string directory, Window owner = null);
    }
}
