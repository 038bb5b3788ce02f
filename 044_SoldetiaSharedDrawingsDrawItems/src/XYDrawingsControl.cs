/*
 * A templated WPF control that holds the settings for an X/Y drawing area and exposes the canvas
 * its template supplies. Its dependency properties carry the two scale factors, caption and
 * content grid lengths, corner radius, caption and text strings, border visibility, a measurement
 * description per axis, a chip point, a drawings view model, a measure unit and a ruler
 * background. Every property except MeasureUnit is registered with AffectsRender, so setting it
 * schedules a new render pass. The static constructor ties the control to its theme style, and
 * OnApplyTemplate captures the named canvas that DrawingsCanvas then returns.
 */
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.Drawings.DrawItems.ViewModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Soldetia.Shared.Drawings.DrawItems
{
    /// <summary>
    /// Declares the template part that OnApplyTemplate looks up by name, so a template must use
    /// exactly this name and a Canvas for it to be found.
    /// </summary>
    [TemplatePart(Name = "PART_DrawingsCanvas", Type = typeof(Canvas))]
    public class XYDrawingsControl : Control
    {
        /// <summary>
        /// Stays null until a template is applied, and also afterwards if the template has no part
        /// of that name or the part is not a Canvas, because the lookup uses an as-cast.
        /// </summary>
        private Canvas _canvas;

        #region DependencyProperties

        /// <summary>
        /// Both scale factors default to 1.0.
        /// </summary>
        public static readonly DependencyProperty ScaleXProperty =
            DependencyProperty.Register("ScaleX", typeof(double), typeof(XYDrawingsControl), new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty ScaleYProperty = 
            DependencyProperty.Register("ScaleY", typeof(double), typeof(XYDrawingsControl), new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.AffectsRender));
        /// <summary>
        /// new GridLength(1) is an absolute length of one pixel, not one star, so both rows or
        /// columns bound to these start one pixel wide unless set.
        /// </summary>
        public static readonly DependencyProperty CaptionGridLengthProperty = 
            DependencyProperty.Register("CaptionGridLength", typeof(GridLength), typeof(XYDrawingsControl), new FrameworkPropertyMetadata(new GridLength(1), FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty ContentGridLengthProperty =
            DependencyProperty.Register("ContentGridLength", typeof(GridLength), typeof(XYDrawingsControl), new FrameworkPropertyMetadata(new GridLength(1), FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(XYDrawingsControl), new FrameworkPropertyMetadata(new CornerRadius(0), FrameworkPropertyMetadataOptions.AffectsRender));
        /// <summary>
        /// Caption and Text default to an empty string rather than null.
        /// </summary>
        public static readonly DependencyProperty CaptionProperty =
            DependencyProperty.Register("Caption", typeof(string), typeof(XYDrawingsControl), new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(XYDrawingsControl), new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.AffectsRender));
        /// <summary>
        /// Hidden is the default, and unlike Collapsed it still takes up layout space.
        /// </summary>
        public static readonly DependencyProperty BorderVisibilityProperty =
            DependencyProperty.Register("BorderVisibility", typeof(Visibility), typeof(XYDrawingsControl), new FrameworkPropertyMetadata(Visibility.Hidden, FrameworkPropertyMetadataOptions.AffectsRender));
        /// <summary>
        /// The default MeasureInfo is one instance held in the metadata and shared by every control
        /// that leaves this property unset, so any change made to that object in place would show
        /// in all of them.
        /// </summary>
        public static readonly DependencyProperty MeasureInfoXProperty =
            DependencyProperty.Register("MeasureInfoX", typeof(Items.MeasureInfo), typeof(XYDrawingsControl), new FrameworkPropertyMetadata(new Items.MeasureInfo(Items.DisplayUnit.Millimeter, 7000, 1000, Items.Division.Metric, FlowDirection.LeftToRight, 0), FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty MeasureInfoYProperty =
            DependencyProperty.Register("MeasureInfoY", typeof(Items.MeasureInfo), typeof(XYDrawingsControl), new FrameworkPropertyMetadata(new Items.MeasureInfo(Items.DisplayUnit.Millimeter, 40, 10, Items.Division.Metric, FlowDirection.LeftToRight, 0), FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty ChipPointProperty =
            DependencyProperty.Register("ChipPoint", typeof(Point), typeof(XYDrawingsControl), new FrameworkPropertyMetadata(new Point(0,0), FrameworkPropertyMetadataOptions.AffectsRender));
        /// <summary>
        /// Defaults to null, so code that reads DrawingsViewModel has to handle the unset case.
        /// </summary>
        public static readonly DependencyProperty DrawingsViewModelProperty =
            DependencyProperty.Register("DrawingsViewModel", typeof(DrawingsViewModel), typeof(XYDrawingsControl), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
        /// <summary>
        /// Unlike the other properties, this metadata has no AffectsRender option and no change
        /// callback, so setting MeasureUnit by itself does not schedule a new render.
        /// </summary>
        public static readonly DependencyProperty MeasureUnitProperty =
            DependencyProperty.Register("MeasureUnit", typeof(Common.Extensions.MeasureUnit), typeof(XYDrawingsControl), new FrameworkPropertyMetadata((PropertyChangedCallback)null));
        public static readonly DependencyProperty RulerBackgroundProperty = 
            DependencyProperty.Register("RulerBackground", typeof(Brush), typeof(XYDrawingsControl), new FrameworkPropertyMetadata(new SolidColorBrush(Colors.Transparent), FrameworkPropertyMetadataOptions.AffectsRender));

        #endregion DependencyProperties


        #region Constructor
        /// <summary>
        /// Overriding DefaultStyleKey makes WPF take the theme style keyed by this type. Without it
        /// the control would fall back to Control's style, which has no template, so
        /// PART_DrawingsCanvas would never be found.
        /// </summary>
        static XYDrawingsControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(XYDrawingsControl), new FrameworkPropertyMetadata(typeof(XYDrawingsControl)));
        }

        #endregion Constructor


        #region PublicMethods

        public override void OnApplyTemplate()
        {
            // Runs the base handling before the part lookup.
            base.OnApplyTemplate();
            // FindName looks the part up in the template's name scope with this control as
            // templated parent. Applying a new template replaces the stored canvas with the one
            // from that template.
            _canvas = Template.FindName("PART_DrawingsCanvas", this) as Canvas;
        }

        #endregion PublicMethods


        /// <summary>
        /// Read-only access to the templated canvas. It returns null until the template has been
        /// applied, so callers that draw on it must wait until after OnApplyTemplate.
        /// </summary>
        public Canvas DrawingsCanvas
        {
            get { return _canvas; }
        }

        /// <summary>
        /// These CLR wrappers only forward to GetValue and SetValue. Bindings, styles and XAML set
        /// the dependency property directly and bypass the setter, so logic placed in a setter
        /// would not run for them.
        /// </summary>
        public double ScaleX
        {
            get { return (double)GetValue(ScaleXProperty); }
            set { SetValue(ScaleXProperty, value); }
        }

        public double ScaleY
        {
            get { return (double)GetValue(ScaleYProperty); }
            set { SetValue(ScaleYProperty, value); }
        }

        public GridLength CaptionGridLength
        {
            get { return (GridLength)GetValue(CaptionGridLengthProperty); }
            set { SetValue(CaptionGridLengthProperty, value); }
        }

        public GridLength ContentGridLength
        {
            get { return (GridLength)GetValue(ContentGridLengthProperty); }
            set { SetValue(ContentGridLengthProperty, value); }
        }

        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        public string Caption
        {
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public Visibility BorderVisibility
        {
            get { return (Visibility)GetValue(BorderVisibilityProperty); }
            set { SetValue(BorderVisibilityProperty, value); }
        }

        public Items.MeasureInfo MeasureInfoX
        {
            get { return (Items.MeasureInfo)GetValue(MeasureInfoXProperty); }
            set { SetValue(MeasureInfoXProperty, value); }
        }

        public Items.MeasureInfo MeasureInfoY
        {
            get { return (Items.MeasureInfo)GetValue(MeasureInfoYProperty); }
            set { SetValue(MeasureInfoYProperty, value); }
        }

        public Point ChipPoint
        {
            get { return (Point)GetValue(ChipPointProperty); }
            set { SetValue(ChipPointProperty, value); }
        }

        public DrawingsViewModel DrawingsViewModel
        {
            get { return (DrawingsViewModel)GetValue(DrawingsViewModelProperty); }
            set { SetValue(DrawingsViewModelProperty, value); }
        }

        /// <summary>
        /// Returns the current value through the dependency property system and casts it to the
        /// unit type; the metadata sets no default value of its own.
        /// </summary>
        public Common.Extensions.MeasureUnit MeasureUnit
        {
            get { return (Common.Extensions.MeasureUnit)GetValue(MeasureUnitProperty); }
            set { SetValue(MeasureUnitProperty, value); }
        }

        public Brush RulerBackground
        {
            get { return (Brush)GetValue(RulerBackgroundProperty); }
            set { SetValue(RulerBackgroundProperty, value); }
        }
    }
}
