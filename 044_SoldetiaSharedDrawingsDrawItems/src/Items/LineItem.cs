using Soldetia.Shared.Common.Factory;

namespace Soldetia.Shared.Drawings.DrawItems.Items
{
    /// <summary>
    /// A line with optional arrowheads, e.g. a saw or cutting line.
    /// </summary>
    [FactoryLabel(ItemType.Line)]
    public class LineItem : DrawingLineContent
    {
    }
}
