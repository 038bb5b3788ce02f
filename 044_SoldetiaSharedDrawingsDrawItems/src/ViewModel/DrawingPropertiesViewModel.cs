/*
 * Holds every visual and geometric setting of one drawn shape as WPF dependency properties, each
 * created through Register, whose change callback calls RaiseChanged. RaiseChanged raises
 * PropertyChanged and then OnChanged, carrying the property name and the ItemType parsed from
 * DrawingType. Dimension stores nothing of its own: it reads and writes Left, Top, Width and
 * Height. The measure-unit helpers convert Width and Height for display only when both MeasureUnit
 * and MeasureUnits are set. Because the class is a DependencyObject, an instance must be read and
 * written on the thread that created it.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.Drawings.DrawItems.Items;
using Soldetia.Shared.WPF.Lib.Controls.Animation;

namespace Soldetia.Shared.Drawings.DrawItems.ViewModel
{
    /// <summary>
    /// The properties of one drawn shape. Position and size are physical values (Dimension); the
    /// DrawingItem converts them into the view through its field of view. Every property is a
    /// dependency property, so a DrawingItem and its content bind to it both ways, and every change
    /// raises OnChanged with the property name and the shape's item type.
    /// </summary>
    public class DrawingPropertiesViewModel : DependencyObject, INotifyPropertyChanged
    {
        #region Dependency properties

        public static readonly DependencyProperty DescriptionProperty = Register("Description", string.Empty);
        public static readonly DependencyProperty LeftProperty = Register("Left", 0d);
        public static readonly DependencyProperty TopProperty = Register("Top", 0d);
        public static readonly DependencyProperty WidthProperty = Register("Width", 0d);
        public static readonly DependencyProperty HeightProperty = Register("Height", 0d);
        public static readonly DependencyProperty OrigTopProperty = Register("OrigTop", 0d);
        public static readonly DependencyProperty AngleProperty = Register("Angle", 0d);
        public static readonly DependencyProperty ZIndexProperty = Register("ZIndex", 0);
        public static readonly DependencyProperty IsSelectedProperty = Register("IsSelected", false);
        public static readonly DependencyProperty IsSelectableProperty = Register("IsSelectable", true);
        public static readonly DependencyProperty IsMoveableProperty = Register("IsMoveable", false);
        public static readonly DependencyProperty VisibleProperty = Register("Visible", true);
        public static readonly DependencyProperty ShowTextProperty = Register("ShowText", true);
        public static readonly DependencyProperty ShowSizerProperty = Register("ShowSizer", false);
        public static readonly DependencyProperty SizerXVisibleProperty = Register("SizerXVisible", true);
        public static readonly DependencyProperty ShowAnimateAdornerProperty = Register("ShowAnimateAdorner", false);
        public static readonly DependencyProperty AnimateSelectionProperty = Register("AnimateSelection", false);
        public static readonly DependencyProperty AdornerTypeProperty = Register("AdornerType", "SelectAnimate");
        public static readonly DependencyProperty BackgroundProperty = Register<Brush>("Background", Brushes.Transparent);
        public static readonly DependencyProperty BackgroundOpacityProperty = Register("BackgroundOpacity", 1d);
        public static readonly DependencyProperty StrokeProperty = Register<Brush>("Stroke", Brushes.Black);
        public static readonly DependencyProperty StrokeSelectionProperty = Register<Brush>("StrokeSelection", Brushes.DodgerBlue);
        public static readonly DependencyProperty StrokeThicknessProperty = Register("StrokeThickness", 1d);
        public static readonly DependencyProperty StrokeThicknessMeasureProperty = Register("StrokeThicknessMeasure", 1d);
        public static readonly DependencyProperty MarginSizerOffsetProperty = Register("MarginSizerOffset", 0);
        public static readonly DependencyProperty TextBrushProperty = Register<Brush>("TextBrush", Brushes.Black);
        public static readonly DependencyProperty TextBackgroundProperty = Register<Brush>("TextBackground", Brushes.Transparent);
        public static readonly DependencyProperty TextBackgroundOpacityProperty = Register("TextBackgroundOpacity", 1d);
        public static readonly DependencyProperty TextFontFamilyProperty = Register("TextFontFamily", new FontFamily("Segoe UI"));
        public static readonly DependencyProperty TextFontSizeProperty = Register("TextFontSize", 12d);
        public static readonly DependencyProperty TextDecorationsProperty = Register<TextDecorationCollection>("TextDecorations", null);
        public static readonly DependencyProperty TextFontStyleProperty = Register("TextFontStyle", FontStyles.Normal);
        public static readonly DependencyProperty TextFontWeightProperty = Register("TextFontWeight", FontWeights.Normal);
        public static readonly DependencyProperty TextFontStretchProperty = Register("TextFontStretch", FontStretches.Normal);
        public static readonly DependencyProperty TextScaleXProperty = Register("TextScaleX", 1d);
        public static readonly DependencyProperty SizerTextScaleXProperty = Register("SizerTextScaleX", 1d);
        public static readonly DependencyProperty ArrowheadEndProperty = Register("ArrowheadEnd", ArrowheadEndEnum.End);
        public static readonly DependencyProperty RenderTransformOriginProperty = Register("RenderTransformOrigin", new Point(0.5, 0.5));
        public static readonly DependencyProperty MeasureUnitProperty = Register<MeasureUnit>("MeasureUnit", null);
        public static readonly DependencyProperty AnimationTimeProperty = Register("AnimationTime", 0d);
        public static readonly DependencyProperty AnimationRangeProperty = Register("AnimationRange", Ranges.Create<double>(0, 0));
        // NaN leaves the item where it is until a target is set (DrawingItem ignores NaN).
        public static readonly DependencyProperty TopAnimateProperty = Register("TopAnimate", double.NaN);
        public static readonly DependencyProperty LeftAnimateProperty = Register("LeftAnimate", double.NaN);
        public static readonly DependencyProperty WidthAnimateProperty = Register("WidthAnimate", double.NaN);
        public static readonly DependencyProperty HeightAnimateProperty = Register("HeightAnimate", double.NaN);
        public static readonly DependencyProperty AngleAnimateProperty = Register("AngleAnimate", double.NaN);
        public static readonly DependencyProperty ControlAngleAnimateProperty = Register("ControlAngleAnimate", AnimationControl.Stop);
        public static readonly DependencyProperty BackgroundAnimateProperty = Register("BackgroundAnimate", Colors.Transparent);
        public static readonly DependencyProperty StoryboardProperty = Register<Storyboard>("Storyboard", null);
        public static readonly DependencyProperty PlayStoryboardProperty = Register("PlayStoryboard", false);

        /// <summary>
        /// T is inferred from the default value and becomes the property's type, so the literal's
        /// type matters. Register("Left", 0d) makes a double property; 0 would make an int one, and
        /// the double accessor's unboxing cast would then throw InvalidCastException. Null defaults
        /// and brushes pass T explicitly, because Brushes.Transparent alone would register
        /// SolidColorBrush and reject a gradient brush.
        /// </summary>
        private static DependencyProperty Register<T>(string name, T defaultValue)
        {
            // WPF calls the change callback only when the effective value differs from the old
            // one, so assigning a property its current value raises neither PropertyChanged nor
            // OnChanged. The default object is shared by every instance until a value is set on
            // it.
            return DependencyProperty.Register(name, typeof(T), typeof(DrawingPropertiesViewModel),
                new PropertyMetadata(defaultValue, (d, e) => ((DrawingPropertiesViewModel)d).RaiseChanged(e.Property.Name)));
        }

        #endregion Dependency properties

        #region Constructors

        /// <summary>
        /// Leaves DrawingType empty, so Type falls back to the ItemType whose value is 0.
        /// </summary>
        public DrawingPropertiesViewModel() : this(string.Empty)
        {
        }

        /// <param name="drawingType">Description of the ItemType the shape is drawn as.</param>
        public DrawingPropertiesViewModel(string drawingType)
        {
            // DrawingType has a private setter and is only set here, so the ItemType reported in
            // every OnChanged is fixed for the object's lifetime.
            DrawingType = drawingType;
        }

        /// <param name="drawingType">Description of the ItemType the shape is drawn as.</param>
        /// <param name="dimension">Physical position and size.</param>
        public DrawingPropertiesViewModel(string drawingType, Rect dimension) : this(drawingType)
        {
            // No handler can be attached yet, so the up to four change notifications raised here
            // reach nobody; subscribers only see later edits.
            Dimension = dimension;
        }

        #endregion Constructors

        #region Events

        /// <summary>
        /// Raised after any property has changed.
        /// </summary>
        public event EventHandler<DrawingPropertiesChangedEventArgs> OnChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised when the tooltip of a DrawingItem showing this shape opens; the sender is the
        /// DrawingItem.
        /// </summary>
        public event ToolTipEventHandler ToolTipOpening;

        /// <summary>
        /// Handler for the DrawingItem's ToolTipOpening; passes the event on to ToolTipOpening.
        /// </summary>
        public void OnToolTipOpening(object sender, ToolTipEventArgs e)
        {
            // The sender is passed on unchanged, so handlers receive the DrawingItem, not this
            // view model.
            ToolTipOpening?.Invoke(sender, e);
        }

        /// <summary>
        /// Runs from the dependency property callback after WPF has stored the new value, so
        /// handlers reading the property get the new value. Type is parsed from DrawingType again
        /// on every call.
        /// </summary>
        private void RaiseChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            OnChanged?.Invoke(this, new DrawingPropertiesChangedEventArgs { PropertyName = propertyName, Type = Type });
        }

        #endregion Events

        #region Plain properties

        /// <summary>
        /// The plain auto-properties below raise no change events and never appear in OnChanged.
        /// </summary>
        public Guid Guid { get; set; }

        public string Name { get; set; }

        public object Tag { get; set; }

        public object ToolTip { get; set; }

        /// <summary>
        /// Description of the ItemType this shape is drawn as.
        /// </summary>
        public string DrawingType { get; private set; }

        /// <summary>
        /// The ItemType named by DrawingType; the first ItemType when DrawingType names none.
        /// </summary>
        public ItemType Type
        {
            get
            {
                ItemType type;
                // Enum.TryParse is case-sensitive here and also accepts numeric text, so "3"
                // yields the ItemType value 3 even if no member has it. An empty string, null or a
                // misspelt name yields default(ItemType), the value 0.
                return Enum.TryParse(DrawingType, out type) ? type : default(ItemType);
            }
        }

        /// <summary>
        /// Unlike MeasureUnit, which is a dependency property, replacing MeasureUnits raises no
        /// notification.
        /// </summary>
        public MeasureUnits MeasureUnits { get; set; }

        /// <summary>
        /// Physical position and size, made of Left, Top, Width and Height.
        /// </summary>
        public Rect Dimension
        {
            // Rect's constructor throws ArgumentException for a negative width or height, and
            // Width and Height are not validated, so reading Dimension fails while either is
            // negative.
            get { return new Rect(Left, Top, Width, Height); }
            set
            {
                // Each assignment raises its own change, in the order Left, Top, Width, Height,
                // and only for values that differ. Moving (0,0,30,40) to (10,20,30,40) raises Left
                // and Top only. A handler that reads Dimension during the Left change sees the new
                // Left with the old Top.
                Left = value.Left;
                Top = value.Top;
                Width = value.Width;
                Height = value.Height;
            }
        }

        #endregion Plain properties

        #region Measure unit

        /// <summary>
        /// The physical value (millimetres) in the current MeasureUnit, rounded to its decimal
        /// places; unchanged while no unit is set.
        /// </summary>
        public double GetFormatedMeasureUnit(double value)
        {
            // Both are needed: MeasureUnit supplies the unit type and its decimal places, and
            // MeasureUnits does the conversion. If either is null, the millimetre value is
            // returned unrounded.
            if (MeasureUnit == null || MeasureUnits == null)
            {
                return value;
            }

            // Math.Round with a digit count rounds halves to even and throws
            // ArgumentOutOfRangeException if ADP is outside 0 to 15; a converted 0.125 with ADP 2
            // becomes 0.12.
            return Math.Round(MeasureUnits.ConvertFromMillimeter(value, MeasureUnit.Type), MeasureUnit.ADP);
        }

        /// <summary>
        /// Width and height in the current MeasureUnit.
        /// </summary>
        public Size GetFormatedMeasureUnit()
        {
            // Size's constructor rejects negative values, so this throws when a converted Width or
            // Height is below zero.
            return new Size(GetFormatedMeasureUnit(Width), GetFormatedMeasureUnit(Height));
        }

        #endregion Measure unit

        #region Dependency property accessors

        /// <summary>
        /// Each accessor casts to the type Register inferred from the default, so a mismatched cast
        /// throws at run time. SetValue with a value of the wrong type throws ArgumentException.
        /// </summary>
        public string Description { get => (string)GetValue(DescriptionProperty); set => SetValue(DescriptionProperty, value); }
        public double Left { get => (double)GetValue(LeftProperty); set => SetValue(LeftProperty, value); }
        public double Top { get => (double)GetValue(TopProperty); set => SetValue(TopProperty, value); }
        public double Width { get => (double)GetValue(WidthProperty); set => SetValue(WidthProperty, value); }
        public double Height { get => (double)GetValue(HeightProperty); set => SetValue(HeightProperty, value); }
        public double OrigTop { get => (double)GetValue(OrigTopProperty); set => SetValue(OrigTopProperty, value); }
        public double Angle { get => (double)GetValue(AngleProperty); set => SetValue(AngleProperty, value); }
        /// <summary>
        /// ZIndex and MarginSizerOffset are int properties because their defaults are the int
        /// literal 0, so SetValue with a double such as 1.0 is rejected.
        /// </summary>
        public int ZIndex { get => (int)GetValue(ZIndexProperty); set => SetValue(ZIndexProperty, value); }
        public bool IsSelected { get => (bool)GetValue(IsSelectedProperty); set => SetValue(IsSelectedProperty, value); }
        public bool IsSelectable { get => (bool)GetValue(IsSelectableProperty); set => SetValue(IsSelectableProperty, value); }
        public bool IsMoveable { get => (bool)GetValue(IsMoveableProperty); set => SetValue(IsMoveableProperty, value); }
        public bool Visible { get => (bool)GetValue(VisibleProperty); set => SetValue(VisibleProperty, value); }
        public bool ShowText { get => (bool)GetValue(ShowTextProperty); set => SetValue(ShowTextProperty, value); }
        public bool ShowSizer { get => (bool)GetValue(ShowSizerProperty); set => SetValue(ShowSizerProperty, value); }
        public bool SizerXVisible { get => (bool)GetValue(SizerXVisibleProperty); set => SetValue(SizerXVisibleProperty, value); }
        public bool ShowAnimateAdorner { get => (bool)GetValue(ShowAnimateAdornerProperty); set => SetValue(ShowAnimateAdornerProperty, value); }
        public bool AnimateSelection { get => (bool)GetValue(AnimateSelectionProperty); set => SetValue(AnimateSelectionProperty, value); }
        /// <summary>
        /// AdornerType is a free string defaulting to "SelectAnimate"; nothing here limits it to
        /// particular values.
        /// </summary>
        public string AdornerType { get => (string)GetValue(AdornerTypeProperty); set => SetValue(AdornerTypeProperty, value); }
        public Brush Background { get => (Brush)GetValue(BackgroundProperty); set => SetValue(BackgroundProperty, value); }
        public double BackgroundOpacity { get => (double)GetValue(BackgroundOpacityProperty); set => SetValue(BackgroundOpacityProperty, value); }
        public Brush Stroke { get => (Brush)GetValue(StrokeProperty); set => SetValue(StrokeProperty, value); }
        public Brush StrokeSelection { get => (Brush)GetValue(StrokeSelectionProperty); set => SetValue(StrokeSelectionProperty, value); }
        public double StrokeThickness { get => (double)GetValue(StrokeThicknessProperty); set => SetValue(StrokeThicknessProperty, value); }
        public double StrokeThicknessMeasure { get => (double)GetValue(StrokeThicknessMeasureProperty); set => SetValue(StrokeThicknessMeasureProperty, value); }
        public int MarginSizerOffset { get => (int)GetValue(MarginSizerOffsetProperty); set => SetValue(MarginSizerOffsetProperty, value); }
        public Brush TextBrush { get => (Brush)GetValue(TextBrushProperty); set => SetValue(TextBrushProperty, value); }
        public Brush TextBackground { get => (Brush)GetValue(TextBackgroundProperty); set => SetValue(TextBackgroundProperty, value); }
        public double TextBackgroundOpacity { get => (double)GetValue(TextBackgroundOpacityProperty); set => SetValue(TextBackgroundOpacityProperty, value); }
        public FontFamily TextFontFamily { get => (FontFamily)GetValue(TextFontFamilyProperty); set => SetValue(TextFontFamilyProperty, value); }
        public double TextFontSize { get => (double)GetValue(TextFontSizeProperty); set => SetValue(TextFontSizeProperty, value); }
        public TextDecorationCollection TextDecorations { get => (TextDecorationCollection)GetValue(TextDecorationsProperty); set => SetValue(TextDecorationsProperty, value); }
        public FontStyle TextFontStyle { get => (FontStyle)GetValue(TextFontStyleProperty); set => SetValue(TextFontStyleProperty, value); }
        public FontWeight TextFontWeight { get => (FontWeight)GetValue(TextFontWeightProperty); set => SetValue(TextFontWeightProperty, value); }
        public FontStretch TextFontStretch { get => (FontStretch)GetValue(TextFontStretchProperty); set => SetValue(TextFontStretchProperty, value); }
        public double TextScaleX { get => (double)GetValue(TextScaleXProperty); set => SetValue(TextScaleXProperty, value); }
        public double SizerTextScaleX { get => (double)GetValue(SizerTextScaleXProperty); set => SetValue(SizerTextScaleXProperty, value); }
        public ArrowheadEndEnum ArrowheadEnd { get => (ArrowheadEndEnum)GetValue(ArrowheadEndProperty); set => SetValue(ArrowheadEndProperty, value); }
        public Point RenderTransformOrigin { get => (Point)GetValue(RenderTransformOriginProperty); set => SetValue(RenderTransformOriginProperty, value); }
        /// <summary>
        /// While this is null, GetFormatedMeasureUnit returns raw millimetres.
        /// </summary>
        public MeasureUnit MeasureUnit { get => (MeasureUnit)GetValue(MeasureUnitProperty); set => SetValue(MeasureUnitProperty, value); }
        public double AnimationTime { get => (double)GetValue(AnimationTimeProperty); set => SetValue(AnimationTimeProperty, value); }
        /// <summary>
        /// AnimationRange starts as the range from 0 to 0 made once by Ranges.Create and used as
        /// the default of every instance.
        /// </summary>
        public Range<double> AnimationRange { get => (Range<double>)GetValue(AnimationRangeProperty); set => SetValue(AnimationRangeProperty, value); }
        /// <summary>
        /// An animate target that was never set reads as NaN, so test it with double.IsNaN; NaN ==
        /// NaN is false.
        /// </summary>
        public double TopAnimate { get => (double)GetValue(TopAnimateProperty); set => SetValue(TopAnimateProperty, value); }
        public double LeftAnimate { get => (double)GetValue(LeftAnimateProperty); set => SetValue(LeftAnimateProperty, value); }
        public double WidthAnimate { get => (double)GetValue(WidthAnimateProperty); set => SetValue(WidthAnimateProperty, value); }
        public double HeightAnimate { get => (double)GetValue(HeightAnimateProperty); set => SetValue(HeightAnimateProperty, value); }
        public double AngleAnimate { get => (double)GetValue(AngleAnimateProperty); set => SetValue(AngleAnimateProperty, value); }
        public AnimationControl ControlAngleAnimate { get => (AnimationControl)GetValue(ControlAngleAnimateProperty); set => SetValue(ControlAngleAnimateProperty, value); }
        /// <summary>
        /// BackgroundAnimate holds a Color, not a Brush, because its default is Colors.Transparent,
        /// so a SolidColorBrush passed to SetValue is rejected.
        /// </summary>
        public Color BackgroundAnimate { get => (Color)GetValue(BackgroundAnimateProperty); set => SetValue(BackgroundAnimateProperty, value); }
        /// <summary>
        /// Storyboard starts null, and PlayStoryboard is a separate bool, so assigning a storyboard
        /// alone raises only the Storyboard change.
        /// </summary>
        public Storyboard Storyboard { get => (Storyboard)GetValue(StoryboardProperty); set => SetValue(StoryboardProperty, value); }
        public bool PlayStoryboard { get => (bool)GetValue(PlayStoryboardProperty); set => SetValue(PlayStoryboardProperty, value); }

        #endregion Dependency property accessors
    }
}
