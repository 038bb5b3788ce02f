/*
 * A Freezable that takes a DataContext through an empty binding set in its constructor and,
 * through coercion, can replace a collection with the current item of its default collection view.
 * Every value written to DataContext passes through OnCoerceDataContext, which checks
 * IsSynchronizedWithCurrentItem at that moment.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;

namespace Soldetia.Shared.WPF.Lib
{
    public class DataContextSpy : Freezable
    {
        // Borrows the DataContext of its owner.
        public static readonly DependencyProperty DataContextProperty = FrameworkElement.DataContextProperty.AddOwner(typeof(DataContextSpy), new PropertyMetadata(null, null, new CoerceValueCallback(OnCoerceDataContext)));

        public DataContextSpy()
        {
            BindingOperations.SetBinding(this, DataContextSpy.DataContextProperty, new Binding());
            this.IsSynchronizedWithCurrentItem = true;
        }

        public bool IsSynchronizedWithCurrentItem { get; set; }

        public object DataContext
        {
            get { return (object)GetValue(DataContextProperty); }
            set { SetValue(DataContextProperty, value); }
        }

        private static object OnCoerceDataContext(DependencyObject depObj, object value)
        {
            DataContextSpy spy = depObj as DataContextSpy;
            if (spy == null)
                return value;

            // The flag is a plain property, so changing it does not re-coerce a value already
            // stored; it affects only later updates.
            if (spy.IsSynchronizedWithCurrentItem)
            {
                ICollectionView view = CollectionViewSource.GetDefaultView(value);
                if (view != null)
                {
                    return view.CurrentItem;
                }
            }
            return value;
        }

        protected override Freezable CreateInstanceCore()
        {
            // Called when the Freezable is cloned; the copy runs the constructor, so it gets its
            // own binding and its flag starts as true.
            return new DataContextSpy();
        }
    }
}
