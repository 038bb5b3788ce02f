using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Soldetia.Shared.Common.Extensions
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// True for null or for a sequence without elements.
        /// </summary>
        public static bool IsNullOrEmpty(this IEnumerable source)
        {
            if (source == null)
            {
                return true;
            }
            var enumerator = source.GetEnumerator();
            try
            {
                return !enumerator.MoveNext();
            }
            finally
            {
                (enumerator as System.IDisposable)?.Dispose();
            }
        }

        /// <summary>
        /// True for null or for a sequence without elements (a string counts by its characters).
        /// </summary>
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> source)
        {
            return source == null || !source.Any();
        }
    }
}
