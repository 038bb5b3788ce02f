namespace Soldetia.PC7000.UIService.Interface
{
    using System.Windows;

    using Soldetia.PC7000.Service.Interface;

    /// <summary>
    /// Dialog interface for user input.
    /// </summary>
    public interface ISelectionDialogService
    {
        /// <summary>
        /// Open a Selection dialog.
        /// </summary>
        /// <param name="setupParam">
        /// The setup parameter of the Selection dialog box.
        /// </param>
        /// <param name="owner">
        /// (Optional) The owner window of the Selection dialog box.
        /// </param>
        /// <returns>
        /// True if there is a dialog result from a user interaction; false, otherwise.
        /// </returns>
        bool OpenDialog(SelectionSetupParam setupParam, Window owner = null);
        bool CreateWindow(SelectionSetupParam setupParam, Window owner = null);
        bool OpenWindow(SelectionSetupParam param, Window owner = null);
        void ShowWindow(bool show);
        /// <summary>
        /// Builds the selectable entries from the files found under the given path.
        /// </summary>
        SelectionCollection ReadFilesFromPath(string filePath);
        /// <summary>
        /// Checks one file, given by its full name, against the searched path.
        /// </summary>
        bool IsFileValid(string searchFilePath, string fullFileName);
        bool ManageFilesFromPath(string filePath);
        /// <summary>
        /// Deletes the file given by its full name and reports the outcome as a bool.
        /// </summary>
        bool DeleteFile(string fullFileName);
    }
}
