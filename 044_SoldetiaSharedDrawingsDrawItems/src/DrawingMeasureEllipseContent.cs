namespace Soldetia.Shared.Drawings.DrawItems
{
    /// <summary>
    /// A measured elliptic area.
    /// </summary>
    public class DrawingMeasureEllipseContent : AreaContent
    {
        public override MType Type => MType.Ellipse;
    }
}
