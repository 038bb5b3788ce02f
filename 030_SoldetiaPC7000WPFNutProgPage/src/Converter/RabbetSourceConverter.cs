/*
 * Picks the rabbet type choices for one nut row from three bound values: the default choice
 * collection, the nut list and the nut itself. The first nut in the list may only be Absolute or
 * AbsoluteNoCut. Any other nut, or an empty or missing list, gets the bound collection back
 * unchanged.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using Soldetia.PC7000.WPF.NutProgPage.ViewModel;

namespace Soldetia.PC7000.WPF.NutProgPage.Converter
{
    public class RabbetSourceConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var _rabbetSources = values[0] as ObservableCollection<ItemRabbetType>;
            var _list = values[1] as NutInfoCollection;
            var _nutInfo = values[2] as NutInfo;
            if (_list != null && _list.Count > 0)
            {
                // The object casts force a reference comparison, so only the very instance at the
                // head of the list counts as first.
                if ((object)_nutInfo == (object)_list.First())
                {
                    _rabbetSources = new ObservableCollection<ItemRabbetType>()
                        {
                            ItemRabbetType.Absolute,
                            ItemRabbetType.AbsoluteNoCut
                        };
                }
            }
            return _rabbetSources;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
