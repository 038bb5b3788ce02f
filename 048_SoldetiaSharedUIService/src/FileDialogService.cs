/*
 * Wraps the standard folder, save and open file dialogs, each built, shown and read inside
 * Marshal.ToUiThread. An empty filter or initial directory argument leaves the dialog's own
 * default in place. Cancelling yields string.Empty from the single-path methods and null from
 * GetNameOfFilesToOpen. The folder and open dialogs come from Windows Forms, while the save dialog
 * is the WPF-side Microsoft.Win32 one.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Forms;
using Soldetia.Shared.Interfaces.Composition;
using Soldetia.Shared.Interfaces.Marshal;
using Soldetia.Shared.UIService.Interface;

namespace Soldetia.Shared.UIService
{
    [Export(typeof(IFileDialogService))]
    public class FileDialogService : IFileDialogService, IService
    {
        [Import]
        public IMarshal Marshal { get; set; }

        public string OpenFolderBrowserDialog(string description, string defaultPath)
        {
            return Marshal.ToUiThread(() =>
            {
                var dialog = new FolderBrowserDialog
                                 {
                                     Description = description
                                 };
                // A null or empty path leaves SelectedPath at the dialog's default.
                if (!string.IsNullOrEmpty(defaultPath))
                {
                    dialog.SelectedPath = defaultPath;
                }
                // Any result other than OK, including Cancel, returns string.Empty.
                return dialog.ShowDialog() != DialogResult.OK ? String.Empty : dialog.SelectedPath;
            });
        }

        public string GetNameOfFileToSave(string filter, string initialDirectory, string defaultNameWithoutExtension, string defaultExtension)
        {
            return Marshal.ToUiThread(() =>
            {
                // Fully qualified because the imported Windows Forms namespace also has a
                // SaveFileDialog. This one's ShowDialog returns bool?, hence the comparison with
                // true below.
                var dialog = new Microsoft.Win32.SaveFileDialog();
                if (!string.IsNullOrEmpty(filter))
                {
                    dialog.Filter = filter;
                    // DereferenceLinks is set only when a filter is supplied.
                    dialog.DereferenceLinks = true;
                }
                if (!string.IsNullOrEmpty(initialDirectory))
                {
                    dialog.InitialDirectory = initialDirectory;
                }
                // The name is passed without an extension. With AddExtension at its default, the
                // dialog appends DefaultExt when the typed name has none, so report with pdf
                // becomes report.pdf.
                dialog.FileName = defaultNameWithoutExtension;
                dialog.DefaultExt = defaultExtension;
                // Restores the process's current directory after the dialog closes, so browsing
                // does not change how relative paths resolve elsewhere.
                dialog.RestoreDirectory = true;
                // Both null and false count as cancel and give string.Empty.
                return dialog.ShowDialog() != true ? String.Empty : dialog.FileName;
            });
        }

        public string GetNameOfFileToOpen(string filter, string initialDirectory)
        {
            return Marshal.ToUiThread(() =>
            {
                var dialog = new OpenFileDialog();
                if (!string.IsNullOrEmpty(filter))
                {
                    dialog.Filter = filter;
                    dialog.DereferenceLinks = true;
                }
                if (!string.IsNullOrEmpty(initialDirectory))
                {
                    dialog.InitialDirectory = initialDirectory;
                }
                // Windows Forms variant: any result other than OK gives string.Empty.
                return dialog.ShowDialog() != DialogResult.OK ? string.Empty : dialog.FileName;
            });
        }

        public string[] GetNameOfFilesToOpen(string filter, string initialDirectory)
        {
            return Marshal.ToUiThread(() =>
            {
                var dialog = new OpenFileDialog();
                if (!string.IsNullOrEmpty(filter))
                {
                    dialog.Filter = filter;
                    dialog.DereferenceLinks = true;
                }
                if (!string.IsNullOrEmpty(initialDirectory))
                {
                    dialog.InitialDirectory = initialDirectory;
                }
                // Multiselect is what makes FileNames able to hold more than one path.
                dialog.Multiselect = true;
                // Cancel returns null rather than an empty array, so callers have to check for
                // null.
                return dialog.ShowDialog() != DialogResult.OK ? null : dialog.FileNames;
            });
        }
    }
}
