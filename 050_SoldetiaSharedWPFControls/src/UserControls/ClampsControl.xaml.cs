/*
 * Draws a row of clamps over a horizontal bar and shows whether they are locked through their
 * height and colour. On first load it builds a drawing view model whose field of view is sized to
 * the canvas and adds one bar rectangle plus six clamp rectangles to the list it drew. The Locked
 * property callback then changes only the clamps, animating height and colour or just colour when
 * AnimationEnabled is false. Resizing recomputes the field of view and the heights, finding bar
 * and clamps by their position in the drawn list.
 */
#region

using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using Soldetia.Shared.Common;
using Soldetia.Shared.Drawings.DrawItems;
using Soldetia.Shared.Drawings.DrawItems.ViewModel;

#endregion

namespace Soldetia.Shared.WPF.Controls.UserControls
{
    /// <summary>
    ///     Interaktionslogik für ClampsControl.xaml
    /// </summary>
    public partial class ClampsControl
    {
        #region Properties

        /// <summary>
        /// Holds only the clamp rectangles, not the bar, so a lock change recolours or resizes
        /// clamps alone.
        /// </summary>
        public ObservableCollection<DrawingPropertiesViewModel> Clamps => _clamps;

        #endregion

        #region Fields

        public static readonly DependencyProperty LockedProperty =
            DependencyProperty.Register("Locked", typeof(bool), typeof(ClampsControl),
                new FrameworkPropertyMetadata(false, OnLockedChanged));

        public static readonly DependencyProperty AnimationEnabledProperty =
            DependencyProperty.Register("AnimationEnabled", typeof(bool), typeof(ClampsControl),
                new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty SliderColorProperty =
            DependencyProperty.Register("SliderColor", typeof(Color), typeof(ClampsControl),
                new FrameworkPropertyMetadata(Color.FromRgb(0xEC, 0xF0, 0xF1)));

        public static readonly DependencyProperty ClampsColorProperty =
            DependencyProperty.Register("ClampsColor", typeof(Color), typeof(ClampsControl),
                new FrameworkPropertyMetadata(Color.FromRgb(0xBD, 0xC3, 0xC7)));

        public static readonly DependencyProperty ClampsLockedColorProperty =
            DependencyProperty.Register("ClampsLockedColor", typeof(Color), typeof(ClampsControl),
                new FrameworkPropertyMetadata(Color.FromRgb(0x2E, 0xCC, 0x71)));

        /// <summary>
        /// Placeholder heights: Loaded and DrawingsControl_SizeChanged replace both from the field
        /// of view before any clamp is drawn.
        /// </summary>
        private double _lockedVal = 75;
        private double _unlockedVal = 40;
        /// <summary>
        /// Everything handed to the drawing view model: index 0 is always the bar, then the clamps
        /// in x order. DrawingsControl_SizeChanged depends on that order.
        /// </summary>
        private readonly ObservableCollection<DrawingPropertiesViewModel> _drawingPropertiesViewModels = new ObservableCollection<DrawingPropertiesViewModel>();
        private readonly ObservableCollection<DrawingPropertiesViewModel> _clamps = new ObservableCollection<DrawingPropertiesViewModel>();

        #endregion

        
        #region Constructors

        public ClampsControl()
        {
            InitializeComponent();
        }

        #endregion


        #region Public Methods

        public bool Locked
        {
            get => (bool) GetValue(LockedProperty);
            set => SetValue(LockedProperty, value);
        }

        /// <summary>
        /// Set once in UserControl_Loaded so a repeated Loaded event does not build a second view
        /// model or add the shapes again.
        /// </summary>
        private bool _loaded;

        /// <summary>
        /// Clamps is empty until the control has loaded, so setting Locked earlier has no visible
        /// effect; the initial shapes read Locked directly instead. Without animation only the
        /// colour changes, and heights already match because _unlockedVal was set equal to
        /// _lockedVal.
        /// </summary>
        private static void OnLockedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ClampsControl c)
            foreach (var file in c.Clamps)
                if (c.AnimationEnabled)
                {
                    file.HeightAnimate = (bool) e.NewValue ? c._lockedVal : c._unlockedVal;
                    file.BackgroundAnimate =
                        (bool) e.NewValue ? c.ClampsLockedColor : c.ClampsColor;
                }
                else
                {
                    file.BackgroundAnimate =
                        (bool) e.NewValue ? c.ClampsLockedColor : c.ClampsColor;
                }
        }

