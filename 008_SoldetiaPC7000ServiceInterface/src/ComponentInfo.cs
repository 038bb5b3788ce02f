/*
 * Holds the data of one component as a bag of named dynamic properties, and exposes each entry as
 * a typed property that raises PropertyChanged on every set. The constructor that takes length and
 * width registers every key with its default. The other constructors chain to it and then
 * overwrite the values, and each typed getter and setter reads or writes its key through GetValue
 * and SetValue. Info, EdgeInfo, Tag, Count and IsEnable live in plain fields instead and are
 * marked XmlIgnore. CopyFrom, CopyPartFrom and MergedFrom fill an instance from an IBauteil or
 * another ComponentInfo under different rules. Reset clears the bag values, and GetPropertyValue
 * and SetPropertyValue reach any public property by its name through reflection.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.DynProperty;
using Soldetia.Shared.Common.Extensions;
using IBauteil = Soldetia.PC7000.Model.Interface.PlanProcessModel.IBauteil;

namespace Soldetia.PC7000.Service.Interface
{
    /// <summary>
    /// Every key is the string that GetDescription returns for an Element member. A property's
    /// registration in the constructor, its getter and its setter must use the same member and the
    /// same type argument, for example int for Id and string[] for Text.
    /// </summary>
    public class ComponentInfo : DynProperty, IElement, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field for Info, which the Text setter rebuilds; it is not kept in the property
        /// bag.
        /// </summary>
        private string _info;
        /// <summary>
        /// Backing field for EdgeInfo, which CopyFrom and CopyPartFrom compute from the four edge
        /// codes.
        /// </summary>
        private string _edgeInfo;
        /// <summary>
        /// Holds whatever object a caller attaches; no method here reads it.
        /// </summary>
        private object _tag;

        /// <summary>
        /// Registers every key with zero length and width.
        /// </summary>
        public ComponentInfo() : this(0,0)
        {
        }

        /// <summary>
        /// Adds one entry per key with its default: zero for numbers, false for Texture, an empty
        /// string for strings, and for Text an array of 11 empty strings. Length and Width are the
        /// only entries that start from the arguments. Every later GetValue or SetValue on a key
        /// relies on this registration having run first, which is why the other constructors chain
        /// here.
        /// </summary>
        public ComponentInfo(double length, double width)
        {
            AddProperty(Element.Id.GetDescription(), new Property<int>(0));
            AddProperty(Element.MaterialCode.GetDescription(), new Property<string>(""));
            AddProperty(Element.Description.GetDescription(), new Property<string>(""));
            AddProperty(Element.Thickness.GetDescription(), new Property<double>(0));
            AddProperty(Element.Length.GetDescription(), new Property<double>(length));
            AddProperty(Element.Width.GetDescription(), new Property<double>(width));
            AddProperty(Element.TargetQuantity.GetDescription(), new Property<int>(0));
            AddProperty(Element.Texture.GetDescription(), new Property<bool>(false));
            AddProperty(Element.TextureDirection.GetDescription(), new Property<string>(""));
            AddProperty(Element.EdgeCodeUp.GetDescription(), new Property<string>(""));
            AddProperty(Element.EdgeCodeDown.GetDescription(), new Property<string>(""));
            AddProperty(Element.EdgeCodeLeft.GetDescription(), new Property<string>(""));
            AddProperty(Element.EdgeCodeRight.GetDescription(), new Property<string>(""));
            AddProperty(Element.FinishedLength.GetDescription(), new Property<double>(0));
            AddProperty(Element.FinishedWidth.GetDescription(), new Property<double>(0));
            AddProperty(Element.FormatLength.GetDescription(), new Property<double>(0));
            AddProperty(Element.FormatWidth.GetDescription(), new Property<double>(0));
            AddProperty(Element.FormatTargetQuantity.GetDescription(), new Property<int>(0));
            AddProperty(Element.FormatRemainingQuantity.GetDescription(), new Property<int>(0));
            // Eleven slots, matching the indexes 0 to 10 used by Text0 to Text10 and the eleven
            // texts read in CopyFrom(IBauteil).
            AddProperty(Element.Text.GetDescription(), new Property<string[]>(new string[] {"", "", "", "", "", "", "", "", "", "", ""}));
            AddProperty(Element.EdgeGraphicUp.GetDescription(), new Property<string>(""));
            AddProperty(Element.EdgeGraphicDown.GetDescription(), new Property<string>(""));
            AddProperty(Element.EdgeGraphicLeft.GetDescription(), new Property<string>(""));
            AddProperty(Element.EdgeGraphicRight.GetDescription(), new Property<string>(""));
            AddProperty(Element.Job.GetDescription(), new Property<string>(""));
            AddProperty(Element.Unit.GetDescription(), new Property<string>(""));
            AddProperty(Element.Currency.GetDescription(), new Property<string>(""));
            AddProperty(Element.Date.GetDescription(), new Property<string>(""));
            AddProperty(Element.PlanId.GetDescription(), new Property<int>(0));
            AddProperty(Element.OpenSydevanFile.GetDescription(), new Property<string>(""));
        }

        /// <summary>
        /// Copies every value of the element into the bag; Length and Width are passed to the
        /// chained constructor rather than set here. SetValue is called directly, so no
        /// PropertyChanged is raised and Info and EdgeInfo stay null.
        /// </summary>
        public ComponentInfo(IElement element) : this(element.Length, element.Width)
        {
            SetValue(Element.Id.GetDescription(), element.Id);
            SetValue(Element.MaterialCode.GetDescription(), element.MaterialCode);
            SetValue(Element.Description.GetDescription(), element.Description);
            SetValue(Element.Thickness.GetDescription(), element.Thickness);
            SetValue(Element.TargetQuantity.GetDescription(), element.TargetQuantity);
            SetValue(Element.Texture.GetDescription(), element.Texture);
            SetValue(Element.TextureDirection.GetDescription(), element.TextureDirection);
            SetValue(Element.EdgeCodeUp.GetDescription(), element.EdgeCodeUp);
            SetValue(Element.EdgeCodeDown.GetDescription(), element.EdgeCodeDown);
            SetValue(Element.EdgeCodeLeft.GetDescription(), element.EdgeCodeLeft);
            SetValue(Element.EdgeCodeRight.GetDescription(), element.EdgeCodeRight);
            SetValue(Element.FinishedLength.GetDescription(), element.FinishedLength);
            SetValue(Element.FinishedWidth.GetDescription(), element.FinishedWidth);
            SetValue(Element.FormatLength.GetDescription(), element.FormatLength);
            SetValue(Element.FormatWidth.GetDescription(), element.FormatWidth);
            SetValue(Element.FormatTargetQuantity.GetDescription(), element.FormatTargetQuantity);
            SetValue(Element.FormatRemainingQuantity.GetDescription(), element.FormatRemainingQuantity);
            // Stored through SetValue rather than the Text setter, so Info is not built here.
            SetValue(Element.Text.GetDescription(), element.Text);
            SetValue(Element.EdgeGraphicUp.GetDescription(), element.EdgeGraphicUp);
            SetValue(Element.EdgeGraphicDown.GetDescription(), element.EdgeGraphicDown);
            SetValue(Element.EdgeGraphicLeft.GetDescription(), element.EdgeGraphicLeft);
            SetValue(Element.EdgeGraphicRight.GetDescription(), element.EdgeGraphicRight);
            SetValue(Element.Date.GetDescription(), element.Date);
            SetValue(Element.Job.GetDescription(), element.Job);
            SetValue(Element.Currency.GetDescription(), element.Currency);
            SetValue(Element.Unit.GetDescription(), element.Unit);
            SetValue(Element.PlanId.GetDescription(), element.PlanId);
            SetValue(Element.OpenSydevanFile.GetDescription(), element.OpenSydevanFile);
        }

        /// <summary>
        /// Same as the element constructor, then replaces the default Count of 1 with the given
        /// count.
        /// </summary>
        public ComponentInfo(IElement element, int count) : this(element)
        {
            Count = count;
        }

        /// <summary>
        /// Each bag-backed property below follows one pattern. The getter reads the key with its
        /// registered type, and the setter writes the key and then raises PropertyChanged with the
        /// name filled in by CallerMemberName. The event fires on every set, even when the new
        /// value equals the old one.
        /// </summary>
        public int Id
        {
            get { return GetValue<int>(Element.Id.GetDescription()); }
            set { SetValue(Element.Id.GetDescription(), value); OnPropertyChanged(); }
        }

        public string MaterialCode
        {
            get { return GetValue<string>(Element.MaterialCode.GetDescription()); }
            set { SetValue(Element.MaterialCode.GetDescription(), value); OnPropertyChanged(); }
        }

        public string Description
        {
            get { return GetValue<string>(Element.Description.GetDescription()); }
            set { SetValue(Element.Description.GetDescription(), value); OnPropertyChanged(); }
        }

        public double Thickness
        {
            get { return GetValue<double>(Element.Thickness.GetDescription()); }
            set { SetValue(Element.Thickness.GetDescription(), value); OnPropertyChanged(); }
        }

        public double Length
        {
            get { return GetValue<double>(Element.Length.GetDescription()); }
            set { SetValue(Element.Length.GetDescription(), value); OnPropertyChanged(); }
        }

        public double Width
        {
            get { return GetValue<double>(Element.Width.GetDescription()); }
            set { SetValue(Element.Width.GetDescription(), value); OnPropertyChanged(); }
        }

        public int TargetQuantity
        {
            get { return GetValue<int>(Element.TargetQuantity.GetDescription()); }
            set { SetValue(Element.TargetQuantity.GetDescription(), value); OnPropertyChanged(); }
        }

        public bool Texture
        {
            get { return GetValue<bool>(Element.Texture.GetDescription()); }
            set { SetValue(Element.Texture.GetDescription(), value); OnPropertyChanged(); }
        }

        public string TextureDirection
        {
            get { return GetValue<string>(Element.TextureDirection.GetDescription()); }
            set { SetValue(Element.TextureDirection.GetDescription(), value); OnPropertyChanged(); }
        }

        public string EdgeCodeUp
        {
            get { return GetValue<string>(Element.EdgeCodeUp.GetDescription()); }
            set { SetValue(Element.EdgeCodeUp.GetDescription(), value); OnPropertyChanged(); }
        }

        public string EdgeCodeDown
        {
            get { return GetValue<string>(Element.EdgeCodeDown.GetDescription()); }
            set { SetValue(Element.EdgeCodeDown.GetDescription(), value); OnPropertyChanged(); }
        }

        public string EdgeCodeLeft
        {
            get { return GetValue<string>(Element.EdgeCodeLeft.GetDescription()); }
            set { SetValue(Element.EdgeCodeLeft.GetDescription(), value); OnPropertyChanged(); }
        }

        public string EdgeCodeRight
        {
            get { return GetValue<string>(Element.EdgeCodeRight.GetDescription()); }
            set { SetValue(Element.EdgeCodeRight.GetDescription(), value); OnPropertyChanged(); }
        }

        public double FinishedLength
        {
            get { return GetValue<double>(Element.FinishedLength.GetDescription()); }
            set { SetValue(Element.FinishedLength.GetDescription(), value); OnPropertyChanged(); }
        }

        public double FinishedWidth
        {
            get { return GetValue<double>(Element.FinishedWidth.GetDescription()); }
            set { SetValue(Element.FinishedWidth.GetDescription(), value); OnPropertyChanged(); }
        }

        public double FormatLength
        {
            get { return GetValue<double>(Element.FormatLength.GetDescription()); }
            set { SetValue(Element.FormatLength.GetDescription(), value); OnPropertyChanged(); }
        }

        public double FormatWidth
        {
            get { return GetValue<double>(Element.FormatWidth.GetDescription()); }
            set { SetValue(Element.FormatWidth.GetDescription(), value); OnPropertyChanged(); }
        }

        public int FormatTargetQuantity
        {
            get { return GetValue<int>(Element.FormatTargetQuantity.GetDescription()); }
            set { SetValue(Element.FormatTargetQuantity.GetDescription(), value); OnPropertyChanged(); }
        }

        public int FormatRemainingQuantity
        {
            get { return GetValue<int>(Element.FormatRemainingQuantity.GetDescription()); }
            set { SetValue(Element.FormatRemainingQuantity.GetDescription(), value); OnPropertyChanged(); }
        }

        /// <summary>
        /// Info is refreshed only by this setter, so texts changed in place through Text0 to Text10
        /// or by MergedFrom leave Info as it was.
        /// </summary>
        public string[] Text
        {
            get { return GetValue<string[]>(Element.Text.GetDescription()); }
            set
            {
                SetValue(Element.Text.GetDescription(), value);
                OnPropertyChanged();
                // Appends each element followed by a dash. For {"A", "", "B"} Info becomes
                // "A--B-", and for the constructor's 11 empty strings it becomes 11 dashes.
                Info = Text.Aggregate("", (current, s) => current + s + "-");
            }
        }

        public string EdgeGraphicUp
        {
            get { return GetValue<string>(Element.EdgeGraphicUp.GetDescription()); }
            set { SetValue(Element.EdgeGraphicUp.GetDescription(), value); OnPropertyChanged();  }
        }

        public string EdgeGraphicDown
        {
            get { return GetValue<string>(Element.EdgeGraphicDown.GetDescription()); }
            set { SetValue(Element.EdgeGraphicDown.GetDescription(), value); OnPropertyChanged(); }
        }

        public string EdgeGraphicLeft
        {
            get { return GetValue<string>(Element.EdgeGraphicLeft.GetDescription()); }
            set { SetValue(Element.EdgeGraphicLeft.GetDescription(), value); OnPropertyChanged(); }
        }

        public string EdgeGraphicRight
        {
            get { return GetValue<string>(Element.EdgeGraphicRight.GetDescription()); }
            set { SetValue(Element.EdgeGraphicRight.GetDescription(), value); OnPropertyChanged(); }
        }

        public string Date
        {
            get { return GetValue<string>(Element.Date.GetDescription()); }
            set { SetValue(Element.Date.GetDescription(), value); OnPropertyChanged(); }
        }

        public string Job
        {
            get { return GetValue<string>(Element.Job.GetDescription()); }
            set { SetValue(Element.Job.GetDescription(), value); OnPropertyChanged(); }
        }

        public string Currency
        {
            get { return GetValue<string>(Element.Currency.GetDescription()); }
            set { SetValue(Element.Currency.GetDescription(), value); OnPropertyChanged(); }
        }

        public string Unit
        {
            get { return GetValue<string>(Element.Unit.GetDescription()); }
            set { SetValue(Element.Unit.GetDescription(), value); OnPropertyChanged(); }
        }

        public int PlanId
        {
            get { return GetValue<int>(Element.PlanId.GetDescription()); }
            set { SetValue(Element.PlanId.GetDescription(), value); OnPropertyChanged(); }
        }

        public string OpenSydevanFile
        {
            get { return GetValue<string>(Element.OpenSydevanFile.GetDescription()); }
            set { SetValue(Element.OpenSydevanFile.GetDescription(), value); OnPropertyChanged(); }
        }

        /// <summary>
        /// Kept outside the bag and skipped by XmlSerializer; only the Text setter fills it in this
        /// class.
        /// </summary>
        [XmlIgnore]
        public string Info
        {
            get { return _info; }
            set { _info = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Skipped by XmlSerializer. CopyFrom and CopyPartFrom set it to the left, right, up and
        /// down edge codes joined by single spaces.
        /// </summary>
        [XmlIgnore]
        public string EdgeInfo
        {
            get { return _edgeInfo; }
            set { _edgeInfo = value; OnPropertyChanged(); }
        }
        
        /// <summary>
        /// Text0 to Text10 each read and write one slot of the Text array in place, indexes 0 to
        /// 10. Because they change the array rather than assign Text, they raise no PropertyChanged
        /// and do not rebuild Info. XmlIgnore keeps the serializer from writing the same texts a
        /// second time next to Text.
        /// </summary>
        [XmlIgnore]
        public string Text0
        {
            get { return Text[0]; }
            set { Text[0] = value; }
        }

        [XmlIgnore]
        public string Text1
        {
            get { return Text[1]; }
            set { Text[1] = value; }
        }

        [XmlIgnore]
        public string Text2
        {
            get { return Text[2]; }
            set { Text[2] = value; }
        }

        [XmlIgnore]
        public string Text3
        {
            get { return Text[3]; }
            set { Text[3] = value; }
        }

        [XmlIgnore]
        public string Text4
        {
            get { return Text[4]; }
            set { Text[4] = value; }
        }

        [XmlIgnore]
        public string Text5
        {
            get { return Text[5]; }
            set { Text[5] = value; }
        }

        [XmlIgnore]
        public string Text6
        {
            get { return Text[6]; }
            set { Text[6] = value; }
        }

        [XmlIgnore]
        public string Text7
        {
            get { return Text[7]; }
            set { Text[7] = value; }
        }

        [XmlIgnore]
        public string Text8
        {
            get { return Text[8]; }
            set { Text[8] = value; }
        }

        [XmlIgnore]
        public string Text9
        {
            get { return Text[9]; }
            set { Text[9] = value; }
        }

        [XmlIgnore]
        public string Text10
        {
            get { return Text[10]; }
            set { Text[10] = value; }
        }

        /// <summary>
        /// Skipped by XmlSerializer and not touched by the copy, merge or reset methods, so it
        /// stays with this instance.
        /// </summary>
        [XmlIgnore]
        public object Tag
        {
            get { return _tag; }
            set { _tag = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Starts at 1. The (IElement, int) constructor and outside callers change it; the copy,
        /// merge and reset methods leave it alone.
        /// </summary>
        private int _count = 1;
        [XmlIgnore]
        public int Count
        {
            get { return _count; }
            set { _count = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Starts as true and, like Count, is left alone by the copy, merge and reset methods.
        /// </summary>
        private bool _isEnable = true;
        [XmlIgnore]
        public bool IsEnable
        {
            get { return _isEnable; }
            set { _isEnable = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Looks up a public property by its C# name, such as "Length", not by a bag key, and
        /// returns its boxed value. GetType() is used, so properties added by a subclass are found
        /// too. For an unknown name GetProperty returns null and the call on it throws. That
        /// exception, and any thrown by the getter, is caught and logged as a warning, and null is
        /// returned. A caller therefore cannot tell a failure from a property whose value is null.
        /// </summary>
        public object GetPropertyValue(string propertyName)
        {
            object res = null;
            try
            {
                res = GetType().GetProperty(propertyName).GetValue(this,null);
            }
            catch (Exception e)
            {
                Loggers.GetLoggerFor(typeof (ComponentInfo)).Warning.Write("GetPropertyValue(name: {0}) {1}".FormatWith(propertyName, e.ToString()));
            }
            return res;
        }

        /// <summary>
        /// Assigns through the named property's setter, so PropertyChanged is raised as for a
        /// direct set. An unknown name, a property without a setter or a value of the wrong type
        /// throws inside the try. The exception is logged as a warning together with the name and
        /// value, and nothing is rethrown.
        /// </summary>
        public void SetPropertyValue(string propertyName, object value)
        {
            try
            {
                GetType().GetProperty(propertyName).SetValue(this, value, null);
            }
            catch (Exception e)
            {
                Loggers.GetLoggerFor(typeof (ComponentInfo)).Warning.Write("SetPropertyValue(name: {0} value: {1}) {2}".FormatWith(propertyName, value, e.ToString()));
            }
        }

        /// <summary>
        /// Overwrites the bag values from an IBauteil, mapping each of its members onto the
        /// matching property; a null item leaves everything unchanged. Every assignment goes
        /// through a setter, so PropertyChanged is raised for each property. Tag, Count and
        /// IsEnable are not taken from the item.
        /// </summary>
        public virtual void CopyFrom(IBauteil item)
        {
            if (item == null)
            {
                return;
            }
            Id = item.Id;
            MaterialCode = item.Materialart;
            Description = item.Bezeichnung;
            Thickness = item.Dicke;
            Length = item.Laenge;
            Width = item.Breite;
            TargetQuantity = item.Stueck;
            Texture = item.Maserung;
            TextureDirection = item.Maserungsrichtung;
            EdgeCodeUp = item.KantencodeOben;
            EdgeCodeDown = item.KantencodeUnten;
            EdgeCodeLeft = item.KantencodeLinks;
            EdgeCodeRight = item.KantencodeRechts;
            FinishedLength = item.Fertiglaenge;
            FinishedWidth = item.Fertigbreite;
            FormatLength = item.Formatlaenge;
            FormatWidth = item.Formatbreite;
            FormatTargetQuantity = item.FormatSollstück;
            FormatRemainingQuantity = item.FormatReststueck;
            // Builds a fresh 11-element array from the item's Text1 to Text11, so slot 0 here
            // holds the item's Text1. The assignment also rebuilds Info.
            Text = new[]
                   {
                       item.Text1,
                       item.Text2,
                       item.Text3,
                       item.Text4,
                       item.Text5,
                       item.Text6,
                       item.Text7,
                       item.Text8,
                       item.Text9,
                       item.Text10,
                       item.Text11,
                   };
            // Must follow the four edge-code assignments above. With left "A", right "", up "C"
            // and down "D" the result is "A  C D", keeping two spaces where the empty code was.
            EdgeInfo = EdgeCodeLeft + " " + EdgeCodeRight + " " + EdgeCodeUp  + " " + EdgeCodeDown;
            EdgeGraphicUp = item.KantengrafikOben;
            EdgeGraphicDown = item.KantengrafikUnten;
            EdgeGraphicRight = item.KantengrafikRechts;
            EdgeGraphicLeft = item.KantengrafikLinks;
            Date = item.Datum;
            Job = item.Auftrag;
            Currency = item.Waehrung;
            Unit = item.Einheit;
            PlanId = item.PlanId;
            OpenSydevanFile = item.OpenSydevanFile;
        }

        /// <summary>
        /// Takes every bag value from another ComponentInfo, including Length, Width and the format
        /// sizes; a null item is ignored. Tag, Count and IsEnable stay with this instance. Info and
        /// EdgeInfo are recomputed from the copied values rather than copied.
        /// </summary>
        public virtual void CopyFrom(ComponentInfo item)
        {
            if (item == null)
            {
                return;
            }
            Id = item.Id;
            MaterialCode = item.MaterialCode;
            Description = item.Description;
            Thickness = item.Thickness;
            Length = item.Length;
            Width = item.Width;
            TargetQuantity = item.TargetQuantity;
            Texture = item.Texture;
            TextureDirection = item.TextureDirection;
            EdgeCodeUp = item.EdgeCodeUp;
            EdgeCodeDown = item.EdgeCodeDown;
            EdgeCodeLeft = item.EdgeCodeLeft;
            EdgeCodeRight = item.EdgeCodeRight;
            FinishedLength = item.FinishedLength;
            FinishedWidth = item.FinishedWidth;
            FormatLength = item.FormatLength;
            FormatWidth = item.FormatWidth;
            FormatTargetQuantity = item.FormatTargetQuantity;
            FormatRemainingQuantity = item.FormatRemainingQuantity;
            // A copy of the item's array is taken, so the two objects do not share it.
            Text = item.Text?.ToArray();
            // Uses the edge codes just copied, in the same left, right, up, down order as
            // CopyFrom(IBauteil).
            EdgeInfo = EdgeCodeLeft + " " + EdgeCodeRight + " " + EdgeCodeUp + " " + EdgeCodeDown;
            EdgeGraphicUp = item.EdgeGraphicUp;
            EdgeGraphicDown = item.EdgeGraphicDown;
            EdgeGraphicLeft = item.EdgeGraphicLeft;
            EdgeGraphicRight = item.EdgeGraphicRight;
            Date = item.Date;
            Job = item.Job;
            Currency = item.Currency;
            Unit = item.Unit;
            PlanId = item.PlanId;
            OpenSydevanFile = item.OpenSydevanFile;
        }

        /// <summary>
        /// Same as CopyFrom(ComponentInfo), except that Length, Width, FormatLength and FormatWidth
        /// are kept. An instance can thus take another's identity, quantities, texts and edges
        /// while keeping its own sizes.
        /// </summary>
        public virtual void CopyPartFrom(ComponentInfo item)
        {
            if (item == null)
            {
                return;
            }
            Id = item.Id;
            MaterialCode = item.MaterialCode;
            Description = item.Description;
            Thickness = item.Thickness;
            TargetQuantity = item.TargetQuantity;
            Texture = item.Texture;
            TextureDirection = item.TextureDirection;
            EdgeCodeUp = item.EdgeCodeUp;
            EdgeCodeDown = item.EdgeCodeDown;
            EdgeCodeLeft = item.EdgeCodeLeft;
            EdgeCodeRight = item.EdgeCodeRight;
            FinishedLength = item.FinishedLength;
            FinishedWidth = item.FinishedWidth;
            FormatTargetQuantity = item.FormatTargetQuantity;
            FormatRemainingQuantity = item.FormatRemainingQuantity;
            // ToArray makes a separate array, so later in-place edits through Text0 to Text10 on
            // either object do not reach the other.
            Text = item.Text?.ToArray();
            EdgeInfo = EdgeCodeLeft + " " + EdgeCodeRight + " " + EdgeCodeUp + " " + EdgeCodeDown;
            EdgeGraphicUp = item.EdgeGraphicUp;
            EdgeGraphicDown = item.EdgeGraphicDown;
            EdgeGraphicLeft = item.EdgeGraphicLeft;
            EdgeGraphicRight = item.EdgeGraphicRight;
            Date = item.Date;
            Job = item.Job;
            Currency = item.Currency;
            Unit = item.Unit;
            PlanId = item.PlanId;
            OpenSydevanFile = item.OpenSydevanFile;
        }

        /// <summary>
        /// Fills only the fields here that still hold an empty value, so values already present
        /// win. Strings count as empty when null or "", numbers when equal to 0, and Texture when
        /// false, so the merged Texture is true if either side is true. Id, TextureDirection and
        /// Unit are never taken from item, and Info and EdgeInfo are not recomputed. With Length 0
        /// and Width 600 here and Length 2000 and Width 500 in item, the result is Length 2000 and
        /// Width 600.
        /// </summary>
        public virtual void MergedFrom(ComponentInfo item)
        {
            if (item == null)
            {
                return;
            }
            if (string.IsNullOrEmpty(Date))
            {
                Date = item.Date;
            }
            if (string.IsNullOrEmpty(Job))
            {
                Job = item.Job;
            }
            // A PlanId of 0 counts as unset, so the item's PlanId is taken only when this one is
            // 0.
            if (PlanId.Equals(0))
            {
                PlanId = item.PlanId;
            }
            if (string.IsNullOrEmpty(OpenSydevanFile))
            {
                OpenSydevanFile = item.OpenSydevanFile;
            }
            if (string.IsNullOrEmpty(Currency))
            {
                Currency = item.Currency;
            }
            if (string.IsNullOrEmpty(EdgeGraphicDown))
            {
                EdgeGraphicDown = item.EdgeGraphicDown;
            }
            if (string.IsNullOrEmpty(EdgeGraphicLeft))
            {
                EdgeGraphicLeft = item.EdgeGraphicLeft;
            }
            if (string.IsNullOrEmpty(EdgeGraphicRight))
            {
                EdgeGraphicRight = item.EdgeGraphicRight;
            }
            if (string.IsNullOrEmpty(EdgeGraphicUp))
            {
                EdgeGraphicUp = item.EdgeGraphicUp;
            }
            if (string.IsNullOrEmpty(Date))
            {
                Date = item.Date;
            }
            if (string.IsNullOrEmpty(MaterialCode))
            {
                MaterialCode = item.MaterialCode;
            }
            if (string.IsNullOrEmpty(Description))
            {
                Description = item.Description;
            }
            // Equals(0) converts the 0 to a double, so 0.0 and -0.0 count as unset, while any
            // non-zero thickness, however small, is kept.
            if (Thickness.Equals(0))
            {
                Thickness = item.Thickness;
            }
            if (Length.Equals(0))
            {
                Length = item.Length;
            }
            if (Width.Equals(0))
            {
                Width = item.Width;
            }
            if (TargetQuantity.Equals(0))
            {
                TargetQuantity = item.TargetQuantity;
            }
            if (Texture.Equals(false))
            {
                Texture = item.Texture;
            }
            if (string.IsNullOrEmpty(EdgeCodeUp))
            {
                EdgeCodeUp = item.EdgeCodeUp;
            }
            if (string.IsNullOrEmpty(EdgeCodeDown))
            {
                EdgeCodeDown = item.EdgeCodeDown;
            }
            if (string.IsNullOrEmpty(EdgeCodeLeft))
            {
                EdgeCodeLeft = item.EdgeCodeLeft;
            }
            if (string.IsNullOrEmpty(EdgeCodeRight))
            {
                EdgeCodeRight = item.EdgeCodeRight;
            }
            if (FinishedLength.Equals(0))
            {
                FinishedLength = item.FinishedLength;
            }
            if (FinishedWidth.Equals(0))
            {
                FinishedWidth = item.FinishedWidth;
            }
            if (FormatLength.Equals(0))
            {
                FormatLength = item.FormatLength;
            }
            if (FormatWidth.Equals(0))
            {
                FormatWidth = item.FormatWidth;
            }
            if (FormatTargetQuantity.Equals(0))
            {
                FormatTargetQuantity = item.FormatTargetQuantity;
            }
            if (FormatRemainingQuantity.Equals(0))
            {
                FormatRemainingQuantity = item.FormatRemainingQuantity;
            }
            // Merges the texts slot by slot, for as many slots as item.Text has, writing into this
            // instance's array in place. Both arrays must be non-null, and this one must be at
            // least as long as item's, which holds when both keep the 11 slots set up by the
            // constructor. No PropertyChanged is raised for Text, and Info keeps its previous
            // content.
            for (int i = 0; i < item.Text.Count(); i++)
            {
                if (string.IsNullOrEmpty(Text[i]))
                {
                    Text[i] = item.Text[i];
                }
            }
        }

        /// <summary>
        /// Clears the bag values to 0, false or empty strings through their setters, raising
        /// PropertyChanged for each. Id and TextureDirection keep their values. Info, EdgeInfo,
        /// Tag, Count and IsEnable are not reset directly.
        /// </summary>
        public void Reset()
        {
            Length = 0;
            Width = 0;
            FormatLength = 0;
            FormatWidth = 0;
            FormatRemainingQuantity = 0;
            FormatTargetQuantity = 0;
            MaterialCode = string.Empty;
            Description = string.Empty;
            Thickness = 0;
            TargetQuantity = 0;
            Texture = false;
            EdgeCodeUp = string.Empty;
            EdgeCodeDown = string.Empty;
            EdgeCodeLeft = string.Empty;
            EdgeCodeRight = string.Empty;
            FinishedLength = 0;
            FinishedWidth = 0;
            FormatTargetQuantity = 0;
            FormatRemainingQuantity = 0;
            // Unlike the constructor's 11 empty strings, this array holds 11 nulls. The Text
            // setter then sets Info to 11 dashes, because a null element adds nothing when
            // concatenated.
            Text = new string[11];
            EdgeGraphicUp = "";
            EdgeGraphicDown = "";
            EdgeGraphicLeft = "";
            EdgeGraphicRight = "";
            Date = "";
            Job = "";
            Currency = "";
            Unit = "";
            PlanId = 0;
            OpenSydevanFile = "";
        }
        
        /// <summary>
        /// Event is fired when the property value changed.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Called when the property was changed to fire the PropertyChanged event.
        /// </summary>
        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Copying the handler into a local first means a subscriber removed on another thread
            // between the null check and the call cannot leave a null delegate to invoke.
            PropertyChangedEventHandler propertyChanged = PropertyChanged;
            propertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
