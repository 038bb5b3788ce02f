using System.Windows;

namespace Soldetia.Shared.Drawings.DrawItems.Items
{
    /// <summary>
    /// One font style offered in a list; shows as the style's name.
    /// </summary>
    public class StyleItem
    {
        public StyleItem(FontStyle style)
        {
            Style = style;
        }

        public FontStyle Style { get; }

        public override string ToString()
        {
            return Style.ToString();
        }
    }
}
