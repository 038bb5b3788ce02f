using System.Collections.Generic;
using System.Linq;

namespace Soldetia.Shared.Common.Extensions
{
    /// <summary>
    /// Collection helpers called as plain static methods.
    /// </summary>
    public static class CollectionExtension
    {
        /// <summary>
        /// The items of <paramref name="source"/> in the order of <paramref name="comparer"/>;
        /// items that compare equal keep their order.
        /// </summary>
        public static IEnumerable<T> Sort<T>(IEnumerable<T> source, IComparer<T> comparer)
        {
            return source.OrderBy(item => item, comparer).ToList();
        }
    }
}
