/*
 * Turns the editor's current tool into a true or false value for one tool button, picked by the
 * string parameter, so bindings can show which tool is active; it converts one way only.
 */
using Neodynamic.Windows.ThermalLabelEditor;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Soldetia.PC7000.WPF.LabelPrintPage.Converter
{
    public class ToolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or non-tool value counts as Pointer, so the "Pointer" parameter then gives
            // true.
            var toolValue = value is EditorTool tool ? tool : EditorTool.Pointer;
            switch (parameter as string)
            {
                case "Pointer":
                    return toolValue == EditorTool.Pointer;
                case "Rectangle":
                    // Both the plain tool and its shape variant match here; Ellipse and Line below
                    // work the same way.
                    return toolValue == EditorTool.Rectangle || toolValue == EditorTool.RectangleShape;
                case "Ellipse":
                    return toolValue == EditorTool.Ellipse || toolValue == EditorTool.EllipseShape;
                case "Line":
                    return toolValue == EditorTool.Line || toolValue == EditorTool.LineShape;
                case "Image":
                    return toolValue == EditorTool.Image;
                case "Text":
                    return toolValue == EditorTool.Text;
                case "Barcode":
                    return toolValue == EditorTool.Barcode;
                case "Literal":
                    return toolValue == EditorTool.Literal;
            }

            // An unknown or null parameter gives false.
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // No tool value is ever produced from a button's state.
            return null;
        }
    }
}
