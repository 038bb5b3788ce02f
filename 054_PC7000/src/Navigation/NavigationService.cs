using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.IO;
using System.Linq;
using Soldetia.Shared.Interfaces.Composition;
using Soldetia.Shared.Interfaces.Navigation;
using Soldetia.Shared.Interfaces.Page;

namespace PC7000.Navigation
{
    /// <summary>
    /// Finds the <see cref="IPage"/> exports in the assemblies that the search conditions name and
    /// creates a new page on each request: a page that is left has cleaned up its view model.
    /// The pages' own imports come from the export provider handed over as the context.
    /// </summary>
    [Export(typeof(INavigationService))]
    public class NavigationService : INavigationService
    {
        private readonly NavigationHistory _history = new NavigationHistory();
        private CompositionContainer _pages;

        public string CurrentPage
        {
            get { return _history.Current; }
            set { _history.Visit(value); }
        }

        public void Initialize(object context, IEnumerable<DirectorySearchCondition> directorySearchCondition)
        {
            Reset();
            var catalog = new AggregateCatalog();
            foreach (var condition in directorySearchCondition)
            {
                var folders = new[] { condition.FolderPath };
                if (condition.SearchOption == SearchOption.AllDirectories)
                {
                    folders = folders.Concat(Directory.GetDirectories(condition.FolderPath, "*", SearchOption.AllDirectories)).ToArray();
                }
                foreach (var folder in folders)
                {
                    catalog.Catalogs.Add(new DirectoryCatalog(folder, condition.SearchPattern));
                }
            }
            _pages = context is ExportProvider provider ? new CompositionContainer(catalog, provider) : new CompositionContainer(catalog);
        }

        public void Reset()
        {
            _history.Clear();
            _pages?.Dispose();
            _pages = null;
        }

        public ICollection<string> GetAllPageNames()
        {
            return _pages.GetExports<IPage, IPageMetadata>().Select(page => page.Metadata.Name).Distinct().ToList();
        }

        /// <summary>
        /// A new instance of the page with this name, or null when no page has it.
        /// </summary>
        public IPage GetPageByName(string name)
        {
            var import = new ContractBasedImportDefinition(AttributedModelServices.GetContractName(typeof(IPage)),
                AttributedModelServices.GetTypeIdentity(typeof(IPage)), null, ImportCardinality.ZeroOrMore, false, false,
                CreationPolicy.NonShared);
            return _pages.GetExports(import)
                .FirstOrDefault(export => export.Metadata.TryGetValue("Name", out var pageName) && Equals(pageName, name))
                ?.Value as IPage;
        }

        public void PrevPage()
        {
            _history.Back();
        }

        public void NextPage()
        {
            _history.Forward();
        }

        public bool HasPrevPages()
        {
            return _history.CanGoBack;
        }

        public bool HasNextPages()
        {
            return _history.CanGoForward;
        }

        public IDisposable UndoBatch(string description, bool consolidateChangesForSameInstance, bool useSameInstance)
        {
            return null;
        }

        public IDisposable PreventTracking()
        {
            return null;
        }
    }
}
