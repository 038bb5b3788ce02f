/*
 * Provides a WPF content control for one drawing on a DrawingsCanvas, whose position, size,
 * rotation, selection and animation state come from a DrawingPropertiesViewModel. SetBinding
 * connects these dependency properties to the view model and passes coordinates and sizes through
 * FOVCoordinateConverter together with the item's own FOV. Changes to the *Animate properties
 * arrive through those bindings. Their callbacks build DoubleAnimations, and SetAnimation keeps
 * them in one reusable storyboard per property path in _animations, which ControlAnimation can
 * later start, stop, pause or resume. Mouse presses select the item on its parent canvas, and the
 * delete command forwards to the canvas's view model while the item is selected.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Soldetia.Shared.Common;
using Soldetia.Shared.Drawings.DrawItems.Converter;
using Soldetia.Shared.Drawings.DrawItems.Items;
using Soldetia.Shared.Drawings.DrawItems.Thumbs;
using Soldetia.Shared.Drawings.DrawItems.ViewModel;
using Soldetia.Shared.WPF.Lib.Controls.Animation;

namespace Soldetia.Shared.Drawings.DrawItems
{
    /// <summary>
    /// Selection and deletion look up the visual parent and cast it to DrawingsCanvas, so an item
    /// under any other parent is never selected by a mouse press and never deleted by its command.
    /// </summary>
    public class DrawingItem : ContentControl
    {
        /// <summary>
        /// Length in seconds of every animation this item creates. It is read at the moment an
        /// animation is built, so changing it does not alter one already running. At the default of
        /// 0 an animation has zero duration and jumps straight to its target.
        /// </summary>
        public static readonly DependencyProperty AnimationTimeProperty =
            DependencyProperty.Register("AnimationTime", typeof (double), typeof (DrawingItem), new FrameworkPropertyMetadata
                                                                                                     (0.0));

        /// <summary>
        /// Bound two-way to the view model's AnimationRange in SetBinding; it defaults to the range
        /// from 0 to 0.
        /// </summary>
        public static readonly DependencyProperty AnimationRangeProperty =
            DependencyProperty.Register("AnimationRange", typeof (Range<double>), typeof (DrawingItem),
                                        new FrameworkPropertyMetadata(Ranges.Create<double>(0, 0)));

        public double AnimationTime
        {
            get { return (double) GetValue(AnimationTimeProperty); }
            set { SetValue(AnimationTimeProperty, value); }
        }

        public Range<double> AnimationRange
        {
            get { return (Range<double>) GetValue(AnimationRangeProperty); }
            set { SetValue(AnimationRangeProperty, value); }
        }

        /// <summary>
        /// Defaults to true and is kept in step with the view model through a two-way binding.
        /// </summary>
        public static readonly DependencyProperty VisibleProperty =
            DependencyProperty.Register("Visible", typeof (bool), typeof (DrawingItem),
                                        new FrameworkPropertyMetadata(true, OnVisibleChanged));

        public bool Visible
        {
            get { return (bool) GetValue(VisibleProperty); }
            set { SetValue(VisibleProperty, value); }
        }

        private static void OnVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var _this = d as DrawingItem;

            if (_this != null)
            {
                if (_this.AnimationRange != null)
                    return;
            }
        }

        /// <summary>
        /// Commands the rotation animation rather than holding a value: each change is forwarded to
        /// ControlAnimation on the RenderTransform.Angle path, so it acts on the storyboard that
        /// AngleAnimate created. Dependency-property callbacks run only when the value changes, so
        /// setting Start twice in a row begins the storyboard once; the value must pass through
        /// another state before Start is issued again. The default Stop raises no callback.
        /// </summary>
        public static readonly DependencyProperty ControlAngleAnimateProperty =
            DependencyProperty.Register("ControlAngleAnimate", typeof (AnimationControl), typeof (DrawingItem),
                                        new FrameworkPropertyMetadata(AnimationControl.Stop, OnControlAngleAnimateChanged));

        public AnimationControl ControlAngleAnimate
        {
            get { return (AnimationControl) GetValue(ControlAngleAnimateProperty); }
            set { SetValue(ControlAngleAnimateProperty, value); }
        }

        private static void OnControlAngleAnimateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var _this = d as DrawingItem;

            if (_this != null)
            {
                _this.ControlAnimation((AnimationControl) e.NewValue, "RenderTransform.Angle");
            }
        }

        /// <summary>
        /// Target angle for a rotation that repeats forever, unlike the position and size
        /// animations, which run once. The default 0 raises no callback, so nothing rotates until
        /// the bound value changes.
        /// </summary>
        public static readonly DependencyProperty AngleAnimateProperty =
            DependencyProperty.Register("AngleAnimate", typeof (double), typeof (DrawingItem),
                                        new FrameworkPropertyMetadata(0.0, OnAngleAnimateChanged));

        public double AngleAnimate
        {
            get { return (double) GetValue(AngleAnimateProperty); }
            set { SetValue(AngleAnimateProperty, value); }
        }

        private static void OnAngleAnimateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var _this = d as DrawingItem;

            if (_this != null)
            {
                // The path reaches into RenderTransform, which SetBinding replaces with a
                // RotateTransform. The animation needs that transform type to find an Angle
                // property.
                _this.SetAnimation((double) e.NewValue, "RenderTransform.Angle", RepeatBehavior.Forever);
            }
        }

        /// <summary>
        /// Animation target for Canvas.Top. Its value arrives through the FOV multi-binding in
        /// SetBinding, so it is already the converter's output when the callback runs. For example,
        /// with AnimationTime 2 and a new value of 150, the item slides from its current top to 150
        /// over two seconds, once.
        /// </summary>
        public static readonly DependencyProperty TopAnimateProperty =
            DependencyProperty.Register("TopAnimate", typeof (double), typeof (DrawingItem),
                                        new FrameworkPropertyMetadata(0.0, OnTopAnimateChanged));

        public double TopAnimate
        {
            get { return (double) GetValue(TopAnimateProperty); }
            set { SetValue(TopAnimateProperty, value); }
        }

        private static void OnTopAnimateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var _this = d as DrawingItem;

            if (_this != null)
            {
                // The parentheses in (Canvas.Top) name the attached property, so the animation
                // moves the item on its canvas.
                _this.SetAnimation((double) e.NewValue, "(Canvas.Top)");
            }
        }

        /// <summary>
        /// Holds one stored Animation per property path string. SetAnimation fills it and
        /// ControlAnimation looks entries up by the same path, so both must use identical path
        /// text.
        /// </summary>
        private Animations _animations = new Animations();

        /// <summary>
        /// Maps an AnimationControl value onto the matching call on the stored animation for the
        /// path; any other value falls through the switch and is ignored.
        /// </summary>
        private void ControlAnimation(AnimationControl animationControl, string propertyPath)
        {
            switch (animationControl)
            {
                case AnimationControl.Start:
                    _animations.Begin(propertyPath);
                    break;
                case AnimationControl.Stop:
                    _animations.Stop(propertyPath);
                    break;
                case AnimationControl.Pause:
                    _animations.Pause(propertyPath);
                    break;
                case AnimationControl.Resume:
                    _animations.Resume(propertyPath);
                    break;
            }
        }

        /// <summary>
        /// One-shot overload used by the position and size callbacks: RepeatBehavior(1) plays the
        /// storyboard a single time.
        /// </summary>
        private void SetAnimation(double value, string propertyPath)
        {
            SetAnimation(value, propertyPath, new RepeatBehavior(1));
        }

        /// <summary>
        /// Builds a DoubleAnimation towards value and plays it through the storyboard stored for
        /// propertyPath. The storyboard is created and registered on first use and reused
        /// afterwards, so repeated changes to one property replace its animation instead of
        /// stacking new ones.
        /// </summary>
        private void SetAnimation(double value, string propertyPath, RepeatBehavior repeat)
        {
            // NaN means there is no target; returning here leaves any running animation on that
            // path untouched.
            if (double.IsNaN(value))
            {
                return;
            }

            // Only To is set, so the animation starts from the property's current value. With
            // AnimationTime at 1.5, the change takes 1.5 seconds.
            var animation = new DoubleAnimation
                                           {
                                               To = value,
                                               Duration = new Duration(TimeSpan.FromSeconds(AnimationTime)),
                                           };

            // Targets this control itself; the property path below selects which of its properties
            // changes.
            Storyboard.SetTarget(animation, this);

            Storyboard.SetTargetProperty(
                animation,
                new PropertyPath(propertyPath));

            var storedAnimation = _animations.GetAnimation(propertyPath);

            // First animation for this path. The new storyboard gets the same duration as its
            // single child, so the repeat behaviour repeats exactly that one animation's length.
            if (storedAnimation == null)
            {
                var storyboard = new Storyboard
                             {
                                 Duration = animation.Duration,
                                 RepeatBehavior = repeat
                             };

                // The storyboard is handed to the wrapper before registration, so later lookups by
                // path return an object that already holds it.
                storedAnimation = new Animation(this);
                storyboard.Children.Add(animation);
                storedAnimation.ApplyAnimation(storyboard);
                _animations.AddAnimation(propertyPath, storedAnimation);
            }
            else
            {
                // Reuse path: the old child is cleared before the new one is added, so the
                // storyboard holds a single animation, and its duration and repeat are refreshed
                // to this call's values.
                var storyboard = storedAnimation.Storyboard;

                if (storyboard != null)
                {
                    storyboard.Duration = animation.Duration;
                    storyboard.RepeatBehavior = repeat;
                    storyboard.Children.Clear();
                    storyboard.Children.Add(animation);
                }
            }

            // Begin runs on both paths, so every accepted value restarts the animation towards the
            // latest target.
            storedAnimation.Begin();
        }

        /// <summary>
        /// Same pattern as TopAnimate, applied to Canvas.Left; the value arrives through the
        /// converter with the X axis tag.
        /// </summary>
        public static readonly DependencyProperty LeftAnimateProperty =
            DependencyProperty.Register("LeftAnimate", typeof (double), typeof (DrawingItem),
                                        new FrameworkPropertyMetadata(0.0, OnLeftAnimateChanged));

        public double LeftAnimate
        {
            get { return (double) GetValue(LeftAnimateProperty); }
            set { SetValue(LeftAnimateProperty, value); }
        }

        private static void OnLeftAnimateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var _this = d as DrawingItem;

            if (_this != null)
            {
                _this.SetAnimation((double) e.NewValue, "(Canvas.Left)");
            }
        }

        /// <summary>
        /// Animates the control's Width towards the converted value, once, over AnimationTime
        /// seconds; the converter receives the W tag.
        /// </summary>
        public static readonly DependencyProperty WidthAnimateProperty =
            DependencyProperty.Register("WidthAnimate", typeof (double), typeof (DrawingItem),
                                        new FrameworkPropertyMetadata(0.0, OnWidthAnimateChanged));

        public double WidthAnimate
        {
            get { return (double) GetValue(WidthAnimateProperty); }
            set { SetValue(WidthAnimateProperty, value); }
        }

        private static void OnWidthAnimateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var _this = d as DrawingItem;

            if (_this != null)
            {
                _this.SetAnimation((double) e.NewValue, "Width");
            }
        }

        /// <summary>
        /// Animates Height the same way, with the H tag passed to the converter.
        /// </summary>
        public static readonly DependencyProperty HeightAnimateProperty =
            DependencyProperty.Register("HeightAnimate", typeof (double), typeof (DrawingItem),
                                        new FrameworkPropertyMetadata(0.0, OnHeightAnimateChanged));

        public double HeightAnimate
        {
            get { return (double) GetValue(HeightAnimateProperty); }
            set { SetValue(HeightAnimateProperty, value); }
        }

        private static void OnHeightAnimateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var _this = d as DrawingItem;

            if (_this != null)
            {
                _this.SetAnimation((double) e.NewValue, "Height");
            }
        }

        /// <summary>
        /// Target colour for the inner content's background brush. It defaults to Transparent and,
        /// like the other animate properties, acts only when the bound value changes.
        /// </summary>
        public static readonly DependencyProperty BackgroundAnimateProperty =
            DependencyProperty.Register("BackgroundAnimate", typeof(Color), typeof(DrawingItem),
                                        new FrameworkPropertyMetadata(Colors.Transparent, OnBackgroundAnimateChanged));

        public Color BackgroundAnimate
        {
            get { return (Color) GetValue(BackgroundAnimateProperty); }
            set { SetValue(BackgroundAnimateProperty, value); }
        }

        private static void OnBackgroundAnimateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var _this = d as DrawingItem;

            if (_this != null)
            {
                // This animation is not stored in _animations, so ControlAnimation cannot pause or
                // stop it. A newer colour replaces it through BeginAnimation on the brush.
                ColorAnimation colorAnimation = new ColorAnimation
                                        {
                                            To = (Color) e.NewValue,
                                            Duration = new Duration(TimeSpan.FromSeconds(_this.AnimationTime))
                                        };

                // Content is animated only when it is itself a ContentControl with a non-null
                // Background; any other content keeps its colour.
                if (_this.Content is ContentControl)
                {
                    var contentControl = (ContentControl) _this.Content;

                    if (contentControl.Background != null)
                        contentControl.Background.BeginAnimation(SolidColorBrush.ColorProperty, colorAnimation);
                }

            }
        }

        /// <summary>
        /// A storyboard supplied by the view model and played on demand through PlayStoryboard. It
        /// is separate from the per-property storyboards that SetAnimation keeps.
        /// </summary>
        public static readonly DependencyProperty StoryboardProperty =
            DependencyProperty.Register("Storyboard", typeof (Storyboard), typeof (DrawingItem),
                                        new PropertyMetadata(OnStoryboardChanged));

        public Storyboard Storyboard
        {
            get { return (Storyboard) GetValue(StoryboardProperty); }
            set { SetValue(StoryboardProperty, value); }
        }

        private static void OnStoryboardChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var _this = d as DrawingItem;

            if (_this == null)
            {
                return;
            }

            // When a new storyboard replaces an old one, the old one is stopped so it does not
            // keep acting on the item. The new one is not started here.
            if (e.OldValue != null)
            {
                ((Storyboard) e.OldValue).Stop();
            }
        }

        /// <summary>
        /// Acts as a trigger. Only a change to true begins the storyboard, and a change to false
        /// does nothing. While the value stays true, setting true again raises no callback.
        /// </summary>
        public static readonly DependencyProperty PlayStoryboardProperty =
            DependencyProperty.Register("PlayStoryboard", typeof (bool), typeof (DrawingItem),
                                        new PropertyMetadata(OnPlayStoryboardChanged));

        public bool PlayStoryboard
        {
            get { return (bool) GetValue(PlayStoryboardProperty); }
            set { SetValue(PlayStoryboardProperty, value); }
        }

        private static void OnPlayStoryboardChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var _this = d as DrawingItem;

            if (_this == null)
            {
                return;
            }

            // With no storyboard set, the request is dropped, and it is not replayed when a
            // storyboard arrives later.
            if (_this.Storyboard == null)
            {
                return;
            }

            if ((bool) e.NewValue)
            {
                // Begin is given this item as the containing object, so the storyboard's targets
                // are resolved against this control.
                _this.Storyboard.Begin(_this);
            }
        }

        /// <summary>
        /// Selection flag, false by default. Mouse presses set it, the delete command requires it,
        /// and SetBinding mirrors it two-way with the view model.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register("IsSelected", typeof (bool), typeof (DrawingItem),
                                        new FrameworkPropertyMetadata(false));

        public bool IsSelected
        {
            get { return (bool) GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        /// <summary>
        /// Defaults to true; SetBinding binds it two-way to the view model.
        /// </summary>
        public static readonly DependencyProperty IsSelectableProperty =
            DependencyProperty.Register("IsSelectable", typeof (bool), typeof (DrawingItem),
                                        new FrameworkPropertyMetadata(true));

        public bool IsSelectable
        {
            get { return (bool) GetValue(IsSelectableProperty); }
            set { SetValue(IsSelectableProperty, value); }
        }

        /// <summary>
        /// Defaults to false; SetBinding binds it two-way to the view model's IsMoveable.
        /// </summary>
        public static readonly DependencyProperty IsMoveableProperty =
            DependencyProperty.Register("IsMoveable", typeof (bool), typeof (DrawingItem),
                                        new FrameworkPropertyMetadata(false));

        public bool IsMoveable
        {
            get { return (bool) GetValue(IsMoveableProperty); }
            set { SetValue(IsMoveableProperty, value); }
        }


        /// <summary>
        /// Defaults to false. It is bound to the view model only when the content is a
        /// DrawingMeasureAreaContent.
        /// </summary>
        public static readonly DependencyProperty ShowSizerProperty =
            DependencyProperty.Register("ShowSizer", typeof (bool), typeof (DrawingItem),
                                        new FrameworkPropertyMetadata(false));

        public bool ShowSizer
        {
            get { return (bool) GetValue(ShowSizerProperty); }
            set { SetValue(ShowSizerProperty, value); }
        }

        /// <summary>
        /// Defaults to false; SetBinding binds it two-way to ShowAnimateAdorner on the view model.
        /// </summary>
        public static readonly DependencyProperty ShowAnimateAdornerProperty =
            DependencyProperty.Register("ShowAnimateAdorner", typeof (bool), typeof (DrawingItem),
                                        new FrameworkPropertyMetadata(false));

        public bool ShowAnimateAdorner
        {
            get { return (bool) GetValue(ShowAnimateAdornerProperty); }
            set { SetValue(ShowAnimateAdornerProperty, value); }
        }

        /// <summary>
        /// Starts as "SelectAnimate". The setter is private, so outside code can change it only
        /// through the binding that SetBinding creates to the view model's AdornerType.
        /// </summary>
        public static readonly DependencyProperty AdornerTypeProperty =
          DependencyProperty.Register("AdornerType", typeof(string), typeof(DrawingItem),
                                      new FrameworkPropertyMetadata("SelectAnimate"));

        public string AdornerType
        {
            get { return (string)GetValue(AdornerTypeProperty); }
            private set { SetValue(AdornerTypeProperty, value); }
        }

        /// <summary>
        /// Has no default value, so it is null until set. It is the second input of every
        /// coordinate and size multi-binding, and a change to it makes them all recompute.
        /// </summary>
        public static readonly DependencyProperty FOVProperty =
            DependencyProperty.Register("FOV", typeof(FieldOfView), typeof(DrawingItem));

        public FieldOfView FOV
        {
            get { return (FieldOfView) GetValue(FOVProperty); }
            set { SetValue(FOVProperty, value); }
        }

        /// <summary>
        /// Attached property read from the item's content element once the item has loaded. A
        /// template set there replaces the template of the PART_MoveThumb part.
        /// </summary>
        public static readonly DependencyProperty MoveThumbTemplateProperty =
            DependencyProperty.RegisterAttached("MoveThumbTemplate", typeof (ControlTemplate), typeof (DrawingItem));

        public static ControlTemplate GetMoveThumbTemplate(UIElement element)
        {
            return (ControlTemplate) element.GetValue(MoveThumbTemplateProperty);
        }

        public static void SetMoveThumbTemplate(UIElement element, ControlTemplate value)
        {
            element.SetValue(MoveThumbTemplateProperty, value);
        }

        /// <summary>
        /// Points the default style key at this type, so WPF uses the theme style keyed by
        /// DrawingItem. That style supplies the template parts the Loaded handler searches for.
        /// </summary>
        static DrawingItem()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DrawingItem),
                new FrameworkPropertyMetadata(typeof(DrawingItem)));
        }

        /// <summary>
        /// The Loaded hook is needed because the template parts exist only after the template has
        /// been applied.
        /// </summary>
        public DrawingItem()
        {
            Loaded += DrawingItemLoaded;
            // CanExecute always returns true. The selection check happens inside OnDeleteDrawing
            // instead, so the command stays enabled but does nothing for unselected items.
            DeleteDrawingCommand = new GalaSoft.MvvmLight.Command.RelayCommand(OnDeleteDrawing, () => true);
        }

        public GalaSoft.MvvmLight.Command.RelayCommand DeleteDrawingCommand { get; private set; }

        /// <summary>
        /// Forwards deletion of this item to the DrawingsViewModel that is the data context of the
        /// parent DrawingsCanvas. Nothing happens if the item is unselected, the parent is another
        /// type, or the data context is not that view model.
        /// </summary>
        private void OnDeleteDrawing()
        {
            if (IsSelected)
            {
                var canvas = VisualTreeHelper.GetParent(this) as DrawingsCanvas;

                if (canvas != null)
                {
                    var vm = canvas.DataContext as DrawingsViewModel;

                    if (vm != null)
                    {
                        vm.OnDeleteDrawing(this);
                    }
                }
            }
        }

        /// <summary>
        /// Runs on Loaded, which WPF can raise more than once if the item is removed and added
        /// back; each run repeats the same assignments.
        /// </summary>
        private void DrawingItemLoaded(object sender, RoutedEventArgs e)
        {
            // Clipping keeps drawn content inside the item's bounds.
            ClipToBounds = true;

            if (Template != null)
            {
                // Both named parts must be present in the applied template; if either is missing,
                // the content setup below is skipped.
                var contentPresenter = Template.FindName("PART_ContentPresenter", this) as ContentPresenter;
                var moveThumb = Template.FindName("PART_MoveThumb", this) as MoveThumb;

                if (contentPresenter != null && moveThumb != null)
                {
                    // The presenter's first visual child is the element generated for the content.
                    var content = VisualTreeHelper.GetChild(contentPresenter, 0) as FrameworkElement;

                    if (content != null)
                    {
                        // When the presenter's DataContext is a ContentControl, its Content
                        // becomes the content element's DataContext. If that Content is not a
                        // FrameworkElement, the cast yields null and the DataContext is set to
                        // null.
                        var contentControl = contentPresenter.DataContext as ContentControl;

                        if (contentControl != null)
                        {
                            content.DataContext = contentControl.Content as FrameworkElement;
                        }

                        // Lets the content element choose its own move-thumb look; without the
                        // attached value, the thumb keeps its templated default.
                        var moveThumbTemplate = GetMoveThumbTemplate(content);

                        if (moveThumbTemplate != null)
                        {
                            moveThumb.Template = moveThumbTemplate;
                        }
                    }                    
                }
            }
        }

        /// <summary>
        /// Left-press selection. An unselected item clears the canvas selection unless Ctrl is
        /// held, so Ctrl adds to the selection; it then selects itself and marks the event handled.
        /// Presses on an already selected item, or with other buttons, stay unhandled and reach
        /// handlers further up.
        /// </summary>
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            // The base handler runs first, so class handling happens before the selection change.
            base.OnMouseDown(e);

            var canvas = VisualTreeHelper.GetParent(this) as DrawingsCanvas;

            // This if has no braces and governs the whole if-block below. Presses when the parent
            // is not a DrawingsCanvas change nothing.
            if (canvas != null && (e.ChangedButton == MouseButton.Left))

                if (!IsSelected)
                {
                    if ((Keyboard.Modifiers & ModifierKeys.Control) == 0)
                    {
                        canvas.DeselectAll();
                    }

                    IsSelected = true;
                    e.Handled = true;
                }
        }

        /// <summary>
        /// Connects this item to one DrawingPropertiesViewModel. Most bindings are two-way, so the
        /// view model both drives the item and receives changes made on it, such as a new
        /// Canvas.Left after a move. Call it after Content is set, because the content type decides
        /// which extra bindings are added, and the content receives its own bindings at the end.
        /// </summary>
        public void SetBinding(DrawingPropertiesViewModel dpvm)
        {
            // Reuses an existing RotateTransform so its current state is kept; any other transform
            // is replaced by a fresh one with angle 0.
            var rotateTransform = RenderTransform as RotateTransform ?? new RotateTransform(0d);

            Binding angleBinding = new Binding
            {
                Mode = BindingMode.TwoWay,
                Source = dpvm,
                Path = new PropertyPath("Angle")
            };
            // The Angle binding sits on the transform, not on the item, so the view model's angle
            // rotates the drawing directly.
            BindingOperations.SetBinding(rotateTransform, RotateTransform.AngleProperty, angleBinding);
            Binding angleAnimateBinding = new Binding
            {
                Mode = BindingMode.TwoWay,
                Source = dpvm,
                Path = new PropertyPath("AngleAnimate")
            };
            BindingOperations.SetBinding(this, AngleAnimateProperty, angleAnimateBinding);
            Binding controlAngleAnimateBinding = new Binding
            {
                Mode = BindingMode.TwoWay,
                Source = dpvm,
                Path = new PropertyPath("ControlAngleAnimate")
            };
            BindingOperations.SetBinding(this, ControlAngleAnimateProperty, controlAngleAnimateBinding);

            //bind to DrawingPropertyViewModel
            Binding isSelectedBinding = new Binding
            {
                Mode = BindingMode.TwoWay,
                Source = dpvm,
                Path = new PropertyPath("IsSelected")
            };
            BindingOperations.SetBinding(this, IsSelectedProperty, isSelectedBinding);
            Binding isSelectableBinding = new Binding
            {
                Mode = BindingMode.TwoWay,
                Source = dpvm,
                Path = new PropertyPath("IsSelectable")
            };
            BindingOperations.SetBinding(this, IsSelectableProperty, isSelectableBinding);
            Binding animationTimeBinding = new Binding
            {
                Mode = BindingMode.TwoWay,
                Source = dpvm,
                Path = new PropertyPath("AnimationTime")
            };
            BindingOperations.SetBinding(this, AnimationTimeProperty, animationTimeBinding);
            Binding animationRangeBinding = new Binding
            {
                Mode = BindingMode.TwoWay,
                Source = dpvm,
                Path = new PropertyPath("AnimationRange")
            };
            BindingOperations.SetBinding(this, AnimationRangeProperty, animationRangeBinding);
            Binding visibleBinding = new Binding
            {
                Mode = BindingMode.TwoWay,
                Source = dpvm,
                Path = new PropertyPath("Visible")
            };
            BindingOperations.SetBinding(this, VisibleProperty, visibleBinding);
            Binding isMoveableBinding = new Binding
            {
                Mode = BindingMode.TwoWay,
                Source = dpvm,
                Path = new PropertyPath("IsMoveable")
            };
            BindingOperations.SetBinding(this, IsMoveableProperty, isMoveableBinding);

            Binding storyboardBinding = new Binding
            {
                Mode = BindingMode.TwoWay,
                Source = dpvm,
                Path = new PropertyPath("Storyboard")
            };
            BindingOperations.SetBinding(this, StoryboardProperty, storyboardBinding);

            Binding playStoryboardBinding = new Binding
            {
                Mode = BindingMode.TwoWay,
                Source = dpvm,
                Path = new PropertyPath("PlayStoryboard")
            };
            BindingOperations.SetBinding(this, PlayStoryboardProperty, playStoryboardBinding);

            Binding backgroundAnimateBinding = new Binding
            {
                Mode = BindingMode.TwoWay,
                Source = dpvm,
                Path = new PropertyPath("BackgroundAnimate")
            };
            BindingOperations.SetBinding(this, BackgroundAnimateProperty, backgroundAnimateBinding);

            // Only line content binds its rotation origin to the view model; other content keeps
            // the control's default origin.
            if (Content is DrawingLineContent)
            {
                Binding renderTransformOriginBinding = new Binding
                {
                    Mode = BindingMode.TwoWay,
                    Source = dpvm,
                    Path = new PropertyPath("RenderTransformOrigin")
                };
                BindingOperations.SetBinding(this, RenderTransformOriginProperty, renderTransformOriginBinding);
            }

            Binding zIndexBinding = new Binding
            {
                Mode = BindingMode.TwoWay,
                Source = dpvm,
                Path = new PropertyPath("ZIndex")
            };
            // Z-order on the parent panel follows the view model's ZIndex.
            SetBinding(Panel.ZIndexProperty, zIndexBinding);

            // Installs the transform that carries the Angle binding; the RenderTransform.Angle
            // path used by the angle animations resolves through it.
            RenderTransform = rotateTransform;


            // One one-way binding to this item's own FOV. It is shared as the second input of all
            // eight coordinate and size multi-bindings and is also passed to the content.
            Binding fovBinding = new Binding
            {
                Mode = BindingMode.OneWay,
                Source = this,
                Path = new PropertyPath("FOV")
            };


            Binding topBinding = new Binding
                          {
                              Mode = BindingMode.TwoWay,
                              Source = dpvm,
                              Path = new PropertyPath("Top")
                          };

            // The converter receives the view model's Top together with FOV and the axis tag Y. On
            // the way back, WPF calls its ConvertBack to produce the value written to Top. The FOV
            // input is one-way and receives nothing back. Each multi-binding gets its own
            // converter instance holding a reference to this item.
            MultiBinding topMultiBinding = new MultiBinding {Mode = BindingMode.TwoWay};
            topMultiBinding.Bindings.Add(topBinding);
            topMultiBinding.Bindings.Add(fovBinding);
            topMultiBinding.Converter = new FOVCoordinateConverter(this);
            topMultiBinding.ConverterParameter = "Y";

            SetBinding(Canvas.TopProperty, topMultiBinding);


            Binding leftBinding = new Binding
                          {
                              Mode = BindingMode.TwoWay,
                              Source = dpvm,
                              Path = new PropertyPath("Left")
                          };

            // Same scheme for Canvas.Left, using the X tag.
            MultiBinding leftMultiBinding = new MultiBinding {Mode = BindingMode.TwoWay};
            leftMultiBinding.Bindings.Add(leftBinding);
            leftMultiBinding.Bindings.Add(fovBinding);
            leftMultiBinding.Converter = new FOVCoordinateConverter(this);
            leftMultiBinding.ConverterParameter = "X";

            SetBinding(Canvas.LeftProperty, leftMultiBinding);


            Binding widthBinding = new Binding
                          {
                              Mode = BindingMode.TwoWay,
                              Source = dpvm,
                              Path = new PropertyPath("Width")
                          };

            // Width and Height go through the same converter with the W and H tags, so sizes are
            // converted alongside positions.
            MultiBinding widthMultiBinding = new MultiBinding {Mode = BindingMode.TwoWay};
            widthMultiBinding.Bindings.Add(widthBinding);
            widthMultiBinding.Bindings.Add(fovBinding);
            widthMultiBinding.Converter = new FOVCoordinateConverter(this);
            widthMultiBinding.ConverterParameter = "W";

            SetBinding(WidthProperty, widthMultiBinding);

            Binding heightBinding = new Binding
                          {
                              Mode = BindingMode.TwoWay,
                              Source = dpvm,
                              Path = new PropertyPath("Height")
                          };

            MultiBinding heightMultiBinding = new MultiBinding {Mode = BindingMode.TwoWay};
            heightMultiBinding.Bindings.Add(heightBinding);
            heightMultiBinding.Bindings.Add(fovBinding);
            heightMultiBinding.Converter = new FOVCoordinateConverter(this);
            heightMultiBinding.ConverterParameter = "H";

            SetBinding(HeightProperty, heightMultiBinding);

            Binding topAnimateBinding = new Binding
                          {
                              Mode = BindingMode.TwoWay,
                              Source = dpvm,
                              Path = new PropertyPath("TopAnimate")
                          };

            // The animate targets use the same converter and tags as their static counterparts.
            // The property callbacks therefore animate towards values already in the same units as
            // Canvas.Top, Canvas.Left, Width and Height.
            MultiBinding topAnimateMultiBinding = new MultiBinding {Mode = BindingMode.TwoWay};
            topAnimateMultiBinding.Bindings.Add(topAnimateBinding);
            topAnimateMultiBinding.Bindings.Add(fovBinding);
            topAnimateMultiBinding.Converter = new FOVCoordinateConverter(this);
            topAnimateMultiBinding.ConverterParameter = "Y";

            SetBinding(TopAnimateProperty, topAnimateMultiBinding);


            Binding leftAnimateBinding = new Binding
                          {
                              Mode = BindingMode.TwoWay,
                              Source = dpvm,
                              Path = new PropertyPath("LeftAnimate")
                          };

            MultiBinding leftAnimateMultiBinding = new MultiBinding {Mode = BindingMode.TwoWay};
            leftAnimateMultiBinding.Bindings.Add(leftAnimateBinding);
            leftAnimateMultiBinding.Bindings.Add(fovBinding);
            leftAnimateMultiBinding.Converter = new FOVCoordinateConverter(this);
            leftAnimateMultiBinding.ConverterParameter = "X";

            SetBinding(LeftAnimateProperty, leftAnimateMultiBinding);


            Binding widthAnimateBinding = new Binding
                          {
                              Mode = BindingMode.TwoWay,
                              Source = dpvm,
                              Path = new PropertyPath("WidthAnimate")
                          };

            MultiBinding widthAnimateMultiBinding = new MultiBinding {Mode = BindingMode.TwoWay};
            widthAnimateMultiBinding.Bindings.Add(widthAnimateBinding);
            widthAnimateMultiBinding.Bindings.Add(fovBinding);
            widthAnimateMultiBinding.Converter = new FOVCoordinateConverter(this);
            widthAnimateMultiBinding.ConverterParameter = "W";

            SetBinding(WidthAnimateProperty, widthAnimateMultiBinding);

            Binding heightAnimateBinding = new Binding
                          {
                              Mode = BindingMode.TwoWay,
                              Source = dpvm,
                              Path = new PropertyPath("HeightAnimate")
                          };

            MultiBinding heightAnimateMultiBinding = new MultiBinding {Mode = BindingMode.TwoWay};
            heightAnimateMultiBinding.Bindings.Add(heightAnimateBinding);
            heightAnimateMultiBinding.Bindings.Add(fovBinding);
            heightAnimateMultiBinding.Converter = new FOVCoordinateConverter(this);
            heightAnimateMultiBinding.ConverterParameter = "H";

            SetBinding(HeightAnimateProperty, heightAnimateMultiBinding);

            Binding adornerTypeBinding = new Binding
                          {
                              Mode = BindingMode.TwoWay,
                              Source = dpvm,
                              Path = new PropertyPath("AdornerType")
                          };

            // Binding the dependency property directly works despite the private CLR setter.
            SetBinding(AdornerTypeProperty, adornerTypeBinding);

            Binding showAnimateAdornerBinding = new Binding
                          {
                              Mode = BindingMode.TwoWay,
                              Source = dpvm,
                              Path = new PropertyPath("ShowAnimateAdorner")
                          };

            SetBinding(ShowAnimateAdornerProperty, showAnimateAdornerBinding);

            // Content deriving from DrawingBaseContent adds its own bindings to the same view
            // model and the same FOV binding.
            var baseContent = Content as DrawingBaseContent;
            if(baseContent != null)
            {
                baseContent.SetBinding(dpvm, fovBinding);
            }

            // The sizer flag is bound only for measure-area content; for other content, ShowSizer
            // stays at its default of false.
            if (Content is DrawingMeasureAreaContent)
            {
                Binding showSizerBinding = new Binding
                {
                    Mode = BindingMode.TwoWay,
                    Source = dpvm,
                    Path = new PropertyPath("ShowSizer")
                };

                SetBinding(ShowSizerProperty, showSizerBinding);
            }
        }

    }
}
