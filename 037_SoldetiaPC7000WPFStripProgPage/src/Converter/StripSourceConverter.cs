/*
 * Chooses which strip item types a bound selector offers. It passes through the collection bound
 * first, unless the selected strip is the first entry of the strip collection. In that case it
 * returns a fresh list of the first three types, leaving out Cut.
 */
using Soldetia.PC7000.WPF.StripProgPage.ViewModel;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace Soldetia.PC7000.WPF.StripProgPage.Converter
{
    public class StripSourceConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var stripSource = values[0] as ObservableCollection<ItemStripType>;
            var stripsInfo = values[1] as StripInfoCollection;
            var selectedStrip = values[2] as StripInfo;
            // An empty strip collection yields null from FirstOrDefault, so a null selection also
            // matches and gets the reduced list. A null strip collection skips the swap entirely.
            if (stripsInfo != null && selectedStrip == stripsInfo.FirstOrDefault())
                stripSource = new ObservableCollection<ItemStripType>()
            {
                ItemStripType.Absolute,
                ItemStripType.AbsoluteCalculation,
                ItemStripType.AutoMeasure
            };
            return stripSource;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
