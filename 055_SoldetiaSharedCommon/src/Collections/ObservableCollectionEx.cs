using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Soldetia.Shared.Common.Collections
{
    /// <summary>
    /// Observable collection used as a base class for the project's typed lists.
    /// </summary>
    public class ObservableCollectionEx<T> : ObservableCollection<T>
    {
        public ObservableCollectionEx()
        {
        }

        public ObservableCollectionEx(IEnumerable<T> items) : base(items)
        {
        }
    }
}
