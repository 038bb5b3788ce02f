using Soldetia.Shared.Common.Factory;

namespace Soldetia.Shared.Drawings.DrawItems.Items
{
    /// <summary>
    /// An elliptic area that shows its measures.
    /// </summary>
    [FactoryLabel(ItemType.MeasureEllipse)]
    public class MeasureEllipseItem : DrawingMeasureEllipseContent
    {
    }
}
