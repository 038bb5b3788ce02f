/*
 * Declares an IService for file system pickers. One call browses for a folder from a description
 * and a default path. Three calls return a file to open, several files to open, or a save path,
 * all as strings.
 */
using Soldetia.Shared.Interfaces.Composition;

namespace Soldetia.Shared.UIService.Interface
{
    public interface IFileDialogService : IService
    {
        #region Methods
        string OpenFolderBrowserDialog(string description, string defaultPath);
        string GetNameOfFileToOpen(string filter, string initialDirectory);
        string[] GetNameOfFilesToOpen(string filter, string initialDirectory);
        string GetNameOfFileToSave(string filter, string initialDirectory, string defaultNameWithoutExtension, string defaultExtension);
        #endregion
    }
}
