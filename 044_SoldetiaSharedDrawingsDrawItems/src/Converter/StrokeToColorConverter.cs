/*
 * Maps a brush, or colour text when the parameter is "string", to the BrushItem whose stroke
 * colour equals it. ConvertBack maps an item back to its Stroke, or to that stroke's text. When no
 * colour matches, Convert falls back to the first entry of BrushItem.BrushItems.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Media;
using Soldetia.Shared.Drawings.DrawItems.Items;

namespace Soldetia.Shared.Drawings.DrawItems.Converter
{
    public class StrokeToColorConverter : IValueConverter 
    {
        /// <summary>
        /// The parameter value that switches both directions to text mode.
        /// </summary>
        private const string StringParam = "string";
        /// <summary>
        /// Returns a SolidColorBrush frm an BrushItem item.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            SolidColorBrush brush;
            if (GetInputAsString(parameter) && value is string)
            {
                var cc = new BrushConverter();
                // BrushConverter parses colour names and hex text. Text it cannot parse makes
                // ConvertFromString throw.
                brush = (SolidColorBrush)cc.ConvertFromString((string)value);
            }
            else
            {
                brush = value as SolidColorBrush;
            }

            // First throws InvalidOperationException when BrushItems is empty, even if the brush
            // would match nothing.
            BrushItem item = BrushItem.BrushItems.ToList().First();

            // Find an brushItem for the selected solidcoloritem.
            if (brush != null)
            {
                // The first entry whose stroke colour equals the brush colour wins. A null brush
                // or a colour in no entry keeps the first entry.
                foreach (BrushItem itm in BrushItem.BrushItems)
                    if (itm.Stroke.Color.Equals(brush.Color))
                    {
                        item = itm;
                        break;
                    }
            }

            return item;
        }

        private bool GetInputAsString(object parameter)
        {
            bool ret = false;
            var paramString = parameter as string;
            if (paramString != null && paramString == StringParam)
            {
                ret = true;
            }
            return ret;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var stringMode = GetInputAsString(parameter);
            var item = value as BrushItem;
            if (item != null)
            {
                if (stringMode == false)
                {
                    return item.Stroke;
                }
                else
                {
                    // Text mode returns the stroke's ToString text for a string-typed source.
                    return item.Stroke.ToString();
                }
            }
            // A value that is not a BrushItem yields the black brush, even in text mode.
            return Brushes.Black;
        }
    }
}
