// Stand-in for the Neodynamic ThermalLabel editor (no registry serves it): a WPF control that
// draws the label being edited (its own copy) at Zoom percent of its size, with an optional grid,
// lets the user select items with the mouse (Ctrl adds to the selection) and drag them, adds a
// copy of the active tool's item where a tool other than the pointer clicks, snaps new and
// dragged items to the grid when asked, and reports the selection and its area in label units.
// It handles the routed commands Cut, Copy and Paste (the selected items, copied within the
// editor), Undo and Redo (its own edits of the items), SelectAll, and Delete (all items).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Neodynamic.SDK.Printing;
using Neodynamic.Windows.ThermalLabelEditor;

namespace Neodynamic.Windows.WPF.ThermalLabelEditor
{
    public class ThermalLabelEditor : Control
    {
        /// <summary>Space in pixels around the drawn label.</summary>
        private const double LabelOffset = 10;

        private static readonly Pen LabelPen = new Pen(Brushes.Gray, 1);
        private static readonly Pen ItemPen = new Pen(Brushes.Black, 1);
        private static readonly Pen SelectionPen = new Pen(Brushes.DodgerBlue, 1.5) { DashStyle = DashStyles.Dash };
        private static readonly Pen GridPen = new Pen(Brushes.LightGray, 0.5);

        public static readonly DependencyProperty ActiveToolProperty =
            DependencyProperty.Register(nameof(ActiveTool), typeof(EditorTool), typeof(ThermalLabelEditor));

        public static readonly DependencyProperty ActiveToolItemProperty =
            DependencyProperty.Register(nameof(ActiveToolItem), typeof(Item), typeof(ThermalLabelEditor));

