using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Soldetia.Shared.WPF.Lib.Controls.Dashboards
{
    /// <summary>
    /// Shows its items as <see cref="DragDockPanel"/>s side by side in a uniform grid. An item
    /// that is not a panel itself becomes the header of its panel, drawn with the ItemTemplate.
    /// </summary>
    public class DragDockPanelHost : ItemsControl
    {
        public DragDockPanelHost()
        {
            ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(UniformGrid)));
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is DragDockPanel;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new DragDockPanel();
        }
    }
}
