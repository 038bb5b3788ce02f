/*
 * File service set up through Init with a file name; exposes the file's names, extension,
 * attributes and directory, and can read, create, append, copy, write and delete it.
 */
using System.IO;
using Soldetia.Shared.Interfaces.Composition;

namespace Soldetia.Shared.Interfaces.IO;

public interface IFileInfoProvider : IService
{
    bool ValidFileInfo { get; }
    bool Exists { get; }
    FileInfo FileExists();
    void Init(string fileName);
    bool IsReadOnly { get; }

    string FullName { get; }
    string Name { get; }
    string NameNoExt { get; }

    string Extension { get; }
    FileAttributes Attributes { get; set; }
    IDirectoryInfoProvider Directory { get; }

    TextReader OpenText();
    /// <summary>
    /// The returned StreamWriter is IDisposable, so dispose it to flush and release the file.
    /// </summary>
    StreamWriter CreateText();
    void Delete();
    StreamWriter AppendText();

    void CopyTo(string fullTargetPath, bool p);
    void WriteText(string textContent);
}
