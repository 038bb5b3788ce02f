// Stand-in for the Neodynamic ThermalLabel SDK (no registry serves it): border and padding widths
// of a label item, in the item's unit. Written to the XML template as "left,top,right,bottom".
using System;
using System.Globalization;
using System.Linq;

namespace Neodynamic.SDK.Printing
{
    public struct FrameThickness
    {
        public FrameThickness(double all)
            : this(all, all, all, all)
        {
        }

        public FrameThickness(double left, double top, double right, double bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }

        internal FrameThickness Scale(double factor)
        {
            return new FrameThickness(Left * factor, Top * factor, Right * factor, Bottom * factor);
        }

        public override string ToString()
        {
            return string.Join(",", new[] { Left, Top, Right, Bottom }.Select(v => v.ToString("R", CultureInfo.InvariantCulture)));
        }

        internal static FrameThickness Parse(string text)
        {
            var parts = text.Split(',');
            if (parts.Length != 4)
                throw new FormatException("FrameThickness needs four values: " + text);
            var v = Array.ConvertAll(parts, p => double.Parse(p, CultureInfo.InvariantCulture));
            return new FrameThickness(v[0], v[1], v[2], v[3]);
        }
    }
}
