using System.Windows.Controls;

namespace Soldetia.Shared.WPF.Lib.Controls.PopupContentControl
{
    /// <summary>
    /// A content control that hosts the content of a feed pop-up in a page.
    /// </summary>
    public class PopupContentControl : ContentControl
    {
    }
}
