// Stand-in for the Neodynamic ThermalLabel SDK (no registry serves it): a text item; a bound
// data field replaces Text when printing.
namespace Neodynamic.SDK.Printing
{
    public class TextItem : Item
    {
        public TextItem()
        {
        }

        public TextItem(double x, double y, double width, double height, string text)
            : base(x, y, width, height)
        {
            Text = text;
        }

        public string Text { get; set; } = "";

        public Font Font { get; set; } = new Font();

        public TextAlignment TextAlignment { get; set; }

        public FrameThickness BorderThickness { get; set; }

        public FrameThickness TextPadding { get; set; }

        protected override void ScaleLengths(double factor)
        {
            BorderThickness = BorderThickness.Scale(factor);
            TextPadding = TextPadding.Scale(factor);
        }

        internal override void SetBoundValue(string value)
        {
            Text = value;
        }
    }
}
