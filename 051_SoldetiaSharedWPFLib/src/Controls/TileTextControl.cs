using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Soldetia.Shared.WPF.Lib.Controls
{
    /// <summary>
    /// A tile showing the text of the button view model in its DataContext
    /// (<see cref="ViewModel.ButtonViewModel"/>): Text, Tooltip, Command and CommandParameter are
    /// bound, and the tile is collapsed while IsVisible is false.
    /// </summary>
    public class TileTextControl : Button
    {
        public TileTextControl()
        {
            HorizontalContentAlignment = HorizontalAlignment.Center;
            VerticalContentAlignment = VerticalAlignment.Center;
            Margin = new Thickness(4);

            var text = new TextBlock { TextWrapping = TextWrapping.Wrap, TextAlignment = TextAlignment.Center };
            text.SetBinding(TextBlock.TextProperty, new Binding("Text"));
            Content = text;

            SetBinding(ToolTipProperty, new Binding("Tooltip"));
            SetBinding(CommandProperty, new Binding("Command"));
            SetBinding(CommandParameterProperty, new Binding("CommandParameter"));
            SetBinding(VisibilityProperty, new Binding("IsVisible") { Converter = new BooleanToVisibilityConverter() });
        }
    }
}
