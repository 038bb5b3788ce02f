// Stand-in for the Neodynamic ThermalLabel editor (no registry serves it): the page settings of
// the label being edited, handed to ThermalLabelEditor.UpdateLabelDocument; the editor tools; and
// the moves of the selected items in the drawing order.
using Neodynamic.SDK.Printing;

namespace Neodynamic.Windows.ThermalLabelEditor
{
    public class LabelDocument
    {
        public UnitType UnitType { get; set; } = UnitType.Inch;
        public double Width { get; set; } = 4;
        public double Height { get; set; } = 3;
        public int NumOfFractionalDigits { get; set; } = 2;
        public double GapLength { get; set; }
        public double MarkLength { get; set; }
        public double OffsetLength { get; set; }
        public bool IsContinuous { get; set; }
        public int LabelsPerRow { get; set; } = 1;
        public double LabelsHorizontalGapLength { get; set; }
        public double SheetLabelsWidth { get; set; }
        public double SheetLabelsHeight { get; set; }
        public int SheetLabelsCount { get; set; }
        public FrameThickness SheetLabelsMargin { get; set; }
    }

    public enum EditorTool
    {
        Pointer,
        Text,
        Barcode,
        Image,
        Rectangle,
        Ellipse,
        Line,
        Literal,
        RectangleShape,
        EllipseShape,
        LineShape
    }

    /// <summary>Where ThermalLabelEditor.SetSelectionOrder moves the selected items; items drawn later lie on top.</summary>
    public enum ItemOrder
    {
        BringToFront,
        SendToBack,
        BringForward,
        SendBackward
    }
}
