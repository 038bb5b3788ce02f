/*
 * Describes one rectangle of an optimization by size, position, count, description, five text
 * lines, a Guid identity and an AutoLength flag, with a RectType giving the kind of entry. The
 * value constructors all end in the last one, which fills omitted text lines with empty strings,
 * AutoLength with false and the Guid with a new one when none is given. ID and Type are set only
 * by the copy constructor or later through their setters.
 */
namespace Soldetia.PC7000.Service.Interface.OptimizationComponents
{
    using System;
    using System.Windows;

    /// <summary>
    /// A rectangle of an optimization: size, position, count and the part texts, with the kind of
    /// entry it stands for.
    /// </summary>
    public class Rect
    {
        public enum RectType
        {
            Single,
            Multiple,
            SubRect,
            Bauteil,
            Laengskopf,
            Querkopf
        }

        /// <summary>
        /// Gets a new Guid but leaves the strings null, the numbers at 0 and Type at Single, the
        /// first enum member; the value constructors give empty strings instead.
        /// </summary>
        public Rect()
        {
            Guid = Guid.NewGuid();
        }

        /// <summary>
        /// Copies every property, Guid included, so the copy shares its source's identity; a null
        /// rect throws NullReferenceException at the first read.
        /// </summary>
        public Rect(Rect rect)
        {
            Height = rect.Height; Width = rect.Width; X = rect.X; Y = rect.Y; Count = rect.Count;
            Description = rect.Description; Text1 = rect.Text1; Text2 = rect.Text2; Text3 = rect.Text3; Text4 = rect.Text4; Text5 = rect.Text5;
            Guid = rect.Guid; AutoLength = rect.AutoLength; ID = rect.ID; Type = rect.Type;
        }

        /// <summary>
        /// Size keeps Width before Height, but the chained call passes Height first to match the
        /// parameter order: a Size with width 200 and height 100 gives a Rect with Height 100 and
        /// Width 200.
        /// </summary>
        public Rect(Size size, Point point, int count) : this(size.Height, size.Width, point.X, point.Y, count)
        {
        }

        public Rect(double height, double width, double x, double y, int count)
            : this(height, width, x, y, count, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, Guid.NewGuid(), false)
        {
        }

        public Rect(double height, double width, double x, double y, int count, string description, string text1)
            : this(height, width, x, y, count, description, text1, string.Empty, string.Empty, string.Empty, string.Empty, Guid.NewGuid(), false)
        {
        }

        /// <summary>
        /// One of three constructors that keep a caller's Guid, so a rebuilt rectangle can keep the
        /// identity of an earlier one.
        /// </summary>
        public Rect(double height, double width, double x, double y, int count, string description, string text1, Guid guid)
            : this(height, width, x, y, count, description, text1, string.Empty, string.Empty, string.Empty, string.Empty, guid, false)
        {
        }

        public Rect(double height, double width, double x, double y, int count, string description, string text1, string text2)
            : this(height, width, x, y, count, description, text1, text2, string.Empty, string.Empty, string.Empty, Guid.NewGuid(), false)
        {
        }

        public Rect(double height, double width, double x, double y, int count, string description, string text1, string text2, string text3)
            : this(height, width, x, y, count, description, text1, text2, text3, string.Empty, string.Empty, Guid.NewGuid(), false)
        {
        }

        public Rect(double height, double width, double x, double y, int count, string description, string text1, string text2, string text3, string text4)
            : this(height, width, x, y, count, description, text1, text2, text3, text4, string.Empty, Guid.NewGuid(), false)
        {
        }

        public Rect(double height, double width, double x, double y, int count, string description, string text1, string text2, string text3, string text4, string text5)
            : this(height, width, x, y, count, description, text1, text2, text3, text4, text5, Guid.NewGuid(), false)
        {
        }

        public Rect(double height, double width, double x, double y, int count, string description, string text1, string text2, string text3, string text4, string text5, Guid guid)
            : this(height, width, x, y, count, description, text1, text2, text3, text4, text5, guid, false)
        {
        }

        /// <summary>
        /// The only constructor that takes AutoLength from an argument; like every value
        /// constructor, it leaves ID at 0 and Type at Single.
        /// </summary>
        public Rect(double height, double width, double x, double y, int count, string description, string text1, string text2, string text3, string text4, string text5, Guid guid, bool autolength)
        {
            Height = height; Width = width; X = x; Y = y; Count = count;
            Description = description; Text1 = text1; Text2 = text2; Text3 = text3; Text4 = text4; Text5 = text5;
            Guid = guid; AutoLength = autolength;
        }

        public int ID { get; set; }
        public Guid Guid { get; set; }
        public bool AutoLength { get; set; }
        public string Description { get; set; }
        public string Text1 { get; set; }
        public string Text2 { get; set; }
        public string Text3 { get; set; }
        public string Text4 { get; set; }
        public string Text5 { get; set; }
        public int Count { get; set; }
        public double Height { get; set; }
        public double Width { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
        public RectType Type { get; set; }
    }
}
