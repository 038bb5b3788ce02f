using System.Windows;

namespace Soldetia.Shared.Drawings.DrawItems.Items
{
    /// <summary>
    /// One font stretch offered in a list; shows as the stretch's name.
    /// </summary>
    public class StretchItem
    {
        public StretchItem(FontStretch stretch)
        {
            Stretch = stretch;
        }

        public FontStretch Stretch { get; }

        public override string ToString()
        {
            return Stretch.ToString();
        }
    }
}
