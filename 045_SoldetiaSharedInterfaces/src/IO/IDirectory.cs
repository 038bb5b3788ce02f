/*
 * Abstracts checking, creating and deleting a directory by path, as a service.
 */
using Soldetia.Shared.Interfaces.Composition;

namespace Soldetia.Shared.Interfaces.IO;

public interface IDirectory : IService
{
    bool Exists(string path);
    void CreateDirectory(string path);
    void Delete(string path);
}
