using Soldetia.Shared.Common.Extensions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Soldetia.PC7000.WPF.Controls.Controls
{
    /// <summary>
    /// Tooltip of a material entry in the tech-data context menus: the material group and its
    /// data rows (one per material height). The material is the service's Material (not
    /// referenced here), read through bindings: MaterialGroup and Datas.
    /// The page sets the DataContext to its TechDataConfigs; the style comes from the application.
    /// </summary>
    public class TechDataToolTip : ToolTip
    {
        public static readonly DependencyProperty MaterialProperty =
            DependencyProperty.Register("Material", typeof(object), typeof(TechDataToolTip));

        public static readonly DependencyProperty MeasureUnitProperty =
            DependencyProperty.Register("MeasureUnit", typeof(MeasureUnit), typeof(TechDataToolTip));

        public TechDataToolTip()
        {
            var title = new TextBlock { FontWeight = FontWeights.Bold };
            title.SetBinding(TextBlock.TextProperty, new Binding("Material.MaterialGroup") { Source = this });

            var unit = new TextBlock();
            unit.SetBinding(TextBlock.TextProperty, new Binding("MeasureUnit.Abbreviation") { Source = this });

            var rows = new DataGrid { IsReadOnly = true, AutoGenerateColumns = true, HeadersVisibility = DataGridHeadersVisibility.Column };
            rows.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("Material.Datas") { Source = this });

            var panel = new StackPanel();
            panel.Children.Add(title);
            panel.Children.Add(unit);
            panel.Children.Add(rows);
            Content = panel;
        }

        public object Material
        {
            get { return GetValue(MaterialProperty); }
            set { SetValue(MaterialProperty, value); }
        }

        public MeasureUnit MeasureUnit
        {
            get { return (MeasureUnit)GetValue(MeasureUnitProperty); }
            set { SetValue(MeasureUnitProperty, value); }
        }
    }
}
