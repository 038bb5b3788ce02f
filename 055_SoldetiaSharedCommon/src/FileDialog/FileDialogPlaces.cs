using System;

namespace Soldetia.Shared.Common.FileDialog
{
    /// <summary>
    /// System folders that can be put into the side bar of a file dialog.
    /// </summary>
    public enum GentleSystemFolders
    {
        Desktop,
        MyDocuments,
        MyComputer,
        Personal
    }

    /// <summary>
    /// Fills the side bar ("places") of a Windows Forms file dialog.
    /// </summary>
    public static class FileDialogPlaces
    {
        // Known-folder ids of the Windows shell.
        private static readonly Guid DesktopFolder = new Guid("B4BFCC3A-DB2C-424C-B029-7FE99A87C641");
        private static readonly Guid DocumentsFolder = new Guid("FDD39AD0-238F-46AF-ADB4-6C85480369C7");
        private static readonly Guid ComputerFolder = new Guid("0AC0837C-BBF8-452A-850D-79D08E667CA7");

        /// <summary>
        /// Replaces the dialog's custom places with the given ones, in order. A place is a folder
        /// path (string) or a <see cref="GentleSystemFolders"/> value.
        /// </summary>
        public static void SetPlaces(System.Windows.Forms.FileDialog dialog, params object[] places)
        {
            dialog.CustomPlaces.Clear();
            foreach (var place in places)
            {
                if (place is GentleSystemFolders folder)
                {
                    dialog.CustomPlaces.Add(KnownFolder(folder));
                }
                else
                {
                    dialog.CustomPlaces.Add(place.ToString());
                }
            }
        }

        private static Guid KnownFolder(GentleSystemFolders folder)
        {
            switch (folder)
            {
                case GentleSystemFolders.Desktop:
                    return DesktopFolder;
                case GentleSystemFolders.MyComputer:
                    return ComputerFolder;
                default:
                    return DocumentsFolder;
            }
        }
    }
}
