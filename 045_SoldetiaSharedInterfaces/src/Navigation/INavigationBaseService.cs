/*
 * Initialize takes a context and directory search conditions; after that, pages are listed or
 * fetched by name, and CurrentPage moves back or forward.
 */
using System.Collections.Generic;

using Soldetia.Shared.Interfaces.Composition;
using Soldetia.Shared.Interfaces.Page;

namespace Soldetia.Shared.Interfaces.Navigation;

public interface INavigationBaseService
{
    string CurrentPage { get; set; }

    void Initialize(object context, IEnumerable<DirectorySearchCondition> directorySearchCondition);
    void Reset();

    ICollection<string> GetAllPageNames();
    IPage GetPageByName(string name);

    void PrevPage();
    void NextPage();
    bool HasPrevPages();
    bool HasNextPages();
}
