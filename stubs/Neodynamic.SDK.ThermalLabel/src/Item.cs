// Stand-in for the Neodynamic ThermalLabel SDK (no registry serves it): the label items. An item
// is a box (X, Y, Width, Height) in its unit; an item added to a label takes the label's unit.
// DataField names a field of the print job's data source whose value replaces the item's content
// when printing. ToString is left as the full type name (callers build phrase keys from it).
using System;
using System.Collections.ObjectModel;

namespace Neodynamic.SDK.Printing
{
    public abstract class Item
    {
        protected Item()
        {
        }

        protected Item(double x, double y, double width, double height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        /// <summary>A new item is sized in inches until it is converted or added to a label.</summary>
        public UnitType UnitType { get; internal set; } = UnitType.Inch;

        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; } = 1;
        public double Height { get; set; } = 0.5;

        public string Name { get; set; } = "";

        /// <summary>Field of the data source bound to this item; empty for fixed content.</summary>
        public string DataField { get; set; } = "";

        /// <summary>Copies the properties of the given item that both items have.</summary>
        public void UpdateFrom(Item item)
        {
            StoredProperties.Copy(this, item);
        }

        /// <summary>Converts position, size and the other lengths of the item to the given unit.</summary>
        public void ConvertToUnit(UnitType unitType)
        {
            double factor = Units.InchesPer(UnitType) / Units.InchesPer(unitType);
            X *= factor;
            Y *= factor;
            Width *= factor;
            Height *= factor;
            ScaleLengths(factor);
            UnitType = unitType;
        }

        /// <summary>Scales the lengths a subclass adds to the box.</summary>
        protected virtual void ScaleLengths(double factor)
        {
        }

        /// <summary>Puts a value of the bound data field into the item's content.</summary>
        internal virtual void SetBoundValue(string value)
        {
        }

        internal Item Clone()
        {
            var copy = (Item)Activator.CreateInstance(GetType(), true);
            copy.UpdateFrom(this);
            return copy;
        }
    }

    public class ImageItem : Item
    {
    }

    public abstract class ShapeItem : Item
    {
        protected ShapeItem()
        {
        }

        protected ShapeItem(double x, double y, double width, double height)
            : base(x, y, width, height)
        {
        }
    }

    public class RectangleShapeItem : ShapeItem
    {
        public RectangleShapeItem()
        {
        }

        public RectangleShapeItem(double x, double y, double width, double height)
            : base(x, y, width, height)
        {
        }
    }

    public class EllipseShapeItem : ShapeItem
    {
    }

    /// <summary>A line from the top-left to the bottom-right corner of its box.</summary>
    public class LineShapeItem : ShapeItem
    {
    }

    /// <summary>Stands for several items selected together in the editor; never part of a label.</summary>
    public class MultipleSelectionItem : Item
    {
        public Collection<Item> Items { get; } = new Collection<Item>();
    }

    internal static class Units
    {
        /// <summary>Dots are counted at 203 dpi, the usual thermal printer resolution.</summary>
        internal const double DotsPerInch = 203;

        internal static double InchesPer(UnitType unitType)
        {
            switch (unitType)
            {
                case UnitType.Mm:
                    return 1 / 25.4;
                case UnitType.Dot:
                    return 1 / DotsPerInch;
                case UnitType.Pica:
                    return 1 / 6.0;
                case UnitType.Point:
                    return 1 / 72.0;
                default:
                    return 1;
            }
        }
    }
}
