/*
 * Builds its content in code: a bold description line, one labelled line per postforming value and
 * a last line with the unit abbreviation. All of these lines are bound to the tooltip's own
 * Postforming and MeasureUnit properties.
 */
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.WPF.Localization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Soldetia.PC7000.WPF.Controls.Controls
{
    /// <summary>
    /// Tooltip of a postforming entry in the postforming context menus: its description, profile,
    /// saw carriage speed, popup measure and stack. The postforming is the service's Postforming
    /// (not referenced here), read through bindings. The style comes from the application.
    /// </summary>
    public class PostformingDataToolTip : ToolTip
    {
        /// <summary>
        /// Typed as object, so any object works that has the property names used in the bindings; a
        /// missing name leaves that line empty instead of throwing.
        /// </summary>
        public static readonly DependencyProperty PostformingProperty =
            DependencyProperty.Register("Postforming", typeof(object), typeof(PostformingDataToolTip));

        public static readonly DependencyProperty MeasureUnitProperty =
            DependencyProperty.Register("MeasureUnit", typeof(MeasureUnit), typeof(PostformingDataToolTip));

        public PostformingDataToolTip()
        {
            var panel = new StackPanel();
            var title = new TextBlock { FontWeight = FontWeights.Bold };
            // Source = this makes each binding read this tooltip's properties, whatever
            // DataContext it inherits.
            title.SetBinding(TextBlock.TextProperty, new Binding("Postforming.Description") { Source = this });
            panel.Children.Add(title);

            // The array order is the order of the lines on screen, and each name serves both as
            // the bound property and as the label key.
            foreach (var name in new[] { "Profil", "SawCarriageSpeed", "PopupMeasure", "Stack" })
            {
                var line = new TextBlock();
                // The label is fetched once, when the tooltip is built, and fixed into the format
                // string; with the label "Stack" and the value 4, the line reads "Stack: 4".
                line.SetBinding(TextBlock.TextProperty, new Binding("Postforming." + name)
                {
                    Source = this,
                    StringFormat = Phrase2String.GetString(name, name) + ": {0}"
                });
                panel.Children.Add(line);
            }

            var unit = new TextBlock();
            // The abbreviation stands alone on the last line and is not appended to the values
            // above it.
            unit.SetBinding(TextBlock.TextProperty, new Binding("MeasureUnit.Abbreviation") { Source = this });
            panel.Children.Add(unit);
            Content = panel;
        }

        public object Postforming
        {
            get { return GetValue(PostformingProperty); }
            set { SetValue(PostformingProperty, value); }
        }

        public MeasureUnit MeasureUnit
        {
            get { return (MeasureUnit)GetValue(MeasureUnitProperty); }
            set { SetValue(MeasureUnitProperty, value); }
        }
    }
}
