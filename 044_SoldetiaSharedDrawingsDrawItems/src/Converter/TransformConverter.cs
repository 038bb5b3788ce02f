/*
 * Creates WPF scale and rotation transforms from bound numbers. The single-value Convert reads the
 * parameter X, Y or XY to scale one or both axes, or A to rotate by the value in degrees. The
 * multi-value Convert chooses by how many values arrive. Two give a scale, three a rotation about
 * a centre, four a scale about a centre. Five give a TransformGroup combining rotation and scale,
 * with centres placed according to the parameter. One value, or more than five, is handled like
 * the single-value form using the first value.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Media;

namespace Soldetia.Shared.Drawings.DrawItems.Converter
{
    /// <summary>
    /// Transform a value to a transform.
    /// </summary>
    public class TransformConverter : IMultiValueConverter, IValueConverter
    {
        #region IValueConverter Members
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string paramStr             = parameter as string;
            // A non-double value defaults to 1. That is an identity scale, but a 1-degree rotation
            // for A.
            double dval                 = value is double ? (double)value : 1.0;
            System.Windows.Media.Transform transform = null;

            // Convert Degree to Transform.
            if (paramStr != null)
            {
                switch (paramStr)
                {
                    case "X": transform = new ScaleTransform(dval, 1.0); break;
                    case "Y": transform = new ScaleTransform(1.0, dval); break;
                    case "XY": transform = new ScaleTransform(dval, dval); break;
                    case "A": transform = new RotateTransform(dval); break;
                }
            }

            // A null or unknown parameter returns null, so the target gets no transform.
            return transform;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) { return null; }

        #endregion

        #region IMultiValueConverter Members
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Handle null or not enough values given.
            if (values == null)
                return Convert(1.0, targetType, parameter, culture);

            if (values.Count() == 1)    // Scale 1
                return Convert(values[0], targetType, parameter, culture);

            if (values.Count() == 2)    // XY scaling.
            {
                double vx = values[0] is double ? (double)values[0] : 1.0;
                double vy = values[1] is double ? (double)values[1] : 1.0;
                return new ScaleTransform(vx, vy);
            }

            if (values.Count() == 3)    // Rotation.
            {
                // The order is angle, then centre x and y. A missing angle defaults to 0, but a
                // missing centre coordinate defaults to 1, so the pivot becomes 1 on that axis,
                // not 0.
                double da = values[0] is double ? (double)values[0] : 0.0;
                double vx = values[1] is double ? (double)values[1] : 1.0;
                double vy = values[2] is double ? (double)values[2] : 1.0;
                return new RotateTransform(da, vx, vy);
            }

            if (values.Count() == 4)    // XY scaling.
            {
                double vx = values[0] is double ? (double)values[0] : 1.0;
                double vy = values[1] is double ? (double)values[1] : 1.0;
                // Non-double centre values also default to 1 here, not 0.
                double ox = values[2] is double ? (double)values[2] : 1.0;
                double oy = values[3] is double ? (double)values[3] : 1.0;
                return new ScaleTransform(vx, vy, ox, oy);
            }

            if (values.Count() == 5)    // XY scaling and Rotation.
            {
                // Here the angle is the third value, unlike the three-value form where it comes
                // first.
                double vx = values[0] is double ? (double)values[0] : 1.0;
                double vy = values[1] is double ? (double)values[1] : 1.0;
                double da = values[2] is double ? (double)values[2] : 0.0;
                double ox = values[3] is double ? (double)values[3] : 1.0;
                double oy = values[4] is double ? (double)values[4] : 1.0;

                // TransformGroup applies its children in the order added, so in every case the
                // rotation runs before the scale.
                TransformGroup tgroup = new TransformGroup();
                switch(parameter as string)
                {
                    // XY rotates about the origin and scales about (ox, oy).
                    case "XY":
                        tgroup.Children.Add(new RotateTransform(da));
                        tgroup.Children.Add(new ScaleTransform(vx, vy, ox, oy));
                        break;

                    // A rotates about (ox, oy) and scales about the origin.
                    case "A":
                        tgroup.Children.Add(new RotateTransform(da, ox, oy));
                        tgroup.Children.Add(new ScaleTransform(vx, vy));
                        break;

                    // XYA uses (ox, oy) as the centre for both steps.
                    case "XYA":
                    tgroup.Children.Add(new RotateTransform(da, ox, oy));
                    tgroup.Children.Add(new ScaleTransform(vx, vy, ox, oy));
                    break;
                }

                // Any other parameter returns an empty group, which acts as the identity.
                return tgroup;
            }

            // An empty array and six or more values reach this line. An empty array throws on
            // values[0].
            return Convert(values[0], targetType, parameter, culture);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) { return null; }

        #endregion
    }
}
