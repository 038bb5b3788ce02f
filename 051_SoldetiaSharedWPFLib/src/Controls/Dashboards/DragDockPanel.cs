using System.Windows.Controls;

namespace Soldetia.Shared.WPF.Lib.Controls.Dashboards
{
    /// <summary>
    /// One panel of a <see cref="DragDockPanelHost"/>: a header above the content.
    /// </summary>
    public class DragDockPanel : HeaderedContentControl
    {
    }
}
