using System.Windows;

namespace Soldetia.Shared.Drawings.DrawItems.Items
{
    /// <summary>
    /// One font weight offered in a list; shows as the weight's name.
    /// </summary>
    public class WeightItem
    {
        public WeightItem(FontWeight weight)
        {
            Weight = weight;
        }

        public FontWeight Weight { get; }

        public override string ToString()
        {
            return Weight.ToString();
        }
    }
}
