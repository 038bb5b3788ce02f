/*
 * Maintains the drawing overlay of one view by turning persisted DrawingPropertiesViewModel
 * records into DrawingItem elements on a canvas. Positions and sizes convert between physical and
 * view coordinates through the current FieldOfView. Init must run first, because the view guid it
 * stores keys every later persistence call. OnViewLoaded then supplies the canvas, builds elements
 * for the existing records and subscribes to the record collection, so that its Add, Remove and
 * Reset notifications keep the elements in step. Field-of-view changes arrive through the
 * messenger and are pushed to every element, and Cleanup undoes both subscriptions.
 */
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Composition;
using Soldetia.Shared.Drawings.DrawItems.Converter;
using Soldetia.Shared.Drawings.DrawItems.Items;
using Soldetia.Shared.Drawings.DrawItems.Services.Contracts;
using Soldetia.Shared.WPF.Lib.ViewModel;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Soldetia.Shared.Drawings.DrawItems.ViewModel
{
    /// <summary>
    /// NonShared gives each MEF import its own instance, yet the name counters below are static, so
    /// every instance shares them.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class DrawingsViewModel : BaseViewModel
    {
        private readonly IDrawingPersistOperations _drawingPersistOperations;

        /// <summary>
        /// Supplies the running numbers used for default names such as "Rectangle1". A type missing
        /// from this table makes GetNumberForDrawingType throw KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<ItemType, int> DrawingTypeCounters = new Dictionary<ItemType, int>
        {
            {ItemType.MeasureArea, 1},
            {ItemType.MeasureEllipse, 1},
            {ItemType.MeasureDistance, 1},
            {ItemType.Rectangle, 1},
            {ItemType.Ellipse, 1},
            {ItemType.Text, 1},
            {ItemType.Arrow, 1},
            {ItemType.Polygon, 1},
            {ItemType.Line, 1},
            {ItemType.LineElement, 1},
            {ItemType.SquareRuler, 1},
            {ItemType.CutoutSaw, 1},
            {ItemType.CutoutInfo, 1},
            {ItemType.ProductionArea, 1},
            {ItemType.ProductionPlate, 1},
            {ItemType.Saw, 1},
            {ItemType.RemainingPiece, 1},
            {ItemType.CuttingPiece, 1}
        };

        /// <summary>
        /// Holds default view sizes for eight types only. Looking up any other type throws
        /// KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<ItemType, Size> DrawingTypeSizes = new Dictionary<ItemType, Size>
        {
            {ItemType.MeasureArea, new Size(65.0, 65.0)},
            {ItemType.MeasureEllipse, new Size(65.0, 65.0)},
            {ItemType.MeasureDistance, new Size(65.0, 40.0)},
            {ItemType.Rectangle, new Size(65.0, 65.0)},
            {ItemType.Ellipse, new Size(65.0, 65.0)},
            {ItemType.Text, new Size(130.0, 35.0)},
            {ItemType.Arrow, new Size(65.0, 15.0)},
            {ItemType.Polygon, new Size(65.0, 65.0)}
        };

        /// <summary>
        /// Stays null until OnViewLoaded, and every use of it checks for null first.
        /// </summary>
        private Canvas _canvas;
        private ObservableCollection<UIElement> _drawingElements = new ObservableCollection<UIElement>();

        /// <summary>
        /// Is kept so that Cleanup can detach the CollectionChanged handler attached in
        /// OnViewLoaded.
        /// </summary>
        private ObservableCollection<DrawingPropertiesViewModel> _drawingPropertiesViewModel;

        private Guid _viewGuid;
        private FieldOfView _currentFOV;
        /// <summary>
        /// Rect.Empty means the physical bounds are unknown, and MoveSelectedDrawings then falls
        /// back to the canvas size.
        /// </summary>
        private Rect _physicalPosition = Rect.Empty;
        private Point _physicalOffset;
        /// <summary>
        /// Acts as the template whose style values GetConfigValues copies into each new record.
        /// </summary>
        private readonly DrawingPropertiesViewModel _configValues = new DrawingPropertiesViewModel();
        private bool _askNextTimedrawing;

        public DrawingsViewModel()
        {
            Title = "Drawing View Model";
            _drawingPersistOperations = ApplicationServices.GetService<IDrawingPersistOperations>();
        }

        public DrawingPropertiesViewModel ConfigValues => _configValues;

        public bool AskNextTimedrawing
        {
            get { return _askNextTimedrawing; }
            set
            {
                _askNextTimedrawing = value;
                OnPropertyChanged(nameof(AskNextTimedrawing));
            }
        }

        public Rect PhysicalPosition
        {
            get { return _physicalPosition; }
            set
            {
                _physicalPosition = value;
                OnPropertyChanged(nameof(PhysicalPosition));
            }
        }

        public Point PhysicalOffset
        {
            get { return _physicalOffset; }
            set
            {
                _physicalOffset = value;
                OnPropertyChanged(nameof(PhysicalOffset));
            }
        }

        public ObservableCollection<UIElement> DrawingElements
        {
            get { return _drawingElements; }
            set { _drawingElements = value; }
        }

        /// <summary>
        /// The setter pushes the new field of view to the existing elements through UpdateItems and
        /// raises no change notification.
        /// </summary>
        public FieldOfView CurrentFOV
        {
            get { return _currentFOV; }
            set
            {
                _currentFOV = value;
                UpdateItems(value);
            }
        }

        public ObservableCollection<DrawingPropertiesViewModel> Init(Guid guid,
            ObservableCollection<DrawingPropertiesViewModel> col)
        {
            _viewGuid = guid;
            return _drawingPersistOperations.Init(guid, col);
        }

        private static Size GetSizeOfDrawingType(string sType)
        {
            return GetSizeOfDrawingType(EnumUtil.GetEnumValue<ItemType>(sType));
        }

        private static Size GetSizeOfDrawingType(ItemType type)
        {
            return DrawingTypeSizes[type];
        }

        /// <summary>
        /// Both background brushes are cloned with CloneCurrentValue so that a new item does not
        /// share a brush instance with the template, while TextBrush and Stroke are assigned by
        /// reference. The name joins the type and its counter, so the third Text created reads
        /// "Text3".
        /// </summary>
        public void GetConfigValues(DrawingPropertiesViewModel dpvm)
        {
            dpvm.TextBrush = _configValues.TextBrush;
            dpvm.TextBackground = _configValues.TextBackground.CloneCurrentValue();
            dpvm.TextBackgroundOpacity = _configValues.TextBackgroundOpacity;
            dpvm.TextFontFamily = _configValues.TextFontFamily;
            dpvm.TextFontSize = _configValues.TextFontSize;
            dpvm.TextDecorations = _configValues.TextDecorations;
            dpvm.TextFontStyle = _configValues.TextFontStyle;
            dpvm.TextFontWeight = _configValues.TextFontWeight;
            dpvm.TextFontStretch = _configValues.TextFontStretch;

            var typeNo = GetNumberForDrawingType(dpvm.DrawingType);
            dpvm.Name = $"{dpvm.DrawingType}{typeNo}";
            dpvm.Description = _configValues.Description;

            dpvm.ArrowheadEnd = _configValues.ArrowheadEnd;

            dpvm.StrokeThickness = _configValues.StrokeThickness;
            dpvm.Stroke = _configValues.Stroke;
            dpvm.Background = _configValues.Background.CloneCurrentValue();
            dpvm.BackgroundOpacity = _configValues.BackgroundOpacity;
        }

        /// <summary>
        /// ToList snapshots the keys, because writing to the dictionary while enumerating Keys
        /// would throw. The reset affects every instance, since the counters are static.
        /// </summary>
        public void ResetNumberForDrawingType()
        {
            foreach (var type in DrawingTypeCounters.Keys.ToList())
                DrawingTypeCounters[type] = 1;
        }

        private static int GetNumberForDrawingType(string drawingType)
        {
            // The post-increment returns the current value and then advances it: the first Arrow
            // gets 1 and leaves the counter at 2.
            return DrawingTypeCounters[EnumUtil.GetEnumValue<ItemType>(drawingType)]++;
        }

        /// <summary>
        /// Centres the given size on the position and clamps it to non-negative view coordinates.
        /// For example, position (30,100) with size 65x65 gives X = max(0, 30-32.5) = 0 and Y =
        /// 67.5. The result is then converted to physical units.
        /// </summary>
        public DrawingPropertiesViewModel CreateDrawingItem(Point position, Size size, string sType)
        {
            var drawingPos = new Point(Math.Max(0.0, position.X - (size.Width/2.0)),
                Math.Max(0.0, position.Y - (size.Height/2.0)));
            var physicalRect = FOVConverter.ConvertViewToPhysical(new Rect(drawingPos, size), CurrentFOV);

            var dpvm = new DrawingPropertiesViewModel(sType, physicalRect)
            {
                Guid = Guid.NewGuid(), IsSelected = true
            };
            GetConfigValues(dpvm);
            // Runs before the record is handed to persistence, while the new record has no element
            // yet, so only earlier items lose their selection.
            DeselectAll();

            _drawingPersistOperations.Add(_viewGuid, dpvm);
            return dpvm;
        }

        /// <summary>
        /// Builds and places the element for a record, returning null and adding nothing when the
        /// factory yields no content for the type.
        /// </summary>
        public DrawingItem CreateDrawingItem(DrawingPropertiesViewModel dpvm)
        {
            // Negative sizes become 1, while zero is kept.
            dpvm.Width = dpvm.Width < 0 ? 1 : dpvm.Width;
            dpvm.Height = dpvm.Height < 0 ? 1 : dpvm.Height;

            DrawingItem di = null;
            var content = DrawingFactory.Create(EnumUtil.GetEnumValue<ItemType>(dpvm.DrawingType));

            if (content != null)
            {
                // The record's Dimension is physical, so it is converted into the view rect that
                // gives the element's size and position.
                var physicalRect = FOVConverter.ConvertPhysicalToView(dpvm.Dimension, CurrentFOV);

                content.Tag = dpvm.Guid;

                di = new DrawingItem {Content = content, FOV = CurrentFOV};

                if (content is DrawingLineContent)
                {
                    di.RenderTransformOrigin = dpvm.RenderTransformOrigin;
                }
                else
                {
                    // When the content is not a DrawingRectContent, rci is null and both is-tests
                    // fail, so nothing is changed.
                    var rci = content as DrawingRectContent;
                    if (rci is DrawingMeasureAreaContent || rci is DrawingMeasureEllipseContent)
                    {
                        rci.ShowSizeAdorner = true;
                    }
                }

                var size = physicalRect.Size;
                var drawingPosition = new Point(physicalRect.X, physicalRect.Y);
                // If the Width or Height setters reject the converted values, the element falls
                // back to 1x1.
                try
                {
                    di.Width = size.Width;
                    di.Height = size.Height;
                }
                catch
                {
                    di.Width = 1;
                    di.Height = 1;
                }

                // The record in Tag is how RemoveDrawingItem, OnDeleteDrawing and UpdateItems find
                // an element's record.
                di.Tag = dpvm;
                if (dpvm.ToolTip != null)
                {
                    di.ToolTip = dpvm.ToolTip;
                    di.ToolTipOpening += dpvm.OnToolTipOpening;
                }

                Canvas.SetLeft(di, drawingPosition.X);
                Canvas.SetTop(di, drawingPosition.Y);

                di.SetBinding(dpvm);

                // The element is tracked in _drawingElements even before the canvas exists.
                // OnViewLoaded adds only elements it creates after storing the canvas.
                _drawingElements.Add(di);
                _canvas?.Children.Add(di);
            }

            return di;
        }

        /// <summary>
        /// Walks backwards so that removing an entry does not shift entries still to be visited,
        /// and it removes every element whose Tag equals the record.
        /// </summary>
        public void RemoveDrawingItem(DrawingPropertiesViewModel dpvm)
        {
            for (int i = _drawingElements.Count; i > 0; i--)
            {
                var di = _drawingElements[i - 1] as DrawingItem;

                if (di != null && Equals(di.Tag, dpvm))
                {
                    _drawingElements.Remove(di);
                    _canvas?.Children.Remove(di);
                }
            }
        }

        /// <summary>
        /// Only the persisted record is deleted here. The element goes away when the record
        /// collection raises Remove.
        /// </summary>
        public void DeleteDrawingItem(DrawingPropertiesViewModel dpvm)
        {
            _drawingPersistOperations.Delete(_viewGuid, dpvm);
        }

        public ObservableCollection<DrawingPropertiesViewModel> DeleteAllDrawingItems()
        {
            return _drawingPersistOperations.DeleteAllItems(_viewGuid);
        }

        /// <summary>
        /// Does nothing unless the element sits directly in a DrawingsCanvas. With more than one
        /// item selected, it deletes the records of all selected items rather than only the clicked
        /// one.
        /// </summary>
        public void OnDeleteDrawing(DrawingItem di)
        {
            var parentCanvas = VisualTreeHelper.GetParent(di) as DrawingsCanvas;
            if (parentCanvas != null)
            {
                if (parentCanvas.CountOfSelectedItems() > 1)
                {
                    // The selected records are copied into a list first, because SelectedItems is
                    // a lazy query over _drawingElements, which deletions may change.
                    var selectedList = new Collection<DrawingPropertiesViewModel>();
                    var list = SelectedItems.Select(drawingItem => drawingItem.Tag);
                    foreach (var selectedObject in list.OfType<DrawingPropertiesViewModel>())
                    {
                        selectedList.Add(selectedObject);
                    }

                    for (int i = selectedList.Count - 1; i >= 0; i--)
                    {
                        DeleteDrawingItem(selectedList[i]);
                    }
                }
                else
                {
                    DeleteDrawingItem(di.Tag as DrawingPropertiesViewModel);
                }
            }
        }

        /// <summary>
        /// The query is re-evaluated on every enumeration, so it always reflects the current
        /// IsSelected flags.
        /// </summary>
        public IEnumerable<DrawingItem> SelectedItems
        {
            get { return _drawingElements.OfType<DrawingItem>().Where(item => item.IsSelected); }
        }

        public void DeselectAll()
        {
            foreach (var item in SelectedItems)
            {
                item.IsSelected = false;
            }
        }

        public void OnViewLoaded(Canvas canvas)
        {
            // Loads the persisted records stored under the guid set by Init.
            OnViewLoaded(canvas, _drawingPersistOperations.Get(_viewGuid));
        }

        public void OnViewLoaded(Canvas canvas, ObservableCollection<DrawingPropertiesViewModel> dpvm)
        {
            _canvas = canvas;
            _drawingPropertiesViewModel = dpvm;
            if (_drawingPropertiesViewModel != null)
            {
                _drawingPropertiesViewModel.CollectionChanged += OnCollectionChanged;
                if (_drawingPropertiesViewModel.Count > 0)
                {
                    foreach (var item in _drawingPropertiesViewModel)
                    {
                        CreateDrawingItem(item);
                    }
                }
            }
        }

        /// <summary>
        /// Add creates elements and Remove deletes them, while Reset clears every element. Replace
        /// and Move notifications are ignored.
        /// </summary>
        private void OnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs args)
        {
            if (sender == null)
            {
                return;
            }

            if (NotifyCollectionChangedAction.Add == args.Action)
            {
                foreach (DrawingPropertiesViewModel dp in args.NewItems)
                {
                    CreateDrawingItem(dp);
                }
            }

            if (NotifyCollectionChangedAction.Remove == args.Action)
            {
                foreach (DrawingPropertiesViewModel dp in args.OldItems)
                {
                    RemoveDrawingItem(dp);
                }
            }

            if (NotifyCollectionChangedAction.Reset == args.Action)
            {
                // Only canvas children change during this loop, so enumerating _drawingElements
                // stays valid, and the list itself is cleared afterwards.
                foreach (var element in _drawingElements)
                    _canvas?.Children.Remove(element);
                _drawingElements.Clear();
            }
        }

        /// <summary>
        /// Shifts all selected elements by dragDelta, cancelling either axis on its own if the
        /// group's bounding box would leave the physical bounds. For example, with bounds
        /// (0,0,500,400) and zero offset, a move that pushes the box's physical right edge to 520
        /// zeroes X, while Y is still applied.
        /// </summary>
        public void MoveSelectedDrawings(Point dragDelta)
        {
            if (_canvas != null)
            {
                var leftMost = double.MaxValue;
                var upperMost = double.MaxValue;
                double rightMost = 0d;
                double bottomMost = 0d;

                foreach (var item in SelectedItems)
                {
                    var left = Canvas.GetLeft(item);
                    var top = Canvas.GetTop(item);
                    leftMost = Math.Min(left, leftMost);
                    upperMost = Math.Min(top, upperMost);
                    var right = left + item.Width;
                    var bottom = top + item.Height;
                    rightMost = Math.Max(right, rightMost);
                    bottomMost = Math.Max(bottom, bottomMost);
                }

                // The box is offset by the delta in view units before conversion, so the test uses
                // the position the group would reach.
                var viewRect = new Rect(leftMost, upperMost, rightMost - leftMost, bottomMost - upperMost);
                viewRect.Offset(dragDelta.X, dragDelta.Y);

                var physRect = FOVConverter.ConvertViewToPhysical(viewRect, CurrentFOV);
                // This stores the canvas-sized bounds in the field directly, so later moves keep
                // using them and no PhysicalPosition notification is raised.
                if (_physicalPosition.IsEmpty)
                {
                    _physicalPosition = new Rect(0, 0, _canvas.ActualWidth, _canvas.ActualHeight);
                }

                // Shifts the converted rect by the view's physical position minus PhysicalOffset,
                // placing it in the same frame as the bounds.
                physRect.Offset(
                    _physicalPosition.X - _physicalOffset.X,
                    _physicalPosition.Y - _physicalOffset.Y);

                if (physRect.Right > _physicalPosition.Right ||
                    physRect.Left < _physicalPosition.Left)
                {
                    dragDelta.X = 0d;
                }
                if (physRect.Bottom > _physicalPosition.Bottom ||
                    physRect.Top < _physicalPosition.Top)
                {
                    dragDelta.Y = 0d;
                }

                foreach (var item in SelectedItems)
                {
                    var left = Canvas.GetLeft(item);
                    var top = Canvas.GetTop(item);

                    left += dragDelta.X;
                    top += dragDelta.Y;

                    Canvas.SetLeft(item, left);
                    Canvas.SetTop(item, top);
                }

                // Makes the canvas re-measure after its children's positions have changed.
                _canvas.InvalidateMeasure();
            }
        }

        protected override void RegisterMessages()
        {
            base.RegisterMessages();

            // Field-of-view notifications reach OnChangeFieldOfView, which routes them through the
            // CurrentFOV setter.
            Messenger.Default.Register<NotificationMessage<FieldOfView>>(this, OnChangeFieldOfView);
        }

        /// <summary>
        /// Detaches the messenger registration and the collection handler before base cleanup, so
        /// no events reach a cleaned-up instance.
        /// </summary>
        public override void Cleanup()
        {
            Messenger.Default.Unregister<NotificationMessage<FieldOfView>>(this, OnChangeFieldOfView);
            if (_drawingPropertiesViewModel != null)
            {
                _drawingPropertiesViewModel.CollectionChanged -= OnCollectionChanged;
            }

            base.Cleanup();
        }

        private void OnChangeFieldOfView(NotificationMessage<FieldOfView> obj)
        {
            CurrentFOV = obj.Content;
        }

        /// <summary>
        /// Only elements whose Tag holds a record receive the new field of view. Nothing happens
        /// before the view is loaded or while it holds no elements.
        /// </summary>
        private void UpdateItems(FieldOfView fov)
        {
            if (_canvas != null && _drawingElements.Count > 0)
            {
                foreach (var d in _drawingElements)
                {
                    var di = d as DrawingItem;
                    var di2 = di?.Tag as DrawingPropertiesViewModel;
                    if (di2 != null)
                    {
                        di.FOV = fov;
                    }
                }
            }
        }

        /// <summary>
        /// Sizes the canvas to the physical view dimensions, converted through the current field of
        /// view, and does nothing before OnViewLoaded.
        /// </summary>
        public void SetViewDimensions(Rect rcPhysicalView)
        {
            if (_canvas != null)
            {
                _canvas.Width = FOVConverter.ConvertPhysicalWidthToView(rcPhysicalView.Width, CurrentFOV);
                _canvas.Height = FOVConverter.ConvertPhysicalHeightToView(rcPhysicalView.Height, CurrentFOV);
            }
        }
    }
}
