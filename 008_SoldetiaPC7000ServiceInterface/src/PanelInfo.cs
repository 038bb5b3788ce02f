/*
 * Holds the data of one panel as a set of named, typed values in the DynProperty base, and exposes
 * each value as a typed property that raises change notifications. The constructor registers every
 * value under the description string of a PanelElement member. Each accessor reads or writes
 * through that same key, so registration must happen before any access. The copy constructors and
 * CopyFrom overloads fill an instance from an IPanelInfo or an IPlatte. Reset returns the values
 * to the constructor defaults and fires one notification per assignment.
 */
using Soldetia.PC7000.Model.Interface.PlanProcessModel;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.DynProperty;

using System.Runtime.CompilerServices;

namespace Soldetia.PC7000.Service.Interface
{
    /// <summary>
    /// The change event can only be raised inside this class, and the setters below are its only
    /// callers, so every property write is reported to subscribers.
    /// </summary>
    public sealed class PanelInfo : DynProperty, IPanelInfo, System.ComponentModel.INotifyPropertyChanged
    {
        #region Konstruktoren  

        /// <summary>
        /// Chains to the sized constructor with 0 for both, so every number starts at 0, every
        /// string is empty and the flag is false.
        /// </summary>
        public PanelInfo() : this(0, 0) { }

        public PanelInfo(double length, double width)
        {
            // Each key is the description of a PanelElement member. The value type given here must
            // match the type argument the matching accessor passes to GetValue: for example,
            // Length is stored as Property<double> and read with GetValue<double>. A new property
            // needs both a registration here and an accessor that uses the same member.
            AddProperty(PanelElement.MaterialCode.GetDescription(), new Property<string>(string.Empty));
            AddProperty(PanelElement.Description.GetDescription(), new Property<string>(string.Empty));
            AddProperty(PanelElement.Description2.GetDescription(), new Property<string>(string.Empty));
            AddProperty(PanelElement.Tensionfreecut.GetDescription(), new Property<double>(0));
            AddProperty(PanelElement.Thickness.GetDescription(), new Property<double>(0));
            // Length and width are the only values seeded from arguments; all the others start at
            // their defaults.
            AddProperty(PanelElement.Length.GetDescription(), new Property<double>(length));
            AddProperty(PanelElement.Width.GetDescription(), new Property<double>(width));
            AddProperty(PanelElement.TargetQuantity.GetDescription(), new Property<int>(0));
            AddProperty(PanelElement.RemainingQuantity.GetDescription(), new Property<int>(0));
            AddProperty(PanelElement.Stack.GetDescription(), new Property<int>(0));
            AddProperty(PanelElement.TrimMeasureLeft.GetDescription(), new Property<double>(0));
            AddProperty(PanelElement.TrimMeasureRight.GetDescription(), new Property<double>(0));
            AddProperty(PanelElement.TrimMeasureUp.GetDescription(), new Property<double>(0));
            AddProperty(PanelElement.TrimMeasureDown.GetDescription(), new Property<double>(0));
            AddProperty(PanelElement.SawbladeWidth.GetDescription(), new Property<double>(0));
            AddProperty(PanelElement.Depth.GetDescription(), new Property<double>(0));
            AddProperty(PanelElement.Unit.GetDescription(), new Property<string>(string.Empty));
            AddProperty(PanelElement.MaterialGroup.GetDescription(), new Property<string>(string.Empty));
            AddProperty(PanelElement.OverStandingTopLayer.GetDescription(), new Property<bool>(false));
        }

        /// <summary>
        /// Seeds length and width from the source, then CopyFrom overwrites every registered value,
        /// including those two, so the new instance mirrors the source.
        /// </summary>
        public PanelInfo(IPanelInfo element) : this(element.Length, element.Width)
        {
            CopyFrom(element);
        }

        /// <summary>
        /// Same pattern for IPlatte: its Laenge and Breite seed the sized constructor before
        /// CopyFrom maps the other members.
        /// </summary>
        public PanelInfo(IPlatte element) : this(element.Laenge, element.Breite)
        {
            CopyFrom(element);
        }

