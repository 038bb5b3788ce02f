// Stand-in for the Neodynamic ThermalLabel SDK (no registry serves it): a label (size, gap, unit)
// holding its items and an optional data source for printing. GetXmlTemplate and
// CreateFromXmlTemplate round-trip the label through an XML format of this stand-in:
// <ThermalLabel UnitType=".." Width=".." ...><TextItem X=".." Font.Name=".." .../>...</ThermalLabel>
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;

namespace Neodynamic.SDK.Printing
{
    public class ThermalLabel
    {
        public ThermalLabel()
            : this(UnitType.Inch, 4, 3)
        {
        }

        public ThermalLabel(UnitType unitType, double width, double height)
        {
            UnitType = unitType;
            Width = width;
            Height = height;
            Items = new ItemCollection(this);
        }

        public UnitType UnitType { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }

        /// <summary>Space between two labels on the roll.</summary>
        public double GapLength { get; set; }

        public ItemCollection Items { get; }

        /// <summary>Records to print: one label per element of an enumerable, else one label.</summary>
        public object DataSource { get; set; }

        /// <summary>A copy with copies of the items; the data source is shared.</summary>
        public ThermalLabel Clone()
        {
            var copy = new ThermalLabel(UnitType, Width, Height) { GapLength = GapLength, DataSource = DataSource };
            foreach (var item in Items)
                copy.Items.Add(item.Clone());
            return copy;
        }

        public string GetXmlTemplate()
        {
            var root = ToElement(this, "ThermalLabel");
            foreach (var item in Items)
                root.Add(ToElement(item, item.GetType().Name));
            return root.ToString();
        }

        public static ThermalLabel CreateFromXmlTemplate(string xmlTemplate)
        {
            var root = XElement.Parse(xmlTemplate);
            if (root.Name.LocalName != "ThermalLabel")
                throw new FormatException("Not a ThermalLabel template: root element is " + root.Name.LocalName);

            var label = new ThermalLabel();
            StoredProperties.Read(label, name => (string)root.Attribute(name));
            foreach (var element in root.Elements())
            {
                var type = typeof(Item).Assembly.GetType(typeof(Item).Namespace + "." + element.Name.LocalName);
                if (type == null || type.IsAbstract || !typeof(Item).IsAssignableFrom(type) || type == typeof(MultipleSelectionItem))
                    throw new FormatException("Unknown label item: " + element.Name.LocalName);
                var item = (Item)Activator.CreateInstance(type, true);
                StoredProperties.Read(item, name => (string)element.Attribute(name));
                label.Items.Add(item);
            }
            return label;
        }

        private static XElement ToElement(object obj, string name)
        {
            return new XElement(name, StoredProperties.Write(obj)
                                                      .Where(p => p.Value != null)
                                                      .Select(p => new XAttribute(p.Key, p.Value)));
        }
    }

    /// <summary>The items of a label; an item put in takes the label's unit.</summary>
    public class ItemCollection : Collection<Item>
    {
        private readonly ThermalLabel _label;

        internal ItemCollection(ThermalLabel label)
        {
            _label = label;
        }

        protected override void InsertItem(int index, Item item)
        {
            base.InsertItem(index, Adopt(item));
        }

        protected override void SetItem(int index, Item item)
        {
            base.SetItem(index, Adopt(item));
        }

        private Item Adopt(Item item)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));
            item.UnitType = _label.UnitType;
            return item;
        }
    }
}
