/*
 * Holds the table entries as one settings object that can be observed, reset, cloned and compared.
 * Listeners are passed straight to each entry, because this object raises no change events of its
 * own here. SetDefault resets every entry in place, Clone pairs a shallow copy with a copied entry
 * array, and Equals walks the entries in order until one differs.
 */
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.Common.Constants;
using Soldetia.Shared.WPF.Lib.Settings;
using GalaSoft.MvvmLight;
using System;
using System.Linq;
using System.Xml.Serialization;

namespace Soldetia.Shared.WPF.Lib.Configs
{ 
    /// <inheritdoc cref="Soldetia.Shared.WPF.Lib.Settings.ISettings"/>
    /// <inheritdoc cref="GalaSoft.MvvmLight.ObservableObject"/>
    public class TableConfigs : ObservableObject, ISettings, ICloneable, IDisposable
    {
        /// <summary>Liefert <c>true</c>, wenn einer oder mehrere Tischeinträge aktiv sind, andernfalls <c>false</c>.</summary>
        [XmlIgnore()]
        public bool IsOneEnabled => _tableItems.Any(tableItem => tableItem.Enable);

        /// <summary>
        /// Six entries by default: the first three are built with constructor arguments, and the
        /// last three use the parameterless constructor.
        /// </summary>
        private TableItem[] _tableItems = { new TableItem(80, true, 600), new TableItem(1300, true, 600), new TableItem(2600, true, 600), new TableItem(), new TableItem(), new TableItem() };
        /// <summary>Liefert die Tischeinträge.</summary>
        public TableItem[] TableItems
        {
            get => _tableItems;
            set => _tableItems = value;
        }

        /// <summary>Dekonstruktor</summary>
        ~TableConfigs() => Dispose(false);

        /// <inheritdoc/>
        public void Dispose()
        {
            // Dispose(bool) does nothing here, so subclasses supply any cleanup; suppressing
            // finalization stops the finalizer from calling Dispose(false) later.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <inheritdoc cref="Soldetia.Shared.WPF.Lib.Settings.ISettings.Dispose(bool)"/>
        protected virtual void Dispose(bool disposing)
        {
        }

        /// <inheritdoc cref="Soldetia.Shared.WPF.Lib.Settings.ISettings.AddPropertyChangedHandler(System.ComponentModel.PropertyChangedEventHandler)"/>
        public void AddPropertyChangedHandler(System.ComponentModel.PropertyChangedEventHandler handler)
        {
            // Only the entries themselves are subscribed; unlike the saw axis settings, no nested
            // object receives the handler.
            foreach (var item in _tableItems)
            {
                item.PropertyChanged += handler;
            }
        }

        /// <inheritdoc cref="Soldetia.Shared.WPF.Lib.Settings.ISettings.RemovePropertyChangedHandler(System.ComponentModel.PropertyChangedEventHandler)"/>
        public void RemovePropertyChangedHandler(System.ComponentModel.PropertyChangedEventHandler handler)
        {
            foreach (var item in _tableItems)
            {
                item.PropertyChanged -= handler;
            }
        }

        /// <inheritdoc/>
        public void SetDefault()
        {
            foreach (var outChannel in _tableItems)
            {
                outChannel.SetDefault();
            }
        }

        /// <inheritdoc/>
        public object Clone()
        {
            var clone = (TableConfigs)MemberwiseClone();
            // MemberwiseClone shares the array reference, so the clone receives its own array from
            // CloneObject.
            clone._tableItems = _tableItems.CloneObject();
            return clone;
        }

        /// <inheritdoc cref="Soldetia.Shared.WPF.Lib.Settings.ISettings.CloneObject"/>
        public TableConfigs CloneObject() => Clone() as TableConfigs;

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            var key = obj as TableConfigs;
            if (key == null) return false;

            // ret keeps the result of the last comparison: the first unequal entry ends the loop
            // with false, and an empty entry array yields true.
            var ret = true;
            for (int i = 0; i < TableItems.Length; i++)
            {
                ret = TableItems[i].Equals(key.TableItems[i]);
                if (!ret) break;
            }
            return ret;
        }

        /// <inheritdoc/>
        public override int GetHashCode() => _tableItems.GetHashCode();
    }
}
