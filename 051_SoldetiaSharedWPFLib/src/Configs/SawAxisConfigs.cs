/*
 * Holds the saw axis items as one settings object that can be observed, reset, cloned and
 * compared. Change listeners are attached to each item and its Range rather than to this object,
 * so callers attach them through AddPropertyChangedHandler and detach them through
 * RemovePropertyChangedHandler. Clone copies this object and then swaps in a copied item array,
 * and Equals compares items position by position.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.Common.Constants;
using Soldetia.Shared.WPF.Lib.Settings;

namespace Soldetia.Shared.WPF.Lib.Configs
{
    /// <inheritdoc cref="Soldetia.Shared.WPF.Lib.Settings.ISettings"/>
    /// <inheritdoc cref="GalaSoft.MvvmLight.ObservableObject"/>
    public class SawAxisConfigs : GalaSoft.MvvmLight.ObservableObject, ISettings, ICloneable, IDisposable
    {
        /// <summary>Liefert <c>true</c>, wenn eine oder mehrere Achsen aktiv sind, andernfalls <c>false</c>.</summary>
        [XmlIgnore()]
        public bool IsOneEnabled => _items.Any(item => item.Enable);

        /// <summary>
        /// Three axes are created by default, and the array length bounds every loop below,
        /// including the Equals comparison.
        /// </summary>
        private SawAxisItem[] _items = { new SawAxisItem(1, 0, 100, false), new SawAxisItem(1, 0, 3000, false), new SawAxisItem(1, 0, 3000, false) };
        /// <summary>Liefert die Achsen-Daten.</summary>
        public SawAxisItem[] Items
        {
            get => _items;
            set => _items = value;
        }

        /// <inheritdoc cref="Soldetia.Shared.WPF.Lib.Settings.ISettings.AddPropertyChangedHandler(PropertyChangedEventHandler)"/>
        public void AddPropertyChangedHandler(PropertyChangedEventHandler handler)
        {
            // Both the item and its Range receive the handler, so changes inside a range are
            // reported too; items assigned later through Items get no handler until this runs
            // again.
            foreach (var item in _items)
            {
                item.PropertyChanged += handler;
                item.Range.PropertyChanged += handler;
            }
        }

        /// <inheritdoc cref="Soldetia.Shared.WPF.Lib.Settings.ISettings.RemovePropertyChangedHandler(PropertyChangedEventHandler)"/>
        public void RemovePropertyChangedHandler(PropertyChangedEventHandler handler)
        {
            // Walks the current array, so handlers attached to items replaced through the Items
            // setter stay on the old items.
            foreach (var item in _items)
            {
                item.PropertyChanged -= handler;
                item.Range.PropertyChanged -= handler;
            }
        }

        /// <summary>Dekonstruktor</summary>
        ~SawAxisConfigs() => Dispose(false);

        /// <inheritdoc/>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <inheritdoc cref="Soldetia.Shared.WPF.Lib.Settings.ISettings.Dispose(bool)"/>
        protected virtual void Dispose(bool disposing) { }

        /// <inheritdoc/>
        public void SetDefault()
        {
            foreach (var item in _items)
            {
                item.SetDefault();
            }
        }

        /// <inheritdoc/>
        public object Clone()
        {
            // MemberwiseClone copies only the array reference, so the next line gives the clone
            // its own array from CloneObject.
            var clone = (SawAxisConfigs)MemberwiseClone();
            clone._items = _items.CloneObject();
            return clone;
        }

        /// <inheritdoc cref="Soldetia.Shared.WPF.Lib.Settings.ISettings.CloneObject"/>
        public SawAxisConfigs CloneObject() => Clone() as SawAxisConfigs;

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            if (!(obj is SawAxisConfigs config)) return false;

            // Starts true, so an empty array compares equal; with three axes and the second
            // differing, the loop stops at i = 1 and returns false.
            bool flag = true;
            for (int i = 0; i < Items.Length; i++)
            {
                flag = Items[i].Equals(config.Items[i]);
                if (!flag) break;
            }
            return flag;
        }

        /// <inheritdoc/>
        public override int GetHashCode() => _items.GetHashCode();
    }
}
