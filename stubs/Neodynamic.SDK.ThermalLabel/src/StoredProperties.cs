// Stand-in for the Neodynamic ThermalLabel SDK (no registry serves it): the one place that knows
// which properties make up a label, an item or a font. Copying (UpdateFrom, Clone), the XML
// template and the print output all walk the same list: every public property with a setter
// whose type is a string, number, bool, enum, FrameThickness or Font. A Font is flattened into
// "Font.Name", "Font.Size", "Font.Unit".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Neodynamic.SDK.Printing
{
    internal static class StoredProperties
    {
        private static IEnumerable<PropertyInfo> Of(Type type)
        {
            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                       .Where(p => p.GetIndexParameters().Length == 0 && p.GetSetMethod(true) != null && IsStored(p.PropertyType))
                       .OrderBy(p => Depth(p.DeclaringType))
                       .ThenBy(p => p.MetadataToken);
        }

        private static int Depth(Type type)
        {
            int depth = 0;
            for (var t = type; t != null; t = t.BaseType)
                depth++;
            return depth;
        }

        private static bool IsStored(Type t)
        {
            return t == typeof(string) || t == typeof(double) || t == typeof(int) || t == typeof(bool)
                   || t.IsEnum || t == typeof(FrameThickness) || t == typeof(Font);
        }

        /// <summary>Name/value pairs of the object; a null value comes as null.</summary>
        internal static IEnumerable<KeyValuePair<string, string>> Write(object obj, string prefix = "")
        {
            foreach (var p in Of(obj.GetType()))
            {
                var value = p.GetValue(obj, null);
                if (p.PropertyType == typeof(Font))
                {
                    if (value == null)
                        continue;
                    foreach (var pair in Write(value, prefix + p.Name + "."))
                        yield return pair;
                }
                else
                {
                    yield return new KeyValuePair<string, string>(prefix + p.Name, Format(value));
                }
            }
        }

        /// <summary>Sets every property that lookup has a value for; the others keep theirs.</summary>
        internal static void Read(object obj, Func<string, string> lookup, string prefix = "")
        {
            foreach (var p in Of(obj.GetType()))
            {
                if (p.PropertyType == typeof(Font))
                {
                    var font = (Font)p.GetValue(obj, null) ?? new Font();
                    Read(font, lookup, prefix + p.Name + ".");
                    p.SetValue(obj, font, null);
                    continue;
                }
                var text = lookup(prefix + p.Name);
                if (text != null)
                    p.SetValue(obj, Parse(p.PropertyType, text), null);
            }
        }

        /// <summary>
        /// Copies the properties that target and source share. A font is copied into the target's
        /// own Font object, so a reference to it held elsewhere sees the change.
        /// </summary>
        internal static void Copy(object target, object source)
        {
            if (source == null)
                throw new ArgumentNullException(nameof(source));
            foreach (var p in Of(target.GetType()).Where(p => p.DeclaringType.IsInstanceOfType(source)))
            {
                var value = p.GetValue(source, null);
                var targetFont = p.PropertyType == typeof(Font) ? (Font)p.GetValue(target, null) : null;
                if (targetFont != null && value != null)
                {
                    if (!ReferenceEquals(targetFont, value))
                        Copy(targetFont, value);
                }
                else if (p.PropertyType == typeof(Font) && value != null)
                {
                    var font = new Font();
                    Copy(font, value);
                    p.SetValue(target, font, null);
                }
                else
                {
                    p.SetValue(target, value, null);
                }
            }
        }

        private static string Format(object value)
        {
            switch (value)
            {
                case null:
                    return null;
                case double d:
                    return d.ToString("R", CultureInfo.InvariantCulture);
                case IFormattable f:
                    return f.ToString(null, CultureInfo.InvariantCulture);
                default:
                    return value.ToString();
            }
        }

        private static object Parse(Type type, string text)
        {
            if (type == typeof(string))
                return text;
            if (type.IsEnum)
                return Enum.Parse(type, text);
            if (type == typeof(FrameThickness))
                return FrameThickness.Parse(text);
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}
