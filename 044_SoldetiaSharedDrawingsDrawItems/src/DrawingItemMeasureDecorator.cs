using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Soldetia.Shared.Drawings.DrawItems;
using Soldetia.Shared.Drawings.DrawItems.Adorners;
using Soldetia.Shared.Drawings.DrawItems.Items;

namespace Soldetia.Shared.Drawings.DrawItems
{
	/// <summary>
	/// Control for decorating \see DrawingItem objects with a measure decorator.
	/// \date    2020-01-22
	/// \version 2.0.0
	/// \since   2.0.0
	/// </summary>
	/// <seealso cref="System.Windows.Controls.Control" />
	public class DrawingItemMeasureDecorator : Control
	{
		#region Public Fields

		/// <summary>
		/// Identifies the ShowMeasureDecoartor dependency property
		/// </summary>
		public static readonly DependencyProperty ShowMeasureDecoratorProperty =
			DependencyProperty.Register("ShowMeasureDecorator", typeof(bool), typeof(DrawingItemMeasureDecorator), new FrameworkPropertyMetadata(false, OnShowMeasureDecoratorPropertyChanged));

		#endregion Public Fields

		#region Private Fields

		/// <summary>
		/// Containing \see Adorner object.
		/// </summary>
		Adorner _adorner;

		#endregion Private Fields

		#region Public Properties

		/// <summary>
		/// Gets/sets a value indicating whether to show the measure decorator or not.
		/// </summary>
		public bool ShowMeasureDecorator {
			get => (bool)GetValue(ShowMeasureDecoratorProperty);
			set => SetValue(ShowMeasureDecoratorProperty, value);
		}

		#endregion Public Properties

		#region Private Methods

		/// <summary>
		/// Called when the <see cref="ShowMeasureDecorator"/> property has changed.
		/// </summary>
		/// <param name="d"></param>
		/// <param name="e"></param>
		static void OnShowMeasureDecoratorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// The property is registered on this type, so d is always a
			// DrawingItemMeasureDecorator.
			DrawingItemMeasureDecorator thisObject = (DrawingItemMeasureDecorator)d;
			if ((bool)e.NewValue) {
				thisObject.ShowAdorner();
			} else {
				thisObject.HideAdorner();
			}
		}

		/// <summary>
		/// Constructor of \see DrawingItemMeasureDecorator .
		/// </summary>
		public DrawingItemMeasureDecorator()
		{
			// Unloading drops the adorner, so a reload builds a fresh one on the next show.
			Unloaded += DrawingItemDecoratorUnloaded;
		}

		/// <summary>
		/// Hides the measure adorner.
		/// </summary>
		void HideAdorner()
		{
			if (_adorner != null) {
				_adorner.Visibility = Visibility.Hidden;
			}
			SetHitTestVisibleArea(true);
		}

		/// <summary>
		/// Shows the measure adorner.
		/// </summary>
		void ShowAdorner()
		{
			// The adorner is created on the first show only. This needs an adorner layer and a
			// ContentControl DataContext holding line or rect content. Any other content gets no
			// adorner, and showing then only touches hit testing.
			if (_adorner == null) {
				AdornerLayer layer = AdornerLayer.GetAdornerLayer(this);
				if (layer != null) {
					ContentControl contentControl = DataContext as ContentControl;
					if (contentControl != null) {
						if (contentControl.Content is DrawingLineContent) {
							_adorner = new SizeLineAdorner(contentControl);
						} else if(contentControl.Content is DrawingRectContent) {
							_adorner = new SizeAdorner(contentControl);
						}
						if(_adorner != null) {
							// Keeps the measure drawing inside the adorner's bounds.
							_adorner.ClipToBounds = true;
							layer.Add(_adorner);
							// Reads the property again so the new adorner matches its current
							// value.
							_adorner.Visibility = ShowMeasureDecorator ? Visibility.Visible : Visibility.Hidden;
						}
					}
				}
			} else {
				_adorner.Visibility = Visibility.Visible;
			}
			SetHitTestVisibleArea(true);
		}

		/// <summary>
		/// Swits the hit test visibility of of the actual drawing object.
		/// </summary>
		/// <param name="flag"></param>
		void SetHitTestVisibleArea(bool flag)
		{
			DrawingItem drawingItem = DataContext as DrawingItem;
			if (drawingItem != null) {
				DrawingBaseContent drawingBaseContent = drawingItem.Content as DrawingBaseContent; 
				if (drawingBaseContent != null) {
					drawingBaseContent.IsHitTestVisible = flag;
				}
			}
		}

		#region Event Handling

		/// <summary>
		/// Handles the Unloaded event of the DrawingItemDecorator control.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void DrawingItemDecoratorUnloaded(object sender, RoutedEventArgs e)
		{
			if(_adorner != null) {
				AdornerLayer layer = AdornerLayer.GetAdornerLayer(this);
				// The layer is null once the element is detached. The reference is cleared either
				// way, so a later show recreates the adorner.
				if(layer != null) {
					layer.Remove(_adorner);
				}
				_adorner = null;
			}
		}

		#endregion Event Handling

		#endregion Private Methods
	}
}
