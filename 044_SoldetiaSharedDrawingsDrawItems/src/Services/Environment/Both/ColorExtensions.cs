/*
 * Parses a color string with the WPF ColorConverter. It returns white when the conversion throws a
 * NullReferenceException; any other exception propagates.
 */
using System.Windows.Media;

namespace Soldetia.Shared.Drawings.DrawItems.Services.Environment.Both
{
    public static class ColorExtensions
    {
        public static Color Parse(string color)
        {
            return Parse(Color.FromRgb(255, 255, 255), color); 
        }

        public static Color Parse(this Color input, string color)
        {
            var cOut = Color.FromRgb(255, 255, 255);
            try
            {
                cOut = (Color)ColorConverter.ConvertFromString(color);
            }
            catch (System.NullReferenceException)
            {
            }
            return cOut;
        }
    }
}
