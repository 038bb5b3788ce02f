/*
 * Plain geometry record of size, position and stroke thickness. The copy constructor takes all
 * five values from another IRectangle, so the new object can change without affecting the source.
 */
using Soldetia.PC7000.Model.Interface.PlanProcessModel;

namespace Soldetia.PC7000.Model.PlanProcessModel
{
    public class Rectangle: IRectangle
    {
        public Rectangle(IRectangle rect)
        {
            Laenge = rect.Laenge;
            Breite = rect.Breite;
            X = rect.X;
            Y = rect.Y;
            StrokeThickness = rect.StrokeThickness;
    }
        public Rectangle()
        {
            
        }

        public double Laenge { get; set; }

        public double Breite { get; set; }

        public double X { get; set; }
        public double Y { get; set; }

        public double StrokeThickness { get; set; }
    }
}