        #endregion

        #region Properties  

        /// <summary>
        /// Every accessor uses the PanelElement description as its key. The setter stores the value
        /// first and notifies afterwards, so a PropertyChanged handler that reads the property sees
        /// the new value. The event fires on every set, with the property name supplied by
        /// CallerMemberName.
        /// </summary>
        public string MaterialCode { get => GetValue<string>(PanelElement.MaterialCode.GetDescription()); set { SetValue(PanelElement.MaterialCode.GetDescription(), value); OnPropertyChanged(); } }
        public string Description { get => GetValue<string>(PanelElement.Description.GetDescription()); set { SetValue(PanelElement.Description.GetDescription(), value); OnPropertyChanged(); } }
        public string Description2 { get => GetValue<string>(PanelElement.Description2.GetDescription()); set { SetValue(PanelElement.Description2.GetDescription(), value); OnPropertyChanged(); } }
        public double Tensionfreecut { get => GetValue<double>(PanelElement.Tensionfreecut.GetDescription()); set { SetValue(PanelElement.Tensionfreecut.GetDescription(), value); OnPropertyChanged(); } }
        public double Thickness { get => GetValue<double>(PanelElement.Thickness.GetDescription()); set { SetValue(PanelElement.Thickness.GetDescription(), value); OnPropertyChanged(); } }
        public double Length { get => GetValue<double>(PanelElement.Length.GetDescription()); set { SetValue(PanelElement.Length.GetDescription(), value); OnPropertyChanged(); } }
        public double Width { get => GetValue<double>(PanelElement.Width.GetDescription()); set { SetValue(PanelElement.Width.GetDescription(), value); OnPropertyChanged(); } }
        public int TargetQuantity { get => GetValue<int>(PanelElement.TargetQuantity.GetDescription()); set { SetValue(PanelElement.TargetQuantity.GetDescription(), value); OnPropertyChanged(); } }
        public int RemainingQuantity { get => GetValue<int>(PanelElement.RemainingQuantity.GetDescription()); set { SetValue(PanelElement.RemainingQuantity.GetDescription(), value); OnPropertyChanged(); } }
        public int Stack { get => GetValue<int>(PanelElement.Stack.GetDescription()); set { SetValue(PanelElement.Stack.GetDescription(), value); OnPropertyChanged(); } }
        public double TrimMeasureLeft { get => GetValue<double>(PanelElement.TrimMeasureLeft.GetDescription()); set { SetValue(PanelElement.TrimMeasureLeft.GetDescription(), value); OnPropertyChanged(); } }
        public double TrimMeasureRight { get => GetValue<double>(PanelElement.TrimMeasureRight.GetDescription()); set { SetValue(PanelElement.TrimMeasureRight.GetDescription(), value); OnPropertyChanged(); } }
        public double TrimMeasureUp { get => GetValue<double>(PanelElement.TrimMeasureUp.GetDescription()); set {SetValue(PanelElement.TrimMeasureUp.GetDescription(), value); OnPropertyChanged(); } }
        public double TrimMeasureDown { get => GetValue<double>(PanelElement.TrimMeasureDown.GetDescription()); set { SetValue(PanelElement.TrimMeasureDown.GetDescription(), value); OnPropertyChanged(); } }
        public double SawbladeWidth { get => GetValue<double>(PanelElement.SawbladeWidth.GetDescription()); set { SetValue(PanelElement.SawbladeWidth.GetDescription(), value); OnPropertyChanged(); } }
        public double Depth { get => GetValue<double>(PanelElement.Depth.GetDescription()); set { SetValue(PanelElement.Depth.GetDescription(), value); OnPropertyChanged(); } }
        public string Unit { get => GetValue<string>(PanelElement.Unit.GetDescription()); set { SetValue(PanelElement.Unit.GetDescription(), value); OnPropertyChanged(); } }
        public string MaterialGroup { get => GetValue<string>(PanelElement.MaterialGroup.GetDescription()); set 
                {
                    SetValue(PanelElement.MaterialGroup.GetDescription(), value); 
                    OnPropertyChanged(); 
                } }
        public bool OverStandingTopLayer { get => GetValue<bool>(PanelElement.OverStandingTopLayer.GetDescription()); set { SetValue(PanelElement.OverStandingTopLayer.GetDescription(), value); OnPropertyChanged(); } }
        #endregion

