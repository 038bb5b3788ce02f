/*
 * Stores the position, size and stroke thickness of a drawn rectangle; IRechteck exposes one
 * through its rect property.
 */
namespace Soldetia.PC7000.Model.Interface.PlanProcessModel
{
    /// <summary>
    /// Interface für das Rectangle
    /// </summary>
    public interface IRectangle
    {
        double Laenge { get; set; }
        double Breite { get; set;}
        double X { get; set;}
        double Y { get; set; }
        double StrokeThickness { get; set; }
    }
}