        public static readonly DependencyProperty ZoomProperty =
            DependencyProperty.Register(nameof(Zoom), typeof(double), typeof(ThermalLabelEditor), new FrameworkPropertyMetadata(100.0, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty ShowGridProperty =
            DependencyProperty.Register(nameof(ShowGrid), typeof(bool), typeof(ThermalLabelEditor), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty SnapToGridProperty =
            DependencyProperty.Register(nameof(SnapToGrid), typeof(bool), typeof(ThermalLabelEditor));

        public static readonly DependencyProperty GridSizeProperty =
            DependencyProperty.Register(nameof(GridSize), typeof(double), typeof(ThermalLabelEditor), new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.AffectsRender));

        private readonly List<Item> _selection = new List<Item>();
        private ThermalLabel _label;
        private Item _currentSelection;
        private Point? _dragPoint;
        private bool _dragRecorded;
        private List<Item> _copied = new List<Item>();
        private readonly Stack<List<Item>> _undo = new Stack<List<Item>>();
        private readonly Stack<List<Item>> _redo = new Stack<List<Item>>();

        public ThermalLabelEditor()
        {
            // Each command can run only when it has something to act on.
            Bind(ApplicationCommands.Cut, CutSelection, () => _selection.Count > 0);
            Bind(ApplicationCommands.Copy, CopySelection, () => _selection.Count > 0);
            Bind(ApplicationCommands.Paste, Paste, () => _label != null && _copied.Count > 0);
            Bind(ApplicationCommands.Undo, () => Restore(_undo, _redo), () => _undo.Count > 0);
            Bind(ApplicationCommands.Redo, () => Restore(_redo, _undo), () => _redo.Count > 0);
            Bind(ApplicationCommands.SelectAll, () => SetSelection(_label.Items.ToList()), () => _label != null && _label.Items.Count > 0);
            Bind(ApplicationCommands.Delete, DeleteAll, () => _label != null && _label.Items.Count > 0);
        }

        public event EventHandler SelectionChanged;

        public event EventHandler SelectionAreaChanged;

        /// <summary>Pointer selects and drags; any other tool adds a copy of ActiveToolItem where the label is clicked.</summary>
        public EditorTool ActiveTool
        {
            get { return (EditorTool)GetValue(ActiveToolProperty); }
            set { SetValue(ActiveToolProperty, value); }
        }

        /// <summary>The item the active tool adds a copy of.</summary>
        public Item ActiveToolItem
        {
            get { return (Item)GetValue(ActiveToolItemProperty); }
            set { SetValue(ActiveToolItemProperty, value); }
        }

        /// <summary>Size of the drawn label in percent; 100 is actual size (96 pixels an inch).</summary>
        public double Zoom
        {
            get { return (double)GetValue(ZoomProperty); }
            set { SetValue(ZoomProperty, value); }
        }

        public bool ShowGrid
        {
            get { return (bool)GetValue(ShowGridProperty); }
            set { SetValue(ShowGridProperty, value); }
        }

        /// <summary>New items and drags go to the nearest grid point.</summary>
        public bool SnapToGrid
        {
            get { return (bool)GetValue(SnapToGridProperty); }
            set { SetValue(SnapToGridProperty, value); }
        }

        /// <summary>Spacing of the grid in label units.</summary>
        public double GridSize
        {
            get { return (double)GetValue(GridSizeProperty); }
            set { SetValue(GridSizeProperty, value); }
        }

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
            _undo.Clear();
            _redo.Clear();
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
            var before = items.ToList();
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
            if (!before.SequenceEqual(items))
                RecordEdit(before);
            InvalidateVisual();
        }

        protected override void OnRender(DrawingContext dc)
        {
            // Transparent background so the whole control takes mouse clicks.
            dc.DrawRectangle(Brushes.Transparent, null, new Rect(RenderSize));
            if (!TryGetScale(out double scale))
                return;

            double width = _label.Width * scale, height = _label.Height * scale, step = GridSize * scale;
            dc.DrawRectangle(Brushes.White, LabelPen, new Rect(LabelOffset, LabelOffset, width, height));
            // Grid lines closer than 4 pixels are left out.
            if (ShowGrid && step >= 4)
            {
                for (double x = step; x < width; x += step)
                    dc.DrawLine(GridPen, new Point(LabelOffset + x, LabelOffset), new Point(LabelOffset + x, LabelOffset + height));
                for (double y = step; y < height; y += step)
                    dc.DrawLine(GridPen, new Point(LabelOffset, LabelOffset + y), new Point(LabelOffset + width, LabelOffset + y));
            }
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
            if (ActiveTool != EditorTool.Pointer && ActiveToolItem != null)
            {
                // A copy of the tool's item, in the label's unit, goes to the click point and is selected.
                var item = (Item)Activator.CreateInstance(ActiveToolItem.GetType());
                item.UpdateFrom(ActiveToolItem);
                item.ConvertToUnit(_label.UnitType);
                var at = Snap(point);
                item.X = at.X;
                item.Y = at.Y;
                RecordEdit(_label.Items);
                _label.Items.Add(item);
                SetSelection(new[] { item });
                e.Handled = true;
                return;
            }

            var hit = _label.Items.Reverse().FirstOrDefault(i => Rect.Inflate(Bounds(i), 2 / scale, 2 / scale).Contains(point));
            bool addToSelection = (Keyboard.Modifiers & ModifierKeys.Control) != 0;
            if (addToSelection && hit != null)
                SetSelection(_selection.Contains(hit) ? _selection.Where(i => i != hit).ToList() : _selection.Concat(new[] { hit }).ToList());
            else if (hit == null || !_selection.Contains(hit))
                SetSelection(hit == null ? Enumerable.Empty<Item>() : new[] { hit });

            if (hit != null && _selection.Contains(hit))
            {
                _dragPoint = Snap(point);
                _dragRecorded = false;
                CaptureMouse();
            }
            e.Handled = true;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_dragPoint == null || !TryGetScale(out double scale))
                return;

            var point = Snap(ToLabel(e.GetPosition(this), scale));
            var delta = point - _dragPoint.Value;
            if (delta.Length > 0 && !_dragRecorded)
            {
                RecordEdit(_label.Items);
                _dragRecorded = true;
            }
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

        private void Bind(ICommand command, Action execute, Func<bool> canExecute)
        {
            CommandBindings.Add(new CommandBinding(command, (s, e) => execute(), (s, e) => e.CanExecute = canExecute()));
        }

        /// <summary>Keeps copies of the selected items, in drawing order, for Paste.</summary>
        private void CopySelection()
        {
            _copied = _label.Items.Where(_selection.Contains).Select(CopyOf).ToList();
        }

        private void CutSelection()
        {
            CopySelection();
            RecordEdit(_label.Items);
            foreach (var item in _selection)
                _label.Items.Remove(item);
            SetSelection(Enumerable.Empty<Item>());
        }

        /// <summary>Adds copies of the copied items where they were, in the label's unit, and selects them.</summary>
        private void Paste()
        {
            RecordEdit(_label.Items);
            var pasted = _copied.Select(CopyOf).ToList();
            foreach (var item in pasted)
            {
                item.ConvertToUnit(_label.UnitType);
                _label.Items.Add(item);
            }
            SetSelection(pasted);
        }

        private void DeleteAll()
        {
            RecordEdit(_label.Items);
            _label.Items.Clear();
            SetSelection(Enumerable.Empty<Item>());
        }

        /// <summary>Keeps copies of the items as they were before an edit for Undo; a new edit ends what Redo could bring back.</summary>
        private void RecordEdit(IEnumerable<Item> items)
        {
            _undo.Push(items.Select(CopyOf).ToList());
            _redo.Clear();
        }

        /// <summary>Undo and Redo: the items kept last in from replace the label's items, which go to to.</summary>
        private void Restore(Stack<List<Item>> from, Stack<List<Item>> to)
        {
            to.Push(_label.Items.Select(CopyOf).ToList());
            _label.Items.Clear();
            foreach (var item in from.Pop())
            {
                item.ConvertToUnit(_label.UnitType);
                _label.Items.Add(item);
            }
            SetSelection(Enumerable.Empty<Item>());
        }

        private static Item CopyOf(Item item)
        {
            var copy = (Item)Activator.CreateInstance(item.GetType(), true);
            copy.UpdateFrom(item);
            return copy;
        }

        /// <summary>Screen pixels per label unit: 96 an inch at Zoom 100.</summary>
        private bool TryGetScale(out double scale)
        {
            scale = 0;
            if (_label == null || _label.Width <= 0 || _label.Height <= 0)
                return false;
            // A new item is sized in inches: converted, its width is one inch in the label's unit.
            var inch = new RectangleShapeItem(0, 0, 1, 1);
            inch.ConvertToUnit(_label.UnitType);
            scale = 96 / inch.Width * Zoom / 100;
            return scale > 0;
        }

        /// <summary>The point, moved to the nearest grid point when SnapToGrid is on.</summary>
        private Point Snap(Point point)
        {
            if (!SnapToGrid || GridSize <= 0)
                return point;
            return new Point(Math.Round(point.X / GridSize) * GridSize, Math.Round(point.Y / GridSize) * GridSize);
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
