using Soldetia.Shared.Common.Factory;

namespace Soldetia.Shared.Drawings.DrawItems.Items
{
    /// <summary>
    /// A rectangle; the plan and program pages draw boards, parts, trims, saw cuts and rulers with it.
    /// </summary>
    [FactoryLabel(ItemType.Rectangle)]
    [FactoryLabel(ItemType.LineElement)]
    [FactoryLabel(ItemType.SquareRuler)]
    [FactoryLabel(ItemType.CutoutSaw)]
    [FactoryLabel(ItemType.CutoutInfo)]
    [FactoryLabel(ItemType.ProductionArea)]
    [FactoryLabel(ItemType.ProductionPlate)]
    [FactoryLabel(ItemType.Saw)]
    [FactoryLabel(ItemType.RemainingPiece)]
    [FactoryLabel(ItemType.CuttingPiece)]
    public class RectangleItem : DrawingRectContent
    {
    }
}
