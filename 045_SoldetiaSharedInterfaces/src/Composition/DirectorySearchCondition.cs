/*
 * Bundles a folder path, a file search pattern and a SearchOption that together describe where to
 * look for files; a sequence of these is passed to INavigationBaseService.Initialize.
 */
using System.IO;

namespace Soldetia.Shared.Interfaces.Composition;

public class DirectorySearchCondition
{
    private const SearchOption DefautSearchOption = SearchOption.TopDirectoryOnly;
    /// <summary>
    /// The two-argument form searches the top folder only, not its subdirectories.
    /// </summary>
    public DirectorySearchCondition(string folderPath, string searchPattern)
        : this(folderPath, searchPattern, DefautSearchOption)
    {
    }

    public DirectorySearchCondition(string folderPath, string searchPattern, SearchOption searchOption)
    {
        FolderPath = folderPath;
        SearchPattern = searchPattern;
        SearchOption = searchOption;
    }

    public string FolderPath { get; set; }
    public string SearchPattern { get; set; }
    public SearchOption SearchOption { get; set; }
}
