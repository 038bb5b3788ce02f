using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace Soldetia.Shared.Drawings.DrawItems.Items
{
    /// <summary>
    /// One stroke colour offered for a drawing; BrushItems lists them, black first.
    /// </summary>
    public class BrushItem
    {
        private static readonly BrushItem[] Items = new[]
        {
            Brushes.Black, Brushes.White, Brushes.Red, Brushes.Green, Brushes.Blue, Brushes.Yellow,
            Brushes.Orange, Brushes.Magenta, Brushes.Cyan, Brushes.Gray
        }.Select(b => new BrushItem(b)).ToArray();

        public BrushItem(SolidColorBrush stroke)
        {
            Stroke = stroke;
        }

        /// <summary>
        /// The offered colours; the first one stands for any colour not among them.
        /// </summary>
        public static IEnumerable<BrushItem> BrushItems
        {
            get { return Items; }
        }

        public SolidColorBrush Stroke { get; }
    }
}
