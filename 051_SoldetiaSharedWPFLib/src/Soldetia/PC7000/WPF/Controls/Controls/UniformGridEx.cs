using Soldetia.Shared.WPF.Lib.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Soldetia.PC7000.WPF.Controls.Controls
{
    /// <summary>
    /// UniformGridEx
    /// Basisklasse: <see cref="UniformGrid" />
    /// </summary>
    public class UniformGridEx : UniformGrid
    {
        /// <summary>
        /// Creates the UI element collection core.
        /// </summary>
        /// <param name="logicalParent">Logical parent.</param>
        /// <returns>ObservableUIElementCollection</returns>
        protected override UIElementCollection CreateUIElementCollection(FrameworkElement logicalParent)
        {
            // Panel.Children returns the collection created here. Using
            // ObservableUIElementCollection is what lets the grid's child changes be observed.
            return new ObservableUIElementCollection(this, logicalParent);
        }
    }
}
