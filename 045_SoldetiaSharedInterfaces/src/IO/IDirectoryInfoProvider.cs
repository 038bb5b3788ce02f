/*
 * Directory service set up through Init with a directory name; exposes existence, full name,
 * parent, create, delete and the files that match a pattern.
 */
using System.IO;
using Soldetia.Shared.Interfaces.Composition;

namespace Soldetia.Shared.Interfaces.IO;

public interface IDirectoryInfoProvider : IService
{
    bool Exists { get; }
    void Init(string directoryName);
    string FullName { get; }
    IDirectoryInfoProvider Parent { get; }

    void Create();
    IFileInfoProvider[] GetFiles(string pattern, SearchOption searchOption);
    void Delete();
}
