using Soldetia.Shared.Common.Factory;

namespace Soldetia.Shared.Drawings.DrawItems.Items
{
    /// <summary>
    /// A rectangular area that shows its measures.
    /// </summary>
    [FactoryLabel(ItemType.MeasureArea)]
    public class MeasureAreaItem : DrawingMeasureAreaContent
    {
    }
}
