using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.WPF.Lib.Helpers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Soldetia.Shared.WPF.Lib.DragDrop
{
	/// <summary>
	/// A robust Drag and Drop implementation for all types of ItemsControl in WPF
	/// </summary>
	public class DragDropBehavior :
		Behavior<ItemsControl>,
		IDisposable
	{
		#region Fields

		private const int DragWaitCounterLimit = 10;
		private int _dragScrollWaitCounter = DragWaitCounterLimit;
		private const string DefaultDataFormatString = "DragDropBehavior.DataFormat";
		private bool _isMouseDown;
		private bool _isDragging;
		private object? _data;
		private Point _dragStartPosition;
		private DragAdorner? _dragAdorner;
		private DropAdorner? _dropAdorner;
		private Orientation _dropIndication = Orientation.Vertical;

		#endregion Fields

		#region Protected Methods

		protected override void OnAttached()
		{
			// Without this the control raises no drag or drop events.
			AssociatedObject.AllowDrop = true;
			AssociatedObject.PreviewMouseLeftButtonDown += OnPreviewMouseLeftButtonDown;
			AssociatedObject.MouseMove += OnMouseMove;
			AssociatedObject.PreviewMouseLeftButtonUp += OnPreviewMouseLeftButtonUp;
			AssociatedObject.Drop += OnDrop;
			AssociatedObject.PreviewDrop += OnPreviewDrop;
			AssociatedObject.QueryContinueDrag += OnPreviewQueryContinueDrag;
			AssociatedObject.DragEnter += OnDragEnter;
			AssociatedObject.DragOver += OnDragOver;
			AssociatedObject.DragLeave += OnDragLeave;
		}

		/// <summary>
		/// Specify which type of items are allowed to be droped in this DragDropBehavior.
		/// Its like a tag or a filter to not mix diferents data types between diferent DragDropBehavior, if you want to mix data types between different DragDropBehavior just set it to null in all DragDropBehavior.
		/// </summary>
		public Type ItemType { get; set; }

		/// <summary>
		/// this hold the old index from an item when drag and drop
		/// </summary>
		private static int OldIndex { get; set; }

		public DataTemplate DataTemplate { get; set; }

		private DataTemplate? InnerDataTemplate { get; set; }

		/// <summary>
		/// Show just one orientation for the drop indicator
		/// </summary>
		public Orientation DropIndication
		{
			get
			{
				return _dropIndication;
			}
			set
			{
				_dropIndication = value;
			}
		}

		#endregion Protected Methods

		#region Event Handlers

		private void OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			ItemsControl? itemsControl = (ItemsControl)sender;
			Point position = e.GetPosition(itemsControl);

			_data = UIHelpers.GetItemFromPointInItemsControl(itemsControl, position);
			// A press only arms a drag when it lands on an item. The event is not marked handled,
			// so normal selection still happens.
			if (_data != null)
			{
				_isMouseDown = true;
				_dragStartPosition = position;
			}
		}

		private void OnMouseMove(object sender, MouseEventArgs e)
		{
			if (_isMouseDown)
			{
				ItemsControl? itemsControl = (ItemsControl)sender;
				Point position = e.GetPosition(itemsControl);

				// The drag starts once the pointer moves past the system minimum drag distance
				// from the press point.
				if (
					(
						(!_isDragging) &&
						(Math.Abs(position.X - _dragStartPosition.X) > SystemParameters.MinimumHorizontalDragDistance)
					) ||
					(Math.Abs(position.Y - _dragStartPosition.Y) > SystemParameters.MinimumVerticalDragDistance)
				)
				{
					DragStarted(itemsControl);
				}
			}
		}

		private void OnPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			ResetState();
			DetachAdorners();
		}

		private void OnDragOver(object sender, DragEventArgs e)
		{
			ItemsControl? itemsControl = (ItemsControl)sender;

			if (DataIsPresent(e) && CanDrop(itemsControl, GetData(e)))
			{
				UpdateDragAdorner(e.GetPosition(itemsControl));
				UpdateDropAdorner(itemsControl, e);
				HandleDragScrolling(itemsControl, e);
				// The event is marked handled only when the data is accepted.
				e.Handled = true;
			}
		}

		private void OnDragEnter(object sender, DragEventArgs e)
		{
			ItemsControl? itemsControl = (ItemsControl)sender;

			if (DataIsPresent(e) && CanDrop(itemsControl, GetData(e)))
			{
				object data = GetData(e)!;
				InitializeDragAdorner(itemsControl, data, e.GetPosition(itemsControl));
				InitializeDropAdorner(itemsControl, e);
				e.Handled = true;
			}
		}

		/// <summary>
		/// Cancel the drag when Escape is pressed.
		/// </summary>
		private void OnPreviewQueryContinueDrag(object sender, QueryContinueDragEventArgs e)
		{
			// QueryContinueDrag is raised on the drag source, so this runs on the source instance.
			// A cancelled drag makes DoDragDrop return without Move, so nothing is removed.
			if (e.EscapePressed)
			{
				e.Action = DragAction.Cancel;
				ResetState();
				DetachAdorners();
				e.Handled = true;
			}
		}

		private void OnPreviewDrop(object sender, DragEventArgs e)
		{
			DetachAdorners();
		}

		private void OnDrop(object sender, DragEventArgs e)
		{
			ItemsControl? itemsControl = (ItemsControl)sender;
			DetachAdorners();
			e.Handled = true;

			if (DataIsPresent(e) && CanDrop(itemsControl, GetData(e)))
			{
				object data = GetData(e)!;

				bool isCtrlPressed = (e.KeyStates & DragDropKeyStates.ControlKey) != 0;
				bool containMultipleItems = !itemsControl.Items.IsNullOrEmpty();
				bool contain = itemsControl.Items.Contains(data);
				// If CTRL is pressed and the item already exists in Items, it is neither duplicated nor moved.
				if (isCtrlPressed && containMultipleItems && contain)
				{
					// None makes the source's DoDragDrop return without Move, so the source keeps
					// its item. containMultipleItems is true for any non-empty list.
					e.Effects = DragDropEffects.None;
					return;
				}

				e.Effects = isCtrlPressed ? DragDropEffects.Copy : DragDropEffects.Move;

				AddItem(itemsControl, data, GetInsertionIndex(itemsControl, e));
				return;
			}

			e.Effects = DragDropEffects.None;
		}

		private void OnDragLeave(object sender, DragEventArgs e)
		{
			DetachAdorners();
			e.Handled = true;
		}

		#endregion Event Handlers

		#region Virtual Methods

		/// <summary>
		/// Swap the objects that changed it possition, if the item is not yet in the list (OldIndex is -1) just insert the new item at the insertion index.
		/// </summary>
		protected virtual void AddItem(ItemsControl itemsControl, object item, int insertIndex)
		{
			if (itemsControl == null) return;
			// OldIndex is static, so the target instance's AddItem and the source instance's later
			// RemoveItem see the same value. It is cleared here so a value from an earlier drop is
			// not reused.
			OldIndex = -1;
			// While ItemsSource is bound, Items cannot be changed directly, so an IList source is
			// edited instead.
			IList? iList = itemsControl.ItemsSource is null ? itemsControl.Items : itemsControl.ItemsSource as IList;
			if (iList is not null)
				Swap(item, insertIndex, iList);
		}

		/// <summary>
		/// Within one list the dragged item trades places with the item at the target index rather
		/// than shifting the others. An item not yet in the list is inserted instead. OldIndex
		/// records which case happened.
		/// </summary>
		private static void Swap(object item, int insertIndex, IList iList)
		{
			OldIndex = iList.IndexOf(item);
			if (OldIndex == -1)
			{
				iList.Insert(insertIndex, item);
				return;
			}
			if (insertIndex == OldIndex) return;
			// A drop after the last item or on empty space gives Count, which is not a valid slot,
			// so it is pulled back to the last index. With three items, moving index 0 there gives
			// insertIndex 2, and items 0 and 2 trade places.
			if (insertIndex >= iList.Count) insertIndex--;
			var otherItem = iList[insertIndex];
			iList[insertIndex] = item;
			iList[OldIndex] = otherItem;
		}

		/// <summary>
		/// Remove the dragable item ONLY if the original ItemsControl is not the same that we drop the item.
		/// (ItemsControl.ItemsSource is IList && OldIndex == -1) mean that you are dropping in a similar ItemsControl, so the order that remove the item must be before the drop.(by this implementation)
		/// </summary>
		/// <param name="itemsControl"></param>
		/// <param name="itemToRemove"></param>
		protected virtual void RemoveItem(ItemsControl itemsControl, object itemToRemove)
		{
			// If I am in the same ItemsSource, I do not need to remove the item, because already removed when swap was called.
			if (itemsControl == null) return;
			if (itemToRemove == null) return;
			if (itemsControl.ItemsSource is null)
			{
				if (OldIndex == -1) itemsControl.Items.Remove(itemToRemove);
				return;
			}
			var iList = itemsControl.ItemsSource as IList;
			if (iList is not null && OldIndex == -1) iList.Remove(itemToRemove);
		}

		protected virtual bool CanDrag(ItemsControl itemsControl, object item) => ItemType == null || ItemType.IsInstanceOfType(item);

		/// <summary>
		/// IsInstanceOfType returns false for null, so when ItemType is set a null item is refused.
		/// </summary>
		protected virtual bool CanDrop(ItemsControl itemsControl, object? item) => ItemType == null || ItemType.IsInstanceOfType(item);

		#endregion Virtual Methods

		/// <summary>
		/// Prepare and handle the mouse move.
		/// </summary>
		private void DragStarted(ItemsControl itemsControl)
		{
			if (!CanDrag(itemsControl, _data!)) return;

			_isDragging = true;

			// When ItemType is set it is also the data format, so a target with the same ItemType
			// finds the data through GetDataPresent(ItemType). Otherwise a fixed format name is
			// used.
			DataObject data = ItemType != null ? new DataObject(ItemType, _data) : new DataObject(DefaultDataFormatString, _data);
			// Perform DragDrop
			DragDropEffects effects = System.Windows.DragDrop.DoDragDrop(itemsControl, data, DragDropEffects.Move | DragDropEffects.Copy);

			// If the DragDrop completes and the data indicates it was a move
			// we remove the data from the source ItemsControl if necessary
			// Note: Copy DragDrop will just Copy the Reference so no additional
			// steps are needed here.
			if ((effects & DragDropEffects.Move) != 0)
			{
				// DoDragDrop blocks until the drop ends, so the target's OnDrop has already run
				// here. The item is removed from this source only when the target inserted it
				// (OldIndex -1). A swap within the same list leaves it in place.
				RemoveItem(itemsControl, _data!);
			}

			ResetState();
		}

		/// <summary>
		/// Provide auto scrolling functionality
		/// </summary>
		private void HandleDragScrolling(FrameworkElement element, DragEventArgs e)
		{
			UIHelpers.RelativeVerticalMousePosition relativePosition = UIHelpers.GetRelativeVerticalMousePosition(element, e.GetPosition(element));
			if (relativePosition != UIHelpers.RelativeVerticalMousePosition.Middle)
			{
				// The counter starts at the limit, so the first DragOver near an edge scrolls at
				// once. After that, ten more edge events are counted before the next step, which
				// slows the scrolling. Each step moves the vertical offset by one unit.
				if (_dragScrollWaitCounter == DragWaitCounterLimit)
				{
					_dragScrollWaitCounter = 0;
					// Get the last scrollviewer with vertical scroll bar

					ScrollViewer scrollViewer = UIHelpers.GetVisualDescendent<ScrollViewer>(element);
					if (scrollViewer is not null && scrollViewer.ComputedVerticalScrollBarVisibility == Visibility.Visible)
					{
						e.Effects = DragDropEffects.Scroll;
						double scrollSign = relativePosition == UIHelpers.RelativeVerticalMousePosition.Top ? -1.0 : 1.0;
						scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset + scrollSign);
					}
				}
				else
				{
					_dragScrollWaitCounter++;
				}
			}
			else
			{
				// In the middle area the cursor shows Copy while Ctrl is held and Move otherwise.
				e.Effects = ((e.KeyStates & DragDropKeyStates.ControlKey) != 0) ? DragDropEffects.Copy : DragDropEffects.Move;
			}
		}

		/// <summary>
		/// Get the index of insert the new Item
		/// </summary>
		private int GetInsertionIndex(ItemsControl itemsControl, DragEventArgs e)
		{
			var relativeDropTarget = UIHelpers.GetItemContainerFromPointInItemsControl(itemsControl, e.GetPosition(itemsControl));
			if (relativeDropTarget is not null)
			{
				var index = itemsControl.ItemContainerGenerator.IndexFromContainer(relativeDropTarget);
				if (IsDropPointBeforeItem(itemsControl, e)) return index;
				else return index + 1;
			}
			// With no container under the pointer the item goes at the end.
			return itemsControl.Items.Count;
		}

		private bool IsDropPointBeforeItem(ItemsControl itemsControl, DragEventArgs e)
		{
			var itemContainerFromPointInItemsControl = UIHelpers.GetItemContainerFromPointInItemsControl(itemsControl, e.GetPosition(itemsControl));
			FrameworkElement? elementDropTarget = itemContainerFromPointInItemsControl as FrameworkElement;

			if (elementDropTarget is null) return false;
			// Get position of the drop target element
			Point positionInDropTarget = e.GetPosition(elementDropTarget);

			// There are 2 principal orientation to drop an Item into the ItemsControl, Vertical or Horizontal, if _dropIndication == DropIndication.Vertical  ) just care Height to calculate the position
			if (DropIndication == Orientation.Horizontal)
				return positionInDropTarget.X < (elementDropTarget.ActualWidth / 2);

			// The upper half of the container counts as before the item. For a 40-unit-high row, y
			// = 15 is before and y = 25 is after.
			return positionInDropTarget.Y < (elementDropTarget.ActualHeight / 2);
		}

		#region State Logic

		private void ResetState()
		{
			_isMouseDown = false;
			_isDragging = false;
			_data = null;
			// Restoring the limit makes the next edge scroll fire immediately.
			_dragScrollWaitCounter = DragWaitCounterLimit;
		}

		/// <summary>
		/// target can be a DrawingVisual or null
		/// </summary>
		private static BitmapSource? CaptureScreen(Visual? target, FlowDirection flowDirection, double dpiX = 96.0, double dpiY = 96.0)
		{
			if (target == null) return null;
			Rect bounds = VisualTreeHelper.GetDescendantBounds(target);
			// Pixel size scales by dpi/96, so at the default 96 it matches the bounds. A
			// 200-unit-wide visual at 144 dpi gives 300 pixels.
			RenderTargetBitmap? targetBitmap = new RenderTargetBitmap((int)((bounds.Width * dpiX) / 96.0), (int)((bounds.Height * dpiY) / 96.0), dpiX, dpiY, PixelFormats.Pbgra32);

			DrawingVisual drawingVisual = new DrawingVisual();
			using (DrawingContext drawingContext = drawingVisual.RenderOpen())
			{
				VisualBrush visualBrush = new VisualBrush(target);
				if (flowDirection == FlowDirection.RightToLeft)
				{
					//If Content.FlowDirection is RightToLeft then we must flip the visual content of the control
					TransformGroup transformGroup = new TransformGroup();
					transformGroup.Children.Add(new ScaleTransform(-1, 1));
					// The -1 scale mirrors around x = 0, and the translation by width - 1 shifts
					// the mirrored image back into the bounds.
					transformGroup.Children.Add(new TranslateTransform(bounds.Size.Width - 1, 0.0));
					drawingContext.PushTransform(transformGroup);
				}
				drawingContext.DrawRectangle(visualBrush, null, new Rect(new Point(), bounds.Size));
			}
			targetBitmap.Render(drawingVisual);
			return targetBitmap;
		}

		#region Adorner Helpers

		/// <summary>
		/// Initialize drag adorner.
		/// </summary>
		private void InitializeDragAdorner(ItemsControl itemsControl, object dragData, Point startPosition)
		{
			InnerDataTemplate = DataTemplate;

			if (InnerDataTemplate == null)
			{
				// Capture drag visual.
				FlowDirection flowDirection = FlowDirection.LeftToRight;
				// The snapshot comes from the container under the pointer in this control, at the
				// point where the drag entered.
				UIElement? item = UIHelpers.GetItemContainerFromPointInItemsControl(itemsControl, startPosition);
				ItemsPresenter itemsPresenter = UIHelpers.GetVisualDescendent<ItemsPresenter>(itemsControl);
				// FlowDirection is read by reflection. If the property is not found, the snapshot
				// stays left-to-right.
				PropertyInfo? fpInfo = itemsPresenter.GetType().GetProperty("FlowDirection", typeof(FlowDirection));
				if (fpInfo != null)
				{
					flowDirection = (FlowDirection)fpInfo.GetValue(itemsPresenter, null);
				}
				BitmapSource? dragVisualBitmap = CaptureScreen(item, flowDirection);
				if (dragVisualBitmap is not null)
				{
					// Create data template from captured visual.
					FrameworkElementFactory image = new FrameworkElementFactory(typeof(Image));
					image.SetValue(Image.SourceProperty, dragVisualBitmap);
					image.SetValue(RenderOptions.EdgeModeProperty, EdgeMode.Aliased);
					image.SetValue(RenderOptions.BitmapScalingModeProperty, BitmapScalingMode.HighQuality);
					image.SetValue(FrameworkElement.WidthProperty, dragVisualBitmap.Width);
					image.SetValue(FrameworkElement.HeightProperty, dragVisualBitmap.Height);
					image.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Left);
					image.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Top);

					InnerDataTemplate = new DataTemplate() { VisualTree = image };
				}
			}

			if (InnerDataTemplate == null) return;

			// Create drag adorner.
			if (_dragAdorner != null) return;
			AdornerLayer? adornerLayer = AdornerLayer.GetAdornerLayer(itemsControl);
			if (adornerLayer == null) return;
			_dragAdorner = new DragAdorner(dragData, InnerDataTemplate, itemsControl, adornerLayer);
			_dragAdorner.UpdatePosition(startPosition.X, startPosition.Y);
		}

		/// <summary>
		/// Update drag adorner position.
		/// </summary>
		private void UpdateDragAdorner(Point currentPosition)
		{
			_dragAdorner?.UpdatePosition(currentPosition.X, currentPosition.Y);
		}

		/// <summary>
		/// Initialize drop adorner.
		/// </summary>
		private void InitializeDropAdorner(ItemsControl itemsControl, DragEventArgs e)
		{
			if (_dropAdorner == null)
			{
				AdornerLayer? adornerLayer = AdornerLayer.GetAdornerLayer(itemsControl);
				UIElement? item = UIHelpers.GetItemContainerFromPointInItemsControl(itemsControl, e.GetPosition(itemsControl));
				// If the drag enters over empty space no marker is created, and UpdateDropAdorner
				// does nothing until the pointer leaves and enters again.
				if (adornerLayer != null && item != null)
				{
					bool adorBefore = IsDropPointBeforeItem(itemsControl, e);
					bool isHorizontal = DropIndication == Orientation.Horizontal;
					_dropAdorner = new DropAdorner(adorBefore, isHorizontal, item, adornerLayer);
				}
			}
		}

		private void UpdateDropAdorner(ItemsControl itemsControl, DragEventArgs e)
		{
			if (_dropAdorner != null)
			{
				_dropAdorner.IsTopHalf = IsDropPointBeforeItem(itemsControl, e);
				_dropAdorner.InvalidateVisual();
			}
		}

		/// <summary>
		/// Both fields are nulled so the next DragEnter recreates the adorners.
		/// </summary>
		private void DetachAdorners()
		{
			if (_dropAdorner is not null)
			{
				_dropAdorner.Dispose();
				_dropAdorner = null;
			}
			if (_dragAdorner is not null)
			{
				_dragAdorner.Dispose();
				_dragAdorner = null;
			}
		}

		#endregion Adorner Helpers

		#region Data Helpers

		/// <summary>
		/// Check to see if Drop Data has an acceptable Format.
		/// If ItemType is set we must check to see if the data is of the same
		/// type, otherwise we just check if it is present
		/// </summary>
		private bool DataIsPresent(DragEventArgs e)
		{
			if (ItemType != null)
			{
				// If only one item in the data reguardless of its format.
				if (e.Data.GetDataPresent(ItemType)) return true;
				// Data stored under another format is still accepted when the object under the
				// first format is an instance of ItemType.
				var format = e.Data.GetFormats().FirstOrDefault();
				if (string.IsNullOrEmpty(format)) return false;
				var data = e.Data.GetData(format);
				if (data == null) return false;
				return ItemType.IsInstanceOfType(data);
			}

			// Without ItemType, only the data a DragDropBehavior source puts under its default
			// format is accepted, and GetData then takes the object under the first format.
			return e.Data.GetDataPresent(DefaultDataFormatString);
		}

		/// <summary>
		/// Extract the data from the DragEventArgs
		/// </summary>
		private object? GetData(DragEventArgs e)
		{
			if (ItemType != null && e.Data.GetDataPresent(ItemType))
			{
				return e.Data.GetData(ItemType);
			}

			// If only one item in the data reguardless of its format.
			string? format = e.Data.GetFormats().FirstOrDefault();
			if (string.IsNullOrEmpty(format)) return null;
			var data = e.Data.GetData(format);
			if (data == null) return null;
			if (ItemType is not null && !ItemType.IsInstanceOfType(data)) return null;

			return data;
		}

		#endregion Data Helpers

		#endregion State Logic

		#region IDisposable Members

		/// <summary>
		/// Dispose resources used by the class.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Dispose resources used by the class.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Only the adorners are released here.
				DetachAdorners();
			}
		}

		#endregion IDisposable Members
	}
}
