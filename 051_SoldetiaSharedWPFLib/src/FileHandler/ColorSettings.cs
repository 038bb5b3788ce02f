/*
 * A plain container of colors, border thicknesses and one opacity for drawn areas, with no
 * behavior of its own. Color is a struct, so any color property that is never assigned stays
 * transparent black with every channel 0, and every unassigned double stays 0.
 */
using System.Windows.Media;
namespace Soldetia.Shared.WPF.Lib.FileHandler
{
    /// <summary>
    /// Colors to draw areas in Hovercraft
    /// </summary>
    public class ColorSettings
    {
        public Color MatSliderBgClr { get; set; }
        public Color MatSliderBorderClr { get; set; }
        /// <summary>
        /// Each area group pairs a background color, a border color and a border thickness, in that
        /// order.
        /// </summary>
        public double MatSliderBorderThickness { get; set; }
        public Color ClampsBgClr { get; set; }
        public Color ClampsBorderClr { get; set; }
        public double ClampsBorderThickness { get; set; }
        public Color TableBgClr { get; set; }
        public Color TableBorderClr { get; set; }
        public double TableBorderThickness { get; set; }
        public Color TableCentralBgClr { get; set; }
        public Color TableCentralBorderClr { get; set; }
        public double TableCentralBorderThickness { get; set; }
        public Color TableHovercraftBgClr { get; set; }
        public Color TableHovercraftBorderClr { get; set; }
        public double TableHovercraftBorderThickness { get; set; }
        public Color TableSideBgClr { get; set; }
        public Color TableSideBorderClr { get; set; }
        public double TableSideBorderThickness { get; set; }
        /// <summary>
        /// Overview has two fill colors for its states, done and on machine, but shares one border
        /// color and one thickness between them.
        /// </summary>
        public Color OverviewDoneClr { get; set; }
        public Color OverviewOnMachineClr { get; set; }
        public Color OverviewBorderClr { get; set; }
        public double OverviewBorderThickness { get; set; }
        public Color PlanStatusDoneClr { get; set; }
        public Color PlanStatusInProgressClr { get; set; }
        public Color PlanBorderClr { get; set; }
        public double PlanBorderThickness { get; set; }
        /// <summary>
        /// A single opacity value, not one per area group.
        /// </summary>
        public double BackgroundOpacity { get; set; }
        public Color SawLineBgClr { get; set; }
        public Color SawLineBorderClr { get; set; }
        public double SawLineBorderThickness { get; set; }
        public Color MaterialBgClr { get; set; }
        public Color MaterialBorderClr { get; set; }
        public double MaterialBorderThickness { get; set; }
        /// <summary>
        /// Leftover colors come as a ready and error pair with no border settings.
        /// </summary>
        public Color LeftOverReadyClr { get; set; }
        public Color LeftOverErrorClr { get; set; }
    }
}
