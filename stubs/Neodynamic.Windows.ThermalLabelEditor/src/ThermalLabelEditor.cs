// Stand-in for the Neodynamic ThermalLabel editor (no registry serves it): a WPF control that
// draws the label being edited (its own copy), lets the user select items with the mouse (Ctrl
// adds to the selection) and drag them, and reports the selection and its area in label units.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Neodynamic.SDK.Printing;

namespace Neodynamic.Windows.WPF.ThermalLabelEditor
{
    public class ThermalLabelEditor : Control
    {
        /// <summary>Space in pixels around the drawn label.</summary>
        private const double LabelOffset = 10;

        private static readonly Pen LabelPen = new Pen(Brushes.Gray, 1);
        private static readonly Pen ItemPen = new Pen(Brushes.Black, 1);
        private static readonly Pen SelectionPen = new Pen(Brushes.DodgerBlue, 1.5) { DashStyle = DashStyles.Dash };

        private readonly List<Item> _selection = new List<Item>();
        private ThermalLabel _label;
        private Item _currentSelection;
        private Point? _dragPoint;

        public event EventHandler SelectionChanged;

        public event EventHandler SelectionAreaChanged;

        /// <summary>The selected item, a MultipleSelectionItem for several, or null.</summary>
        public Item CurrentSelection => _currentSelection;

        /// <summary>Bounds of the selected items in label units; empty size when nothing is selected.</summary>
        public Rect CurrentSelectionArea
        {
            get
            {
                if (_selection.Count == 0)
                    return new Rect();
                return _selection.Select(Bounds).Aggregate(Rect.Union);
            }
        }

        /// <summary>Shows a copy of the label; the given label is left as it is.</summary>
        public void LoadThermalLabel(ThermalLabel thermalLabel)
        {
            _label = thermalLabel?.Clone();
            SetSelection(Enumerable.Empty<Item>());
            InvalidateVisual();
        }

        /// <summary>A copy of the label as edited, or null when none is loaded.</summary>
        public ThermalLabel CreateThermalLabel()
        {
            return _label?.Clone();
        }

