/*
 * Holds the label designer's grid and zoom options; the constructor applies SetDefault, which
 * hides the grid, turns snapping off, sets grid size 0 and zoom 100.
 */
namespace Soldetia.Shared.WPF.Lib.Settings
{
    public class LabelPrinterOptionSettings : ISettings
    {
        public bool ShowGrid { get; set; }

        public bool SnapToGrid { get; set; }

        public double GridSize { get; set; }

        public double Zoom { get; set; }

        public LabelPrinterOptionSettings()
        {
            SetDefault();
        }

        public void SetDefault()
        {
            ShowGrid = false;
            SnapToGrid = false;
            GridSize = 0;
            Zoom = 100;
        }
    }
}
