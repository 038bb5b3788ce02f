namespace Soldetia.PC7000.UIService.Interface
{
    using System.Windows;

    /// <summary>
    /// Dialog interface for displaying the scan control dialog.
    /// </summary>
    public interface IScannerDialogService
    {
        /// <summary>
        /// Open an view to configure the scan control.
        /// </summary>
        /// <param name="setupParam">
        /// The setup parameter of the Scan Control dialog box.
        /// </param>
        /// <param name="owner">
        /// (Optional) The owner window of the Scan Control dialog.
        /// </param>
        /// <returns>
        /// True if there is a dialog result from a user interaction; false, otherwise.
        /// </returns>
        bool OpenDialog(ScannerParam setupParam, Window owner = null);
        /// <summary>
        /// CreateWindow and OpenWindow take the same ScannerParam as OpenDialog, whose Filename
        /// starts as an empty string.
        /// </summary>
        bool CreateWindow(ScannerParam setupParam, Window owner = null);
        bool OpenWindow(ScannerParam param, Window owner = null);
        /// <summary>
        /// Shows the window when true and hides it when false; it acts on a window created earlier.
        /// </summary>
        void ShowWindow(bool show);
    }
}
