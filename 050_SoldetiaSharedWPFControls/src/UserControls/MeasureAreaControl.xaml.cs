/*
 * Shows one rectangle, sized from ItemLength and ItemHeight, on an embedded drawing canvas, scaled
 * so the whole item plus a margin fits the canvas. Changes to the dimension properties and
 * MeasureUnit run CalculateScale. CalculateScale builds a FieldOfView from the item and canvas
 * sizes, then UpdateItems places the single area item in the shared collection. The area item is
 * created once in UserControl_Loaded, which must run before any scaling, and most of its visual
 * properties follow this control through one-way bindings. DrawingsControl_SizeChanged keeps the
 * view model's physical size in step with the canvas and rescales.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.Drawings.DrawItems;
using Soldetia.Shared.Drawings.DrawItems.ViewModel;
using Soldetia.Shared.WPF.Lib;

namespace Soldetia.Shared.WPF.Controls.UserControls
{
  /// <summary>
  /// Interaction logic for MeasureAreaControl.xaml
  /// </summary>
  public partial class MeasureAreaControl
  {
    public static readonly DependencyProperty DescriptionProperty =
      DependencyProperty.Register( nameof( Description ),
        typeof(string),
        typeof(MeasureAreaControl),
        new FrameworkPropertyMetadata(string.Empty));

    /// <summary>
    /// Has no change callback, and InitializeDrawings copies its value into the area item only
    /// once, so later changes do not reach that item.
    /// </summary>
    public static readonly DependencyProperty MeasureUnitsProperty =
      DependencyProperty.Register( nameof( MeasureUnits ),
        typeof(MeasureUnits),
        typeof(MeasureAreaControl),
        new FrameworkPropertyMetadata((PropertyChangedCallback) null));

    /// <summary>
    /// Besides rescaling on change, this value reaches the area item through a one-way binding set
    /// in InitializeDrawings.
    /// </summary>
    public static readonly DependencyProperty MeasureUnitProperty =
      DependencyProperty.Register( nameof( MeasureUnit ),
        typeof(MeasureUnit),
        typeof(MeasureAreaControl),
        new FrameworkPropertyMetadata(null, OnMeasureUnitChanged));

    public static readonly DependencyProperty TextBrushProperty =
      DependencyProperty.Register( nameof( TextBrush ),
        typeof(Brush),
        typeof(MeasureAreaControl),
        new FrameworkPropertyMetadata(Brushes.Black));

    public static readonly DependencyProperty StrokeProperty =
      DependencyProperty.Register( nameof( Stroke ),
        typeof(Brush),
        typeof(MeasureAreaControl),
        new FrameworkPropertyMetadata(Brushes.Black));

    public static readonly DependencyProperty AreaBackgroundProperty =
      DependencyProperty.Register( nameof( AreaBackground ),
        typeof(Brush),
        typeof(MeasureAreaControl),
        new FrameworkPropertyMetadata(ColorsDefinition.Instance.SunflowerBrush));

    public static readonly DependencyProperty StrokeThicknessProperty =
      DependencyProperty.Register( nameof( StrokeThickness ),
        typeof(double),
        typeof(MeasureAreaControl),
        new FrameworkPropertyMetadata(1.0));

    /// <summary>
    /// ItemLength, ItemHeight, Zoom and IsLengthSelected all share OnDimensionChanged, so changing
    /// any of them recomputes the field of view and repositions the area item.
    /// </summary>
    public static readonly DependencyProperty ItemLengthProperty =
      DependencyProperty.Register( nameof( ItemLength ),
        typeof(double),
        typeof(MeasureAreaControl),
        new FrameworkPropertyMetadata(0.0, OnDimensionChanged));

    public static readonly DependencyProperty ItemHeightProperty =
      DependencyProperty.Register( nameof( ItemHeight ),
        typeof(double),
        typeof(MeasureAreaControl),
        new FrameworkPropertyMetadata(0.0, OnDimensionChanged));

    public static readonly DependencyProperty ZoomProperty =
      DependencyProperty.Register( nameof( Zoom ),
        typeof(double),
        typeof(MeasureAreaControl),
        new FrameworkPropertyMetadata(1.0, OnDimensionChanged));

    public static readonly DependencyProperty IsLengthSelectedProperty =
      DependencyProperty.Register( nameof( IsLengthSelected ),
        typeof(bool),
        typeof(MeasureAreaControl),
        new FrameworkPropertyMetadata(true, OnDimensionChanged));

    /// <summary>
    /// Has no change callback; InitializeDrawings reads it once to pick the item kind and whether a
    /// sizer is shown.
    /// </summary>
    public static readonly DependencyProperty ItemTypeProperty =
      DependencyProperty.Register( nameof( ItemType ),
        typeof(Type),
        typeof(MeasureAreaControl),
        new FrameworkPropertyMetadata(Type.Rect));
    
    /// <summary>
    /// InitializeDrawings passes ItemType.GetDescription() as the first argument when it creates
    /// the area item; only MeasureArea turns on ShowSizer.
    /// </summary>
    public enum Type
    {
      [Description( "Rect" )]
      Rect = 0,
      
      [Description( "MeasureArea" )]
      MeasureArea
    }

    /// <summary>
    /// Readonly, so the instance handed to OnViewLoaded is the same one that UpdateItems later
    /// clears and refills.
    /// </summary>
    private readonly ObservableCollection<DrawingPropertiesViewModel>
      _drawingPropertiesViewModels = new ObservableCollection<DrawingPropertiesViewModel>();

    /// <summary>
    /// Margin in item units, truncated to a whole number by CalculateScale; UpdateItems uses it as
    /// the item's top-left offset.
    /// </summary>
    private double _border;

    /// <summary>
    /// The single drawn item; created once by InitializeDrawings and re-added to the collection on
    /// every update.
    /// </summary>
    private DrawingPropertiesViewModel _elementArea;

    /// <summary>
    /// Set on the first real load, so a repeated Loaded event does not replace the view model or
    /// rebuild the area item.
    /// </summary>
    private bool _loaded;

    public MeasureAreaControl()
    {
      InitializeComponent();
    }

    public string Description
    {
      get => (string) GetValue( DescriptionProperty );
      set => SetValue( DescriptionProperty, value );
    }

    public MeasureUnits MeasureUnits
    {
      get => (MeasureUnits) GetValue( MeasureUnitsProperty );
      set => SetValue( MeasureUnitsProperty, value );
    }

    public MeasureUnit MeasureUnit
    {
      get => (MeasureUnit) GetValue( MeasureUnitProperty );
      set => SetValue( MeasureUnitProperty, value );
    }

    private static void OnMeasureUnitChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
    {
      if (d is MeasureAreaControl control)
      {
        control.CalculateScale();
      }
    }

    public Brush TextBrush
    {
      get => (Brush) GetValue( TextBrushProperty );
      set => SetValue( TextBrushProperty, value );
    }

    public Brush Stroke
    {
      get => (Brush) GetValue( StrokeProperty );
      set => SetValue( StrokeProperty, value );
    }

    public Brush AreaBackground
    {
      get => (Brush) GetValue( AreaBackgroundProperty );
      set => SetValue( AreaBackgroundProperty, value );
    }

    public double StrokeThickness
    {
      get => (double) GetValue( StrokeThicknessProperty );
      set => SetValue( StrokeThicknessProperty, value );
    }

    public double ItemLength
    {
      get => (double) GetValue( ItemLengthProperty );
      set => SetValue( ItemLengthProperty, value );
    }

    private static void OnDimensionChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
    {
      if (d is MeasureAreaControl control)
      {
        control.CalculateScale();
      }
    }

    public double ItemHeight
    {
      get => (double) GetValue( ItemHeightProperty );
      set => SetValue( ItemHeightProperty, value );
    }

    public double Zoom
    {
      get => (double) GetValue( ZoomProperty );
      set => SetValue( ZoomProperty, value );
    }

    public bool IsLengthSelected
    {
      get => (bool) GetValue( IsLengthSelectedProperty );
      set => SetValue( IsLengthSelectedProperty, value );
    }

    public Type ItemType
    {
      get => (Type) GetValue( ItemTypeProperty );
      set => SetValue( ItemTypeProperty, value );
    }

    /// <summary>
    /// Does nothing until the view model exists and both item dimensions are nonzero; the view
    /// model is only created by UserControl_Loaded.
    /// </summary>
    private void CalculateScale()
    {
      if (DrawingsControl.DrawingsCanvas == null)
      {
        return;
      }

      if (DrawingsControl.DrawingsViewModel == null)
      {
        return;
      }

      if (ItemLength.Equals( 0.0 ) || ItemHeight.Equals( 0.0 ))
      {
        return;
      }

      double max = Math.Max( ItemLength, ItemHeight );

      // Example: ItemLength 1000 and ItemHeight 400 give max 1000, border 50 and padded max 1250;
      // the (int) cast truncates, so a largest side of 30 gives a border of 1.
      _border = (int) (max * 0.05);

      max += 5 * _border;

      // Uses the canvas's shorter side, so the padded item fits in both directions; a zero-sized
      // canvas skips scaling altogether.
      double min = Math.Min( DrawingsControl.DrawingsViewModel.PhysicalPosition.Height,
        DrawingsControl.DrawingsViewModel.PhysicalPosition.Width );

      if (min > 0)
      {
        // Continuing the example with a 500 by 300 canvas: 1250 / 300 gives about 4.17 item units
        // per canvas unit.
        double difference = max / min;

        // The same ratio on both axes keeps the item's aspect ratio on screen.
        double ratioX = difference;
        double ratioY = difference;

        FieldOfView fieldOfView = new FieldOfView( ratioX,
          ratioY,
          Zoom,
          DrawingsControl.DrawingsViewModel.PhysicalPosition );

        DrawingsControl.DrawingsViewModel.CurrentFOV = fieldOfView;

        UpdateItems();
      }
    }

    /// <summary>
    /// Builds the area item and binds six of its properties one-way to this control, so later
    /// changes to Description, StrokeThickness, Stroke, TextBrush, AreaBackground or MeasureUnit
    /// show up without rebuilding it.
    /// </summary>
    private void InitializeDrawings()
    {
      _elementArea = new DrawingPropertiesViewModel( ItemType.GetDescription() )
      {
        Name = "Area",
        ShowSizer = ItemType == Type.MeasureArea,
        Guid = Guid.NewGuid(),
        IsSelectable = false,
        MeasureUnits = MeasureUnits
      };

      Binding descriptionBinding = new Binding
      {
        Mode = BindingMode.OneWay,
        Source = this,
        Path = new PropertyPath( $"{nameof( Description )}" )
      };
      BindingOperations.SetBinding( _elementArea, DrawingPropertiesViewModel.DescriptionProperty, descriptionBinding );

      Binding strokeThicknessBinding = new Binding
      {
        Mode = BindingMode.OneWay,
        Source = this,
        Path = new PropertyPath( $"{nameof( StrokeThickness )}" )
      };
      BindingOperations.SetBinding( _elementArea,
        DrawingPropertiesViewModel.StrokeThicknessProperty,
        strokeThicknessBinding );

      Binding strokeBinding = new Binding
      {
        Mode = BindingMode.OneWay,
        Source = this,
        Path = new PropertyPath( $"{nameof( Stroke )}" )
      };
      BindingOperations.SetBinding( _elementArea, DrawingPropertiesViewModel.StrokeProperty, strokeBinding );

      Binding textBrushBinding = new Binding
      {
        Mode = BindingMode.OneWay,
        Source = this,
        Path = new PropertyPath( $"{nameof( TextBrush )}" )
      };
      BindingOperations.SetBinding( _elementArea, DrawingPropertiesViewModel.TextBrushProperty, textBrushBinding );

      Binding backgroundBinding = new Binding
      {
        Mode = BindingMode.OneWay,
        Source = this,
        Path = new PropertyPath( $"{nameof( AreaBackground )}" )
      };
      BindingOperations.SetBinding( _elementArea, DrawingPropertiesViewModel.BackgroundProperty, backgroundBinding );

      Binding measureUnitBinding = new Binding
      {
        Mode = BindingMode.OneWay,
        Source = this,
        Path = new PropertyPath( $"{nameof( MeasureUnit )}" )
      };
      BindingOperations.SetBinding( _elementArea, DrawingPropertiesViewModel.MeasureUnitProperty, measureUnitBinding );
    }

    private void UpdateItems()
    {
      // CalculateScale assigns CurrentFOV just before calling this, so an empty physical rectangle
      // here means no usable view.
      if (DrawingsControl.DrawingsViewModel.CurrentFOV.PhysicalRect.IsEmpty)
      {
        return;
      }

      if (_drawingPropertiesViewModels == null)
      {
        return;
      }

      // The collection is cleared before the zero check, so a zero dimension leaves nothing drawn
      // rather than a stale rectangle.
      _drawingPropertiesViewModels.Clear();

      if (ItemLength.Equals( 0.0 ) || ItemHeight.Equals( 0.0 ))
      {
        return;
      }

      // When IsLengthSelected is false the two sides are swapped, so the item is drawn rotated by
      // a quarter turn; for example, length 1000 and height 400 become a 400 by 1000 rectangle.
      double length = IsLengthSelected ? ItemLength : ItemHeight;
      double height = IsLengthSelected ? ItemHeight : ItemLength;

      // Offsetting by _border on both axes leaves a margin above and to the left; the padding of
      // five borders added to max in CalculateScale leaves room for it.
      _elementArea.Dimension = new Rect( _border, _border, length, height );
      _drawingPropertiesViewModels.Add( _elementArea );
    }

    /// <summary>
    /// Skips work until the embedded canvas exists, in the designer, and after the first successful
    /// load.
    /// </summary>
    private void UserControl_Loaded( object sender, RoutedEventArgs e )
    {
      if (DrawingsControl == null)
      {
        return;
      }

      if (DrawingsControl.DrawingsCanvas == null)
      {
        return;
      }

      if (DesignerProperties.GetIsInDesignMode( this ))
      {
        return;
      }

      if (_loaded)
      {
        return;
      }

      _loaded = true;

      // The physical size starts from the canvas's current rendered size;
      // DrawingsControl_SizeChanged keeps it up to date afterwards.
      DrawingsControl.DrawingsViewModel = new DrawingsViewModel
      {
        PhysicalPosition = new Rect( 0,
          0,
          DrawingsControl.DrawingsCanvas.ActualWidth,
          DrawingsControl.DrawingsCanvas.ActualHeight )
      };

      // Must run before CalculateScale, because UpdateItems writes to _elementArea.
      InitializeDrawings();

      DrawingsControl.DrawingsViewModel.OnViewLoaded( DrawingsControl.DrawingsCanvas,
        _drawingPropertiesViewModels );

      CalculateScale();
    }

    /// <summary>
    /// Before UserControl_Loaded has created the view model, resizes are ignored.
    /// </summary>
    private void DrawingsControl_SizeChanged( object sender, SizeChangedEventArgs e )
    {
      if (DrawingsControl == null)
      {
        return;
      }

      if (DrawingsControl.DrawingsCanvas == null)
      {
        return;
      }

      if (DrawingsControl.DrawingsViewModel == null)
      {
        return;
      }

      if (DesignerProperties.GetIsInDesignMode( this ))
      {
        return;
      }

      DrawingsControl.DrawingsViewModel.PhysicalPosition = new Rect( 0,
        0,
        e.NewSize.Width,
        e.NewSize.Height );

      CalculateScale();
    }
  }
}
