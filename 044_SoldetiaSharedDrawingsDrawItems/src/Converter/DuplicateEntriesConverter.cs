/*
 * Turns a font family's typeface collection into a list of its distinct styles, weights or
 * stretches, chosen by a string parameter. Each branch groups the typefaces by one property and
 * wraps each group key in an item object. A value repeated across typefaces therefore appears
 * once, in the order it first occurs. Any other parameter skips the grouping and returns the
 * collection itself.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using Soldetia.Shared.Drawings.DrawItems.Items;

namespace Soldetia.Shared.Drawings.DrawItems.Converter
{
    public class DuplicateEntriesConverter : IValueConverter
    {
        #region IValueConverter
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value of any other type becomes null here. Every branch then skips building its
            // list and falls through to return null.
            FamilyTypefaceCollection col = value as FamilyTypefaceCollection;
            if (object.Equals(parameter, "Style"))
            {
                ObservableCollection<StyleItem> list = new ObservableCollection<StyleItem>();

                if (col != null)
                {
                    // GroupBy keeps first-occurrence order. Typefaces styled Italic, Normal,
                    // Italic give the list Italic, Normal.
                    foreach (IGrouping<FontStyle, FamilyTypeface> gg in col.GroupBy(x => x.Style))
                        list.Add(new StyleItem(gg.Key));
                    // A new list is built on every call, so the target receives a fresh collection
                    // each time the source changes.
                    return list;
                }
            }
            else if (object.Equals(parameter, "Weight"))
            {
                ObservableCollection<WeightItem> list = new ObservableCollection<WeightItem>();
                if (col != null)
                {
                    foreach (IGrouping<FontWeight, FamilyTypeface> gg in col.GroupBy(x => x.Weight))
                        list.Add(new WeightItem(gg.Key));
                    return list;
                }
            }
            else if (object.Equals(parameter, "Stretch"))
            {
                ObservableCollection<StretchItem> list = new ObservableCollection<StretchItem>();
                if (col != null)
                {
                    foreach (IGrouping<FontStretch, FamilyTypeface> gg in col.GroupBy(x => x.Stretch))
                        list.Add(new StretchItem(gg.Key));
                    return list;
                }
            }

            return col;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Passes the edited value back unchanged, whatever the parameter.
            return value;
        }
        #endregion
    }
}
