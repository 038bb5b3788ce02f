/*
 * Multi-binding converter that shows a drawing item's physical coordinate or size on screen and
 * maps an edited screen value back. Convert takes the physical value and a FieldOfView from the
 * binding, then dispatches on the parameter X, Y, W or H to the matching FOVConverter method. The
 * reverse direction receives no FieldOfView, so ConvertBack reads it from the DrawingItem given to
 * the constructor. The multi-value ConvertBack returns the physical value together with that
 * FieldOfView, one slot per binding source.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Soldetia.Shared.Drawings.DrawItems.ViewModel;

namespace Soldetia.Shared.Drawings.DrawItems.Converter
{
    public class FOVCoordinateConverter : DependencyObject, IMultiValueConverter
    {
        /// <summary>
        /// Provides the FieldOfView for both ConvertBack overloads. It is read at conversion time,
        /// so the item's current FOV is used.
        /// </summary>
        private readonly DrawingItem _item;

        public FOVCoordinateConverter(DrawingItem item)
        {
            _item = item;
        }

        /// <summary>
        /// Finds a public static field by name through reflection, for example "WidthProperty", and
        /// returns its value. It returns null when no such field exists. If the field exists but
        /// holds something other than a DependencyProperty, the cast throws.
        /// </summary>
        public static DependencyProperty GetDependencyProperty(Type type, string name)
        {
            var fieldInfo = type.GetField(name, System.Reflection.BindingFlags.Static
                                          | System.Reflection.BindingFlags.Public);
            return fieldInfo != null ? (DependencyProperty)fieldInfo.GetValue(null) : null;
        }

        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            double result = 0.0;
            // Only null is checked. values must hold a boxed double followed by a FieldOfView, or
            // the casts throw. A parameter that is not X, Y, W or H leaves the result at 0.
            if (values != null && parameter != null)
            {
                double physicalCoordinate   = (double)values[0];
                FieldOfView fov             = (FieldOfView)values[1];

                switch (parameter as string)
                {
                    case "X": result = FOVConverter.ConvertPhysicalXToView(physicalCoordinate, fov); break;
                    case "Y": result = FOVConverter.ConvertPhysicalYToView(physicalCoordinate, fov); break;
                    case "W": result = FOVConverter.ConvertPhysicalWidthToView(physicalCoordinate, fov); break;
                    case "H": result = FOVConverter.ConvertPhysicalHeightToView(physicalCoordinate, fov); break;
                }
            }

            return result;
        }

        #endregion

        #region IValueConverter Members

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double result = 0.0;
            if (value != null && parameter != null)
            {
                // This overload gets no FieldOfView input, so the item's FOV stands in for it.
                FieldOfView fov = _item.FOV;

                double viewCoordinate = (double)value;

                switch (parameter as string)
                {
                    case "X": result = FOVConverter.ConvertViewXToPhysical(viewCoordinate, fov); break;
                    case "Y": result = FOVConverter.ConvertViewYToPhysical(viewCoordinate, fov); break;
                    case "W": result = FOVConverter.ConvertViewWidthToPhysical(viewCoordinate, fov); break;
                    case "H": result = FOVConverter.ConvertViewHeightToPhysical(viewCoordinate, fov); break;

                }
            }

            return result;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Slot 0 receives the physical value and slot 1 the field of view, which is handed
            // back unchanged. When value or parameter is null, both slots stay null.
            object[] result = new object[2];
            if (value != null && parameter != null)
            {
                FieldOfView fov = _item.FOV;
                result[1]       = _item.FOV;

                double viewCoordinate = (double)value;

                // An unknown parameter leaves slot 0 null while slot 1 already holds the FOV.
                switch (parameter as string)
                {
                    case "X": result[0] = FOVConverter.ConvertViewXToPhysical(viewCoordinate, fov); break;
                    case "Y": result[0] = FOVConverter.ConvertViewYToPhysical(viewCoordinate, fov); break;
                    case "W": result[0] = FOVConverter.ConvertViewWidthToPhysical(viewCoordinate, fov); break;
                    case "H": result[0] = FOVConverter.ConvertViewHeightToPhysical(viewCoordinate, fov); break;

                }
            }

            return result;
        }

        #endregion
    }
}