        /// <summary>Redraws after the selected items were changed from outside.</summary>
        public void UpdateSelectionItemsProperties()
        {
            InvalidateVisual();
            SelectionAreaChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Sets unit, size and gap of the label; items are converted to a new unit. Fractional
        /// digits, marks, offsets, continuous media and sheet layout are printer-side settings that
        /// this editor does not draw.
        /// </summary>
        public void UpdateLabelDocument(UnitType unitType, double width, double height, int numOfFractionalDigits,
                                        double gapLength, double markLength, double offsetLength,
                                        int labelsPerRow, double labelsHorizontalGapLength, bool isContinuous,
                                        double sheetLabelsWidth, double sheetLabelsHeight,
                                        int sheetLabelsCount, FrameThickness sheetLabelsMargin)
        {
            if (_label == null)
                _label = new ThermalLabel(unitType, width, height);
            foreach (var item in _label.Items)
                item.ConvertToUnit(unitType);
            _label.UnitType = unitType;
            _label.Width = width;
            _label.Height = height;
            _label.GapLength = gapLength;
            InvalidateVisual();
            SelectionAreaChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Moves the selected items in the drawing order: to the top or bottom of all items, or one
        /// place up or down past an item that is not selected. The selected items keep their order.
        /// </summary>
        public void SetSelectionOrder(Neodynamic.Windows.ThermalLabelEditor.ItemOrder order)
        {
            if (_label == null || _selection.Count == 0)
                return;

            var items = _label.Items;
            var selected = items.Where(_selection.Contains).ToList();
            bool up = order == Neodynamic.Windows.ThermalLabelEditor.ItemOrder.BringToFront || order == Neodynamic.Windows.ThermalLabelEditor.ItemOrder.BringForward;
            if (up)
                selected.Reverse();
            foreach (var item in selected)
            {
                int index = items.IndexOf(item);
                int target;
                if (order == Neodynamic.Windows.ThermalLabelEditor.ItemOrder.BringToFront)
                    target = items.Count - 1 - selected.IndexOf(item);
                else if (order == Neodynamic.Windows.ThermalLabelEditor.ItemOrder.SendToBack)
                    target = selected.IndexOf(item);
                else
                {
                    target = up ? index + 1 : index - 1;
                    if (target < 0 || target >= items.Count || _selection.Contains(items[target]))
                        continue;
                }
                items.RemoveAt(index);
                items.Insert(target, item);
            }
            InvalidateVisual();
        }

        protected override void OnRender(DrawingContext dc)
        {
            // Transparent background so the whole control takes mouse clicks.
            dc.DrawRectangle(Brushes.Transparent, null, new Rect(RenderSize));
            if (!TryGetScale(out double scale))
                return;

            dc.DrawRectangle(Brushes.White, LabelPen, new Rect(LabelOffset, LabelOffset, _label.Width * scale, _label.Height * scale));
            double pixelsPerDip = VisualTreeHelper.GetDpi(this).PixelsPerDip;
            foreach (var item in _label.Items)
            {
                var rect = ToScreen(Bounds(item), scale);
                dc.PushClip(new RectangleGeometry(Rect.Inflate(rect, 1, 1)));
                if (item is EllipseShapeItem)
                    dc.DrawEllipse(null, ItemPen, new Point(rect.X + rect.Width / 2, rect.Y + rect.Height / 2), rect.Width / 2, rect.Height / 2);
                else if (item is LineShapeItem)
                    dc.DrawLine(ItemPen, rect.TopLeft, rect.BottomRight);
                else
                    dc.DrawRectangle(null, item is ShapeItem || item is ImageItem ? ItemPen : null, rect);

                string text = item is TextItem textItem ? textItem.Text
                              : item is BarcodeItem barcode ? $"[{barcode.Symbology}] {barcode.Code}"
                              : item is ImageItem ? "Image" : null;
                if (!string.IsNullOrEmpty(text))
                {
                    var formatted = new FormattedText(text, CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                                                      new Typeface("Arial"), Math.Max(6, Math.Min(rect.Height * 0.6, 24)), Brushes.Black, pixelsPerDip);
                    dc.DrawText(formatted, rect.TopLeft);
                }
                dc.Pop();
            }

            foreach (var item in _selection)
                dc.DrawRectangle(null, SelectionPen, Rect.Inflate(ToScreen(Bounds(item), scale), 2, 2));
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            Focus();
            if (!TryGetScale(out double scale))
                return;

            var point = ToLabel(e.GetPosition(this), scale);
            var hit = _label.Items.Reverse().FirstOrDefault(i => Rect.Inflate(Bounds(i), 2 / scale, 2 / scale).Contains(point));
            bool addToSelection = (Keyboard.Modifiers & ModifierKeys.Control) != 0;
            if (addToSelection && hit != null)
                SetSelection(_selection.Contains(hit) ? _selection.Where(i => i != hit).ToList() : _selection.Concat(new[] { hit }).ToList());
            else if (hit == null || !_selection.Contains(hit))
                SetSelection(hit == null ? Enumerable.Empty<Item>() : new[] { hit });

            if (hit != null && _selection.Contains(hit))
            {
                _dragPoint = point;
                CaptureMouse();
            }
            e.Handled = true;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_dragPoint == null || !TryGetScale(out double scale))
                return;

            var point = ToLabel(e.GetPosition(this), scale);
            var delta = point - _dragPoint.Value;
            foreach (var item in _selection)
            {
                item.X += delta.X;
                item.Y += delta.Y;
            }
            _dragPoint = point;
            UpdateSelectionItemsProperties();
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            _dragPoint = null;
            ReleaseMouseCapture();
        }

        private void SetSelection(IEnumerable<Item> items)
        {
            _selection.Clear();
            _selection.AddRange(items);
            if (_selection.Count > 1)
            {
                var multiple = new MultipleSelectionItem();
                foreach (var item in _selection)
                    multiple.Items.Add(item);
                _currentSelection = multiple;
            }
            else
            {
                _currentSelection = _selection.FirstOrDefault();
            }
            InvalidateVisual();
            SelectionChanged?.Invoke(this, EventArgs.Empty);
            SelectionAreaChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Screen pixels per label unit, fitting the label into the control.</summary>
        private bool TryGetScale(out double scale)
        {
            scale = 0;
            if (_label == null || _label.Width <= 0 || _label.Height <= 0)
                return false;
            scale = Math.Min((ActualWidth - 2 * LabelOffset) / _label.Width, (ActualHeight - 2 * LabelOffset) / _label.Height);
            return scale > 0;
        }

        private static Rect Bounds(Item item)
        {
            return new Rect(item.X, item.Y, Math.Max(0, item.Width), Math.Max(0, item.Height));
        }

        private static Rect ToScreen(Rect rect, double scale)
        {
            return new Rect(LabelOffset + rect.X * scale, LabelOffset + rect.Y * scale, rect.Width * scale, rect.Height * scale);
        }

        private static Point ToLabel(Point point, double scale)
        {
            return new Point((point.X - LabelOffset) / scale, (point.Y - LabelOffset) / scale);
        }
    }
}
