using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Soldetia.Shared.Drawings.DrawItems.Adorners;
using Soldetia.Shared.Drawings.DrawItems.Items;
using System;

namespace Soldetia.Shared.Drawings.DrawItems
{
	/// <summary>
	/// Canvas that provides drawing support to a <see cref="DrawingsControl"/> overriding
	/// default mouse events to implement multiple-selection.
	/// \date    2020-01-22
	/// \version 2.1.0
	/// \since   2.1.0
	/// </summary>
	/// <seealso cref="System.Windows.Controls.Canvas" />
	public class DrawingsCanvas : Canvas
	{
		#region Public Fields

		/// <summary>
		/// Identifies the AutoMeasure dependency property.
		/// </summary>
		public static readonly DependencyProperty AutoMeasureProperty =
			DependencyProperty.Register("AutoMeasure", typeof(bool), typeof(DrawingsCanvas), new FrameworkPropertyMetadata(false));

		#endregion Public Fields

		#region Private Fields

		/// <summary>
		/// Starting point of dragging action.
		/// </summary>
		Point? _dragStartPoint;

		#endregion Private Fields

		#region Public Properties

		/// <summary>
		/// Gets or sets a value indicating wether to use auto-measure inside the container.
		/// </summary>
		public bool AutoMeasure
		{
			get => (bool)GetValue(AutoMeasureProperty);
			set => SetValue(AutoMeasureProperty, value);
		}

		/// <summary>
		/// Gets a collection containing all selected items.
		/// </summary>
		public System.Collections.Generic.IEnumerable<DrawingItem> SelectedItems => Children.OfType<DrawingItem>().Where(item => item.IsSelected);

		#endregion Public Properties

		#region Public Methods

		/// <summary>
		/// Deselects all selected items.
		/// </summary>
		public void DeselectAll()
		{
			foreach (DrawingItem item in SelectedItems) {
				item.IsSelected = false;
			}
		}

		/// <summary>
		/// Returns the count of all selected items.
		/// </summary>
		/// <returns></returns>
		public int CountOfSelectedItems()
		{
			return SelectedItems.Count();
		}

		#endregion Public Methods

		#region Protected Methods

		/// <summary>
		/// Called when one or more of the mouse buttons are pressed.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseDown(MouseButtonEventArgs e)
		{
			// Reached only for presses not handled by a child or by the Shift preview path.
			// Setting Handled stops the press bubbling past the canvas.
			base.OnMouseDown(e);
			DeselectAll();
			e.Handled = true;
		}

		/// <summary>
		/// Called prior to one or more of the mouse buttons are pressed.
		/// </summary>
		/// <param name="e"></param>
		/// 
		protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
		{
			base.OnPreviewMouseDown(e);
			// Only presses on the bare canvas start a rubber band, not presses on a child.
			// Handling the preview also marks the bubbling MouseDown handled, so deselection
			// happens here instead of in OnMouseDown.
			if (Equals(e.Source, this)) {
				if ((Keyboard.Modifiers & ModifierKeys.Shift) != 0) {
					_dragStartPoint = e.GetPosition(this);
					DeselectAll();
					e.Handled = true;
				}
			}
		}

		/// <summary>
		/// Called when one or more of the mouse buttons are moved.
		/// </summary>
		/// <param name="e"></param>
		/// 
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			// Releasing the left button ends any drag, even without a mouse-up on the canvas.
			if (e.LeftButton != MouseButtonState.Pressed) {
				_dragStartPoint = null;
			}

			if (_dragStartPoint.HasValue) {
				AdornerLayer layer = AdornerLayer.GetAdornerLayer(this);
				if (layer != null) {
					RubberbandAdorner adorner = new RubberbandAdorner(this, _dragStartPoint);
					layer.Add(adorner);
				}
				e.Handled = true;
			}
		}

		/// <summary>
		/// Called prior when one or more of the mouse buttons are moved.
		/// </summary>
		/// <param name="e"></param>
		/// 
		protected override void OnPreviewMouseMove(MouseEventArgs e)
		{
			base.OnPreviewMouseMove(e);
			if (e.LeftButton != MouseButtonState.Pressed) {
				_dragStartPoint = null;
			}

			if (_dragStartPoint.HasValue) {
				AdornerLayer layer = AdornerLayer.GetAdornerLayer(this);
				if (layer != null) {
					RubberbandAdorner adorner = new RubberbandAdorner(this, _dragStartPoint);
					layer.Add(adorner);
				}
				e.Handled = true;
			}
		}

		/// <summary>
		/// Rotates the selecedt elements.
		/// </summary>
		/// <param name="angle"></param>
		public void RotateItems(double angle)
		{
			foreach (DrawingItem item in SelectedItems) {
				FrameworkElement element = item.Content as FrameworkElement;
				if (element != null) {
					RotateTransform transform = element.LayoutTransform as RotateTransform;

					if (transform == null) {
						transform = new RotateTransform();
						element.LayoutTransform = transform;
					}

					// For example, 350 + 20 gives 10. A negative sum keeps its sign: -30 % 360 is
					// -30.
					transform.Angle = (transform.Angle + angle) % 360;

					// Swapping width and height around the centre keeps the centre fixed. Width
					// 100, height 40 at (0,0) moves to (30,-30) with size 40x100, and the centre
					// stays at (50,20). If Left, Top, Width or Height is unset, the NaN spreads.
					Canvas.SetLeft(item, Canvas.GetLeft(item) - ((item.Height - item.Width) / 2));
					Canvas.SetTop(item, Canvas.GetTop(item) - ((item.Width - item.Height) / 2));

					double width = item.Width;
					item.Width = item.Height;
					item.Height = width;
				}
			}
		}

		/// <summary>
		/// Measures the element.
		/// </summary>
		/// <param name="constraint"></param>
		/// <returns></returns>
		protected override Size MeasureOverride(Size constraint)
		{
			if (!AutoMeasure) {
				// The base Canvas reports a desired size of zero whatever its children.
				return base.MeasureOverride(constraint);
			}

			Size desiredSize = new Size();

			foreach (UIElement element in Children) {
				// Read the Left and Top properties.
				double left = Canvas.GetLeft(element);
				double top = Canvas.GetTop(element);
				// Unset Left or Top (NaN) counts as 0, so children placed by Right or Bottom are
				// measured as if at the origin.
				left = double.IsNaN(left) ? 0 : left;
				top = double.IsNaN(top) ? 0 : top;

				// Children are measured against the canvas's own constraint rather than the
				// infinite size the base Canvas uses.
				element.Measure(constraint);
				Size child = element.DesiredSize;

				if (!double.IsNaN(child.Width) && !double.IsNaN(child.Height))
				{
					// A child at Left 30 with width 100 extends the width to 130, or 140 after the
					// margin.
					desiredSize.Width = Math.Max(desiredSize.Width, left + child.Width);
					desiredSize.Height = Math.Max(desiredSize.Height, top + child.Height);
				}
			}

			// add margin
			desiredSize.Width += 10;
			desiredSize.Height += 10;

			return desiredSize;
		}

		#endregion Protected Methods
	}
}
