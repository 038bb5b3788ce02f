/*
 * Wraps a panel's child list so that each edit is done first by the base UIElementCollection and
 * then reported through CollectionChanged. Single-element edits report the element and its index.
 * Bulk removals report Reset because the removed elements are not captured.
 */
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;

namespace Soldetia.Shared.WPF.Lib.Controls
{
    /// <summary>
    /// The children of a panel, raising <see cref="CollectionChanged"/> when a child is added,
    /// inserted, replaced or removed.
    /// </summary>
    public class ObservableUIElementCollection : UIElementCollection, INotifyCollectionChanged
    {
        public ObservableUIElementCollection(UIElement visualParent, FrameworkElement logicalParent)
            : base(visualParent, logicalParent)
        {
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public override int Add(UIElement element)
        {
            // The event is raised only after the base call returns, so if the base throws, no
            // event is raised.
            var index = base.Add(element);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, element, index));
            return index;
        }

        public override void Insert(int index, UIElement element)
        {
            base.Insert(index, element);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, element, index));
        }

        public override void Remove(UIElement element)
        {
            // An element that is not a child returns without an event; otherwise the removal goes
            // through RemoveAt, so exactly one Remove event is raised.
            var index = IndexOf(element);
            if (index < 0)
            {
                return;
            }
            RemoveAt(index);
        }

        public override void RemoveAt(int index)
        {
            // Read before the base removal, since afterwards the index points at the next element
            // or is out of range.
            var element = this[index];
            base.RemoveAt(index);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, element, index));
        }

        public override void RemoveRange(int index, int count)
        {
            base.RemoveRange(index, count);
            // Reset carries no items, so listeners must re-read the whole collection; removing 3
            // children from index 2 gives one Reset, not three Removes.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public override void Clear()
        {
            base.Clear();
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public override UIElement this[int index]
        {
            get => base[index];
            set
            {
                // Captured first so the Replace event can report both the new and the replaced
                // element at the same index.
                var oldElement = base[index];
                base[index] = value;
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, value, oldElement, index));
            }
        }

        protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            CollectionChanged?.Invoke(this, e);
        }
    }
}
