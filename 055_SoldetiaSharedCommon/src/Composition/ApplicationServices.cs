using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Linq;

namespace Soldetia.Shared.Common.Composition
{
    /// <summary>
    /// Access to the application's one MEF container, which the program's start hands over with
    /// <see cref="Initialize"/> before any part is built.
    /// </summary>
    public static class ApplicationServices
    {
        private static CompositionContainer _container;

        public static void Initialize(CompositionContainer container)
        {
            _container = container;
        }

        /// <summary>
        /// Fills the [Import]s of the given objects from the container.
        /// </summary>
        public static void ComposeParts(params object[] parts)
        {
            _container.ComposeParts(parts);
        }

        /// <summary>
        /// The one export of <typeparamref name="T"/>, or null when there is none.
        /// </summary>
        public static T GetService<T>()
        {
            return _container.GetExportedValueOrDefault<T>();
        }

        /// <summary>
        /// Every export of <typeparamref name="T"/>.
        /// </summary>
        public static IEnumerable<T> GetServices<T>()
        {
            return _container.GetExportedValues<T>();
        }

        /// <summary>
        /// One assembly catalog for each assembly the container composes from.
        /// </summary>
        public static IEnumerable<AssemblyCatalog> GetAssemblyCatalog()
        {
            return AssemblyCatalogs(_container.Catalog).ToList();
        }

        private static IEnumerable<AssemblyCatalog> AssemblyCatalogs(ComposablePartCatalog catalog)
        {
            switch (catalog)
            {
                case AssemblyCatalog assemblyCatalog:
                    return new[] { assemblyCatalog };
                case DirectoryCatalog directoryCatalog:
                    return directoryCatalog.LoadedFiles.Select(file => new AssemblyCatalog(file));
                case AggregateCatalog aggregateCatalog:
                    return aggregateCatalog.Catalogs.SelectMany(AssemblyCatalogs);
                default:
                    return Enumerable.Empty<AssemblyCatalog>();
            }
        }
    }
}
