/*
 * Wraps one DependencyObject and answers ILinqTree queries by asking VisualTreeHelper for its
 * direct visual children and its visual parent, reading the live tree on every call.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace LinqToVisualTree
{
    /// <summary>
    /// Provides linq access to a framework element's visual tree.
    /// </summary>
    public class VisualTreeAdapter : ILinqTree<DependencyObject>
    {
        private readonly DependencyObject _item;

        public VisualTreeAdapter(DependencyObject item)
        {
            _item = item;
        }

        public IEnumerable<DependencyObject> Children()
        {
            // Runs lazily: the count is read when enumeration starts, not when Children is called.
            int count = VisualTreeHelper.GetChildrenCount(_item);
            for (int i = 0; i < count; i++)
            {
                yield return VisualTreeHelper.GetChild(_item, i);
            }
        }

        public DependencyObject Parent
        {
            get { return VisualTreeHelper.GetParent(_item); }
        }
    }
}
