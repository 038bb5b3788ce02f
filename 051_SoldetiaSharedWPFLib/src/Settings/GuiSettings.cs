/*
 * Groups GUI state: LayoutSettings describes one view's zoom, scroll offsets and visibility, and
 * GuiSettings owns three of them plus a printer path, a list selection index and an error display
 * mode. GuiSettings creates its layouts before calling SetDefault, because SetDefault calls
 * SetDefault on two of them and would hit null references otherwise.
 */
using Soldetia.Shared.Common;

namespace Soldetia.Shared.WPF.Lib.Settings
{
    public class LayoutSettings : ISettings
    {
        public double Zoom { get; set; }

        public double VerticalOffset { get; set; }

        public double HorizontalOffset { get; set; }

        public bool ShowWindow { get; set; }

        public LayoutSettings()
        {
            SetDefault();
        }

        /// <summary>
        /// Takes all four values directly and skips SetDefault; GuiSettings uses it to start the
        /// vacuum layout at horizontal offset 1200 and vertical offset 800.
        /// </summary>
        public LayoutSettings(double ho, double vo, double z, bool show)
        {
            HorizontalOffset = ho;
            VerticalOffset = vo;
            Zoom = z;
            ShowWindow = show;
        }

        #region Implementation of ISettings

        public void SetDefault()
        {
            Zoom = 1.0;
            VerticalOffset = 0.0;
            HorizontalOffset = 0.0;
            ShowWindow = true;
        }

        #endregion
    }

    public class GuiSettings : ISettings
    {
        public string PrinterFilePathName { get; set; }

        public int ListTypeSelectIndex { get; set; }

        public LayoutSettings PlanProcessOverview { get; set; }
        public LayoutSettings PlanProcessDetail { get; set; }
        public LayoutSettings PlanProcessVacuum { get; set; }

        public ShowErrorType ShowErrorType { get; set; }

        public GuiSettings()
        {
            PlanProcessOverview = new LayoutSettings();
            PlanProcessDetail = new LayoutSettings();
            PlanProcessVacuum = new LayoutSettings(1200, 800, 1.0, true);


            SetDefault();
        }

        #region Implementation of ISettings

        /// <summary>
        /// Resets the overview and detail layouts to zoom 1.0 at offset 0, while PlanProcessVacuum
        /// is not touched here and keeps whatever it holds.
        /// </summary>
        public void SetDefault()
        {
            ListTypeSelectIndex = 2;
            PrinterFilePathName = string.Empty;
            PlanProcessOverview.SetDefault();
            PlanProcessDetail.SetDefault();
            ShowErrorType = ShowErrorType.None;
        }

        #endregion
    }
}
