/*
 * Pairs a Guid key with an observable collection of DrawingPropertiesViewModel, so the collection
 * can be stored as a keyed item and serialized.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Diagnostics;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Collections.KeyedList;

namespace Soldetia.Shared.Drawings.DrawItems.ViewModel
{
    [DebuggerDisplay("{Key} {Drawings}")]
    [Serializable]
    public sealed class KeyedDrawings : IKeyedItem<Guid>
    {
        /// <summary>
        /// Leaves Key as an empty Guid and Drawings as null until the properties are set.
        /// </summary>
        public KeyedDrawings()
        {
        }

        public KeyedDrawings(Guid key, ObservableCollection<DrawingPropertiesViewModel> drawings)
        {
            Key = key;
            Drawings = drawings;
        }

        #region IKeyedItem<Guid> Members

        public Guid Key { get; set; }

        public ObservableCollection<DrawingPropertiesViewModel> Drawings { get; set; }

        /// <summary>
        /// Returns the same value as the public Key, but interface users can only read it.
        /// </summary>
        Guid IKeyedItem<Guid>.Key
        {
            get { return Key; }
        }

        #endregion
    }
}