        public bool AnimationEnabled
        {
            get => (bool)GetValue(AnimationEnabledProperty);
            set => SetValue(AnimationEnabledProperty, value);
        }

        public Color SliderColor
        {
            get => (Color) GetValue(SliderColorProperty);
            set => SetValue(SliderColorProperty, value);
        }

        public Color ClampsColor
        {
            get => (Color) GetValue(ClampsColorProperty);
            set => SetValue(ClampsColorProperty, value);
        }

        public Color ClampsLockedColor
        {
            get => (Color) GetValue(ClampsLockedColorProperty);
            set => SetValue(ClampsLockedColorProperty, value);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (DrawingsControl == null)
                return;
            if (DrawingsControl.DrawingsCanvas == null)
                return;
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            if (_loaded)
                return;
            _loaded = true;
            DrawingsControl.DrawingsViewModel = new DrawingsViewModel();

            // Scales the canvas width to 1000 drawing units, the width of the bar; a 500 px canvas
            // gives 2.0.
            double conv = 1000.0 / DrawingsControl.DrawingsCanvas.ActualWidth;
            var fov = new FieldOfView(conv, conv, 1, new Rect(0, 0,
                DrawingsControl.DrawingsCanvas.ActualWidth, DrawingsControl.DrawingsCanvas.ActualHeight));

            // Unlocked clamps are one seventh of the locked height; if PhysicalRect.Height were
            // 700, clamps would be 700 or 100 high and the bar 175.
            _lockedVal = fov.PhysicalRect.Height;
            _unlockedVal = _lockedVal / 7.0;
            DrawingsControl.DrawingsViewModel.CurrentFOV = fov;

            DrawingsControl.DrawingsViewModel.OnViewLoaded(DrawingsControl.DrawingsCanvas,
                _drawingPropertiesViewModels);

            // X positions 160 apart; with width 25 the last clamp ends at 925, inside the
            // 1000-wide bar.
            var clamps = new Collection<double> {100, 260, 420, 580, 740, 900};

            DrawingPropertiesViewModel objectToDraw =
                new DrawingPropertiesViewModel(EnumUtil.GetDescription(ItemType.Rectangle),
                    new Rect(0, 0, 1000, _lockedVal / 4.0))
                {
                    Background = new SolidColorBrush(SliderColor),
                    IsSelectable = false,
                    StrokeThickness = 0
                };
            _drawingPropertiesViewModels.Add(objectToDraw);

            // Without animation a clamp keeps full height in both states, so the lock state shows
            // only through colour.
            if (!AnimationEnabled)
                _unlockedVal = _lockedVal;

            foreach (var clamp in clamps)
            {
                objectToDraw =
                    new DrawingPropertiesViewModel(EnumUtil.GetDescription(ItemType.Rectangle),
                        new Rect(clamp, 10, 25, Locked ? _lockedVal : _unlockedVal))
                    {
                        Background = new SolidColorBrush(
                            Locked ? ClampsLockedColor : ClampsColor),
                        IsSelectable = false, AnimationTime = 1.5,
                        StrokeThickness = 0
                    };
                _drawingPropertiesViewModels.Add(objectToDraw);
                // Added to both lists: the drawn list renders it, and Clamps lets OnLockedChanged
                // reach it later.
                Clamps.Add(objectToDraw);
            }
        }

        private void DrawingsControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (DrawingsControl == null)
                return;
            if (DrawingsControl.DrawingsCanvas == null)
                return;
            // DrawingsViewModel is assigned only in UserControl_Loaded, so size changes before the
            // first load are ignored.
            if (DrawingsControl.DrawingsViewModel == null)
                return;
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            double conv = 1000.0 / e.NewSize.Width;

            var fov = new FieldOfView(conv, conv, 1, new Rect(0, 0,
                e.NewSize.Width, e.NewSize.Height));

            DrawingsControl.DrawingsViewModel.CurrentFOV = fov;

            _lockedVal = fov.PhysicalRect.Height;
            _unlockedVal = _lockedVal / 7.0;

            if (!AnimationEnabled)
                _unlockedVal = _lockedVal;

            // Heights are rebuilt by index, matching the order UserControl_Loaded added them: the
            // bar at 0, clamps from 1.
            if (_drawingPropertiesViewModels.Count > 0)
            {
                _drawingPropertiesViewModels[0].Height = _lockedVal / 4.0;

                for (var i = 1; i < _drawingPropertiesViewModels.Count; i++)
                    _drawingPropertiesViewModels[i].Height =
                        Locked ? _lockedVal : _unlockedVal;
            }
        }

        #endregion

    }
}