        #region Methods  

        /// <summary>
        /// Maps each IPlatte member onto its counterpart through the public setters. Each
        /// assignment raises its own PropertyChanged event, so one call fires 18 events.
        /// </summary>
        public void CopyFrom(IPlatte item)
        {
            // A null source leaves all values untouched and raises no events.
            if (item == null) return;

            MaterialCode = item.Materialart;
            Description = item.Bezeichnung1;
            Description2 = item.Bezeichnung2;
            Tensionfreecut = item.Tensionfreecut;
            Thickness = item.Dicke;
            Length = item.Laenge;
            Width = item.Breite;
            TargetQuantity = item.SollStueck;
            RemainingQuantity = item.Reststueck;
            Stack = item.Stapel;
            TrimMeasureLeft = item.BesLaengeLinks;
            TrimMeasureRight = item.BesLaengeRechts;
            TrimMeasureUp = item.BesBreiteOben;
            TrimMeasureDown = item.BesBreiteUnten;
            SawbladeWidth = item.Saegeblattbreite;
            Depth = item.Tiefe;
            MaterialGroup = item.Materialgruppe;
            OverStandingTopLayer = item.OverstandingTopLayer;
        }

        /// <summary>
        /// Copies 19 values from another IPanelInfo through the setters. It raises one notification
        /// per value, even when that value is unchanged, because the setters notify
        /// unconditionally.
        /// </summary>
        public void CopyFrom(IPanelInfo item)
        {
            if (item == null) return;

            MaterialCode = item.MaterialCode;
            Description = item.Description;
            Description2 = item.Description2;
            Tensionfreecut = item.Tensionfreecut;
            Thickness = item.Thickness;
            Length = item.Length;
            Width = item.Width;
            TargetQuantity = item.TargetQuantity;
            RemainingQuantity = item.RemainingQuantity;
            Stack = item.Stack;
            TrimMeasureLeft = item.TrimMeasureLeft;
            TrimMeasureRight = item.TrimMeasureRight;
            TrimMeasureUp = item.TrimMeasureUp;
            TrimMeasureDown = item.TrimMeasureDown;
            SawbladeWidth = item.SawbladeWidth;
            Depth = item.Depth;
            Unit = item.Unit;
            MaterialGroup = item.MaterialGroup;
            OverStandingTopLayer = item.OverStandingTopLayer;
        }

        /// <summary>
        /// Restores the values the default constructor registers: zeros, empty strings and false.
        /// Each of the 19 assignments raises its own notification, so listeners see a burst of
        /// events rather than a single one.
        /// </summary>
        public void Reset()
        {
            Length = 0;
            Width = 0;
            Thickness = 0;
            TargetQuantity = 0;
            RemainingQuantity = 0;
            Stack = 0;
            TrimMeasureLeft = 0;
            TrimMeasureRight = 0;
            TrimMeasureUp = 0;
            TrimMeasureDown = 0;
            SawbladeWidth = 0;
            Depth = 0;
            Tensionfreecut = 0;
            MaterialCode = string.Empty;
            Description = string.Empty;
            Description2 = string.Empty;
            Unit = string.Empty;
            MaterialGroup = string.Empty;
            OverStandingTopLayer = false;
        }

        #endregion

        /// <summary>
        /// Raised only through OnPropertyChanged; it stays null until a listener subscribes.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// CallerMemberName makes the compiler pass the calling property's name, so setters call
        /// this without arguments. The null-conditional invoke does nothing when nobody is
        /// subscribed.
        /// </summary>
        [NotifyPropertyChangedInvocator]
        private void OnPropertyChanged([CallerMemberName] string? propertyName = null) => PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
    }
}
