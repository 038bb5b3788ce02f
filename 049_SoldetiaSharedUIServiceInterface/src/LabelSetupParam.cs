/*
 * Holds label setup values: width, height, gap length and grid size as doubles, a Neodynamic
 * UnitType, and flags for showing the grid and snapping to it. The numbers start at zero and both
 * flags start at false.
 */
using Neodynamic.SDK.Printing;

namespace Soldetia.Shared.UIService.Interface
{
    public class LabelSetupParam
    {
        #region Properties
        public double Width { get; set; }
        public double Height { get; set; }
        public double GapLength { get; set; }
        public UnitType LabelUnit { get; set; }
        public double GridSize { get; set; }
        public bool ShowGrid { get; set; }
        public bool SnapToGrid { get; set; }
        #endregion
    }
}
