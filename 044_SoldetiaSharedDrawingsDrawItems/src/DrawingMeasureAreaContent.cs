namespace Soldetia.Shared.Drawings.DrawItems
{
    /// <summary>
    /// A measured rectangular area.
    /// </summary>
    public class DrawingMeasureAreaContent : AreaContent
    {
        public override MType Type => MType.Rectangle;
    }
}
