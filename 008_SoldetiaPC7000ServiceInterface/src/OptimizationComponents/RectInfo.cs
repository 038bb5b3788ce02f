/*
 * Derives a subclass of Rect that adds no state or behaviour. Every constructor forwards its
 * arguments unchanged to the base constructor with the same parameter list, so a RectInfo carries
 * exactly what Rect stores and can be passed wherever a Rect is expected.
 */
namespace Soldetia.PC7000.Service.Interface.OptimizationComponents
{
    using System;
    using System.Windows;


    public class RectInfo : Rect
    {
        public RectInfo()
        {
        }

        /// <summary>
        /// Builds a RectInfo from an existing Rect through the base constructor that takes a Rect.
        /// </summary>
        public RectInfo(Rect rect) : base(rect)
        {
        }

        public RectInfo(Size size, Point point, int count) : base(size, point, count)
        {
        }

        /// <summary>
        /// From this overload on, height comes before width, and both come before x and y. Passing
        /// width first would swap the two sizes without any error.
        /// </summary>
        public RectInfo(double height, double width, double x, double y, int count) : base(height, width, x, y, count)
        {
        }

        public RectInfo(double height, double width, double x, double y, int count, string description, string text1) : base(height, width, x, y, count, description, text1)
        {
        }

        /// <summary>
        /// Overloads that end in a Guid pass an explicit identifier through to the base.
        /// </summary>
        public RectInfo(double height, double width, double x, double y, int count, string description, string text1, Guid guid) : base(height, width, x, y, count, description, text1, guid)
        {
        }

        public RectInfo(double height, double width, double x, double y, int count, string description, string text1, string text2) : base(height, width, x, y, count, description, text1, text2)
        {
        }

        public RectInfo(double height, double width, double x, double y, int count, string description, string text1, string text2, string text3) : base(height, width, x, y, count, description, text1, text2, text3)
        {
        }

        public RectInfo(double height, double width, double x, double y, int count, string description, string text1, string text2, string text3, string text4) : base(height, width, x, y, count, description, text1, text2, text3, text4)
        {
        }

        public RectInfo(double height, double width, double x, double y, int count, string description, string text1, string text2, string text3, string text4, string text5) : base(height, width, x, y, count, description, text1, text2, text3, text4, text5)
        {
        }

        public RectInfo(double height, double width, double x, double y, int count, string description, string text1, string text2, string text3, string text4, string text5, Guid guid) : base(height, width, x, y, count, description, text1, text2, text3, text4, text5, guid)
        {
        }

        /// <summary>
        /// Only this overload forwards autolength; the other overloads leave it to the base
        /// constructors.
        /// </summary>
        public RectInfo(double height, double width, double x, double y, int count, string description, string text1, string text2, string text3, string text4, string text5, Guid guid, bool autolength) : base(height, width, x, y, count, description, text1, text2, text3, text4, text5, guid, autolength)
        {
        }

    }
}
