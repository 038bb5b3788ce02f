namespace Soldetia.PC7000.UIService.Interface
{
    using System.Reflection;
    using System.Windows;

    /// <summary>
    /// Dialog interface for displaying an About dialog box.
    /// </summary>
    public interface IAboutDialogService
    {
        /// <summary>
        /// Open an About dialog box.
        /// </summary>
        /// <param name="assembly">
        /// The assembly containing the AssemblyInfo metadata.
        /// </param>
        /// <param name="owner">
        /// (Optional) The owner window of the dialog box.
        /// </param>
        /// <returns>
        /// True if there is a dialog result from a user interaction; false, otherwise.
        /// </returns>
        bool OpenDialog(Assembly assembly, Window owner = null);
    }
}
