using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Soldetia.Shared.WPF.Lib.Controls
{
    /// <summary>
    /// A toggle button drawn flat, in the style of a tool bar toggle button.
    /// </summary>
    public class FlatToggleButton : ToggleButton
    {
        public FlatToggleButton()
        {
            // A Style set on the element replaces this one.
            SetResourceReference(StyleProperty, ToolBar.ToggleButtonStyleKey);
        }
    }
}
