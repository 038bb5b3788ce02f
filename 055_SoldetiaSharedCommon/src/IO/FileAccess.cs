using System.IO;

namespace Soldetia.Shared.Common.IO
{
    /// <summary>
    /// File operations by path. A destination that is an existing folder takes the file under its
    /// own name; an existing destination file is replaced.
    /// </summary>
    public static class FileAccess
    {
        public static bool FileExists(string path)
        {
            return File.Exists(path);
        }

        public static void DeleteFile(string path)
        {
            File.Delete(path);
        }

        public static void MoveFile(string source, string destination)
        {
            var target = TargetPath(source, destination);
            File.Delete(target);
            File.Move(source, target);
        }

        public static void RenameFile(string source, string destination)
        {
            MoveFile(source, destination);
        }

        public static void CopyFile(string source, string destination)
        {
            File.Copy(source, TargetPath(source, destination), true);
        }

        private static string TargetPath(string source, string destination)
        {
            return Directory.Exists(destination) ? Path.Combine(destination, Path.GetFileName(source)) : destination;
        }
    }
}
