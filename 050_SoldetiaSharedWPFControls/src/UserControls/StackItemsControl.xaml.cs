/*
 * Fills an embedded drawing canvas with an XCount by YCount grid of equal rectangles inside a 5%
 * margin of the canvas size. UserControl_Loaded creates the drawings view model from the canvas
 * size, sets a fixed one-to-one field of view and hands the shared item collection to the view
 * model. UpdateItems rebuilds every rectangle whenever the counts change, and
 * DrawingsControl_SizeChanged stores the new canvas size and recomputes the field of view and the
 * grid.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

using Soldetia.Shared.Common;
using Soldetia.Shared.Drawings.DrawItems;
using Soldetia.Shared.Drawings.DrawItems.ViewModel;
using Soldetia.Shared.WPF.Lib;

namespace Soldetia.Shared.WPF.Controls.UserControls
{
  /// <summary>
  /// Interaction logic for StackItemsControl.xaml
  /// </summary>
  public partial class StackItemsControl
  {
    /// <summary>
    /// XCount and YCount call UpdateItems directly rather than CalculateScale, since the grid
    /// depends only on the canvas size and the counts.
    /// </summary>
    public static readonly DependencyProperty XCountProperty =
      DependencyProperty.Register( nameof( XCount ),
        typeof(int),
        typeof(StackItemsControl),
        new FrameworkPropertyMetadata(1, OnDimensionChanged));

    public static readonly DependencyProperty YCountProperty =
      DependencyProperty.Register( nameof( YCount ),
        typeof(int),
        typeof(StackItemsControl),
        new FrameworkPropertyMetadata(1, OnDimensionChanged));

    /// <summary>
    /// Has no change callback; a new value is used only the next time CalculateScale runs, on load
    /// or resize.
    /// </summary>
    public static readonly DependencyProperty ZoomProperty =
      DependencyProperty.Register( nameof( Zoom ),
          typeof(double),
          typeof(StackItemsControl),
          new FrameworkPropertyMetadata(1.0));

    /// <summary>
    /// Readonly, so the collection given to OnViewLoaded is the same one UpdateItems clears and
    /// refills.
    /// </summary>
    private readonly ObservableCollection<DrawingPropertiesViewModel>
      _drawingPropertiesViewModels = new ObservableCollection<DrawingPropertiesViewModel>();

    private bool _loaded;

    public StackItemsControl()
    {
      InitializeComponent();
    }

    public int XCount
    {
      get => (int) GetValue( XCountProperty );
      set => SetValue( XCountProperty, value );
    }

    private static void OnDimensionChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
    {
      if (d is StackItemsControl control)
      {
        control.UpdateItems();
      }
    }

    public int YCount
    {
      get => (int) GetValue( YCountProperty );
      set => SetValue( YCountProperty, value );
    }

    public double Zoom
    {
      get => (double) GetValue( ZoomProperty );
      set => SetValue( ZoomProperty, value );
    }

    /// <summary>
    /// Uses ratios of 1.0 on both axes, so the view maps canvas units one to one apart from Zoom; a
    /// canvas with no height leaves the previous field of view in place.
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

      if (DrawingsControl.DrawingsViewModel.PhysicalPosition.Height <= 0)
      {
        return;
      }

      FieldOfView fieldOfView = new FieldOfView( 1.0,
        1.0,
        Zoom,
        DrawingsControl.DrawingsViewModel.PhysicalPosition );

      DrawingsControl.DrawingsViewModel.CurrentFOV = fieldOfView;

      UpdateItems();
    }

    /// <summary>
    /// Empties the collection before the first grid is built on load.
    /// </summary>
    private void InitializeDrawings()
    {
      _drawingPropertiesViewModels.Clear();
    }

    /// <summary>
    /// Rebuilds the whole grid from scratch each time; it does nothing until the view model exists
    /// and has a non-empty field of view.
    /// </summary>
    private void UpdateItems()
    {
      if (DrawingsControl.DrawingsCanvas == null)
      {
        return;
      }

      if (DrawingsControl.DrawingsViewModel == null)
      {
        return;
      }

      if (DrawingsControl.DrawingsViewModel.CurrentFOV.PhysicalRect.IsEmpty)
      {
        return;
      }

      if (_drawingPropertiesViewModels == null)
      {
        return;
      }

      _drawingPropertiesViewModels.Clear();
      // Zero counts leave the collection empty; negative counts do too, because neither loop runs.
      if (XCount.Equals( 0 ) || YCount.Equals( 0 ))
      {
        return;
      }

      // Example: a 400 by 200 canvas with XCount 4 and YCount 2 gives borders of 20 and 10 and
      // cells of 90 by 90, so the cell at row i=1, column j=2 starts at (200, 100).
      double borderX = DrawingsControl.DrawingsViewModel.PhysicalPosition.Width * 0.05;
      double borderY = DrawingsControl.DrawingsViewModel.PhysicalPosition.Height * 0.05;

      double itemWidth = (DrawingsControl.DrawingsViewModel.PhysicalPosition.Width - 2 * borderX) / XCount;
      double itemHeight = (DrawingsControl.DrawingsViewModel.PhysicalPosition.Height - 2 * borderY) / YCount;

      for (int i = 0; i < YCount; i++)
      {
        for (int j = 0; j < XCount; j++)
        {
          double x = borderX + j * itemWidth;
          double y = borderY + i * itemHeight;

          // Names are one-based row and column, so that cell becomes "Item 2.3"; the items are not
          // selectable.
          DrawingPropertiesViewModel propertiesViewModel = new DrawingPropertiesViewModel( ItemType.Rectangle.GetDescription(),
            new Rect( x, y, itemWidth, itemHeight ) )
          {
            Stroke = ColorsDefinition.Instance.BlackBrush,
            StrokeThickness = 1.0,
            Background = ColorsDefinition.Instance.SunflowerBrush,
            Name = $"Item {i + 1}.{j + 1}",
            IsSelectable = false
          };

          _drawingPropertiesViewModels.Add( propertiesViewModel );
        }
      }
    }

    /// <summary>
    /// Builds the grid with CalculateScale before handing the filled collection to OnViewLoaded,
    /// and only once because of _loaded.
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

      DrawingsControl.DrawingsViewModel = new DrawingsViewModel
      {
        PhysicalPosition = new Rect( 0,
          0,
          DrawingsControl.DrawingsCanvas.ActualWidth,
          DrawingsControl.DrawingsCanvas.ActualHeight )
      };

      InitializeDrawings();
      CalculateScale();

      DrawingsControl.DrawingsViewModel.OnViewLoaded( DrawingsControl.DrawingsCanvas,
        _drawingPropertiesViewModels );
    }

    /// <summary>
    /// Resizes before UserControl_Loaded are ignored; afterwards the new size drives both the field
    /// of view and the cell sizes.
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
